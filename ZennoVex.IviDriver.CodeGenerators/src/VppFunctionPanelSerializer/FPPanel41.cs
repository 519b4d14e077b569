using System;
using System.IO;
using ZennoVex.Utility;


namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    /// <summary>
    /// Panel layout for version 4.1 files. It can only be loaded; Save always throws.
    /// </summary>
    public class FPPanel41 : FPPanel
    {
        /* Note that ViChar-type members are encoded as ASCII instead of Unicode. */
        
        #region Constructors
        internal FPPanel41(FPWin parent) : base(parent)
        {
        }
        #endregion
        
        
        #region Internal Methods
        internal override void Load(MemoryStream stm)
        {
            /* Read serialized fields. */
            
            // Read the control panel section header. 
            ByteArrayConverter bac = new ByteArrayConverter(EndianFormat.BigEndian);

            // Read panel file help text offset from stream (big-endian).  
            int helpTextOffset = bac.Int32FromByteArray(stm);
            
            long saveStreamPos = 0;
            
            // A negative offset means there is no help text. Otherwise the reader jumps to the
            // text and then returns, so the header read continues in sequence.
            if (helpTextOffset >= 0)
            {
                // Save whatever the stream position is at current time.
                saveStreamPos = stm.Position;
                
                // Follow the help text offset.
                stm.Position = helpTextOffset;
                
                // Load the help text.
                LoadHelpText(stm);
                
                // Restore the stream back to the place we left it.
                stm.Position = saveStreamPos;
            }

            // Read panel file control list offset from stream (big-endian).  
            int controlListOffset = bac.Int32FromByteArray(stm);
            
            // The 4.1 header has no 8-byte pad before the control count, unlike 5.1.
            int numTabs = bac.Int16FromByteArray(stm);
            
            // Save whatever the stream position is at current time.
            saveStreamPos = stm.Position;
            
            // Follow the control list offset.
            stm.Position = controlListOffset;
            
            // Read the control definitions.
            LoadControls(stm, numTabs);
            
            // Restore the stream back to the place we left it.
            stm.Position = saveStreamPos;

            // Read the function panel subsection.
            m_fnPos = bac.Int16FromByteArray(stm);
            m_x = bac.Int16FromByteArray(stm);
            m_y = bac.Int16FromByteArray(stm);
            m_height = bac.Int16FromByteArray(stm);
            m_width = bac.Int16FromByteArray(stm);
            // Any non-zero byte counts as true. There is no 4-byte pad before these flags as there
            // is in 5.1.
            m_disabledDefault = !(stm.ReadByte() == 0);
            m_scrollBars = !(stm.ReadByte() == 0);
            stm.Position += 2;      // Skip padding.
            
            // Read function name from stream.  The value is padded with nulls.  Trim those, if present.
            int funcNameLen = ParentWindow.ParentNode.FunctionPanelFile.Constants.MAX_FUNCTION_NAME_LEN + 1;
            byte[] functionName = new byte[funcNameLen];
            stm.Read(functionName, 0, funcNameLen);
            
            char[] charArray = new char[funcNameLen];
            for (int i = 0; i < charArray.Length; i++)
                charArray[i] = Convert.ToChar(functionName[i]);
            m_functionName = new string(charArray).TrimEnd('\0');
        }

        internal override void Save(BinaryWriter writer)
        {
            /* FYI: .fp version 4.1 formatted files are NOT UNICODE throughout, like later versions are. */
            throw new NotSupportedException("Serialization not supported for .fp version 4.1 files.");
        }
        #endregion
    }
}

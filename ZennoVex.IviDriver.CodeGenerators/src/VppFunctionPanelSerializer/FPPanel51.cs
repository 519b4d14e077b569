using System;
using System.IO;
using ZennoVex.Utility;


namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    /// <summary>
    /// Panel layout for version 5.1 files. It adds padding and a qualifier field compared with 4.1.
    /// </summary>
    public class FPPanel51 : FPPanel
    {
        /* Note that ViChar-type members are encoded as ASCII instead of Unicode. */
        
        #region Constructors
        internal FPPanel51(FPWin parent) : base(parent)
        {
        }
        
        /// <summary>
        /// A new panel gets fixed default geometry: x 1, y 17, height 331, width 558.
        /// </summary>
        public FPPanel51(FPWin parent, string functionName) : base(parent)
        {
            m_functionName = functionName;
            m_fnPos = 0;
            m_disabledDefault = false;
            m_scrollBars = false;
            m_qualifier = string.Empty;
            
            m_x = 1;
            m_y = 17;
            m_height = 331;
            m_width = 558;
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
            
            // The 8 padding bytes here correspond to the two zero ints that Save writes.
            stm.Position += 8;      // Skip padding.
            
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
            // The 4 bytes skipped here match the two zero shorts written by Save.
            stm.Position += 4;      // Skip padding.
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

            // Read qualifier from stream.  The value is padded with nulls.  Trim those, if present.
            int qualLen = ParentWindow.ParentNode.FunctionPanelFile.Constants.MAX_QUALIFIER_LEN + 1;
            byte[] qualifier = new byte[qualLen];
            stm.Read(qualifier, 0, qualLen);
            
            charArray = new char[qualLen];
            for (int i = 0; i < charArray.Length; i++)
                charArray[i] = Convert.ToChar(qualifier[i]);
            m_qualifier = (new string(charArray)).TrimEnd('\0');
        }
        
        internal override void Save(BinaryWriter writer)
        {
            /* Write serialized fields. */
            
            if (writer == null)
                throw new ArgumentNullException("writer");

            ByteArrayConverter bac = new ByteArrayConverter(EndianFormat.BigEndian);
            // The offsets are written as currently stored. They are still -1 unless set before
            // saving.
            writer.Write(bac.Int32ToByteArray(HelpTextOffset));
            writer.Write(bac.Int32ToByteArray(ControlListOffset));
            writer.Write((int) 0);      // Padding.
            writer.Write((int) 0);      // Padding.
            writer.Write(bac.Int16ToByteArray((short) Controls.Count));
            // The count and this short together fill the same 4 bytes that Load reads as the count
            // plus the start of the fn-position field. Load reads FnPos there, which is written
            // here as zero.
            writer.Write((short) 0);    // Padding.
            // X is written before Y, the order Load reads them in.
            writer.Write(bac.Int16ToByteArray((short) X));
            writer.Write(bac.Int16ToByteArray((short) Y));
            writer.Write(bac.Int16ToByteArray((short) Height));
            writer.Write(bac.Int16ToByteArray((short) Width));
            writer.Write((short) 0);    // Padding.
            writer.Write((short) 0);    // Padding.
            writer.Write((byte) (DisabledDefault ? 1: 0));
            writer.Write((byte) (ScrollBars ? 1: 0));
            writer.Write((byte) 0);     // Padding.
            writer.Write((byte) 0);     // Padding.
            writer.Write(StringUtility.UnicodeToANSI(FunctionName, true));
            // This pads the name out to its fixed width. For example, with a maximum of 31 and the
            // name "Init", that is 4 characters plus the terminator plus 27 zeros, 32 bytes. A
            // name longer than the maximum makes the array size negative and throws.
            writer.Write(new byte[FunctionPanelFile.Constants.MAX_FUNCTION_NAME_LEN - FunctionName.Length]);
            writer.Write(StringUtility.UnicodeToANSI(Qualifier, true));
            // This pads the qualifier to its fixed width the same way. A qualifier over the
            // maximum throws.
            writer.Write(new byte[FunctionPanelFile.Constants.MAX_QUALIFIER_LEN - Qualifier.Length]);
        }
        #endregion
    }
}

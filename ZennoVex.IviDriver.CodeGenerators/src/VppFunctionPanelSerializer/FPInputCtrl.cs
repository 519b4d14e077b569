using System;
using System.IO;
using ZennoVex.Utility;


namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    /// <summary>
    /// Text-entry subsection of a panel control: a big-endian length followed by that many
    /// single-byte characters, null-padded.
    /// </summary>
    public class FPInputCtrl : FPSpecificCtrl
    {
        /* Note that ViChar-type members are encoded as ASCII rather than UNICODE. */
    
        #region Data Members
        protected FPCtrl m_parentControl;
        protected string m_dfltTextEntry;
        #endregion


        #region Constructors
        internal FPInputCtrl(FPCtrl parentControl)
        {
            m_parentControl = parentControl;
            
            // Starts empty so Save can take Length without a null check on a control that was
            // never loaded.
            m_dfltTextEntry = string.Empty;
        }
        #endregion



        #region Public Properties
        public FPCtrl ParentControl
        {
            get
            {
                return m_parentControl;
            }
        }
        public string DfltTextEntry
        {
            get
            {
                return m_dfltTextEntry;
            }
            set
            {
                m_dfltTextEntry = value;
            }
        }
        #endregion


        #region Public Methods
        public override int GetDefaultWidth()
        {
            // Default is 2" at 72 DPI.
            return (145);
        }
        #endregion



        #region Internal Methods
        internal override void Load(MemoryStream stm)
        {
            /* Read serialized fields. */
            
            // Read default text entry length from stream (big-endian and include the null terminator).  
            ByteArrayConverter bac = new ByteArrayConverter(EndianFormat.BigEndian);
            int len = bac.Int32FromByteArray(stm);
            // The length is checked against the bytes left in the stream, so a corrupt count fails
            // here instead of allocating a huge buffer or reading past the end.
            if ((len < 0) || (len > stm.Length - stm.Position))
                throw new FPFormatException(string.Format("Invalid default text entry length: {0}.", len));

            // Read default text entry from stream.  The value is padded with nulls.  Trim those, if present.
            byte[] dfltTextEntry = new byte[len];
            stm.Read(dfltTextEntry, 0, len);
            
            // Each byte is widened to a char one for one, so bytes above 127 become the Latin-1
            // code point of the same value.
            char[] charArray = new char[len];
            for (int i = 0; i < charArray.Length; i++)
                charArray[i] = Convert.ToChar(dfltTextEntry[i]);
            // Trailing nulls are stripped, so the terminator and any padding never reach the
            // property. Embedded nulls before other text stay.
            m_dfltTextEntry = new string(charArray).TrimEnd('\0');
        }

        internal override void Save(BinaryWriter writer)
        {
            /* Write serialized fields. */
            
            if (writer == null)
                throw new ArgumentNullException("writer");

            // Write default text entry length (big-endian and include the null terminator).
            ByteArrayConverter bac = new ByteArrayConverter(EndianFormat.BigEndian);
            // The count written includes the terminator, for example "abc" is written as 4. Load
            // depends on this to consume the null as well.
            writer.Write(bac.Int32ToByteArray(DfltTextEntry.Length + 1));
            
            // Write default text entry.
            writer.Write(StringUtility.UnicodeToANSI(DfltTextEntry, true));
        }
        #endregion
    }
}

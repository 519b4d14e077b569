using System;
using System.IO;
using ZennoVex.Utility;


namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    /// <summary>
    /// Message-control subsection, with the same length-prefixed, null-padded single-byte layout as
    /// FPInputCtrl.
    /// </summary>
    public class FPMessageCtrl : FPSpecificCtrl
    {
        /* Note that ViChar-type members are encoded as ASCII rather than UNICODE. */
    
        #region Data Members
        protected FPCtrl m_parentControl;
        protected string m_msgText;
        #endregion


        #region Constructors
        internal FPMessageCtrl(FPCtrl parentControl)
        {
            m_parentControl = parentControl;
            
            // Empty by default so Save can compute the length before any Load has run.
            m_msgText = string.Empty;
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
        public string MsgText
        {
            get
            {
                return m_msgText;
            }
            set
            {
                m_msgText = value;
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
            
            // Read message length from stream (big-endian and include the null terminator).
            ByteArrayConverter bac = new ByteArrayConverter(EndianFormat.BigEndian);
            int len = bac.Int32FromByteArray(stm);
            // The declared length must fit in the remaining stream, or it is rejected before any
            // allocation.
            if ((len < 0) || (len > stm.Length - stm.Position))
                throw new FPFormatException(string.Format("Invalid message length: {0}.", len));

            // Read message from stream.  The value is padded with nulls.  Trim those, if present.  Keep the CR/LF characters.
            byte[] msgText = new byte[len];
            stm.Read(msgText, 0, len);
            
            char[] charArray = new char[len];
            for (int i = 0; i < charArray.Length; i++)
                charArray[i] = Convert.ToChar(msgText[i]);
            // Only trailing nulls are trimmed. CR/LF inside the message are kept.
            m_msgText = new string(charArray).TrimEnd('\0');
        }

        internal override void Save(BinaryWriter writer)
        {
            /* Write serialized fields. */
            
            if (writer == null)
                throw new ArgumentNullException("writer");

            // Write message length (big-endian and include the null terminator).
            ByteArrayConverter bac = new ByteArrayConverter(EndianFormat.BigEndian);
            // The length includes the terminator, for example an empty message is written with
            // length 1.
            writer.Write(bac.Int32ToByteArray(MsgText.Length + 1));
            
            // Write message.
            writer.Write(StringUtility.UnicodeToANSI(MsgText, true));
        }
        #endregion
    }
}

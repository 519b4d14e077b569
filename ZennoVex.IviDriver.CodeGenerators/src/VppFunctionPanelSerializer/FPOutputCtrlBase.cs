using System.IO;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    ///
    /// </summary>
    public abstract class FPOutputCtrlBase : FPSpecificCtrl {
        protected FPCtrl m_parentControl;
        protected NumericDisplayFormat m_dfltFormat;

        /// <summary>
        /// Initializes a new instance of the <see cref="FPOutputCtrlBase"/> class.
        /// </summary>
        /// <param name="parentControl">The parent control.</param>
        internal FPOutputCtrlBase(FPCtrl parentControl) {
            m_parentControl = parentControl;
            m_dfltFormat = NumericDisplayFormat.Ascii;
        }

        /// <summary>
        /// Gets the parent control.
        /// </summary>
        /// <value>The parent control.</value>
        public virtual FPCtrl ParentControl {
            get { return m_parentControl; }
        }

        /// <summary>
        /// Gets or sets the default format.
        /// </summary>
        /// <value>The default format.</value>
        public virtual NumericDisplayFormat DfltFormat {
            get { return m_dfltFormat; }
            set { m_dfltFormat = value; }
        }

        /// <summary>
        /// Implemented in derived class to return value of the last test field
        /// </summary>
        /// <returns></returns>
        protected abstract string GetLastTestField();

        /// <summary>
        /// Implemented in derived class to store value of the last test field
        /// </summary>
        /// <returns></returns>
        protected abstract void SetLastTestField(string textField);

        /// <summary>
        ///
        /// </summary>
        internal override void Load(MemoryStream stm) {
            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            // The stored length counts the 8 header bytes after it, so subtracting 8 leaves the
            // string length; for example, 12 gives 4.
            int arrayLen = converter.Int32FromByteArray(stm) - 8;

            // skip 4 NULL bytes
            stm.Position += 4;

            // get numeric display format from 1 byte enum
            string s = (stm.ReadByte()).ToString();
            try {
                m_dfltFormat = (NumericDisplayFormat)System.Enum.Parse(typeof(NumericDisplayFormat), s);
            }
            catch {
                // This form of the exception sets Source to the unknown control type message even
                // though the value is a display format.
                throw new FPFormatException(string.Format("Unknown Numeric Display Format encountered: {0}", s));
            }

            // skip 3 NULL bytes
            stm.Position += 3;

            // get the actual string
            if (arrayLen < 0 || arrayLen > stm.Length - stm.Position) {
                throw new FPFormatException("Invalid output control block length", arrayLen.ToString());
            }
            byte[] ba = new byte[arrayLen];
            stm.Read(ba, 0, arrayLen);
            char[] ca = new char[arrayLen];
            for (int i = 0; i < ca.Length; i++) {
                ca[i] = System.Convert.ToChar(ba[i]);
            }
            string field = new string(ca).TrimEnd(new char[] { (char)0 });
            SetLastTestField(field);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="writer"></param>
        internal override void Save(BinaryWriter writer) {
            if (writer == null)
                throw new System.ArgumentNullException("writer");

            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            string lastTestField = GetLastTestField();
            // Matches Load: the text, its null and the 8 header bytes; for example, "ab" is
            // written as 11.
            writer.Write((converter.Int32ToByteArray(lastTestField.Length + 1 + 8)));

            // 4 NULLs
            writer.Write((int)0);

            // write out the numeric format
            writer.Write((byte)DfltFormat);
            writer.Write(new byte[3]);

            // write out the expected value
            writer.Write(StringUtility.UnicodeToANSI(lastTestField, true));
        }
    }
}

using System.Collections.Specialized;
using System.IO;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    ///
    /// </summary>
    public class FPBinaryCtrl : FPSpecificCtrl {
        protected FPCtrl m_parentControl;
        protected bool m_dfltVal;
        protected string m_onLabel;
        protected string m_onValue;
        protected string m_offLabel;
        protected string m_offValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="FPBinaryCtrl"/> class.
        /// </summary>
        internal FPBinaryCtrl(FPCtrl parentControl) {
            m_parentControl = parentControl;
            m_dfltVal = false;
            m_onLabel = "On";
            m_onValue = "VI_TRUE";
            m_offLabel = "Off";
            m_offValue = "VI_FALSE";
        }

        /// <summary>
        /// Gets the parent control.
        /// </summary>
        /// <value>The parent control.</value>
        public FPCtrl ParentControl {
            get { return m_parentControl; }
        }

        /// <summary>
        /// Gets or sets the default val.
        /// </summary>
        /// <value>The default val.</value>
        public bool DfltVal {
            get { return m_dfltVal; }
            set { m_dfltVal = value; }
        }

        /// <summary>
        /// Gets or sets the on label.
        /// </summary>
        /// <value>The on label.</value>
        public string OnLabel {
            get { return m_onLabel; }
            set { m_onLabel = value; }
        }

        /// <summary>
        /// Gets or sets the on value.
        /// </summary>
        /// <value>The on value.</value>
        public string OnValue {
            get { return m_onValue; }
            set { m_onValue = value; }
        }

        /// <summary>
        /// Gets or sets the off label.
        /// </summary>
        /// <value>The off label.</value>
        public string OffLabel {
            get { return m_offLabel; }
            set { m_offLabel = value; }
        }

        /// <summary>
        /// Gets or sets the off value.
        /// </summary>
        /// <value>The off value.</value>
        public string OffValue {
            get { return m_offValue; }
            set { m_offValue = value; }
        }

        /// <summary>
        /// Gets the default width.
        /// </summary>
        /// <returns></returns>
        public override int GetDefaultWidth() {
            // there is no width for this control
            return 0;
        }

        /// <summary>
        /// Loads from the specified disk.
        /// </summary>
        /// <param name="stm">The STM.</param>
        internal override void Load(MemoryStream stm) {
            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            // The block length here is 16-bit, unlike the 32-bit lengths used by the other
            // controls.
            int arrayLen = converter.Int16FromByteArray(stm);

            // skip 1 NULL byte
            stm.Position += 1;

            // default value is a single byte, 1 == TRUE or 0 == FALSE
            m_dfltVal = (stm.ReadByte() == 1) ? true : false;

            // Checked after the two header bytes have been consumed, so the length is compared
            // with what is left for the strings alone.
            if (arrayLen < 0 || arrayLen > stm.Length - stm.Position) {
                throw new FPFormatException("Invalid binary control block length", arrayLen.ToString());
            }
            byte[] ba = new byte[arrayLen];
            stm.Read(ba, 0, arrayLen);
            char[] ca = new char[arrayLen];
            for (int i = 0; i < ca.Length; i++) {
                ca[i] = System.Convert.ToChar(ba[i]);
            }
            StringCollection strings = new StringCollection();
            int nextStart = 0;
            int nextNullChar = System.Array.IndexOf<char>(ca, (char)0, 0);
            while (0 <= nextNullChar) {
                int stringLen = nextNullChar - nextStart;
                char[] sresult = new char[stringLen];
                System.Array.Copy(ca, nextStart, sresult, 0, stringLen);
                strings.Add(new string(sresult).TrimEnd(new char[] { (char)0 }));
                nextStart = nextNullChar + 1;
                nextNullChar = System.Array.IndexOf<char>(ca, (char)0, nextStart);
            }
            // Exactly four strings are expected, in the order on label, on value, off label, off
            // value; any strings beyond four are ignored.
            if (strings.Count < 4) {
                throw new FPFormatException("Invalid binary control block", strings.Count.ToString());
            }
            this.m_onLabel = strings[0];
            this.m_onValue = strings[1];
            this.m_offLabel = strings[2];
            this.m_offValue = strings[3];
        }

        /// <summary>
        /// Saves the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        internal override void Save(BinaryWriter writer) {
            if (writer == null)
                throw new System.ArgumentNullException("writer");

            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            // The 4 counts one null terminator per string; this assumes one output byte per char
            // and overflows the short once the sum passes 32767.
            int blockSize = OnLabel.Length + OnValue.Length + OffLabel.Length + OffValue.Length + 4;
            // The order must match Load: length, a zero byte, the default byte, then the four
            // strings.
            writer.Write(converter.Int16ToByteArray((short)blockSize));
            writer.Write((byte)(0));
            writer.Write((byte)(DfltVal ? 1 : 0));
            writer.Write(StringUtility.UnicodeToANSI(OnLabel, true));
            writer.Write(StringUtility.UnicodeToANSI(OnValue, true));
            writer.Write(StringUtility.UnicodeToANSI(OffLabel, true));
            writer.Write(StringUtility.UnicodeToANSI(OffValue, true));
        }
    }
}

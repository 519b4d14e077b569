using System.IO;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    /// Represents a single control on a panel.
    /// </summary>
    public class FPCtrl {
        protected FPPanel m_parentPanel;
        protected string m_label;
        /// <summary>
        /// Concatenation of the help text for each panel is exactly the help text
        /// displayed when OK help is selected.
        /// </summary>
        protected string m_helpText;
        protected int m_x;
        protected int m_y;
        protected int m_parmPos;
        /// <summary>
        /// Data type
        /// </summary>
        protected int m_dataTypeId;
        /// <summary>
        /// The type of this control.
        /// </summary>
        protected FPCtrlType m_ctrlType;
        protected RingType m_ringType;
        protected int m_ctrlWidth;
        protected FPSpecificCtrl m_specificCtrl;
        protected internal int m_helpTextOffset;

        /// <summary>
        /// Initializes a new instance of the <see cref="FPCtrl"/> class.
        /// If you need a new control, call Panel.Controls.Add to create it.
        /// Add calls this constructor to create a new control.
        /// </summary>
        /// <param name="parentPanel">The parent panel.</param>
        internal FPCtrl(FPPanel parentPanel) {
            m_parentPanel = parentPanel;
            m_label = string.Empty;
            m_helpText = string.Empty;
            m_x = 0;
            m_y = 0;
            m_parmPos = 0;
            m_dataTypeId = 0;
            m_ctrlType = FPCtrlType.Binary;
            m_ringType = RingType.Assoc;
            m_ctrlWidth = 0;
            m_helpTextOffset = -1;
        }

        /// <summary>
        /// Creates a control. You should call Panel.Controls.Add to create a new control.
        /// </summary>
        /// <param name="parentPanel">The parent panel.</param>
        /// <param name="label">The label.</param>
        /// <param name="ctrlType">The control type.</param>
        /// <param name="dataTypeString">The data type.</param>
        /// <exception cref="ArgumentNullException">dataTypeString is null.</exception>
        /// <exception cref="ArgumentException">dataTypeString is empty string.</exception>
        /// <exception cref="ArgumentException">dataTypeString is not a valid data type.</exception>
        public FPCtrl(FPPanel51 parentPanel, string label, FPCtrlType ctrlType, string dataTypeString)
            : this(parentPanel) {
                // The null and empty checks come before the chained constructor body relies on
                // this argument for the data type lookup.
                if (dataTypeString == null)
                throw new System.ArgumentNullException("dataTypeString");
            if (dataTypeString == string.Empty)
                throw new System.ArgumentException("dataTypeString");

            // ensure label will fit
            int maxLabelLen = parentPanel.FunctionPanelFile.Constants.MAX_CTRL_LABEL_LEN;
            // A longer label is cut silently rather than rejected, because Save writes it into a
            // fixed-size field.
            if (label.Length > maxLabelLen) {
                label = label.Substring(0, maxLabelLen);
            }
            m_label = label;
            m_ctrlType = ctrlType;

            // still need to get the specific control
            switch (ctrlType) {
                case FPCtrlType.Binary:
                m_specificCtrl = new FPBinaryCtrl(this);
                break;

                case FPCtrlType.Input:
                m_specificCtrl = new FPInputCtrl(this);
                break;

                case FPCtrlType.Output:
                m_specificCtrl = new FPOutputCtrl(this);
                break;

                case FPCtrlType.Ring:
                // Ring and slide controls share FPAssocSet; only a ring sets the ring type, while
                // a slide keeps the default set by the chained constructor.
                m_specificCtrl = new FPAssocSet(this);
                m_ringType = RingType.Assoc;
                break;

                case FPCtrlType.Slide:
                m_specificCtrl = new FPAssocSet(this);
                break;

                case FPCtrlType.Global:
                m_specificCtrl = new FPGlobalCtrl(this);
                break;

                case FPCtrlType.Message:
                m_specificCtrl = new FPMessageCtrl(this);
                break;

                case FPCtrlType.ReturnValue:
                m_specificCtrl = new FPReturnCtrl(this);
                break;
            }
            // If ctrlType is a value not listed above, m_specificCtrl is still null at this point
            // and the call throws.
            this.m_ctrlWidth = m_specificCtrl.GetDefaultWidth();

            // The lookup uses the trimmed string, so surrounding spaces in the type name are
            // allowed.
            dataTypeString = dataTypeString.Trim();
            FPUserDataType udt = parentPanel.FunctionPanelFile.UserDataTypes[dataTypeString];
            if (udt == null) {
                throw new System.ArgumentException(string.Format(
                "Unable to find a data type with the string '{0}' in the Control's UserDataTypeCollection",
                dataTypeString), "dataTypeString");
            }
            // The control stores only the id; DataTypeString resolves it again through the file on
            // every access.
            m_dataTypeId = udt.Id;
        }

        /// <summary>
        /// Gets the parent panel.
        /// </summary>
        /// <value>The parent panel.</value>
        public FPPanel ParentPanel {
            get { return m_parentPanel; }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label {
            get { return m_label; }
            set {
                int maxLabelLen = m_parentPanel.FunctionPanelFile.Constants.MAX_CTRL_LABEL_LEN;
                if (value != null && value.Length > maxLabelLen) {
                    value = value.Substring(0, maxLabelLen);
                }
                m_label = value;
            }
        }

        /// <summary>
        /// Concatenation of the help text for each panel is exactly the help text
        /// displayed when OK help is selected.
        /// </summary>
        /// <value>The help text.</value>
        public string HelpText {
            get { return m_helpText; }
            set { m_helpText = value; }
        }

        /// <summary>
        /// Gets or sets the X.
        /// </summary>
        /// <value>The X.</value>
        public int X {
            get { return m_x; }
            set { m_x = value; }
        }

        /// <summary>
        /// Gets or sets the Y.
        /// </summary>
        /// <value>The Y.</value>
        public int Y {
            get { return m_y; }
            set { m_y = value; }
        }

        /// <summary>
        /// Gets or sets the parm pos.
        /// </summary>
        /// <value>The parm pos.</value>
        public int ParmPos {
            get { return m_parmPos; }
            set { m_parmPos = value; }
        }

        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public int DataTypeId {
            get { return m_dataTypeId; }
            set { m_dataTypeId = value; }
        }

        /// <summary>
        /// Gets the data type string.
        /// </summary>
        /// <value>The data type string.</value>
        public string DataTypeString {
            // The id is used as an indexer key, so a control whose id is not in the file's
            // collection fails here.
            get { return this.ParentPanel.FunctionPanelFile.UserDataTypes[this.DataTypeId].DataTypeString; }
        }

        /// <summary>
        /// gets true if is an array, false otherwise
        /// </summary>
        /// <value><c>true</c> if this instance is array; otherwise, <c>false</c>.</value>
        public bool IsArray {
            get {
                return DataTypeString.EndsWith("[]");
            }
        }

        /// <summary>
        /// Gets or sets the type of the ctrl.
        /// </summary>
        /// <value>The type of the ctrl.</value>
        public FPCtrlType CtrlType {
            get { return m_ctrlType; }
            set { m_ctrlType = value; }
        }

        /// <summary>
        /// Gets or sets the type of the ring.
        /// </summary>
        /// <value>The type of the ring.</value>
        public RingType RingType {
            get { return m_ringType; }
            set { m_ringType = value; }
        }

        /// <summary>
        /// Gets or sets the width of the ctrl.
        /// </summary>
        /// <value>The width of the ctrl.</value>
        public int CtrlWidth {
            get { return m_ctrlWidth; }
            set { m_ctrlWidth = value; }
        }

        /// <summary>
        /// Gets or sets the specific CTRL.
        /// </summary>
        /// <value>The specific CTRL.</value>
        public FPSpecificCtrl SpecificCtrl {
            get { return m_specificCtrl; }
            set { m_specificCtrl = value; }
        }

        /// <summary>
        /// Gets the default width.
        /// </summary>
        /// <returns></returns>
        public int GetDefaultWidth() {
            return this.SpecificCtrl.GetDefaultWidth();
        }

        /// <summary>
        /// Gets or sets the help text offset.
        /// </summary>
        /// <value>The help text offset.</value>
        protected internal int HelpTextOffset {
            get { return m_helpTextOffset; }
            set { m_helpTextOffset = value; }
        }

        /// <summary>
        /// Loads from the specified disk.
        /// </summary>
        /// <param name="stm">The STM.</param>
        internal void Load(MemoryStream stm) {
            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            int helpTextOffset = converter.Int32FromByteArray(stm);

            // if a help text offset has been specified, just go and load it
            // now, set position back
            long savedPos = 0;
            // A negative offset means the control has no help text; -1 is the value set by the
            // constructor.
            if (helpTextOffset >= 0) {
                savedPos = stm.Position;
                // The offset is an absolute position in the stream; the read position is restored
                // so the fixed fields that follow are read in order.
                stm.Position = helpTextOffset;
                LoadHelpText(stm);
                stm.Position = savedPos;
            }

            // now, continue on
            m_y = converter.Int16FromByteArray(stm);
            m_x = converter.Int16FromByteArray(stm);
            m_parmPos = converter.Int16FromByteArray(stm);
            m_dataTypeId = converter.Int16FromByteArray(stm);
            string s;
            // The byte is turned into its decimal text so Enum.Parse accepts it; a byte with no
            // matching member fails with FPFormatException.
            s = (stm.ReadByte()).ToString();
            try {
                m_ctrlType = (FPCtrlType)System.Enum.Parse(typeof(FPCtrlType), s);
            }
            catch {
                throw new FPFormatException("Unknown control type", s);
            }

            // ReadByte returns -1 at end of stream, which parses as an unknown type only if no
            // member has that value.
            s = (stm.ReadByte()).ToString();
            try {
                m_ringType = (RingType)System.Enum.Parse(typeof(RingType), s);
            }
            catch {
                throw new FPFormatException("Unknown ring type", s);
            }

            this.m_ctrlWidth = converter.Int16FromByteArray(stm);

            // unknown
            stm.Position += 4;

            // this is a 32 byte string
            int labelLen = this.m_parentPanel.FunctionPanelFile.Constants.MAX_CTRL_LABEL_LEN + 1; // + 1 for null
            byte[] ba = new byte[labelLen];
            stm.Read(ba, 0, labelLen);
            char[] ca = new char[labelLen];
            for (int i = 0; i < ca.Length; i++) {
                ca[i] = System.Convert.ToChar(ba[i]);
            }
            m_label = new string(ca).TrimEnd(new char[] { (char)0 });
        }

        /// <summary>
        /// Loads the help text.
        /// </summary>
        /// <param name="stm">The STM.</param>
        protected void LoadHelpText(MemoryStream stm) {
            FPHelpText helpText = new FPHelpText();
            helpText.Load(stm);
            m_helpText = helpText.Text;
        }

        /// <summary>
        /// Saves the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        internal void Save(BinaryWriter writer) {
            if (writer == null)
                throw new System.ArgumentNullException("writer");

            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            // The offset is written as it stands, so it must be set to the final help text
            // position before Save is called.
            writer.Write(converter.Int32ToByteArray(this.HelpTextOffset));
            writer.Write(converter.Int16ToByteArray((short)this.Y));
            writer.Write(converter.Int16ToByteArray((short)this.X));
            writer.Write(converter.Int16ToByteArray((short)this.ParmPos));
            writer.Write(converter.Int16ToByteArray((short)this.DataTypeId));
            // The enum values are stored as single bytes, so any value above 255 would be
            // truncated.
            writer.Write((byte)this.CtrlType);
            writer.Write((byte)this.RingType);
            writer.Write(converter.Int16ToByteArray((short)this.CtrlWidth));
            // These four zero bytes fill the field that Load skips.
            writer.Write((byte)(0));
            writer.Write((byte)(0));
            writer.Write((byte)(0));
            writer.Write((byte)(0));
            writer.Write(StringUtility.UnicodeToANSI(Label, true));
            // The label plus its null plus this padding fill MAX_CTRL_LABEL_LEN+1 bytes; a label
            // longer than the limit makes the array size negative and throws.
            writer.Write(new byte[this.ParentPanel.FunctionPanelFile.Constants.MAX_CTRL_LABEL_LEN - Label.Length]);
        }
    }
}

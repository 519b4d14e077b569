namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    ///
    /// </summary>
    public class FPOutputCtrl : FPOutputCtrlBase {
        protected string m_dfltTextEntry;

        /// <summary>
        /// Initializes a new instance of the <see cref="FPOutputCtrl"/> class.
        /// </summary>
        internal FPOutputCtrl(FPCtrl parentControl)
            : base(parentControl) {
                m_dfltTextEntry = string.Empty;
            // Replaces the ASCII default set by the base constructor.
            m_dfltFormat = NumericDisplayFormat.Scientific;
        }

        /// <summary>
        /// Gets or sets the default text entry.
        /// </summary>
        /// <value>The default text entry.</value>
        public string DfltTextEntry {
            get { return m_dfltTextEntry; }
            set { m_dfltTextEntry = value; }
        }

        /// <summary>
        /// Gets the last test field.
        /// </summary>
        /// <returns></returns>
        protected override string GetLastTestField() {
            return this.DfltTextEntry;
        }

        /// <summary>
        /// Sets the last test field.
        /// </summary>
        /// <param name="textField">The text field.</param>
        protected override void SetLastTestField(string textField) {
            this.DfltTextEntry = textField;
        }

        /// <summary>
        /// Gets the default width.
        /// </summary>
        /// <returns></returns>
        public override int GetDefaultWidth() {
            return 145;
        }
    }
}

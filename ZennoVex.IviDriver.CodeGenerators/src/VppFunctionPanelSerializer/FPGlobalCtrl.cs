namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    ///
    /// </summary>
    public class FPGlobalCtrl : FPOutputCtrl {
        protected string m_globVarName;

        /// <summary>
        /// Initializes a new instance of the <see cref="FPGlobalCtrl"/> class.
        /// </summary>
        internal FPGlobalCtrl(FPCtrl parentControl)
            : base(parentControl) {
                m_globVarName = string.Empty;
        }

        /// <summary>
        /// Gets or sets the name of the glob var.
        /// </summary>
        /// <value>The name of the glob var.</value>
        public string GlobVarName {
            get { return m_globVarName; }
            set { m_globVarName = value; }
        }

        /// <summary>
        /// Gets the last test field.
        /// </summary>
        /// <returns></returns>
        protected override string GetLastTestField() {
            return GlobVarName;
        }

        /// <summary>
        /// Sets the last test field.
        /// </summary>
        /// <param name="textField">The text field.</param>
        protected override void SetLastTestField(string textField) {
            this.GlobVarName = textField;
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

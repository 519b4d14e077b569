namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using ZennoVex.IviDriver.ObjectModel.IviC;

    /// <summary>
    /// Enumeration, instrument commands and IVI-C counterpart of an enumeration member.
    /// </summary>
    public partial class IviNetEnumMember
    {
        private readonly ModelSpecificCollection<EnumMemberInstrumentCommandInfo> instrumentCommandMap =
            new ModelSpecificCollection<EnumMemberInstrumentCommandInfo>();

        /// <summary>
        /// Gets the enumeration the member belongs to.
        /// </summary>
        public IviNetEnum ParentEnum { get; internal set; }

        /// <summary>
        /// Gets the name qualified with the namespace-qualified name of the enumeration.
        /// </summary>
        public string NamespaceQualifiedName
        {
            get { return this.ParentEnum.NamespaceQualifiedName + "." + this.Name; }
        }

        /// <summary>
        /// Gets the instrument command text per model; the empty key stands for all models.
        /// </summary>
        public ModelSpecificCollection<EnumMemberInstrumentCommandInfo> InstrumentCommandMap
        {
            get { return this.instrumentCommandMap; }
        }

        /// <summary>
        /// Gets or sets the IVI-C value the member stands for, null when there is none.
        /// </summary>
        public IviCEnumMember IviCEnumMember { get; set; }
    }
}

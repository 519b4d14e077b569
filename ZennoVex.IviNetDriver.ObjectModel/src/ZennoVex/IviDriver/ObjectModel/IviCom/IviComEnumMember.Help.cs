namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using ZennoVex.IviDriver.ObjectModel.IviC;

    /// <summary>
    /// The parts of an IVI-COM enumeration member the help pages read.
    /// </summary>
    public partial class IviComEnumMember
    {
        /// <summary>
        /// Gets the enumeration that holds the member.
        /// </summary>
        public IviComEnum ParentEnum { get; internal set; }

        /// <summary>
        /// Gets the member name qualified with the enumeration's namespace-qualified name.
        /// </summary>
        public string NamespaceQualifiedName
        {
            get { return this.ParentEnum == null ? this.Name : this.ParentEnum.NamespaceQualifiedName + "." + this.Name; }
        }

        /// <summary>
        /// Gets whether the value is an error code: an HRESULT with the severity bit set.
        /// </summary>
        public bool IsError
        {
            get { return this.Value < 0; }
        }

        /// <summary>
        /// Gets whether the value is a warning code: an HRESULT without the severity bit.
        /// </summary>
        public bool IsWarning
        {
            get { return this.Value >= 0; }
        }

        /// <summary>
        /// Gets or sets the IVI-C counterpart of the member; null when there is none.
        /// </summary>
        public IviCEnumMember IviCEnumMember { get; set; }
    }
}

namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using System.Collections.Generic;

    /// <summary>
    /// The parts of an IVI-COM method or property the help pages read.
    /// </summary>
    public abstract partial class IviComMethodAndPropertyBase
    {
        private readonly Dictionary<string, string> customFields = new Dictionary<string, string>();

        private readonly ModelSpecificCollection<SupportedInfo> supportedMap = new ModelSpecificCollection<SupportedInfo>();

        /// <summary>
        /// Creates a method or property without parameters.
        /// </summary>
        protected IviComMethodAndPropertyBase()
        {
            this.parameters = new ParameterCollection(this);
        }

        /// <summary>
        /// Gets the name qualified with the interface's namespace-qualified name.
        /// </summary>
        public string NamespaceQualifiedName
        {
            get { return this.ParentType == null ? this.Name : this.ParentType.NamespaceQualifiedName + "." + this.Name; }
        }

        /// <summary>
        /// Gets the user-defined documentation fields of the member, by field name.
        /// </summary>
        public Dictionary<string, string> CustomFields
        {
            get { return this.customFields; }
        }

        /// <summary>
        /// Gets or sets the repeated capability the member belongs to; null when it belongs to none.
        /// </summary>
        public RepeatedCapability AssociatedRepeatedCapability { get; set; }

        /// <summary>
        /// Gets whether the member is supported, by model or family; no entry means supported.
        /// </summary>
        public ModelSpecificCollection<SupportedInfo> SupportedMap
        {
            get { return this.supportedMap; }
        }

        /// <summary>
        /// Gets the anchor of the member on a help page: its namespace-qualified name.
        /// </summary>
        public string GetHtmlAnchor()
        {
            return this.NamespaceQualifiedName;
        }

        private sealed class ParameterCollection : NamedItemCollection<IviComParameter>
        {
            private readonly IviComMethodAndPropertyBase owner;

            internal ParameterCollection(IviComMethodAndPropertyBase owner)
                : base(x => x.Name)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, IviComParameter item)
            {
                item.ParentMethodOrProperty = this.owner;
                base.InsertItem(index, item);
            }
        }
    }
}

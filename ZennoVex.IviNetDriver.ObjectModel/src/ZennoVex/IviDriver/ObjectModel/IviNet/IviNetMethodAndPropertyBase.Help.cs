namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// Repeated capability and model support of a method or property.
    /// </summary>
    public abstract partial class IviNetMethodAndPropertyBase
    {
        private readonly ModelSpecificCollection<SupportedInfo> supportedMap = new ModelSpecificCollection<SupportedInfo>();

        /// <summary>
        /// Gets or sets the repeated capability the member belongs to, null when none.
        /// </summary>
        public RepeatedCapability AssociatedRepeatedCapability { get; set; }

        /// <summary>
        /// Gets whether the models support the member; a model without an entry supports it.
        /// </summary>
        public ModelSpecificCollection<SupportedInfo> SupportedMap
        {
            get { return this.supportedMap; }
        }
    }
}

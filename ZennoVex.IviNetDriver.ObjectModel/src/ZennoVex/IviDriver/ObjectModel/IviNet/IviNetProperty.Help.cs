namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// Access, range check and instrument commands of a property.
    /// </summary>
    public partial class IviNetProperty
    {
        private readonly ModelSpecificCollection<PropertyInstrumentCommandInfo> instrumentCommandMap =
            new ModelSpecificCollection<PropertyInstrumentCommandInfo>();

        private readonly RangeCheckInfo rangeCheck = new RangeCheckInfo();

        /// <summary>
        /// Gets the instrument commands per model; the empty key stands for all models.
        /// </summary>
        public ModelSpecificCollection<PropertyInstrumentCommandInfo> InstrumentCommandMap
        {
            get { return this.instrumentCommandMap; }
        }

        /// <summary>
        /// Gets how the values written to the property are checked.
        /// </summary>
        public RangeCheckInfo RangeCheck
        {
            get { return this.rangeCheck; }
        }

        /// <summary>
        /// Gets whether the property is an indexer: it has index parameters.
        /// </summary>
        public bool IsIndexer
        {
            get { return 0 != this.Parameters.Count; }
        }

        /// <summary>
        /// Gets whether the property leads to an interface, e.g. a sub-interface of the driver hierarchy.
        /// </summary>
        public bool IsInterfaceReferenceProperty
        {
            get { return this.Type is IviNetInterface; }
        }

        /// <summary>
        /// Gets whether the property is an indexer that selects an instance of a repeated capability.
        /// </summary>
        public bool IsRepeatedCapabilityIndexer
        {
            get { return this.IsIndexer && null != this.AssociatedRepeatedCapability; }
        }

        /// <summary>
        /// Gets whether the property can be read.
        /// </summary>
        public bool IsReadable
        {
            get { return PropertyAccess.WriteOnly != this.Access; }
        }

        /// <summary>
        /// Gets whether the property can be written.
        /// </summary>
        public bool IsWritable
        {
            get { return PropertyAccess.ReadOnly != this.Access; }
        }
    }
}

namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using ZennoVex.IviDriver.ObjectModel.IviC;

    /// <summary>
    /// The parts of an IVI-COM property the help pages read.
    /// </summary>
    public partial class IviComProperty
    {
        private readonly ModelSpecificCollection<PropertyInstrumentCommandInfo> instrumentCommandMap =
            new ModelSpecificCollection<PropertyInstrumentCommandInfo>();

        private readonly RangeCheckInfo rangeCheck = new RangeCheckInfo();

        /// <summary>
        /// Gets the instrument commands the property's accessors send, by model or family.
        /// </summary>
        public ModelSpecificCollection<PropertyInstrumentCommandInfo> InstrumentCommandMap
        {
            get { return this.instrumentCommandMap; }
        }

        /// <summary>
        /// Gets the values the property accepts, by model or family.
        /// </summary>
        public RangeCheckInfo RangeCheck
        {
            get { return this.rangeCheck; }
        }

        /// <summary>
        /// Gets or sets the IVI-C function that reads the property; null when there is none.
        /// </summary>
        public IviCFunction IviCGetterFunction { get; set; }

        /// <summary>
        /// Gets or sets the IVI-C function that writes the property; null when there is none.
        /// </summary>
        public IviCFunction IviCSetterFunction { get; set; }
    }
}

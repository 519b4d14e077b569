namespace ZennoVex.IviDriver.ObjectModel
{
    using ZennoVex.IviDriver.ObjectModel.IviC;
    using ZennoVex.IviDriver.ObjectModel.IviCom;
    using ZennoVex.IviDriver.ObjectModel.IviNet;

    /// <summary>
    /// Base class of the driver object models (IVI.NET, IVI-COM).
    /// </summary>
    public abstract partial class DriverBase
    {
        /// <summary>
        /// Creates an empty driver object model.
        /// </summary>
        protected DriverBase()
        {
            this.InstrumentFamilies = new NamedItemCollection<InstrumentFamily>(f => f.Name);
        }

        #region '[ Kind and persistence ]'

        /// <summary>
        /// Gets the kind string of the project.
        /// </summary>
        public abstract string ProjectKind { get; }

        /// <summary>
        /// Gets the name of the software module the driver builds.
        /// </summary>
        public abstract string SoftwareModuleName { get; }

        /// <summary>
        /// Creates a new driver object model from XML.
        /// </summary>
        public abstract DriverBase LoadFromXml(string xml);

        /// <summary>
        /// Saves the driver object model to XML.
        /// </summary>
        public abstract string SaveToXml();

        #endregion

        #region '[ Identity ]'

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets the base name of the driver, the project name.
        /// </summary>
        public string BaseName
        {
            get { return this.ProjectName; }
        }

        /// <summary>
        /// Gets or sets the copyright notice.
        /// </summary>
        public string Copyright { get; set; }

        /// <summary>
        /// Gets or sets the default instrument model.
        /// </summary>
        public string DefaultInstrumentModel { get; set; }

        /// <summary>
        /// Gets or sets the driver vendor.
        /// </summary>
        public string DriverVendor { get; set; }

        /// <summary>
        /// Gets or sets the instrument manufacturer.
        /// </summary>
        public string InstrumentManufacturer { get; set; }

        /// <summary>
        /// Gets the instrument families and their models.
        /// </summary>
        public NamedItemCollection<InstrumentFamily> InstrumentFamilies { get; private set; }

        #endregion

        #region '[ Sub-models ]'

        /// <summary>
        /// Gets or sets the IVI.NET part, null for drivers without one.
        /// </summary>
        public IviNetInfo IviNet { get; set; }

        /// <summary>
        /// Gets or sets the IVI-COM part, null for drivers without one.
        /// </summary>
        public IviComInfo IviCom { get; set; }

        /// <summary>
        /// Gets or sets the IVI-C part, null when there is no IVI-C wrapper.
        /// </summary>
        public IviCInfo IviC { get; set; }

        #endregion
    }
}

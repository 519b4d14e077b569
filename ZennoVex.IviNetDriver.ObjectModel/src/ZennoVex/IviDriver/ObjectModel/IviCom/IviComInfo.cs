namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using ZennoVex.IviDriver.ObjectModel.Serialization;

    /// <summary>
    /// IVI-COM part of a driver object model.
    /// </summary>
    public class IviComInfo
    {
        private readonly IviComTypeLibrary typeLib = new IviComTypeLibrary();

        /// <summary>
        /// Creates the IVI-COM part of the specified driver.
        /// </summary>
        public IviComInfo(DriverBase driver)
        {
            this.Driver = driver;
        }

        /// <summary>
        /// Gets the driver this part belongs to.
        /// </summary>
        internal DriverBase Driver { get; private set; }

        /// <summary>
        /// Gets the type library of the driver.
        /// </summary>
        public IviComTypeLibrary TypeLib
        {
            get { return this.typeLib; }
        }

        /// <summary>
        /// Gets or sets the version of the driver.
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Gets or sets the lowest IVI version the driver requires.
        /// </summary>
        public Version MinimalIviVersion { get; set; }

        /// <summary>
        /// Gets or sets the description of the driver.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a MATLAB wrapper is built for the driver.
        /// </summary>
        public bool MatlabWrapperEnabled { get; set; }

        /// <summary>
        /// Gets or sets the instrument class the MATLAB wrapper presents first.
        /// </summary>
        public IviInstrumentClassInfo MatlabPrimaryInstrumentClass { get; set; }

        /// <summary>
        /// Adds the inherent IVI-COM capabilities: the IVI driver type library with its inherent
        /// interfaces, which the root class implements.
        /// </summary>
        internal void AddInherentCapabilities()
        {
            var lib = new IviComTypeLibrary { Name = StringDecoder.Decode("ᒲᓟᓒᒭᓛᓒᓟᓎᓛᒵᓒᓋ") };
            lib.FileName = lib.Name + StringDecoder.Decode("ᒗᓍᓕᓕ");
            var inherent = new[]
            {
                StringDecoder.Decode("ᒲᒲᓟᓒᒭᓛᓒᓟᓎᓛ"),
                StringDecoder.Decode("ᒲᒲᓟᓒᒬᓘᓖᓙᓘᓗᓎᓗᓝᒲᓍᓎᓗᓝᓒᓝᓢ"),
                StringDecoder.Decode("ᒲᒲᓟᓒᒬᓕᓊᓜᓜᓀᓛᓊᓙᓙᓎᓛ")
            }.Select(name => new IviComInterface { Name = name, ParentTypeLibrary = lib }).ToList();
            inherent.ForEach(lib.Interfaces.Add);
            this.typeLib.ReferencedTypeLibraries.Add(lib);
            foreach (IviComClass rootClass in this.typeLib.Classes.Where(c => c.IsRootClass))
            {
                inherent.ForEach(rootClass.BaseInterfaces.Add);
            }
        }

        /// <summary>
        /// Writes this part as an XML element.
        /// </summary>
        internal XElement WriteXml(XNamespace ns)
        {
            return new XElement(ns + "IviCom",
                XmlModel.Attribute("Version", this.Version),
                XmlModel.Attribute("MinimalIviVersion", this.MinimalIviVersion),
                XmlModel.Attribute("Description", this.Description),
                XmlModel.Attribute("MatlabWrapperEnabled", this.MatlabWrapperEnabled),
                XmlModel.Attribute("MatlabPrimaryInstrumentClass",
                    this.MatlabPrimaryInstrumentClass == null ? null : this.MatlabPrimaryInstrumentClass.Name),
                IviComXml.WriteTypeLibrary(ns, this.typeLib));
        }

        /// <summary>
        /// Reads this part from the XML element <see cref="WriteXml"/> wrote.
        /// </summary>
        internal void ReadXml(XElement element, XNamespace ns)
        {
            this.Version = XmlModel.ReadVersion(element, "Version");
            this.MinimalIviVersion = XmlModel.ReadVersion(element, "MinimalIviVersion");
            this.Description = (string)element.Attribute("Description");
            this.MatlabWrapperEnabled = (bool)element.Attribute("MatlabWrapperEnabled");
            this.MatlabPrimaryInstrumentClass = this.Driver.IviInstrumentClasses[(string)element.Attribute("MatlabPrimaryInstrumentClass")];
            IviComXml.ReadTypeLibrary(element.Element(ns + "TypeLibrary"), ns, this.typeLib, this.Driver);
        }
    }
}

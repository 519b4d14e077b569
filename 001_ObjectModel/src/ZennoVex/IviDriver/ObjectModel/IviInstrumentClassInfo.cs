namespace ZennoVex.IviDriver.ObjectModel
{
    using System;
    using ZennoVex.IviDriver.ObjectModel.IviNet;

    /// <summary>
    /// An IVI instrument class a driver complies with.
    /// </summary>
    public partial class IviInstrumentClassInfo
    {
        /// <summary>
        /// Creates the information for an instrument class.
        /// </summary>
        internal IviInstrumentClassInfo(string name, Version version, IviNetInterface iviNetRootInterface)
        {
            this.Name = name;
            this.Version = version;
            this.IviNetRootInterface = iviNetRootInterface;
        }

        /// <summary>
        /// Gets the name of the instrument class.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the version of the instrument class.
        /// </summary>
        public Version Version { get; private set; }

        /// <summary>
        /// Gets the IVI.NET root interface of the instrument class.
        /// </summary>
        internal IviNetInterface IviNetRootInterface { get; private set; }
    }
}

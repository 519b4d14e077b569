namespace ZennoVex.IviDriver.ObjectModel
{
    using System;
    using ZennoVex.IviDriver.ObjectModel.IviNet;

    /// <summary>
    /// An IVI instrument class a driver complies with.
    /// </summary>
    public partial class IviInstrumentClassInfo : IviSpecificationInfo
    {
        /// <summary>
        /// Creates the information for an instrument class.
        /// </summary>
        internal IviInstrumentClassInfo(string name, Version version, IviNetInterface iviNetRootInterface)
            : base(name, version)
        {
            this.IviNetRootInterface = iviNetRootInterface;
        }

        /// <summary>
        /// Gets the IVI.NET root interface of the instrument class.
        /// </summary>
        internal IviNetInterface IviNetRootInterface { get; private set; }
    }
}

namespace ZennoVex.IviDriver.ObjectModel
{
    using ZennoVex.IviDriver.ObjectModel.IviCom;

    /// <summary>
    /// The IVI-COM side of an IVI instrument class.
    /// </summary>
    public partial class IviInstrumentClassInfo
    {
        /// <summary>
        /// Gets the IVI-COM root interface and type library of the class.
        /// </summary>
        public IviComInstrumentClassInfo IviCom
        {
            get { return new IviComInstrumentClassInfo(this.IviComRootInterface); }
        }

        internal IviComInterface IviComRootInterface { get; set; }
    }
}

namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// The LXI synchronization class of the LXI settings.
    /// </summary>
    public partial class LxiInfo
    {
        /// <summary>
        /// Gets or sets the IVI LXI synchronization instrument class the driver complies with, null when none.
        /// </summary>
        public IviInstrumentClassInfo IviLxiSync { get; set; }
    }
}

namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// LXI settings of a driver.
    /// </summary>
    public partial class LxiInfo
    {
        /// <summary>
        /// Creates LXI settings with the specified compliance level.
        /// </summary>
        internal LxiInfo(LxiComplianceLevel complianceLevel)
        {
            this.ComplianceLevel = complianceLevel;
        }

        /// <summary>
        /// Gets the LXI compliance level.
        /// </summary>
        public LxiComplianceLevel ComplianceLevel { get; private set; }
    }
}

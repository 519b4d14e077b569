namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// LXI compliance level of a driver.
    /// </summary>
    public enum LxiComplianceLevel
    {
        /// <summary>
        /// None.
        /// </summary>
        None,

        /// <summary>
        /// Full.
        /// </summary>
        Full,

        /// <summary>
        /// Partial.
        /// </summary>
        Partial,

        /// <summary>
        /// OnePointFour.
        /// </summary>
        OnePointFour,

        /// <summary>
        /// TwoPointZero.
        /// </summary>
        TwoPointZero
    }
}

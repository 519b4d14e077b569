namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// View a driver project is shown in.
    /// </summary>
    public enum ProjectView
    {
        /// <summary>
        /// Standard.
        /// </summary>
        Standard
    }
}

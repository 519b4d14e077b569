namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// Style of a property range check.
    /// </summary>
    public enum RangeCheckStyle
    {
        /// <summary>
        /// None.
        /// </summary>
        None,

        /// <summary>
        /// Range.
        /// </summary>
        Range,

        /// <summary>
        /// List.
        /// </summary>
        List,

        /// <summary>
        /// Ranged.
        /// </summary>
        Ranged = Range,

        /// <summary>
        /// Discrete.
        /// </summary>
        Discrete = List
    }
}

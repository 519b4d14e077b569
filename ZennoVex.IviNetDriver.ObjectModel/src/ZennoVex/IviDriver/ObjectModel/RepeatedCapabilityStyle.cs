namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// Style of a repeated capability.
    /// </summary>
    public enum RepeatedCapabilityStyle
    {
        /// <summary>
        /// Selector.
        /// </summary>
        Selector,

        /// <summary>
        /// Collection.
        /// </summary>
        Collection,

        /// <summary>
        /// Parameter.
        /// </summary>
        Parameter,

        /// <summary>
        /// Array.
        /// </summary>
        Array
    }
}

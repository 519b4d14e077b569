namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// Kind of an IVI attribute.
    /// </summary>
    public enum AttributeKind
    {
        /// <summary>
        /// CoreAttribute.
        /// </summary>
        CoreAttribute,

        /// <summary>
        /// RepCapIndexer.
        /// </summary>
        RepCapIndexer
    }
}

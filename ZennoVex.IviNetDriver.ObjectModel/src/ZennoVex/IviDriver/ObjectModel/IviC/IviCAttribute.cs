namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    /// <summary>
    /// This type represents an attribute of an IVI-C library.
    /// </summary>
    public partial class IviCAttribute : IviCNode
    {
        /// <summary>
        /// Gets or sets the type of the attribute.
        /// </summary>
        public IviCType Type { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether only an IVI class driver implements the
        /// attribute; a specific driver's library does not keep it.
        /// </summary>
        public bool IsClassDriverAttribute { get; set; }
    }
}

namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// Access of a property.
    /// </summary>
    public enum PropertyAccess
    {
        /// <summary>
        /// ReadWrite.
        /// </summary>
        ReadWrite,

        /// <summary>
        /// ReadOnly.
        /// </summary>
        ReadOnly,

        /// <summary>
        /// WriteOnly.
        /// </summary>
        WriteOnly,

        /// <summary>
        /// Read.
        /// </summary>
        Read = ReadOnly,

        /// <summary>
        /// Write.
        /// </summary>
        Write = WriteOnly,

        /// <summary>
        /// Get.
        /// </summary>
        Get = ReadOnly,

        /// <summary>
        /// Set.
        /// </summary>
        Set = WriteOnly
    }
}

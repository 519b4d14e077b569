namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    /// <summary>
    /// This type represents an error code of an IVI-C library.
    /// </summary>
    public class IviCError
    {
        /// <summary>
        /// Gets or sets the name of the error with the library prefix.
        /// </summary>
        public string PrefixedName { get; set; }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the help text of the error.
        /// </summary>
        public string HelpSummary { get; set; }

        /// <summary>
        /// Gets or sets whether the error is left out of the library.
        /// </summary>
        public bool Excluded { get; set; }
    }
}

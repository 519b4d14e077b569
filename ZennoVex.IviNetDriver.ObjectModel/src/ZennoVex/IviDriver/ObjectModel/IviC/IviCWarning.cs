namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    /// <summary>
    /// This type represents a warning code of an IVI-C library.
    /// </summary>
    public class IviCWarning
    {
        /// <summary>
        /// Gets or sets the name of the warning with the library prefix.
        /// </summary>
        public string PrefixedName { get; set; }

        /// <summary>
        /// Gets or sets the warning code.
        /// </summary>
        public int WarningCode { get; set; }

        /// <summary>
        /// Gets or sets the help text of the warning.
        /// </summary>
        public string HelpSummary { get; set; }

        /// <summary>
        /// Gets or sets whether the warning is left out of the library.
        /// </summary>
        public bool Excluded { get; set; }
    }
}

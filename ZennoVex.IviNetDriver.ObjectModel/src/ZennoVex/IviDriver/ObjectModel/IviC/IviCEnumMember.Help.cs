namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    /// <summary>
    /// The parts of an IVI-C enumeration member the help pages read.
    /// </summary>
    public partial class IviCEnumMember
    {
        /// <summary>
        /// Gets or sets the name shown for the member.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the value of the member.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Gets or sets the help text of the member.
        /// </summary>
        public string HelpSummary { get; set; }

        /// <summary>
        /// Gets or sets whether the member is left out of the library.
        /// </summary>
        public bool Excluded { get; set; }
    }
}

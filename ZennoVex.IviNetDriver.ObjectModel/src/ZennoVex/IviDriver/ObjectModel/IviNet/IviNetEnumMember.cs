namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// A member of an enumeration.
    /// </summary>
    public partial class IviNetEnumMember
    {
        /// <summary>
        /// Creates an enumeration member.
        /// </summary>
        internal IviNetEnumMember(string name, long value)
        {
            this.Name = name;
            this.Value = value;
        }

        /// <summary>
        /// Gets the name of the member.
        /// </summary>
        internal string Name { get; private set; }

        /// <summary>
        /// Gets the value of the member.
        /// </summary>
        internal long Value { get; private set; }

        /// <summary>
        /// Gets or sets the help summary of the member.
        /// </summary>
        internal string HelpSummary { get; set; }
    }
}

namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type represents one member of an IVI-COM enum.
    /// </summary>
    public partial class IviComEnumMember
    {
        /// <summary>
        /// Gets or sets the help summary of the member.
        /// </summary>
        public string HelpSummary { get; set; }
    }
}

namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type represents one member of an IVI-COM enum.
    /// </summary>
    public partial class IviComEnumMember
    {
        /// <summary>
        /// Gets or sets the name of the member.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value of the member.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Gets or sets the message reported for the code, when the member is an error or a warning.
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}

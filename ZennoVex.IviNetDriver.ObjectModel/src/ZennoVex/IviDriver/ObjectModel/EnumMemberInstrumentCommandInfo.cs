namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// The instrument command text an enumeration member stands for.
    /// </summary>
    public class EnumMemberInstrumentCommandInfo
    {
        /// <summary>
        /// Gets the name of the enumeration member.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the command text, empty when there is none.
        /// </summary>
        public string Command { get; private set; }
    }
}

namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// The instrument command a method sends; placeholders in braces stand for parameters and repeated capabilities.
    /// </summary>
    public class MethodInstrumentCommandInfo
    {
        /// <summary>
        /// Creates the entry.
        /// </summary>
        public MethodInstrumentCommandInfo(string command)
        {
            this.Command = command;
            this.EnumMemberCommands = new NamedItemCollection<EnumMemberInstrumentCommandInfo>(c => c.Name);
        }

        /// <summary>
        /// Gets the command text, empty when there is none.
        /// </summary>
        public string Command { get; private set; }

        /// <summary>
        /// Gets the command texts of the enumeration members the command uses.
        /// </summary>
        public NamedItemCollection<EnumMemberInstrumentCommandInfo> EnumMemberCommands { get; private set; }
    }
}

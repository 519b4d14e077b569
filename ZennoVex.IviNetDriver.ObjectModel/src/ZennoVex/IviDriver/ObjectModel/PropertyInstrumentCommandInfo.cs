namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// The instrument commands that read and write a property.
    /// </summary>
    public class PropertyInstrumentCommandInfo
    {
        /// <summary>
        /// Creates the entry.
        /// </summary>
        public PropertyInstrumentCommandInfo(string getterCommand, string setterCommand)
        {
            this.GetterCommand = getterCommand;
            this.SetterCommand = setterCommand;
            this.EnumMemberCommands = new NamedItemCollection<EnumMemberInstrumentCommandInfo>(c => c.Name);
        }

        /// <summary>
        /// Gets the command that reads the property, empty when there is none.
        /// </summary>
        public string GetterCommand { get; private set; }

        /// <summary>
        /// Gets the command that writes the property, empty when there is none.
        /// </summary>
        public string SetterCommand { get; private set; }

        /// <summary>
        /// Gets the command texts of the enumeration members the commands use.
        /// </summary>
        public NamedItemCollection<EnumMemberInstrumentCommandInfo> EnumMemberCommands { get; private set; }
    }
}

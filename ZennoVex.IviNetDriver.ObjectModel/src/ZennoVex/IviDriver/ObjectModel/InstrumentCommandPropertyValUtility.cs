namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// Names the parameter an instrument command of a property uses for the property's value.
    /// </summary>
    public static class InstrumentCommandPropertyValUtility
    {
        /// <summary>
        /// The parameter name that stands for the property value in a property's command.
        /// </summary>
        public const string InstrumentCommandParamPropertyValue = "value";
    }
}

namespace ZennoVex.IviDriver.CodeGenerators.Templates
{
    /// <summary>
    /// Names the generated help shares with the object model.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The name of the IVI driver type library that every IVI-COM driver type library references.
        /// </summary>
        public static readonly string IviDriverLibraryName = StringDecoder.Decode("ᒲᓟᓒᒭᓛᓒᓟᓎᓛᒵᓒᓋ");
    }
}

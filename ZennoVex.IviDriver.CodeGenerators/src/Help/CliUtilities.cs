namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    using ZennoVex.IviDriver.ObjectModel.IviC;

    /// <summary>
    /// Helpers for the IVI-C pages of the help.
    /// </summary>
    internal static class CliUtilities
    {
        /// <summary>
        /// The folder of the IVI-C driver's help files that the function pages refer to: the
        /// library prefix in lower case.
        /// </summary>
        public static string GetHelpFileFolder(IviCLibrary library)
        {
            return (library.Prefix ?? string.Empty).ToLowerInvariant();
        }
    }
}

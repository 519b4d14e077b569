namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// The folder of the help project that holds the HTML topics.
    /// </summary>
    internal static class HtmlHelpDirectoryInfo
    {
        /// <summary>
        /// The topic folder as the start of a topic path, as the topic file paths write it.
        /// </summary>
        internal const string HelpHtmlSubdirectoryName = "Html\\";
    }
}

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Gives the name formatters of the help builder: page text, flat table of contents and class hierarchy.
    /// </summary>
    internal static class IviNetEntityNameGenerator
    {
        /// <summary>
        /// Returns the formatter for names in page text and topic titles.
        /// </summary>
        internal static IIviNetDriverHelpNameFormatter Create()
        {
            return IviNetDriverNameFormatters.PageContent;
        }

        /// <summary>
        /// Returns the formatter for the nodes of the flat table of contents.
        /// </summary>
        internal static IIviNetDriverHelpNameFormatter CreateForTableOfContents()
        {
            return IviNetDriverNameFormatters.TocFlatNode;
        }

        /// <summary>
        /// Returns the formatter for the nodes of the class hierarchy.
        /// </summary>
        internal static IIviNetDriverHelpNameFormatter CreateForHierarchy()
        {
            return IviNetDriverNameFormatters.TocHierarchyNode;
        }
    }
}

using System;
using System.Linq;
using System.Text;

using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Generator for generating the HTML file for a C library provided by a driver member.
    /// </summary>
    public class IviCLibraryHtmlFileGenerator : IviComDriverHtmlTemplatizedGenerator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IviCLibraryHtmlFileGenerator"/> class.
        /// </summary>
        /// <param name="template">The template.</param>
        public IviCLibraryHtmlFileGenerator(IviComDriverHtmlTemplate template)
            : base(template)
        {
        }

        /// <summary>
        /// Builds the file content string.
        /// </summary>
        /// <param name="library">The C library.</param>
        /// <param name="driver">The driver the C library belongs to.</param>
        /// <param name="kind">If <c>FunctionsAndAttributes</c>, the entire library
        /// including the FunctionsAndAttributes lists is documented. If <c>FunctionsOnly</c>, only
        /// the FunctionsAndAttributes list is documented. If <c>AttributesOnly</c>, only the
        /// AttributesOnly list is documented.</param>
        /// <returns>The file content.</returns>
        public string GetFileContent(IviCLibrary library, PageKind kind, DriverBase driver)
        {
            return GetFileContent(library, kind, driver, false);
        }

        /// <summary>
        /// Builds the file content string.
        /// </summary>
        /// <param name="library">The C library.</param>
        /// <param name="driver">The driver the C library belongs to.</param>
        /// <param name="kind">If <c>FunctionsAndAttributes</c>, the entire library
        /// including the FunctionsAndAttributes lists is documented. If <c>FunctionsOnly</c>, only
        /// the FunctionsAndAttributes list is documented. If <c>AttributesOnly</c>, only the
        /// AttributesOnly list is documented.</param>
        /// <param name="design">If <c>true</c>, the output file will be augmented
        /// with special design tags that can be processed by a special tool to
        /// display IntelliSense help while editing the file.</param>
        /// <returns>The file content.</returns>
        public string GetFileContent(IviCLibrary library, PageKind kind, DriverBase driver, bool design)
        {
            if (library == null)
                throw new ArgumentNullException("library");

            if (driver == null)
                throw new ArgumentNullException("driver");

            // Each page kind picks a different template. An undefined PageKind value falls through
            // the switch, leaving content empty, so only an empty string results.
            StringBuilder content = new StringBuilder();

            switch (kind)
            {
                case PageKind.FunctionsAndAttributes:
                    content.Append(Template.IviCLibraryFileContent);
                    break;

                case PageKind.FunctionsOnly:
                    content.Append(Template.IviCLibraryFunctionsFileContent);
                    break;

                case PageKind.AttributesOnly:
                    content.Append(Template.IviCLibraryAttributesFileContent);
                    break;
            }

            // Header and footer are filled before the library placeholders, so any placeholders
            // they add are still replaced.
            ReplaceHeader(driver, content, design);
            ReplaceFooter(driver, content);
            // The two link targets are derived from the prefix. For example, a prefix "ag34" gives
            // "ag34.htm" and "ag34_desc.htm".
            content.Replace("$$LibraryPrefixedWebsiteReference$$", library.Prefix + ".htm");
            content.Replace("$$LibraryPrefixedWebsiteReferenceAll$$", library.Prefix + "_desc.htm");
            content.Replace("$$LibraryPrefix$$", library.Prefix);
            // ToUpper and ToLower use the current culture, so the cased prefixes can differ
            // between machines with different culture settings.
            content.Replace("$$LibraryPrefixUpperCase$$", library.Prefix.ToUpper());
            content.Replace("$$LibraryPrefixLowerCase$$", library.Prefix.ToLower());
            // Both lists are always built, even when the chosen template has no placeholder for
            // one of them.
            content.Replace("$$IviCFunctionMemberLink$$", GetFunctionLinks(library));
            content.Replace("$$IviCAttributeMemberLink$$", GetAttributeLinks(library));
            return content.ToString();
        }

        private string GetFunctionLinks(IviCLibrary library)
        {
            StringBuilder description = new StringBuilder();

            // Functions are listed in alphabetical order by unprefixed Name, using a
            // culture-sensitive comparison, and excluded ones are omitted. Each link is followed
            // by a line break.
            foreach (IviCFunction func in library.GetAllFunctions().OrderBy<IviCFunction, string>(GetFunctionNameString))
            {
                if (!func.Excluded)
                    description.AppendLine(GetFunctionLink(func));
            }

            return description.ToString();
        }

        private string GetFunctionLink(IviCFunction f)
        {
            StringBuilder description = new StringBuilder(Template.IviCLibraryFunction);

            description.Replace("$$PrefixedName$$", f.PrefixedName);
            description.Replace("$$Summary$$", TextUtility.TextToHtmlAttribute(f.HelpSummary));
            description.Replace("$$Sublink$$", GetLink(f));

            return description.ToString();
        }

        private string GetAttributeLinks(IviCLibrary library)
        {
            StringBuilder description = new StringBuilder();

            // Attributes follow the same rules as functions: sorted by unprefixed Name, excluded
            // ones skipped, one line per link.
            foreach (IviCAttribute attribute in library.GetAllAttributes().OrderBy<IviCAttribute, string>(GetAttributeNameString))
            {
                if (!attribute.Excluded)
                    description.AppendLine(GetIviCAttributeLink(attribute));
            }

            return description.ToString();
        }

        private string GetIviCAttributeLink(IviCAttribute attribute)
        {
            StringBuilder description = new StringBuilder(Template.IviCLibraryAttribute);

            description.Replace("$$PrefixedName$$", attribute.PrefixedName);
            description.Replace("$$Summary$$", TextUtility.TextToHtmlAttribute(attribute.HelpSummary));
            description.Replace("$$Sublink$$", GetLink(attribute));

            return description.ToString();
        }

        #region HelperFunctions
        /// <summary>
        /// These are key selectors for OrderBy. A null Name sorts first and does not throw.
        /// </summary>
        private static string GetFunctionNameString(IviCFunction f)
        {
            return f.Name;
        }

        private static string GetAttributeNameString(IviCAttribute attribute)
        {
            return attribute.Name;
        }
        #endregion

        /// <summary>
        /// Describes what documentation is generated.
        /// </summary>
        public enum PageKind
        {
            /// <summary>
            /// The entire library including the FunctionsAndAttributes lists is documented.
            /// </summary>
            FunctionsAndAttributes,

            /// <summary>
            /// Only the FunctionsAndAttributes list is documented.
            /// </summary>
            FunctionsOnly,

            /// <summary>
            /// Only the AttributesOnly list is documented.
            /// </summary>
            AttributesOnly
        }
    }
}

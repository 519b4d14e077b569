/*
 * Builds the HTML help page for one enumeration by copying the enum page template into a
 * StringBuilder and swapping each placeholder tag for generated text. GetFileContent fills the
 * shared header, footer and custom fields, then inserts text from the private helpers: an index
 * list with one entry per member, a value table, and syntax blocks. Each helper starts from its
 * own template fragment and returns a finished string. The design flag switches to an editing
 * view: summaries pass through ReplaceDesignTags, empty member summaries get a missing-description
 * marker, and the Visual Basic syntax block is dropped.
 */
using System;
using System.Text;
using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    public class IviNetEnumHtmlFileGenerator : IviNetDriverHtmlTemplatizedGenerator
    {
        public IviNetEnumHtmlFileGenerator(IviNetDriverHtmlTemplate template)
            :
                base(template)
        {
            // Do nothing.
        }

        #region Public Methods

        /// <summary>
        /// Shorthand for the normal published page, with the design flag set to false.
        /// </summary>
        public string GetFileContent(IviNetEnum enm, DriverBase driver)
        {
            return this.GetFileContent(enm, driver, false);
        }

        /// <summary>
        /// Throws ArgumentNullException when enm or driver is null. StringBuilder.Replace swaps
        /// every occurrence of a tag, so the header, footer and custom fields are filled first. Any
        /// tag text they bring in is then also filled by the replacements that follow.
        /// </summary>
        public string GetFileContent(IviNetEnum enm, DriverBase driver, bool design)
        {
            if (enm == null)
            {
                throw new ArgumentNullException(Strings.CommonObjectMemberName);
            }

            if (driver == null)
            {
                throw new ArgumentNullException(Strings.CommonText_Driver);
            }

            StringBuilder s = new StringBuilder(base.Template.IviNetEnumFileContent);

            this.ReplaceHeader(driver, s, design);
            this.ReplaceFooter(driver, s);
            base.ReplaceCustomFields(enm.CustomFields, s, Strings.CommonText_IviNetEnum);

            s.Replace(Strings.TemplateTag_DriverUrl, base.GetLink(enm.ParentAssembly));
            // The one-argument GetValues builds the index entries, while the two-argument overload
            // below builds the full value table.
            s.Replace(Strings.TemplateTag_IviNetEnumIndexValues, this.GetValues(enm));
            s.Replace(Strings.TemplateTag_IviNetEnumKeyword, this.GetKeyword(enm, design));
            s.Replace(Strings.TemplateTag_AssemblyName, enm.ParentAssembly.Name);
            s.Replace(Strings.TemplateTag_AssemblyFileName, enm.ParentAssembly.FileName);
            s.Replace(Strings.TemplateTag_IviNetEnumSummary, this.ReplaceDesignTags(TextUtility.TextToHtmlAttribute(enm.HelpSummary), "help-tag", design));

            s.Replace(Strings.TemplateTag_IviNetEnumValues, this.GetValues(enm, design));
            s.Replace(Strings.TemplateTag_NetNamespaceName, enm.Namespace);

            s.Replace(Strings.TemplateTag_IviNetEnumName, IviNetDriverNameFormatters.PageContent.GetName(enm));
            s.Replace(Strings.TemplateTag_IviNetEnumName_NamespaceQualifed, IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(enm));

            return (s.ToString());
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Appends one index entry per member, each ending with a line break, in the order of
        /// enm.Members. An enum with no members yields an empty string.
        /// </summary>
        private string GetValues(IviNetEnum enm)
        {
            StringBuilder s = new StringBuilder();

            foreach (IviNetEnumMember member in enm.Members)
            {
                s.AppendLine(this.GetValue(member));
            }

            return (s.ToString());
        }

        /// <summary>
        /// Fills the index-entry fragment with three names: the parent enum's display name, the
        /// member's plain name and the member's namespace-qualified name.
        /// </summary>
        private string GetValue(IviNetEnumMember member)
        {
            StringBuilder s = new StringBuilder(Template.IviNetEnumIndexValue);

            s.Replace(Strings.TemplateTag_IviNetEnumName, IviNetDriverNameFormatters.PageContent.GetName(member.ParentEnum));

            s.Replace(Strings.TemplateTag_IviNetEnumValueName, member.Name);
            s.Replace(Strings.TemplateTag_IviNetEnumValueName_NamespaceQualifed, member.NamespaceQualifiedName);

            return (s.ToString());
        }

        /// <summary>
        /// When the enum has no members, the value table tag is replaced with an empty string. The
        /// whole section then drops out of the page rather than showing an empty table wrapper.
        /// </summary>
        private string GetValues(IviNetEnum enm, bool design)
        {
            StringBuilder s = new StringBuilder();

            if (enm.Members.Count > 0)
            {
                s.Append(Template.IviNetEnumValues);

                s.Replace(Strings.TemplateTag_IviNetEnumName, IviNetDriverNameFormatters.PageContent.GetName(enm));
                s.Replace(Strings.TemplateTag_IviNetEnumValueList, this.GetValuesNested(enm, design));
            }

            return (s.ToString());
        }

        private string GetValuesNested(IviNetEnum enm, bool design)
        {
            StringBuilder s = new StringBuilder();

            foreach (IviNetEnumMember member in enm.Members)
            {
                s.AppendLine(this.GetValueNested(member, design));
            }

            return (s.ToString());
        }

        /// <summary>
        /// Converts the summary to HTML attribute text before the emptiness check, so the
        /// missing-description marker is used only in design mode and only when the converted text
        /// is empty.
        /// </summary>
        private string GetValueNested(IviNetEnumMember member, bool design)
        {
            StringBuilder s = new StringBuilder(Template.IviNetEnumValue);

            string memberSummary = TextUtility.TextToHtmlAttribute(member.HelpSummary);
            if ((design == true) && (memberSummary.Length == 0))
            {
                memberSummary = Strings.CommonText_MissingDescriptionTag;
            }

            s.Replace(Strings.TemplateTag_IviNetEnumValueName, member.Name);
            // The raw member value is inserted through the format string held in
            // TemplateTag_IviNetEnumValue_Format rather than through ToString.
            s.Replace(Strings.TemplateTag_IviNetEnumValue, String.Format(Strings.TemplateTag_IviNetEnumValue_Format, member.Value));
            // Concatenating with String.Empty passes the member name as the design tag key. A null
            // Name becomes an empty string instead of null.
            s.Replace(Strings.TemplateTag_IviNetEnumValueSummary, this.ReplaceDesignTags(memberSummary, String.Empty + member.Name, design));

            return (s.ToString());
        }

        /// <summary>
        /// Outside design mode the Visual Basic syntax comes first and the C# syntax second, each
        /// followed by a line break. In design mode only the C# block is produced.
        /// </summary>
        private string GetKeyword(IviNetEnum enm, bool design)
        {
            StringBuilder s = new StringBuilder();

            if (!design)
            {
                s.AppendLine(this.GetSyntaxVisualBasic(enm));
            }

            s.AppendLine(this.GetSyntaxCSharp(enm));

            return (s.ToString());
        }

        private string GetSyntaxVisualBasic(IviNetEnum enm)
        {
            StringBuilder s = new StringBuilder(Template.IviNetEnumSyntaxVisualBasic);

            s.Replace(Strings.TemplateTag_IviNetEnumName, IviNetDriverNameFormatters.VbNetPageContent.GetName(enm));

            return (s.ToString());
        }

        private string GetSyntaxCSharp(IviNetEnum enm)
        {
            StringBuilder s = new StringBuilder(Template.IviNetEnumSyntaxCSharp);

            s.Replace(Strings.TemplateTag_IviNetEnumName, IviNetDriverNameFormatters.CSharpPageContent.GetName(enm));

            return (s.ToString());
        }

        #endregion
    }
}

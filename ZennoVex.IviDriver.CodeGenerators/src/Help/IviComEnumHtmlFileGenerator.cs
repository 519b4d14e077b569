/*
 * Renders the HTML help page for one COM enum by filling the enum page template with the header,
 * footer, custom fields, syntax snippets, a member index and a member value table. Each part comes
 * from a helper that copies its own template fragment into a new builder and replaces that
 * fragment's tokens, and the result is then spliced into the page. The design flag defaults to
 * false. When it is set, only the C# syntax is shown, summaries pass through ReplaceDesignTags
 * with per-field ids, and empty member summaries get prompt text.
 */
using System;
using System.Text;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    public class IviComEnumHtmlFileGenerator : IviComDriverHtmlTemplatizedGenerator
    {
        public IviComEnumHtmlFileGenerator(IviComDriverHtmlTemplate template)
            : base(template)
        {
        }

        public string GetFileContent(IviComEnum enm, DriverBase driver)
        {
            return GetFileContent(enm, driver, false);
        }

        public string GetFileContent(IviComEnum enm, DriverBase driver, bool design)
        {
            if (enm == null)
                throw new ArgumentNullException("enm");
            if (driver == null)
                throw new ArgumentNullException("driver");

            // Fragments are inserted before plain tokens such as ||TemplateName|| are replaced, so
            // any of those tokens still inside an inserted fragment or help text are filled by the
            // later lines too.
            StringBuilder sb = new StringBuilder(Template.IviComEnumFileContent);
            ReplaceHeader(driver, sb, design);
            ReplaceFooter(driver, sb);
            ReplaceCustomFields(driver, enm.CustomFields, sb, "TemplateCustomField");
            sb.Replace("||TemplateTypeLibraryLink||", GetLink(enm.ParentTypeLibrary));
            sb.Replace("||TemplateEnumBody||", GetEnumBodySection(enm));
            // The declaration token receives the language syntax snippets, while
            // ||TemplateHelpDetail|| below receives the member value table.
            sb.Replace("||TemplateDeclaration||", GetHtmlHelpDetailSection(enm, design));
            sb.Replace("||TemplateTypeLibraryAssemblyName||", enm.ParentTypeLibrary.AssemblyName);
            sb.Replace("||TemplateTypeLibraryAssemblyFileName||", enm.ParentTypeLibrary.AssemblyFileName);
            sb.Replace("||TemplateHelpSummary||", ReplaceDesignTags(TextUtility.TextToHtmlAttribute(enm.HelpSummary), "helpsummaryprefix", design));
            sb.Replace("||TemplateHelpDetail||", GetDeclarationSection(enm, design));
            sb.Replace("||TemplateTypeLibraryNamespace||", enm.ParentTypeLibrary.Namespace);
            sb.Replace("||TemplateName||", enm.Name);
            sb.Replace("||TemplateNamespaceQualifiedName||", enm.NamespaceQualifiedName);

            return sb.ToString();
        }


        private string GetEnumBodySection(IviComEnum enm)
        {
            StringBuilder sb = new StringBuilder();
            // Adds one index block per member, each followed by a newline, in the order Members
            // yields them; an enum with no members gives an empty string.
            foreach (IviComEnumMember mem in enm.Members)
                sb.AppendLine(GetEnumBlocks(mem));
            return sb.ToString();
        }

        private string GetEnumBlocks(IviComEnumMember mem)
        {
            StringBuilder sb = new StringBuilder(Template.IviComEnumIndexValue);
            sb.Replace("||TemplateName||", mem.ParentEnum.Name);
            sb.Replace("||TemplateEnumMemberName||", mem.Name);
            sb.Replace("||TemplateEnumMemberNamespaceQualifiedName||", mem.NamespaceQualifiedName);
            return sb.ToString();
        }

        private string GetDeclarationSection(IviComEnum enm, bool design)
        {
            StringBuilder sb = new StringBuilder();
            // With no members the values fragment is left out entirely, so the page gets an empty
            // string at this token.
            if (enm.Members.Count > 0)
            {
                sb.Append(Template.IviComEnumValues);
                sb.Replace("||TemplateName||", ((IviComType)enm).Name);
                sb.Replace("||TemplateEnumMembers||", GetEnumMembers(enm, design));
            }
            return sb.ToString();
        }

        private string GetEnumMembers(IviComEnum enm, bool design)
        {
            StringBuilder sb = new StringBuilder();
            foreach (IviComEnumMember mem in enm.Members)
                sb.AppendLine(GetEnumMember(mem, design));
            return sb.ToString();
        }

        private string GetEnumMember(IviComEnumMember mem, bool design)
        {
            StringBuilder sb = new StringBuilder(Template.IviComEnumValue);
            string helpSum = TextUtility.TextToHtmlAttribute(mem.HelpSummary);
            // The prompt is used only in design mode and only when the HTML-converted summary is
            // empty; outside design mode an empty summary stays empty.
            if (design && (helpSum.Length) == 0)
                helpSum = "Click here to enter Summary";
            sb.Replace("||TemplateEnumMemberName||", mem.Name);
            sb.Replace("||TemplateEnumMemberValue||", string.Format("{0}", mem.Value));
            // Appending the member name to the id prefix gives each member's summary its own id;
            // for example, member Fast gets "memberhelpsummaryprefixFast".
            sb.Replace("||TemplateEnumMemberHelpSummary||", ReplaceDesignTags(helpSum, "memberhelpsummaryprefix" + mem.Name, design));

            return sb.ToString();
        }

        private string GetHtmlHelpDetailSection(IviComEnum enm, bool design)
        {
            StringBuilder sb = new StringBuilder();
            // Design mode leaves out the Visual Basic and C++ snippets; otherwise all three appear
            // in the order VB, C#, C++, each on its own line.
            if (!design)
                sb.AppendLine(GetVBHtmlSnippet(enm));
            sb.AppendLine(GetCSharpHtmlSnippet(enm));
            if (!design)
                sb.AppendLine(GetCppHtmlSnippet(enm));

            return sb.ToString();
        }
        private string GetVBHtmlSnippet(IviComEnum enm)
        {
            StringBuilder sb = new StringBuilder(Template.IviComEnumSyntaxVisualBasic);
            sb.Replace("||TemplateName||", enm.Name);
            return sb.ToString();
        }

        private string GetCSharpHtmlSnippet(IviComEnum enm)
        {
            StringBuilder sb = new StringBuilder(Template.IviComEnumSyntaxCSharp);
            sb.Replace("||TemplateName||", enm.Name);
            return sb.ToString();
        }

        private string GetCppHtmlSnippet(IviComEnum enm)
        {
            StringBuilder sb = new StringBuilder(Template.IviComEnumSyntaxCpp);
            sb.Replace("||TemplateName||", enm.Name);
            return sb.ToString();
        }
    }
}

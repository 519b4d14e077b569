/*
 * Builds the HTML help page for one event by filling the event page template, in the same way as
 * the enum page generator. Names, namespace, assembly details and the parent-type link come from
 * the event's parent type. The inherited helpers format the delegate type and the parent type
 * kind. GetSyntax joins the language-specific declarations: Visual Basic and C# normally, C# alone
 * in design mode. In each declaration the static keyword tag is either filled or removed along
 * with its trailing space.
 */
using System;
using System.Text;
using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    public class IviNetEventHtmlFileGenerator : IviNetMethodAndPropertyHtmlFileGenerator
    {
        public IviNetEventHtmlFileGenerator(IviNetDriverHtmlTemplate template)
            :
                base(template)
        {
            // Do nothing.
        }

        #region Public Methods

        public string GetFileContent(IviNetEvent evt, DriverBase driver)
        {
            return this.GetFileContent(evt, driver, false);
        }

        /// <summary>
        /// Throws ArgumentNullException when evt or driver is null. Header, footer and custom
        /// fields are replaced before the event-specific tags, so any tags they contain are also
        /// filled.
        /// </summary>
        public string GetFileContent(IviNetEvent evt, DriverBase driver, bool design)
        {
            if (evt == null)
            {
                throw new ArgumentNullException(Strings.CommonText_Event);
            }

            if (driver == null)
            {
                throw new ArgumentNullException(Strings.CommonText_Driver);
            }

            // Load the file content.

            StringBuilder s = new StringBuilder(Template.IviNetEventFileContent);

            this.ReplaceHeader(driver, s, design);
            this.ReplaceFooter(driver, s);
            base.ReplaceCustomFields(evt.CustomFields, s, Strings.CommonText_IviNetEvent);

            s.Replace(Strings.TemplateTag_IviNetEventName, IviNetDriverNameFormatters.PageContent.GetName(evt));
            // The qualified name is composed from two parts, the parent type's namespace-qualified
            // name and the event's short name, joined through the NameFormat_NamespaceQualified
            // format string.
            s.Replace(Strings.TemplateTag_IviNetEventName_NamespaceQualified, String.Format(Strings.NameFormat_NamespaceQualified, IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(evt.ParentType), IviNetDriverNameFormatters.PageContent.GetName(evt)));
            s.Replace(Strings.TemplateTag_NetNamespaceName, evt.ParentType.Namespace);
            s.Replace(Strings.TemplateTag_DriverUrl, base.GetLink(evt.ParentType.ParentAssembly));
            s.Replace(Strings.TemplateTag_AssemblyName, evt.ParentType.ParentAssembly.Name);
            s.Replace(Strings.TemplateTag_AssemblyFileName, evt.ParentType.ParentAssembly.FileName);
            // GetKeyword returns String.Empty, so the keyword tag is simply removed from the event
            // page.
            s.Replace(Strings.TemplateTag_IviNetEventKeyword, this.GetKeyword(evt));
            s.Replace(Strings.TemplateTag_ParentTypeName, IviNetDriverNameFormatters.PageContent.GetName(evt.ParentType));
            s.Replace(Strings.TemplateTag_ParentTypeUrl, base.GetLink(evt.ParentType));
            s.Replace(Strings.TemplateTag_IviNetEventSummary, this.ReplaceDesignTags(TextUtility.TextToHtmlAttribute(evt.HelpSummary), "help-tag", design));
            s.Replace(Strings.TemplateTag_IviNetEventSyntax, this.GetSyntax(evt, design));
            s.Replace(Strings.TemplateTag_ParentTypeKind, this.GetParentTypeKind(evt));

            return (s.ToString());
        }

        #endregion

        #region Private Methods

        private string GetKeyword(IviNetEvent evt)
        {
            return (String.Empty);
        }
        
        /// <summary>
        /// Uses Append rather than AppendLine, so the Visual Basic and C# blocks are joined with no
        /// line break between them, unlike the enum keyword section.
        /// </summary>
        private string GetSyntax(IviNetEvent evt, bool design)
        {
            StringBuilder s = new StringBuilder();

            if (!design)
            {
                s.Append(this.GetSyntaxVisualBasic(evt));
            }

            s.Append(this.GetSyntaxCSharp(evt));

            return (s.ToString());
        }

        private string GetSyntaxVisualBasic(IviNetEvent evt)
        {
            StringBuilder s = new StringBuilder(Template.IviNetEventSyntaxVisualBasic);

            // The delegate type fills the declaration's type slot. The false argument is handed
            // unchanged to the inherited formatter.
            s.Replace(Strings.TemplateTag_IviNetEventDelegateType, GetSyntaxVisualBasicType(evt.Delegate, false));
            s.Replace(Strings.TemplateTag_IviNetEventName, IviNetDriverNameFormatters.VbNetPageContent.GetName(evt));

            // Static events get the language's static keyword from the template.
            if (evt.IsStatic)
            {
                s.Replace(Strings.TemplateTag_IviNetEventStaticKeyword, Template.CommonSyntaxVisualBasicStaticKeyword);
            }
            else
            {
                // For instance events the tag plus its following space is removed first, which
                // keeps the declaration from starting with or holding a double space. The second
                // Replace clears any tag that had no space after it. Reversing the two steps would
                // strip the bare tag and leave the stray space behind.
                s.Replace(Strings.TemplateTag_IviNetEventStaticKeyword + Strings.CommonText_Space, String.Empty);
                s.Replace(Strings.TemplateTag_IviNetEventStaticKeyword, String.Empty);
            }

            return (s.ToString());
        }

        /// <summary>
        /// Mirrors the Visual Basic builder using the C# template, the C# name formatter and the C#
        /// static keyword.
        /// </summary>
        private string GetSyntaxCSharp(IviNetEvent evt)
        {
            StringBuilder s = new StringBuilder(Template.IviNetEventSyntaxCSharp);

            s.Replace(Strings.TemplateTag_IviNetEventDelegateType, GetSyntaxCSharpType(evt.Delegate, false));
            s.Replace(Strings.TemplateTag_IviNetEventName, IviNetDriverNameFormatters.CSharpPageContent.GetName(evt));

            if (evt.IsStatic)
            {
                s.Replace(Strings.TemplateTag_IviNetEventStaticKeyword, Template.CommonSyntaxCSharpStaticKeyword);
            }
            else
            {
                s.Replace(Strings.TemplateTag_IviNetEventStaticKeyword + Strings.CommonText_Space, String.Empty);
                s.Replace(Strings.TemplateTag_IviNetEventStaticKeyword, String.Empty);
            }

            return (s.ToString());
        }

        #endregion
    }
}

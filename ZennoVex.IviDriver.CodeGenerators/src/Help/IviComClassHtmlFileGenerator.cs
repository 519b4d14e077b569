/*
 * Builds the HTML help page for an IVI-COM class by copying the template's class-page text and
 * filling its $...$ placeholders. Shared header, footer and custom-field placeholders are filled
 * first through base-class helpers, then the class's own namespace, name, assembly, description
 * and syntax. The design flag affects the header, the description's design tags and the syntax
 * block, which is reduced to the C# form.
 */
using System;
using System.Text;

using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Generates an HTML file for an IVI-COM class.
    /// </summary>
    public class IviComClassHtmlFileGenerator : IviComDriverHtmlTemplatizedGenerator
    {
        #region constructors

        public IviComClassHtmlFileGenerator(IviComDriverHtmlTemplate template) : base(template)
		{
		}
		
		#endregion

		#region public methods

        /// <summary>
        /// Produces the normal, non-design page.
        /// </summary>
        public string GetFileContent(IviComClass cls, DriverBase driver)
        {
            return this.GetFileContent(cls, driver, false);
        }

		public string GetFileContent(IviComClass cls, DriverBase driver, bool design)
		{
			if(cls == null)
			{
                throw new ArgumentNullException("cls");
			}
			
			if(driver == null)
			{
				throw new ArgumentNullException("driver");
			}

			// The template string is copied into a new builder, so the template itself stays
			// unchanged. StringBuilder.Replace substitutes every occurrence of a placeholder, not
			// just the first.
			StringBuilder content = new StringBuilder(this.Template.IviComClassFileContent);

			this.ReplaceHeader(driver, content, design);
			this.ReplaceFooter(driver, content);

			this.ReplaceCustomFields(driver, cls.CustomFields, content, "CLASS");
			
			content.Replace("$NamespaceName$", cls.ParentTypeLibrary.Namespace);
			content.Replace("$NamespaceLink$", this.GetLink(cls.ParentTypeLibrary));
			content.Replace("$ClassName$", cls.Name);
			content.Replace("$ClassFullyQualifiedName$", cls.NamespaceQualifiedName);
			content.Replace("$AssemblyName$", cls.ParentTypeLibrary.AssemblyName);
			content.Replace("$AssemblyFileName$", cls.ParentTypeLibrary.AssemblyFileName);
			// The summary is converted with TextToHtmlAttribute before ReplaceDesignTags receives
			// it, along with a red bold font opening tag and the design flag.
			content.Replace("$ClassDescription$", this.ReplaceDesignTags(TextUtility.TextToHtmlAttribute(cls.HelpSummary), "<font color=red><b>", design));
			content.Replace("$ClassSyntax$", this.GetSyntax(cls, design));

			return content.ToString();
		}
		#endregion
		
		#region private methods

        /// <summary>
        /// Outside design mode this emits VB, C# and C++ in that order; in design mode it emits
        /// only the C# form. Each form ends with a line break.
        /// </summary>
        private string GetSyntax(IviComClass cls, bool design)
        {
                StringBuilder result = new StringBuilder();

                if (!design)
                {
                    result.AppendLine(this.GetVisualBasicShortForm(cls));
                }

                result.AppendLine(this.GetCSharpShortForm(cls));

                if (!design)
                {
                    result.AppendLine(this.GetCppShortForm(cls));
                }

                return result.ToString();
        }

        /// <summary>
        /// Each short-form helper replaces only $ClassName$ in its language's syntax template.
        /// </summary>
        private string GetVisualBasicShortForm(IviComClass cls)
        {
                StringBuilder syntax = new StringBuilder(this.Template.IviComClassSyntaxVisualBasic);
                syntax.Replace("$ClassName$", cls.Name);

                return syntax.ToString();
        }

        private string GetCSharpShortForm(IviComClass cls)
        {
                StringBuilder syntax = new StringBuilder(this.Template.IviComClassSyntaxCSharp);
                syntax.Replace("$ClassName$", cls.Name);

                return syntax.ToString();
        }

        private string GetCppShortForm(IviComClass cls)
        {
                StringBuilder syntax = new StringBuilder(this.Template.IviComClassSyntaxCpp);
                syntax.Replace("$ClassName$", cls.Name);

                return syntax.ToString();
        }
		#endregion
	}
}

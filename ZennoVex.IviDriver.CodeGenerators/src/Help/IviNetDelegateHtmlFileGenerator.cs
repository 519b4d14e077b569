using System;
using System.Linq;
using System.Text;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
	/// <summary>
	/// HTML help file content generator for a .NET delegate.
	/// </summary>
    public class IviNetDelegateHtmlFileGenerator : IviNetMethodAndPropertyHtmlFileGenerator
    {
		/// <summary>
		/// Constructs a new instance with a HTML template.
		/// </summary>
		/// <param name="template">HTML template to be used for this IVI.NET delegate.</param>
		public IviNetDelegateHtmlFileGenerator(IviNetDriverHtmlTemplate template)
			: base(template)
		{
		}

		/// <summary>
		/// Returns file content for a delegate.
		/// </summary>
		/// <param name="del">The delegate for which to create the HTML help file.</param>
		/// <param name="driver">The driver to which the delegate belongs.</param>
		/// <returns>The HTML file content.</returns>
        public string GetFileContent(IviNetDelegate del, DriverBase driver)
        {
            // The run-time variant; it passes design = false.
            return this.GetFileContent(del, driver, false);
        }

		/// <summary>
		/// Returns file content for a delegate.
		/// </summary>
		/// <param name="del">The delegate for which to create the HTML help file.</param>
		/// <param name="driver">The driver to which the delegate belongs.</param>
		/// <param name="design">true to create the file for design time, false (default) to create it for run time.</param>
		/// <returns>The HTML file content.</returns>
		public string GetFileContent(IviNetDelegate del, DriverBase driver, Boolean design)
		{
            // The delegate and the driver are both required, because each one supplies tokens for
            // the page.
            if (del == null)
			{
				throw new ArgumentNullException("del");
			}

			if (driver == null)
			{
				throw new ArgumentNullException("driver");
			}

			// The delegate template is filled in place. Each Replace swaps every occurrence of its
			// token.
			StringBuilder fileContent = new StringBuilder(this.Template.IviNetDelegateFileContent);

			this.ReplaceHeader(driver, fileContent, design);
			this.ReplaceFooter(driver, fileContent);
		    // Custom fields are looked up under the delegate help-topic key.
		    this.ReplaceCustomFields(del.CustomFields, fileContent, "VISA.NET::DelegateHelpTopic");

			// Type parameters are filled early, before the name and syntax tokens.
			this.ReplaceTypeParameters(driver, fileContent, del);

			//// namespace
			fileContent.Replace(
				"%%DelegateNamespaceName%%",
				del.Namespace);

			//// assembly
			fileContent.Replace(
				"%%DelegateAssemblyLink%%",
				this.GetLink(del.ParentAssembly));

			//// delegate syntax
			fileContent.Replace(
				"%%DelegateName%%",
				IviNetDriverNameFormatters.PageContent.GetName(del));
			fileContent.Replace(
				"%%DelegateNameFull%%",
				IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(del));

			// Syntax, parameters and returns each produce an empty string when they do not apply,
			// so their sections disappear from the page.
			fileContent.Replace(
				"%%DelegateSyntaxDescriptions%%",
				this.GetSyntaxDescriptions(del, design));

			fileContent.Replace(
				"%%DelegateParameterDescriptions%%",
				this.GetParameterDescriptions(del, design, driver));

			// The design flag is passed on as the method's "relative" argument.
			fileContent.Replace(
				"%%DelegateReturns%%",
				this.GetReturnsDescription(del, design));

	        fileContent.Replace(
                "%%DelegateAssemblyName%%",
                del.ParentAssembly.Name);
	        fileContent.Replace(
                "%%DelegateAssemblyFileName%%",
                del.ParentAssembly.FileName);

			//// summary
			fileContent.Replace(
				"%%DelegateSummary%%",
				this.ReplaceDesignTags(TextUtility.TextToHtmlAttribute(del.HelpSummary), "target", design));

			// The remarks section is always replaced with an empty string.
			fileContent.Replace(
				"%%DelegateRemarks%%",
				this.GetRemarks(del));

			return fileContent.ToString();
		}

		/// <summary>
		/// Gets the remarks part of a delegate's HTML file content.
		/// </summary>
		/// <param name="del">The <see cref="IviNetDelegate"/> object.</param>
		/// <returns>The remarks content.</returns>
		private String GetRemarks(IviNetDelegate del)
		{
			return String.Empty;
		}

		/// <summary>
		/// Gets all syntax descriptions part of a delegate's HTML file content.
		/// </summary>
		/// <param name="del">The <see cref="IviNetDelegate"/> object.</param>
		/// <param name="design">True to create file for design time, false (default) to create it for run time.</param>
		/// <returns>The syntax descriptions content.</returns>
		private String GetSyntaxDescriptions(IviNetDelegate del, Boolean design)
		{
			StringBuilder syntaxDescriptions = new StringBuilder();

			//// don't use VB syntax if this is for design time (only support C#)
			if (!design)
			{
				syntaxDescriptions.Append(this.GetSyntaxVisualBasic(del));
			}

			syntaxDescriptions.Append(this.GetSyntaxCSharp(del));

			return syntaxDescriptions.ToString();
		}

		/// <summary>
		/// Gets the VB syntax part of a delegate's HTML file content.
		/// </summary>
		/// <param name="del">The <see cref="IviNetDelegate"/> object.</param>
		/// <returns>The syntax content.</returns>
		private String GetSyntaxVisualBasic(IviNetDelegate del)
		{
			// The builder starts empty because the template is chosen by return type: a function
			// template for a non-void return and a sub template for void.
			StringBuilder syntaxStringBuilder = new StringBuilder();

			// A void return selects the Sub form, which has no return-type token.
			if (del.InvokeMethodReturnValueType != IviNetPrimitiveType.Void)
			{
				syntaxStringBuilder.Append(this.Template.IviNetDelegateSyntaxVisualBasicFunction);

				// The IsArray flag is read from the return type itself and passed along with it.
				syntaxStringBuilder.Replace(
					"%%DelegateReturnValueType%%",
					this.GetSyntaxVisualBasicType(del.InvokeMethodReturnValueType, del.InvokeMethodReturnValueType.IsArray));
			}
			else
			{
				syntaxStringBuilder.Append(this.Template.IviNetDelegateSyntaxVisualBasicSub);
			}

			//// name
			syntaxStringBuilder.Replace(
				"%%DelegateName%%",
				IviNetDriverNameFormatters.VbNetPageContent.GetName(del));

			//// parameters
			syntaxStringBuilder.Replace(
				"%%DelegateParameters%%",
				this.GetSyntaxVisualBasicParameters(del.InvokeMethodParameters));

			return syntaxStringBuilder.ToString();
		}

		/// <summary>
		/// Gets the C# syntax part of a delegate's HTML file content.
		/// </summary>
		/// <param name="del">The <see cref="IviNetDelegate"/> object.</param>
		/// <returns>The syntax content.</returns>
		private String GetSyntaxCSharp(IviNetDelegate del)
		{
			StringBuilder syntaxStringBuilder = new StringBuilder(this.Template.IviNetDelegateSyntaxCSharp);

			// C# uses one template for both cases; only the return-type token changes, to void or
			// to the actual type.
			if (del.InvokeMethodReturnValueType != IviNetPrimitiveType.Void)
			{
				syntaxStringBuilder.Replace(
					"%%DelegateReturnValueType%%",
					this.GetSyntaxCSharpType(del.InvokeMethodReturnValueType, del.InvokeMethodReturnValueType.IsArray));
			}
			else
			{
				syntaxStringBuilder.Replace(
					"%%DelegateReturnValueType%%",
					this.GetSyntaxCSharpTypeVoid());
			}

			//// name
			syntaxStringBuilder.Replace(
				"%%DelegateName%%",
				IviNetDriverNameFormatters.CSharpPageContent.GetName(del));

			//// parameters
			syntaxStringBuilder.Replace(
				"%%DelegateParameters%%",
				this.GetSyntaxCSharpParameters(del.InvokeMethodParameters));

			return syntaxStringBuilder.ToString();
		}

		/// <summary>
		/// Gets the return value part of a delegate's HTML file content.
		/// </summary>
		/// <param name="del">The <see cref="IviNetDelegate"/> object.</param>
		/// <param name="relative">Specifies whether or not to create relative links.</param>
		/// <returns>The return value content.</returns>
		private String GetReturnsDescription(IviNetDelegate del, Boolean relative)
		{
			StringBuilder returnsStringBuilder = new StringBuilder();

			// The returns section is added only for a non-void delegate. For void the result is an
			// empty string.
			if (del.InvokeMethodReturnValueType != IviNetPrimitiveType.Void)
			{
				returnsStringBuilder.Append(this.Template.IviNetDelegateReturns);

				// The returns summary is converted to HTML, and then design tags are handled under
				// the "returns" key.
				returnsStringBuilder.Replace(
					"%%DelegateReturnsDescription%%",
					this.ReplaceDesignTags(TextUtility.TextToHtmlAttribute(del.InvokeMethodReturnValueHelpSummary), "returns", relative));
			}

			return returnsStringBuilder.ToString();
		}

		/// <summary>
		/// Gets the parameter description entries part of a delegate's HTML file content.
		/// </summary>
		/// <param name="del">The <see cref="IviNetDelegate"/> object.</param>
		/// <param name="design">True when creating file for design time, false when creating it for run time.</param>
		/// <param name="driver">The driver to which the property belongs.</param>
		/// <returns>The parameter descriptions.</returns>
		private String GetParameterDescriptions(IviNetDelegate del, Boolean design, DriverBase driver)
		{
			StringBuilder parameterDescriptions = new StringBuilder();

			// The parameter section appears only when Invoke has at least one parameter; otherwise
			// the result is empty.
			if (del.InvokeMethodParameters.Count > 0)
			{
				//// add parameter description section
				parameterDescriptions.Append(this.Template.IviNetDelegateParameterDescriptions);

				//// add parameter description entries
				parameterDescriptions.Replace(
					"%%DelegateParameterDescriptionItems%%",
					this.GetParameterDescriptionEntries(del.InvokeMethodParameters, design, driver));
			}

			return parameterDescriptions.ToString();
		}
    }
}

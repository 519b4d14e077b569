using System;
using System.Linq;
using System.Text;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
	/// <summary>
	/// HTML help file content generator for a .NET constructor.
	/// </summary>
    public class IviNetConstructorHtmlFileGenerator : IviNetMethodAndPropertyHtmlFileGenerator
    {
		/// <summary>
		/// Constructs a new instance with a HTML template.
		/// </summary>
		/// <param name="template">HTML template to be used for this IVI.NET constructor.</param>
		public IviNetConstructorHtmlFileGenerator(IviNetDriverHtmlTemplate template)
			: base(template)
		{
		}

		/// <summary>
		/// Returns file content for a constructor.
		/// </summary>
		/// <param name="ctor">The constructor for which to create the HTML help file.</param>
		/// <param name="driver">The driver to which the constructor belongs.</param>
		/// <returns>The HTML file content.</returns>
        public string GetFileContent(IviNetMethod ctor, DriverBase driver)
        {
            return this.GetFileContent(ctor, driver, false);
        }

		/// <summary>
		/// Returns file content for a constructor.
		/// </summary>
		/// <param name="ctor">The constructor for which to create the HTML help file.</param>
		/// <param name="driver">The driver to which the constructor belongs.</param>
		/// <param name="design">true to create the file for design time, false (default) to create it for run time.</param>
		/// <returns>The HTML file content.</returns>
		public string GetFileContent(IviNetMethod ctor, DriverBase driver, bool design)
		{
            // Both arguments are checked up front because every later step reads from them, and a
            // null would otherwise fail part-way through filling the template.
            if (ctor == null)
			{
				throw new ArgumentNullException("ctor");
			}

			if (driver == null)
			{
				throw new ArgumentNullException("driver");
			}

			// The page starts as a copy of the constructor template. Each Replace below swaps
			// every occurrence of one %%token%% in it, and a token the template lacks is simply
			// left alone.
			StringBuilder fileContent = new StringBuilder(this.Template.IviNetConstructorFileContent);

			// Header, footer and custom fields are filled first. If any text they insert contains
			// one of the %%Constructor...%% tokens, the later Replace calls fill that token as
			// well.
			this.ReplaceHeader(driver, fileContent, design);
			this.ReplaceFooter(driver, fileContent);
		    // The custom fields are looked up under the constructor help-topic key, so they are
		    // kept apart from the delegate pages, which use their own key.
		    this.ReplaceCustomFields(ctor.CustomFields, fileContent, "VISA.NET::ConstructorHelpTopic");

            //// full name inside <title>
            if (ctor.IsOverloaded)
            {
                // when method is overloaded, also include parameters in full name
                fileContent.Replace(
                    "%%ConstructorName%%",
                    IviNetDriverNameFormatters.PageContent.GetName(ctor, false, true));
            }
            else
            {
                // when method is not overloaded, don't include parameters in full name (looks nicer)
                fileContent.Replace(
                    "%%ConstructorName%%",
                    IviNetDriverNameFormatters.PageContent.GetName(ctor, false, false));
            }

			//// full class name
			//// - qualified with full namespace name
			//// - not qualified with assembly name
			fileContent.Replace(
				"%%ConstructorClassNameFull%%",
				string.Format("{0}.{1}",
					IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(ctor.ParentType),
					IviNetDriverNameFormatters.PageContent.GetName(ctor, false, false)));

			//// class namespace name
			fileContent.Replace(
				"%%ConstructorClassNamespaceName%%",
				ctor.ParentType.Namespace);

			//// assembly
			fileContent.Replace(
				"%%ConstructorClassAssemblyLink%%",
				this.GetLink(ctor.ParentType.ParentAssembly));
			// The assembly name and the file name are separate tokens, so a template may show
			// either one or both.
			fileContent.Replace(
				"%%ConstructorClassAssemblyName%%",
				ctor.ParentType.ParentAssembly.Name);
			fileContent.Replace(
				"%%ConstructorClassAssemblyFileName%%",
				ctor.ParentType.ParentAssembly.FileName);

			//// class information
			fileContent.Replace(
				"%%ConstructorClassName%%",
				IviNetDriverNameFormatters.PageContent.GetName((IviNetType)ctor.ParentType));
			// ParentType is cast to IviNetType here, so a constructor whose parent is not an
			// IviNetType throws InvalidCastException.
			fileContent.Replace(
				"%%ConstructorClassLink%%",
				this.GetLink((IviNetType)ctor.ParentType));

			//// syntax
			fileContent.Replace(
				"%%ConstructorSyntaxDescriptions%%",
				this.GetSyntaxDescriptions(ctor, design));

			//// summary
			fileContent.Replace(
				"%%ConstructorSummary%%",
				this.ReplaceDesignTags(TextUtility.TextToHtmlAttribute(ctor.HelpSummary), "target", design));

			// This section is empty when the constructor takes no parameters, so the page shows no
			// parameter heading in that case.
			fileContent.Replace(
				"%%ConstructorParameterDescriptions%%",
				this.GetConstructorParameterDescriptions(ctor, design, driver));

			// Rows for other overloads are not placed on the single-constructor page; this token
			// is always filled with an empty string.
			fileContent.Replace(
				"%%ConstructorOverloadedConstructors%%",
				this.GetOverloadedConstructors(ctor));

			fileContent.Replace(
				"%%ConstructorClassTypeKind%%",
				this.GetParentTypeKind(ctor));

			// Any token that has no Replace call in this method stays in the output as literal
			// text.
			return fileContent.ToString();
		}

		/// <summary>
		/// Gets the overloaded constructors rows.
		/// </summary>
		/// <param name="ctor">The <see cref="IviNetMethod"/> object.</param>
		/// <returns>The overloaded constructors rows content.</returns>
		private String GetOverloadedConstructors(IviNetMethod ctor)
		{
            // This returns an empty string regardless of the constructor passed in.
            return String.Empty;
		}

		/// <summary>
		/// Gets the parameter description entries part of a constructor's HTML file content.
		/// </summary>
		/// <param name="ctor">The <see cref="IviNetMethod"/> object.</param>
		/// <param name="design">True when creating file for design time, false when creating it for run time.</param>
		/// <param name="driver">The driver to which the constructor belongs.</param>
		/// <returns>The parameter descriptions.</returns>
		private String GetConstructorParameterDescriptions(IviNetMethod ctor, Boolean design, DriverBase driver)
		{
			StringBuilder parameterDescriptions = new StringBuilder();

			// The section template, with its heading, is added only when there is at least one
			// parameter. With zero parameters the result is an empty string.
			if (ctor.Parameters.Count > 0)
			{
				//// add parameter description section
				parameterDescriptions.Append(this.Template.IviNetConstructorParameterDescriptions);

				//// add parameter description entries
				parameterDescriptions.Replace(
					"%%ConstructorParameterDescriptionItems%%",
					this.GetParameterDescriptionEntries(ctor, design, driver));
			}

			// An empty result is what tells the page to leave out the parameter section.
			return parameterDescriptions.ToString();
		}

		/// <summary>
		/// Gets all syntax descriptions part of a constructor's HTML file content.
		/// </summary>
		/// <param name="ctor">The <see cref="IviNetMethod"/> object.</param>
		/// <param name="design">True to create file for design time, false to create it for run time.</param>
		/// <returns>The syntax descriptions content.</returns>
		private String GetSyntaxDescriptions(IviNetMethod ctor, Boolean design)
		{
			// The order of appends sets the order on the page: VB comes first, then C#.
			StringBuilder syntaxDescriptions = new StringBuilder();

			//// don't use VB syntax if this is for design time (only support C#)
			if (!design)
			{
				// VB syntax appears only for run-time pages; design-time pages carry the C# block
				// alone.
				syntaxDescriptions.Append(this.GetSyntaxVisualBasic(ctor));
			}

			syntaxDescriptions.Append(this.GetSyntaxCSharp(ctor));

			return syntaxDescriptions.ToString();
		}

		/// <summary>
		/// Gets the VB syntax part of a constructor's HTML file content.
		/// </summary>
		/// <param name="ctor">The <see cref="IviNetMethod"/> object.</param>
		/// <returns>The syntax content.</returns>
		private String GetSyntaxVisualBasic(IviNetMethod ctor)
		{
			// This uses the VB naming helper rather than the .NET one, so the name follows VB
			// spelling rules.
			StringBuilder syntaxStringBuilder = new StringBuilder(this.Template.IviNetConstructorSyntaxVisualBasic);

			//// name
			syntaxStringBuilder.Replace(
				"%%ConstructorName%%",
				IviNetDriverNameFormatters.VbNetPageContent.GetName(ctor, false, false));

			//// parameters
			syntaxStringBuilder.Replace(
				"%%ConstructorParameters%%",
				this.GetSyntaxVisualBasicParameters(ctor));

			// Only the name and parameter tokens are filled; any other token in the VB template is
			// left as it is.
			return syntaxStringBuilder.ToString();
		}

		/// <summary>
		/// Gets the C# syntax part of a constructor's HTML file content.
		/// </summary>
		/// <param name="ctor">The <see cref="IviNetMethod"/> object.</param>
		/// <returns>The syntax content.</returns>
		private String GetSyntaxCSharp(IviNetMethod ctor)
		{
			// This uses the C#-specific naming helper, which may spell the name differently from
			// the plain .NET helper used in the page title.
			StringBuilder syntaxStringBuilder = new StringBuilder(this.Template.IviNetConstructorSyntaxCSharp);

			//// name
			syntaxStringBuilder.Replace(
				"%%ConstructorName%%",
				IviNetDriverNameFormatters.CSharpPageContent.GetName(ctor, false, false));

			//// parameters
			syntaxStringBuilder.Replace(
				"%%ConstructorParameters%%",
				this.GetSyntaxCSharpParameters(ctor));

			return syntaxStringBuilder.ToString();
		}

		/// <summary>
		/// Returns file content for an overloaded constructor node.
		/// </summary>
		/// <param name="ctor">The constructor for which to create the HTML help file.</param>
		/// <param name="driver">The driver to which the constructor belongs.</param>
		/// <returns>The HTML file content.</returns>
        public string GetOverloadedConstructorNodeFileContent(IviNetMethod ctor, DriverBase driver)
        {
            // The run-time variant; it passes design = false.
            return this.GetOverloadedConstructorNodeFileContent(ctor, driver, false);
        }

		/// <summary>
		/// Returns file content for an overloaded constructor node.
		/// </summary>
		/// <param name="ctor">The constructor for which to create the HTML help file.</param>
		/// <param name="driver">The driver to which the constructor belongs.</param>
		/// <param name="design">true to create the file for design time, false (default) to create it for run time.</param>
		/// <returns>The HTML file content.</returns>
		public String GetOverloadedConstructorNodeFileContent(IviNetMethod ctor, DriverBase driver, Boolean design)
		{
			// Both arguments are checked before any template text is built.
			if (ctor == null)
			{
				throw new ArgumentNullException("ctor");
			}

			if (driver == null)
			{
				throw new ArgumentNullException("driver");
			}

			// The overload node page lists every constructor of the type that shares this name, so
			// one call covers the whole overload group.
			StringBuilder fileContent = new StringBuilder(this.Template.IviNetOverloadedConstructorNode);

			this.ReplaceHeader(driver, fileContent, design);
			this.ReplaceFooter(driver, fileContent);
		    // The same constructor help-topic key is used as on the single-constructor page.
		    this.ReplaceCustomFields(ctor.CustomFields, fileContent, "VISA.NET::ConstructorHelpTopic");

			//// namespace
			fileContent.Replace(
				"%%ConstructorClassNamespaceName%%",
				ctor.ParentType.Namespace);

			//// assembly
			fileContent.Replace(
				"%%ConstructorClassAssemblyLink%%",
				this.GetLink(ctor.ParentType.ParentAssembly));

			//// class name
			fileContent.Replace(
				"%%ConstructorName%%",
				IviNetDriverNameFormatters.PageContent.GetName(ctor, false, false));

			//// class fully qualified type name
			//// - qualified with full namespace name
			//// - not qualified with assembly name
			fileContent.Replace(
				"%%ConstructorClassNameFull%%",
				string.Format("{0}.{1}",
					IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(ctor.ParentType),
					IviNetDriverNameFormatters.PageContent.GetName(ctor, false, false)));

			//// assembly
			fileContent.Replace(
				"%%ConstructorClassAssemblyName%%",
				ctor.ParentType.ParentAssembly.Name);
			// The assembly link, name and file name are filled from the same ParentAssembly as on
			// the single-constructor page.
			fileContent.Replace(
				"%%ConstructorClassAssemblyFileName%%",
				ctor.ParentType.ParentAssembly.FileName);

			//// class
			fileContent.Replace(
				"%%ConstructorClassName%%",
				IviNetDriverNameFormatters.PageContent.GetName((IviNetType)ctor.ParentType));
			// As on the constructor page, a ParentType that is not an IviNetType makes this cast
			// throw.
			fileContent.Replace(
				"%%ConstructorClassLink%%",
				this.GetLink((IviNetType)ctor.ParentType));

			//// overloaded constructors
			fileContent.Replace(
				"%%ConstructorClassOverloadedConstructors%%",
				this.GetOverloadedConstructorsSection(ctor));

			return fileContent.ToString();
		}

		/// <summary>
		/// Gets the constructor list section for an overloaded constructor node file of a constructor.
		/// </summary>
		/// <param name="ctor">The <see cref="IviNetMethod"/> object.</param>
		/// <returns>The constructor list section content, or an empty string when there are no constructors.</returns>
		private String GetOverloadedConstructorsSection(IviNetMethod ctor)
		{
			// A null argument is rejected here even though the public caller has already checked
			// it.
			if (ctor == null)
			{
				throw new ArgumentNullException("ctor");
			}

			StringBuilder stringBuilder = new StringBuilder();

			// When no matching constructors are found, this string is empty and the whole section
			// is left out.
			String constructorRows = this.GetOverloadedConstructorsNode(ctor);

			if (constructorRows.Length > 0)
			{
				// The section template depends on the parent kind. If the parent is neither a
				// class nor a struct, nothing is appended, and the title Replace then has no
				// effect.
				if (ctor.ParentType is IviNetClass)
				{
					stringBuilder.Append(this.Template.IviNetClassConstructors);

					stringBuilder.Replace(
						"%%ClassConstructorList%%",
						constructorRows);
				}
				else if (ctor.ParentType is IviNetStruct)
				{
					stringBuilder.Append(this.Template.IviNetStructConstructors);

					stringBuilder.Replace(
						"%%StructConstructorList%%",
						constructorRows);
				}

				//// section title
				stringBuilder.Replace(
					"%%ConstructorListSectionTitle%%",
					Resources.IviNetConstructorListSectionTitle);
			}

			// The result is an empty string when there are no rows or when the parent kind is
			// neither class nor struct.
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Gets the constructor rows including indentation for an overloaded constructor node file of a constructor.
		/// </summary>
		/// <param name="overloadedConstructor">The <see cref="IviNetMethod"/> object.</param>
		/// <returns>The overloaded constructors node content.</returns>
		private String GetOverloadedConstructorsNode(IviNetMethod overloadedConstructor)
		{
			// The null check comes first because the query below reads ParentType from this
			// argument.
			if (overloadedConstructor == null)
			{
				throw new ArgumentNullException("overloadedConstructor");
			}

			// Each row is added with AppendLine, so rows are separated by line breaks.
			StringBuilder stringBuilder = new StringBuilder();

			//// sort constructors by name, then by number of parameters
			IOrderedEnumerable<IviNetMethod> overloadedConstructors =
				from constructor in overloadedConstructor.ParentType.GetAllMethods(true)
				where constructor.IsConstructor && constructor.Name == overloadedConstructor.Name
				orderby constructor.Parameters.Count
				orderby constructor.NameWithGenericArguments ascending
				select constructor;

			// Evaluating the query enumerates GetAllMethods(true) on the parent type at this
			// point.
			foreach (IviNetMethod oc in overloadedConstructors)
			{
				// Rows are emitted in the sort order produced by the query.
				stringBuilder.AppendLine(this.GetOverloadedConstructorNodeEntry(oc));
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Gets a row including indentation for an overloaded constructor node file of a constructor.
		/// </summary>
		/// <param name="ctor">The <see cref="IviNetMethod"/> object.</param>
		/// <returns>The overloaded constructor node row content.</returns>
		private String GetOverloadedConstructorNodeEntry(IviNetMethod ctor)
		{
			// A null constructor is rejected here, before any template text is built.
			if (ctor == null)
			{
				throw new ArgumentNullException("ctor");
			}

			StringBuilder stringBuilder = new StringBuilder();

			// The row template and the name token depend on the parent kind. For any other kind,
			// the builder stays empty until the name, summary and link tokens are replaced, and
			// then has nothing to change.
			if (ctor.ParentType is IviNetClass)
			{
				stringBuilder.Append(this.Template.IviNetClassConstructor);

				stringBuilder.Replace(
					"%%ConstructorClassName%%",
					IviNetDriverNameFormatters.PageContent.GetName((IviNetClass)ctor.ParentType));
			}
			else if (ctor.ParentType is IviNetStruct)
			{
				stringBuilder.Append(this.Template.IviNetStructConstructor);

				stringBuilder.Replace(
					"%%ConstructorStructName%%",
					IviNetDriverNameFormatters.PageContent.GetName((IviNetStruct)ctor.ParentType));
			}

			//// name
			stringBuilder.Replace(
				"%%ConstructorName%%",
				IviNetDriverNameFormatters.PageContent.GetName(ctor, false, true));

			//// summary
			stringBuilder.Replace(
				"%%ConstructorSummary%%",
				TextUtility.TextToHtmlAttribute(ctor.HelpSummary));

			//// link
			stringBuilder.Replace(
				"%%ConstructorLink%%",
				this.GetLink(ctor, false));

			// Unlike the main page, the summary here goes through HTML conversion only, without
			// ReplaceDesignTags.
			return stringBuilder.ToString();
		}
    }
}

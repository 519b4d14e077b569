namespace ZennoVex.IviDriver.CodeGenerators.Help
{
	/// <summary>
	/// The placeholders the generators replace in the template texts, and the formats they fill.
	/// </summary>
	public partial class IviComDriverHtmlTemplate
	{
		/// <summary>
		/// The wrapper of a text in design mode: {0} is the element id, {1} the text.
		/// </summary>
		public const string DesignEmptyWrapper = "<span id=\"{0}\">{1}</span>";

		/// <summary>
		/// Placeholder [ProjectName] of the template texts.
		/// </summary>
		public const string ProjectName = "[ProjectName]";

		/// <summary>
		/// Placeholder [HeaderTitle] of the template texts.
		/// </summary>
		public const string HeaderTitlePlaceholder = "[HeaderTitle]";

		/// <summary>
		/// Placeholder [CreatedWith] of the template texts.
		/// </summary>
		public const string CreatedWithZennoVexIviDriverWizard = "[CreatedWith]";

		/// <summary>
		/// Placeholder [CommonStyleSheet] of the template texts.
		/// </summary>
		public const string CommonStyleSheetCssPlaceholder = "[CommonStyleSheet]";

		/// <summary>
		/// Placeholder [CommonObjectCookie] of the template texts.
		/// </summary>
		public const string CommonObjectCookiePlaceholder = "[CommonObjectCookie]";

		/// <summary>
		/// Placeholder [CommonDevLangsDropdown] of the template texts.
		/// </summary>
		public const string CommonDevLangsDropdownPlaceholder = "[CommonDevLangsDropdown]";

		/// <summary>
		/// Placeholder [CommonDevLangsMenu] of the template texts.
		/// </summary>
		public const string CommonDevLangsMenuPlaceholder = "[CommonDevLangsMenu]";

		/// <summary>
		/// Placeholder [Footer] of the template texts.
		/// </summary>
		public const string FooterPlaceholder = "[Footer]";

		/// <summary>
		/// The placeholder of a custom field: {0} is the field type, {1} the field name.
		/// </summary>
		public const string CustomFieldFormat = "[CustomField_{0}_{1}]";

		/// <summary>
		/// Placeholder [CustomFieldValue] of the template texts.
		/// </summary>
		public const string CustomFieldValue = "[CustomFieldValue]";

		/// <summary>
		/// Placeholder of the F (topic) keyword in the index value.
		/// </summary>
		public const string F = "[F]";

		/// <summary>
		/// Placeholder of the K (index) keyword in the index value.
		/// </summary>
		public const string K = "[K]";

		/// <summary>
		/// The character that separates the parts of a qualified name.
		/// </summary>
		public const string DotCharacter = ".";

		/// <summary>
		/// The character that separates a page from an anchor.
		/// </summary>
		public const string SharpCharacter = "#";

		/// <summary>
		/// Placeholder of the driver name in the header and footer.
		/// </summary>
		public const string DN = "[DN]";

		/// <summary>
		/// Placeholder of the driver vendor in the footer.
		/// </summary>
		public const string DV = "[DV]";

		/// <summary>
		/// Placeholder of the copyright in the footer.
		/// </summary>
		public const string YRN = "[YRN]";

		/// <summary>
		/// Placeholder of the support email address in the footer email line.
		/// </summary>
		public const string Email = "[Email]";

		/// <summary>
		/// Placeholder of the footer email line.
		/// </summary>
		public const string EmailText = "[EmailText]";

		/// <summary>
		/// Gets placeholder [Namespace] of the namespace pages.
		/// </summary>
		public string NamespaceTag
		{
			get { return "[Namespace]"; }
		}

		/// <summary>
		/// Gets placeholder [NamespaceSummary] of the namespace pages.
		/// </summary>
		public string NamespaceSummaryTag
		{
			get { return "[NamespaceSummary]"; }
		}

		/// <summary>
		/// Gets placeholder [NamespaceClasses] of the namespace pages.
		/// </summary>
		public string IviComNamespaceFileContentClassesTag
		{
			get { return "[NamespaceClasses]"; }
		}

		/// <summary>
		/// Gets placeholder [NamespaceInterfaces] of the namespace pages.
		/// </summary>
		public string IviComNamespaceFileContentInterfacesTag
		{
			get { return "[NamespaceInterfaces]"; }
		}

		/// <summary>
		/// Gets placeholder [NamespaceEnums] of the namespace pages.
		/// </summary>
		public string IviComNamespaceFileContentEnumsTag
		{
			get { return "[NamespaceEnums]"; }
		}

		/// <summary>
		/// Gets the custom field type of the namespace pages ("Namespace").
		/// </summary>
		public string IviComNamespaceFileContentCustomFieldsTag
		{
			get { return "Namespace"; }
		}

		/// <summary>
		/// Gets placeholder [ClassesList] of the namespace pages.
		/// </summary>
		public string IviComNamespaceClassesListTag
		{
			get { return "[ClassesList]"; }
		}

		/// <summary>
		/// Gets placeholder [InterfacesList] of the namespace pages.
		/// </summary>
		public string IviComNamespaceInterfacesListTag
		{
			get { return "[InterfacesList]"; }
		}

		/// <summary>
		/// Gets placeholder [EnumsList] of the namespace pages.
		/// </summary>
		public string IviComNamespaceEnumsListTag
		{
			get { return "[EnumsList]"; }
		}

		/// <summary>
		/// Gets placeholder [ClassName] of the namespace pages.
		/// </summary>
		public string IviComClassNameTag
		{
			get { return "[ClassName]"; }
		}

		/// <summary>
		/// Gets placeholder [ClassSummary] of the namespace pages.
		/// </summary>
		public string IviComClassSummaryTag
		{
			get { return "[ClassSummary]"; }
		}

		/// <summary>
		/// Gets placeholder [ClassLink] of the namespace pages.
		/// </summary>
		public string IviComClassLinkTag
		{
			get { return "[ClassLink]"; }
		}

		/// <summary>
		/// Gets placeholder [InterfaceName] of the namespace pages.
		/// </summary>
		public string IviComInterfaceNameTag
		{
			get { return "[InterfaceName]"; }
		}

		/// <summary>
		/// Gets placeholder [InterfaceSummary] of the namespace pages.
		/// </summary>
		public string IviComInterfaceSummaryTag
		{
			get { return "[InterfaceSummary]"; }
		}

		/// <summary>
		/// Gets placeholder [InterfaceLink] of the namespace pages.
		/// </summary>
		public string IviComInterfaceLinkTag
		{
			get { return "[InterfaceLink]"; }
		}

		/// <summary>
		/// Gets placeholder [EnumName] of the namespace pages.
		/// </summary>
		public string IviComEnumNameTag
		{
			get { return "[EnumName]"; }
		}

		/// <summary>
		/// Gets placeholder [EnumSummary] of the namespace pages.
		/// </summary>
		public string IviComEnumSummaryTag
		{
			get { return "[EnumSummary]"; }
		}

		/// <summary>
		/// Gets placeholder [EnumLink] of the namespace pages.
		/// </summary>
		public string IviComEnumLinkTag
		{
			get { return "[EnumLink]"; }
		}

		/// <summary>
		/// Gets the format of the accessor name in the property syntax; {0} is the property name.
		/// </summary>
		public string IviComPropertySyntaxCSharpGet
		{
			get { return GetTextResource("IviComPropertySyntaxCSharpGet"); }
		}

		/// <summary>
		/// Gets the format of the accessor name in the property syntax; {0} is the property name.
		/// </summary>
		public string IviComPropertySyntaxCSharpSet
		{
			get { return GetTextResource("IviComPropertySyntaxCSharpSet"); }
		}

		/// <summary>
		/// Gets the format of the accessor name in the property syntax; {0} is the property name.
		/// </summary>
		public string IviComPropertySyntaxCppGet
		{
			get { return GetTextResource("IviComPropertySyntaxCppGet"); }
		}

		/// <summary>
		/// Gets the format of the accessor name in the property syntax; {0} is the property name.
		/// </summary>
		public string IviComPropertySyntaxCppSet
		{
			get { return GetTextResource("IviComPropertySyntaxCppSet"); }
		}
	}
}

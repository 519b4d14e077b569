namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    // Placeholders of the IVI.NET HTML template pages and the fixed texts the topic generators use. A placeholder
    // is an HTML comment in the template, as the class page placeholders are, so one left unfilled does not show.

    /// <summary>
    /// Placeholders of the interface, struct and namespace pages.
    /// </summary>
    internal static class Tags
    {
        /// <summary>
        /// Placeholder &lt;!--IviNetAssemblyFileName--&gt;.
        /// </summary>
        internal const string IviNetAssemblyFileName = "<!--IviNetAssemblyFileName-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetAssemblyLink--&gt;.
        /// </summary>
        internal const string IviNetAssemblyLink = "<!--IviNetAssemblyLink-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetAssemblyName--&gt;.
        /// </summary>
        internal const string IviNetAssemblyName = "<!--IviNetAssemblyName-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetBaseInterfaceLink--&gt;.
        /// </summary>
        internal const string IviNetBaseInterfaceLink = "<!--IviNetBaseInterfaceLink-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetBaseInterfaceName--&gt;.
        /// </summary>
        internal const string IviNetBaseInterfaceName = "<!--IviNetBaseInterfaceName-->";

        /// <summary>
        /// Placeholder %%ConstructorLink%%.
        /// </summary>
        internal const string IviNetConstructorLink = "%%ConstructorLink%%";

        /// <summary>
        /// Placeholder %%ConstructorName%%.
        /// </summary>
        internal const string IviNetConstructorName = "%%ConstructorName%%";

        /// <summary>
        /// Placeholder %%ConstructorSummary%%.
        /// </summary>
        internal const string IviNetConstructorSummary = "%%ConstructorSummary%%";

        /// <summary>
        /// Placeholder &lt;!--IviNetConstructors--&gt;.
        /// </summary>
        internal const string IviNetConstructors = "<!--IviNetConstructors-->";

        /// <summary>
        /// Placeholder %%StructConstructorList%%.
        /// </summary>
        internal const string IviNetConstructorsList = "%%StructConstructorList%%";

        /// <summary>
        /// Placeholder &lt;!--IviNetEventLink--&gt;.
        /// </summary>
        internal const string IviNetEventLink = "<!--IviNetEventLink-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetEventList--&gt;.
        /// </summary>
        internal const string IviNetEventList = "<!--IviNetEventList-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetEventName--&gt;.
        /// </summary>
        internal const string IviNetEventName = "<!--IviNetEventName-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetEventSummary--&gt;.
        /// </summary>
        internal const string IviNetEventSummary = "<!--IviNetEventSummary-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetEvents--&gt;.
        /// </summary>
        internal const string IviNetEvents = "<!--IviNetEvents-->";

        /// <summary>
        /// Placeholder &lt;!--TagOverloadedMethodImplementedInterfaceMemberNames--&gt;.
        /// </summary>
        internal const string IviNetImplementedInterfaceCaption = "<!--TagOverloadedMethodImplementedInterfaceMemberNames-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetInfo--&gt;.
        /// </summary>
        internal const string IviNetInfo = "<!--IviNetInfo-->";

        /// <summary>
        /// Placeholder &lt;!--TagMethodOverloadUsageLink--&gt;.
        /// </summary>
        internal const string IviNetMethodLink = "<!--TagMethodOverloadUsageLink-->";

        /// <summary>
        /// Placeholder &lt;!--TagStructMethodEntries--&gt;.
        /// </summary>
        internal const string IviNetMethodList = "<!--TagStructMethodEntries-->";

        /// <summary>
        /// Placeholder &lt;!--TagMethodName--&gt;.
        /// </summary>
        internal const string IviNetMethodName = "<!--TagMethodName-->";

        /// <summary>
        /// Placeholder &lt;!--TagMethodDescription--&gt;.
        /// </summary>
        internal const string IviNetMethodSummary = "<!--TagMethodDescription-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetMethods--&gt;.
        /// </summary>
        internal const string IviNetMethods = "<!--IviNetMethods-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetName--&gt;.
        /// </summary>
        internal const string IviNetName = "<!--IviNetName-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetNamespace--&gt;.
        /// </summary>
        internal const string IviNetNamespace = "<!--IviNetNamespace-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetNamespaceQualifiedName--&gt;.
        /// </summary>
        internal const string IviNetNamespaceQualifiedName = "<!--IviNetNamespaceQualifiedName-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetProperties--&gt;.
        /// </summary>
        internal const string IviNetProperties = "<!--IviNetProperties-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetPropertyLink--&gt;.
        /// </summary>
        internal const string IviNetPropertyLink = "<!--IviNetPropertyLink-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetPropertyList--&gt;.
        /// </summary>
        internal const string IviNetPropertyList = "<!--IviNetPropertyList-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetPropertyName--&gt;.
        /// </summary>
        internal const string IviNetPropertyName = "<!--IviNetPropertyName-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetPropertySummary--&gt;.
        /// </summary>
        internal const string IviNetPropertySummary = "<!--IviNetPropertySummary-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetSummary--&gt;.
        /// </summary>
        internal const string IviNetSummary = "<!--IviNetSummary-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetSyntax--&gt;.
        /// </summary>
        internal const string IviNetSyntax = "<!--IviNetSyntax-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetSyntaxCSharpBaseInterfaces--&gt;.
        /// </summary>
        internal const string IviNetSyntaxCSharpBaseInterfaces = "<!--IviNetSyntaxCSharpBaseInterfaces-->";

        /// <summary>
        /// Placeholder &lt;!--IviNetSyntaxVisualBasicBaseInterfaces--&gt;.
        /// </summary>
        internal const string IviNetSyntaxVisualBasicBaseInterfaces = "<!--IviNetSyntaxVisualBasicBaseInterfaces-->";
    }

    /// <summary>
    /// Placeholders of the method and property pages, and the parts of their custom-field type names.
    /// </summary>
    internal static class DocTagIdentifiers
    {
        /// <summary>
        /// Placeholder &lt;!--DocAccessibility--&gt;.
        /// </summary>
        internal const string Accessibility = "<!--DocAccessibility-->";

        /// <summary>
        /// Placeholder &lt;!--DocAssemblyDllFileName--&gt;.
        /// </summary>
        internal const string AssemblyDllFileName = "<!--DocAssemblyDllFileName-->";

        /// <summary>
        /// Placeholder &lt;!--DocAssemblyLinkReference--&gt;.
        /// </summary>
        internal const string AssemblyLinkReference = "<!--DocAssemblyLinkReference-->";

        /// <summary>
        /// Placeholder &lt;!--DocAssemblyName--&gt;.
        /// </summary>
        internal const string AssemblyName = "<!--DocAssemblyName-->";

        /// <summary>
        /// Placeholder &lt;!--DocBound--&gt;.
        /// </summary>
        internal const string Bound = "<!--DocBound-->";

        /// <summary>
        /// Placeholder &lt;!--DocBound1--&gt;.
        /// </summary>
        internal const string Bound1 = "<!--DocBound1-->";

        /// <summary>
        /// Placeholder &lt;!--DocBound2--&gt;.
        /// </summary>
        internal const string Bound2 = "<!--DocBound2-->";

        /// <summary>
        /// Placeholder &lt;!--DocCommandList--&gt;.
        /// </summary>
        internal const string CommandList = "<!--DocCommandList-->";

        /// <summary>
        /// Placeholder &lt;!--DocDataType--&gt;.
        /// </summary>
        internal const string DataType = "<!--DocDataType-->";

        /// <summary>
        /// Placeholder &lt;!--DocDiscreteValues--&gt;.
        /// </summary>
        internal const string DiscreteValues = "<!--DocDiscreteValues-->";

        /// <summary>
        /// Placeholder &lt;!--DocExtreme--&gt;.
        /// </summary>
        internal const string Extreme = "<!--DocExtreme-->";

        /// <summary>
        /// Placeholder &lt;!--DocExtreme1--&gt;.
        /// </summary>
        internal const string Extreme1 = "<!--DocExtreme1-->";

        /// <summary>
        /// Placeholder &lt;!--DocExtreme2--&gt;.
        /// </summary>
        internal const string Extreme2 = "<!--DocExtreme2-->";

        /// <summary>
        /// Placeholder &lt;!--DocGetterCommand--&gt;.
        /// </summary>
        internal const string GetterCommand = "<!--DocGetterCommand-->";

        /// <summary>
        /// Placeholder &lt;!--DocGetterParameterList--&gt;.
        /// </summary>
        internal const string GetterParameterList = "<!--DocGetterParameterList-->";

        /// <summary>
        /// Placeholder &lt;!--DocHasLimitedSupport--&gt;.
        /// </summary>
        internal const string HasLimitedSupport = "<!--DocHasLimitedSupport-->";

        /// <summary>
        /// Placeholder &lt;!--DocHelpSummary--&gt;.
        /// </summary>
        internal const string HelpSummary = "<!--DocHelpSummary-->";

        /// <summary>
        /// Placeholder &lt;!--DocInstrumentCategory--&gt;.
        /// </summary>
        internal const string InstrumentCategory = "<!--DocInstrumentCategory-->";

        /// <summary>
        /// Placeholder &lt;!--DocInstrumentCommands--&gt;.
        /// </summary>
        internal const string InstrumentCommands = "<!--DocInstrumentCommands-->";

        /// <summary>
        /// Placeholder &lt;!--DocMethodName--&gt;.
        /// </summary>
        internal const string MethodName = "<!--DocMethodName-->";

        /// <summary>
        /// Placeholder &lt;!--DocName--&gt;.
        /// </summary>
        internal const string Name = "<!--DocName-->";

        /// <summary>
        /// Placeholder &lt;!--DocNamespaceName--&gt;.
        /// </summary>
        internal const string NamespaceName = "<!--DocNamespaceName-->";

        /// <summary>
        /// Placeholder &lt;!--DocParameterDescriptionEntries--&gt;.
        /// </summary>
        internal const string ParameterDescriptionEntries = "<!--DocParameterDescriptionEntries-->";

        /// <summary>
        /// Placeholder &lt;!--DocParameterDescriptions--&gt;.
        /// </summary>
        internal const string ParameterDescriptions = "<!--DocParameterDescriptions-->";

        /// <summary>
        /// Placeholder &lt;!--DocParameterList--&gt;.
        /// </summary>
        internal const string ParameterList = "<!--DocParameterList-->";

        /// <summary>
        /// Placeholder &lt;!--DocParameterName--&gt;.
        /// </summary>
        internal const string ParameterName = "<!--DocParameterName-->";

        /// <summary>
        /// Placeholder &lt;!--DocParameterType--&gt;.
        /// </summary>
        internal const string ParameterType = "<!--DocParameterType-->";

        /// <summary>
        /// Placeholder &lt;!--DocParentTypeKind--&gt;.
        /// </summary>
        internal const string ParentTypeKind = "<!--DocParentTypeKind-->";

        /// <summary>
        /// Placeholder &lt;!--DocParentTypeLinkReference--&gt;.
        /// </summary>
        internal const string ParentTypeLinkReference = "<!--DocParentTypeLinkReference-->";

        /// <summary>
        /// Placeholder &lt;!--DocParentTypeName--&gt;.
        /// </summary>
        internal const string ParentTypeName = "<!--DocParentTypeName-->";

        /// <summary>
        /// Placeholder &lt;!--DocPropertyDiscreteValues--&gt;.
        /// </summary>
        internal const string PropertyDiscreteValues = "<!--DocPropertyDiscreteValues-->";

        /// <summary>
        /// Placeholder &lt;!--DocPropertyRanges--&gt;.
        /// </summary>
        internal const string PropertyRanges = "<!--DocPropertyRanges-->";

        /// <summary>
        /// Placeholder &lt;!--DocRange--&gt;.
        /// </summary>
        internal const string Range = "<!--DocRange-->";

        /// <summary>
        /// Placeholder &lt;!--DocRangeList--&gt;.
        /// </summary>
        internal const string RangeList = "<!--DocRangeList-->";

        /// <summary>
        /// Placeholder &lt;!--DocRequirements--&gt;.
        /// </summary>
        internal const string Requirements = "<!--DocRequirements-->";

        /// <summary>
        /// Placeholder &lt;!--DocReturnType--&gt;.
        /// </summary>
        internal const string ReturnType = "<!--DocReturnType-->";

        /// <summary>
        /// Placeholder &lt;!--DocSeparator--&gt;.
        /// </summary>
        internal const string Separator = "<!--DocSeparator-->";

        /// <summary>
        /// Placeholder &lt;!--DocSetterCommand--&gt;.
        /// </summary>
        internal const string SetterCommand = "<!--DocSetterCommand-->";

        /// <summary>
        /// Placeholder &lt;!--DocSetterParameterList--&gt;.
        /// </summary>
        internal const string SetterParameterList = "<!--DocSetterParameterList-->";

        /// <summary>
        /// Placeholder &lt;!--DocStaticKeyword--&gt;.
        /// </summary>
        internal const string StaticKeyword = "<!--DocStaticKeyword-->";

        /// <summary>
        /// Placeholder &lt;!--DocSupportedModels--&gt;.
        /// </summary>
        internal const string SupportedModels = "<!--DocSupportedModels-->";

        /// <summary>
        /// Placeholder &lt;!--DocSyntax--&gt;.
        /// </summary>
        internal const string Syntax = "<!--DocSyntax-->";

        /// <summary>
        /// Placeholder &lt;!--DocTypeMemberReference--&gt;.
        /// </summary>
        internal const string TypeMemberReference = "<!--DocTypeMemberReference-->";

        /// <summary>
        /// Placeholder &lt;!--DocValueList--&gt;.
        /// </summary>
        internal const string ValueList = "<!--DocValueList-->";

        /// <summary>
        /// First part of the custom-field type name of a member page.
        /// </summary>
        internal const string PrefixCustomDocument = "VISA";

        /// <summary>
        /// Second part of the custom-field type name of a member page.
        /// </summary>
        internal const string CustomDocumentContext = ".NET";

        /// <summary>
        /// Separates the context from the page kind in a custom-field type name.
        /// </summary>
        internal const string BoundaryDelimiter = "::";

        /// <summary>
        /// Design-mode id of a summary that may hold line breaks.
        /// </summary>
        internal const string HtmlLineBreak = "br";
    }

    /// <summary>
    /// Page kinds in custom-field type names.
    /// </summary>
    internal static class ObjectModelIdentifiers
    {
        /// <summary>
        /// Page kind of the property pages.
        /// </summary>
        internal const string CustomDocumentContextProperty = "PropertyHelpTopic";
    }

    /// <summary>
    /// Design-mode ids of the known page sections.
    /// </summary>
    internal static class KnownTags
    {
        /// <summary>
        /// Design-mode id of a summary.
        /// </summary>
        internal const string Summary = "summary";
    }

    /// <summary>
    /// Placeholders and fixed texts of the enum and event pages.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Placeholder &lt;!--PageAssemblyFileName--&gt;.
        /// </summary>
        internal const string TemplateTag_AssemblyFileName = "<!--PageAssemblyFileName-->";

        /// <summary>
        /// Placeholder &lt;!--PageAssemblyName--&gt;.
        /// </summary>
        internal const string TemplateTag_AssemblyName = "<!--PageAssemblyName-->";

        /// <summary>
        /// Placeholder &lt;!--PageDriverUrl--&gt;.
        /// </summary>
        internal const string TemplateTag_DriverUrl = "<!--PageDriverUrl-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEnumIndexValues--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEnumIndexValues = "<!--PageIviNetEnumIndexValues-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEnumKeyword--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEnumKeyword = "<!--PageIviNetEnumKeyword-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEnumName--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEnumName = "<!--PageIviNetEnumName-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEnumName_NamespaceQualifed--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEnumName_NamespaceQualifed = "<!--PageIviNetEnumName_NamespaceQualifed-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEnumSummary--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEnumSummary = "<!--PageIviNetEnumSummary-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEnumValue--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEnumValue = "<!--PageIviNetEnumValue-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEnumValueList--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEnumValueList = "<!--PageIviNetEnumValueList-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEnumValueName--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEnumValueName = "<!--PageIviNetEnumValueName-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEnumValueName_NamespaceQualifed--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEnumValueName_NamespaceQualifed = "<!--PageIviNetEnumValueName_NamespaceQualifed-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEnumValueSummary--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEnumValueSummary = "<!--PageIviNetEnumValueSummary-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEnumValues--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEnumValues = "<!--PageIviNetEnumValues-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEventDelegateType--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEventDelegateType = "<!--PageIviNetEventDelegateType-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEventKeyword--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEventKeyword = "<!--PageIviNetEventKeyword-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEventName--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEventName = "<!--PageIviNetEventName-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEventName_NamespaceQualified--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEventName_NamespaceQualified = "<!--PageIviNetEventName_NamespaceQualified-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEventStaticKeyword--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEventStaticKeyword = "<!--PageIviNetEventStaticKeyword-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEventSummary--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEventSummary = "<!--PageIviNetEventSummary-->";

        /// <summary>
        /// Placeholder &lt;!--PageIviNetEventSyntax--&gt;.
        /// </summary>
        internal const string TemplateTag_IviNetEventSyntax = "<!--PageIviNetEventSyntax-->";

        /// <summary>
        /// Placeholder &lt;!--PageNetNamespaceName--&gt;.
        /// </summary>
        internal const string TemplateTag_NetNamespaceName = "<!--PageNetNamespaceName-->";

        /// <summary>
        /// Placeholder &lt;!--PageParentTypeKind--&gt;.
        /// </summary>
        internal const string TemplateTag_ParentTypeKind = "<!--PageParentTypeKind-->";

        /// <summary>
        /// Placeholder &lt;!--PageParentTypeName--&gt;.
        /// </summary>
        internal const string TemplateTag_ParentTypeName = "<!--PageParentTypeName-->";

        /// <summary>
        /// Placeholder &lt;!--PageParentTypeUrl--&gt;.
        /// </summary>
        internal const string TemplateTag_ParentTypeUrl = "<!--PageParentTypeUrl-->";

        /// <summary>
        /// Format of an enumeration value.
        /// </summary>
        internal const string TemplateTag_IviNetEnumValue_Format = "{0}";

        /// <summary>
        /// Parameter name of the enumeration.
        /// </summary>
        internal const string CommonObjectMemberName = "enm";

        /// <summary>
        /// Parameter name of the driver.
        /// </summary>
        internal const string CommonText_Driver = "driver";

        /// <summary>
        /// Parameter name of the event.
        /// </summary>
        internal const string CommonText_Event = "evt";

        /// <summary>
        /// Custom-field type name of the enum pages.
        /// </summary>
        internal const string CommonText_IviNetEnum = "VISA.NET::EnumHelpTopic";

        /// <summary>
        /// Custom-field type name of the event pages.
        /// </summary>
        internal const string CommonText_IviNetEvent = "VISA.NET::EventHelpTopic";

        /// <summary>
        /// Summary of a member that has none.
        /// </summary>
        internal const string CommonText_MissingDescriptionTag = "No description.";

        /// <summary>
        /// A space.
        /// </summary>
        internal const string CommonText_Space = " ";

        /// <summary>
        /// Format of a name qualified with its type.
        /// </summary>
        internal const string NameFormat_NamespaceQualified = "{0}.{1}";
    }
}

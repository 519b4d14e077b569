namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    // Placeholders of the IVI.NET HTML template pages and the fixed texts the topic generators use. A placeholder
    // is written $$$NAME$$$ in the template, as the header and footer placeholders of the templatized generator are.

    /// <summary>
    /// Placeholders of the interface, struct and namespace pages.
    /// </summary>
    internal static class Tags
    {
        /// <summary>
        /// Placeholder $$$IVI_NET_ASSEMBLY_FILE_NAME$$$.
        /// </summary>
        internal const string IviNetAssemblyFileName = "$$$IVI_NET_ASSEMBLY_FILE_NAME$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_ASSEMBLY_LINK$$$.
        /// </summary>
        internal const string IviNetAssemblyLink = "$$$IVI_NET_ASSEMBLY_LINK$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_ASSEMBLY_NAME$$$.
        /// </summary>
        internal const string IviNetAssemblyName = "$$$IVI_NET_ASSEMBLY_NAME$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_BASE_INTERFACE_LINK$$$.
        /// </summary>
        internal const string IviNetBaseInterfaceLink = "$$$IVI_NET_BASE_INTERFACE_LINK$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_BASE_INTERFACE_NAME$$$.
        /// </summary>
        internal const string IviNetBaseInterfaceName = "$$$IVI_NET_BASE_INTERFACE_NAME$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_CONSTRUCTOR_LINK$$$.
        /// </summary>
        internal const string IviNetConstructorLink = "$$$IVI_NET_CONSTRUCTOR_LINK$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_CONSTRUCTOR_NAME$$$.
        /// </summary>
        internal const string IviNetConstructorName = "$$$IVI_NET_CONSTRUCTOR_NAME$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_CONSTRUCTOR_SUMMARY$$$.
        /// </summary>
        internal const string IviNetConstructorSummary = "$$$IVI_NET_CONSTRUCTOR_SUMMARY$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_CONSTRUCTORS$$$.
        /// </summary>
        internal const string IviNetConstructors = "$$$IVI_NET_CONSTRUCTORS$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_CONSTRUCTORS_LIST$$$.
        /// </summary>
        internal const string IviNetConstructorsList = "$$$IVI_NET_CONSTRUCTORS_LIST$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_EVENT_LINK$$$.
        /// </summary>
        internal const string IviNetEventLink = "$$$IVI_NET_EVENT_LINK$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_EVENT_LIST$$$.
        /// </summary>
        internal const string IviNetEventList = "$$$IVI_NET_EVENT_LIST$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_EVENT_NAME$$$.
        /// </summary>
        internal const string IviNetEventName = "$$$IVI_NET_EVENT_NAME$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_EVENT_SUMMARY$$$.
        /// </summary>
        internal const string IviNetEventSummary = "$$$IVI_NET_EVENT_SUMMARY$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_EVENTS$$$.
        /// </summary>
        internal const string IviNetEvents = "$$$IVI_NET_EVENTS$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_IMPLEMENTED_INTERFACE_CAPTION$$$.
        /// </summary>
        internal const string IviNetImplementedInterfaceCaption = "$$$IVI_NET_IMPLEMENTED_INTERFACE_CAPTION$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_INFO$$$.
        /// </summary>
        internal const string IviNetInfo = "$$$IVI_NET_INFO$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_METHOD_LINK$$$.
        /// </summary>
        internal const string IviNetMethodLink = "$$$IVI_NET_METHOD_LINK$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_METHOD_LIST$$$.
        /// </summary>
        internal const string IviNetMethodList = "$$$IVI_NET_METHOD_LIST$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_METHOD_NAME$$$.
        /// </summary>
        internal const string IviNetMethodName = "$$$IVI_NET_METHOD_NAME$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_METHOD_SUMMARY$$$.
        /// </summary>
        internal const string IviNetMethodSummary = "$$$IVI_NET_METHOD_SUMMARY$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_METHODS$$$.
        /// </summary>
        internal const string IviNetMethods = "$$$IVI_NET_METHODS$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_NAME$$$.
        /// </summary>
        internal const string IviNetName = "$$$IVI_NET_NAME$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_NAMESPACE$$$.
        /// </summary>
        internal const string IviNetNamespace = "$$$IVI_NET_NAMESPACE$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_NAMESPACE_QUALIFIED_NAME$$$.
        /// </summary>
        internal const string IviNetNamespaceQualifiedName = "$$$IVI_NET_NAMESPACE_QUALIFIED_NAME$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_PROPERTIES$$$.
        /// </summary>
        internal const string IviNetProperties = "$$$IVI_NET_PROPERTIES$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_PROPERTY_LINK$$$.
        /// </summary>
        internal const string IviNetPropertyLink = "$$$IVI_NET_PROPERTY_LINK$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_PROPERTY_LIST$$$.
        /// </summary>
        internal const string IviNetPropertyList = "$$$IVI_NET_PROPERTY_LIST$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_PROPERTY_NAME$$$.
        /// </summary>
        internal const string IviNetPropertyName = "$$$IVI_NET_PROPERTY_NAME$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_PROPERTY_SUMMARY$$$.
        /// </summary>
        internal const string IviNetPropertySummary = "$$$IVI_NET_PROPERTY_SUMMARY$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_SUMMARY$$$.
        /// </summary>
        internal const string IviNetSummary = "$$$IVI_NET_SUMMARY$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_SYNTAX$$$.
        /// </summary>
        internal const string IviNetSyntax = "$$$IVI_NET_SYNTAX$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_SYNTAX_CSHARP_BASE_INTERFACES$$$.
        /// </summary>
        internal const string IviNetSyntaxCSharpBaseInterfaces = "$$$IVI_NET_SYNTAX_CSHARP_BASE_INTERFACES$$$";

        /// <summary>
        /// Placeholder $$$IVI_NET_SYNTAX_VISUAL_BASIC_BASE_INTERFACES$$$.
        /// </summary>
        internal const string IviNetSyntaxVisualBasicBaseInterfaces = "$$$IVI_NET_SYNTAX_VISUAL_BASIC_BASE_INTERFACES$$$";
    }

    /// <summary>
    /// Placeholders of the method and property pages, and the parts of their custom-field type names.
    /// </summary>
    internal static class DocTagIdentifiers
    {
        /// <summary>
        /// Placeholder $$$DOC_ACCESSIBILITY$$$.
        /// </summary>
        internal const string Accessibility = "$$$DOC_ACCESSIBILITY$$$";

        /// <summary>
        /// Placeholder $$$DOC_ASSEMBLY_DLL_FILE_NAME$$$.
        /// </summary>
        internal const string AssemblyDllFileName = "$$$DOC_ASSEMBLY_DLL_FILE_NAME$$$";

        /// <summary>
        /// Placeholder $$$DOC_ASSEMBLY_LINK_REFERENCE$$$.
        /// </summary>
        internal const string AssemblyLinkReference = "$$$DOC_ASSEMBLY_LINK_REFERENCE$$$";

        /// <summary>
        /// Placeholder $$$DOC_ASSEMBLY_NAME$$$.
        /// </summary>
        internal const string AssemblyName = "$$$DOC_ASSEMBLY_NAME$$$";

        /// <summary>
        /// Placeholder $$$DOC_BOUND$$$.
        /// </summary>
        internal const string Bound = "$$$DOC_BOUND$$$";

        /// <summary>
        /// Placeholder $$$DOC_BOUND1$$$.
        /// </summary>
        internal const string Bound1 = "$$$DOC_BOUND1$$$";

        /// <summary>
        /// Placeholder $$$DOC_BOUND2$$$.
        /// </summary>
        internal const string Bound2 = "$$$DOC_BOUND2$$$";

        /// <summary>
        /// Placeholder $$$DOC_COMMAND_LIST$$$.
        /// </summary>
        internal const string CommandList = "$$$DOC_COMMAND_LIST$$$";

        /// <summary>
        /// Placeholder $$$DOC_DATA_TYPE$$$.
        /// </summary>
        internal const string DataType = "$$$DOC_DATA_TYPE$$$";

        /// <summary>
        /// Placeholder $$$DOC_DISCRETE_VALUES$$$.
        /// </summary>
        internal const string DiscreteValues = "$$$DOC_DISCRETE_VALUES$$$";

        /// <summary>
        /// Placeholder $$$DOC_EXTREME$$$.
        /// </summary>
        internal const string Extreme = "$$$DOC_EXTREME$$$";

        /// <summary>
        /// Placeholder $$$DOC_EXTREME1$$$.
        /// </summary>
        internal const string Extreme1 = "$$$DOC_EXTREME1$$$";

        /// <summary>
        /// Placeholder $$$DOC_EXTREME2$$$.
        /// </summary>
        internal const string Extreme2 = "$$$DOC_EXTREME2$$$";

        /// <summary>
        /// Placeholder $$$DOC_GETTER_COMMAND$$$.
        /// </summary>
        internal const string GetterCommand = "$$$DOC_GETTER_COMMAND$$$";

        /// <summary>
        /// Placeholder $$$DOC_GETTER_PARAMETER_LIST$$$.
        /// </summary>
        internal const string GetterParameterList = "$$$DOC_GETTER_PARAMETER_LIST$$$";

        /// <summary>
        /// Placeholder $$$DOC_HAS_LIMITED_SUPPORT$$$.
        /// </summary>
        internal const string HasLimitedSupport = "$$$DOC_HAS_LIMITED_SUPPORT$$$";

        /// <summary>
        /// Placeholder $$$DOC_HELP_SUMMARY$$$.
        /// </summary>
        internal const string HelpSummary = "$$$DOC_HELP_SUMMARY$$$";

        /// <summary>
        /// Placeholder $$$DOC_INSTRUMENT_CATEGORY$$$.
        /// </summary>
        internal const string InstrumentCategory = "$$$DOC_INSTRUMENT_CATEGORY$$$";

        /// <summary>
        /// Placeholder $$$DOC_INSTRUMENT_COMMANDS$$$.
        /// </summary>
        internal const string InstrumentCommands = "$$$DOC_INSTRUMENT_COMMANDS$$$";

        /// <summary>
        /// Placeholder $$$DOC_METHOD_NAME$$$.
        /// </summary>
        internal const string MethodName = "$$$DOC_METHOD_NAME$$$";

        /// <summary>
        /// Placeholder $$$DOC_NAME$$$.
        /// </summary>
        internal const string Name = "$$$DOC_NAME$$$";

        /// <summary>
        /// Placeholder $$$DOC_NAMESPACE_NAME$$$.
        /// </summary>
        internal const string NamespaceName = "$$$DOC_NAMESPACE_NAME$$$";

        /// <summary>
        /// Placeholder $$$DOC_PARAMETER_DESCRIPTION_ENTRIES$$$.
        /// </summary>
        internal const string ParameterDescriptionEntries = "$$$DOC_PARAMETER_DESCRIPTION_ENTRIES$$$";

        /// <summary>
        /// Placeholder $$$DOC_PARAMETER_DESCRIPTIONS$$$.
        /// </summary>
        internal const string ParameterDescriptions = "$$$DOC_PARAMETER_DESCRIPTIONS$$$";

        /// <summary>
        /// Placeholder $$$DOC_PARAMETER_LIST$$$.
        /// </summary>
        internal const string ParameterList = "$$$DOC_PARAMETER_LIST$$$";

        /// <summary>
        /// Placeholder $$$DOC_PARAMETER_NAME$$$.
        /// </summary>
        internal const string ParameterName = "$$$DOC_PARAMETER_NAME$$$";

        /// <summary>
        /// Placeholder $$$DOC_PARAMETER_TYPE$$$.
        /// </summary>
        internal const string ParameterType = "$$$DOC_PARAMETER_TYPE$$$";

        /// <summary>
        /// Placeholder $$$DOC_PARENT_TYPE_KIND$$$.
        /// </summary>
        internal const string ParentTypeKind = "$$$DOC_PARENT_TYPE_KIND$$$";

        /// <summary>
        /// Placeholder $$$DOC_PARENT_TYPE_LINK_REFERENCE$$$.
        /// </summary>
        internal const string ParentTypeLinkReference = "$$$DOC_PARENT_TYPE_LINK_REFERENCE$$$";

        /// <summary>
        /// Placeholder $$$DOC_PARENT_TYPE_NAME$$$.
        /// </summary>
        internal const string ParentTypeName = "$$$DOC_PARENT_TYPE_NAME$$$";

        /// <summary>
        /// Placeholder $$$DOC_PROPERTY_DISCRETE_VALUES$$$.
        /// </summary>
        internal const string PropertyDiscreteValues = "$$$DOC_PROPERTY_DISCRETE_VALUES$$$";

        /// <summary>
        /// Placeholder $$$DOC_PROPERTY_RANGES$$$.
        /// </summary>
        internal const string PropertyRanges = "$$$DOC_PROPERTY_RANGES$$$";

        /// <summary>
        /// Placeholder $$$DOC_RANGE$$$.
        /// </summary>
        internal const string Range = "$$$DOC_RANGE$$$";

        /// <summary>
        /// Placeholder $$$DOC_RANGE_LIST$$$.
        /// </summary>
        internal const string RangeList = "$$$DOC_RANGE_LIST$$$";

        /// <summary>
        /// Placeholder $$$DOC_REQUIREMENTS$$$.
        /// </summary>
        internal const string Requirements = "$$$DOC_REQUIREMENTS$$$";

        /// <summary>
        /// Placeholder $$$DOC_RETURN_TYPE$$$.
        /// </summary>
        internal const string ReturnType = "$$$DOC_RETURN_TYPE$$$";

        /// <summary>
        /// Placeholder $$$DOC_SEPARATOR$$$.
        /// </summary>
        internal const string Separator = "$$$DOC_SEPARATOR$$$";

        /// <summary>
        /// Placeholder $$$DOC_SETTER_COMMAND$$$.
        /// </summary>
        internal const string SetterCommand = "$$$DOC_SETTER_COMMAND$$$";

        /// <summary>
        /// Placeholder $$$DOC_SETTER_PARAMETER_LIST$$$.
        /// </summary>
        internal const string SetterParameterList = "$$$DOC_SETTER_PARAMETER_LIST$$$";

        /// <summary>
        /// Placeholder $$$DOC_STATIC_KEYWORD$$$.
        /// </summary>
        internal const string StaticKeyword = "$$$DOC_STATIC_KEYWORD$$$";

        /// <summary>
        /// Placeholder $$$DOC_SUPPORTED_MODELS$$$.
        /// </summary>
        internal const string SupportedModels = "$$$DOC_SUPPORTED_MODELS$$$";

        /// <summary>
        /// Placeholder $$$DOC_SYNTAX$$$.
        /// </summary>
        internal const string Syntax = "$$$DOC_SYNTAX$$$";

        /// <summary>
        /// Placeholder $$$DOC_TYPE_MEMBER_REFERENCE$$$.
        /// </summary>
        internal const string TypeMemberReference = "$$$DOC_TYPE_MEMBER_REFERENCE$$$";

        /// <summary>
        /// Placeholder $$$DOC_VALUE_LIST$$$.
        /// </summary>
        internal const string ValueList = "$$$DOC_VALUE_LIST$$$";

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
        /// Placeholder $$$PAGE_ASSEMBLY_FILE_NAME$$$.
        /// </summary>
        internal const string TemplateTag_AssemblyFileName = "$$$PAGE_ASSEMBLY_FILE_NAME$$$";

        /// <summary>
        /// Placeholder $$$PAGE_ASSEMBLY_NAME$$$.
        /// </summary>
        internal const string TemplateTag_AssemblyName = "$$$PAGE_ASSEMBLY_NAME$$$";

        /// <summary>
        /// Placeholder $$$PAGE_DRIVER_URL$$$.
        /// </summary>
        internal const string TemplateTag_DriverUrl = "$$$PAGE_DRIVER_URL$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_ENUM_INDEX_VALUES$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEnumIndexValues = "$$$PAGE_IVI_NET_ENUM_INDEX_VALUES$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_ENUM_KEYWORD$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEnumKeyword = "$$$PAGE_IVI_NET_ENUM_KEYWORD$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_ENUM_NAME$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEnumName = "$$$PAGE_IVI_NET_ENUM_NAME$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_ENUM_NAME_NAMESPACE_QUALIFED$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEnumName_NamespaceQualifed = "$$$PAGE_IVI_NET_ENUM_NAME_NAMESPACE_QUALIFED$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_ENUM_SUMMARY$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEnumSummary = "$$$PAGE_IVI_NET_ENUM_SUMMARY$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_ENUM_VALUE$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEnumValue = "$$$PAGE_IVI_NET_ENUM_VALUE$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_ENUM_VALUE_LIST$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEnumValueList = "$$$PAGE_IVI_NET_ENUM_VALUE_LIST$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_ENUM_VALUE_NAME$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEnumValueName = "$$$PAGE_IVI_NET_ENUM_VALUE_NAME$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_ENUM_VALUE_NAME_NAMESPACE_QUALIFED$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEnumValueName_NamespaceQualifed = "$$$PAGE_IVI_NET_ENUM_VALUE_NAME_NAMESPACE_QUALIFED$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_ENUM_VALUE_SUMMARY$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEnumValueSummary = "$$$PAGE_IVI_NET_ENUM_VALUE_SUMMARY$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_ENUM_VALUES$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEnumValues = "$$$PAGE_IVI_NET_ENUM_VALUES$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_EVENT_DELEGATE_TYPE$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEventDelegateType = "$$$PAGE_IVI_NET_EVENT_DELEGATE_TYPE$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_EVENT_KEYWORD$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEventKeyword = "$$$PAGE_IVI_NET_EVENT_KEYWORD$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_EVENT_NAME$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEventName = "$$$PAGE_IVI_NET_EVENT_NAME$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_EVENT_NAME_NAMESPACE_QUALIFIED$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEventName_NamespaceQualified = "$$$PAGE_IVI_NET_EVENT_NAME_NAMESPACE_QUALIFIED$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_EVENT_STATIC_KEYWORD$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEventStaticKeyword = "$$$PAGE_IVI_NET_EVENT_STATIC_KEYWORD$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_EVENT_SUMMARY$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEventSummary = "$$$PAGE_IVI_NET_EVENT_SUMMARY$$$";

        /// <summary>
        /// Placeholder $$$PAGE_IVI_NET_EVENT_SYNTAX$$$.
        /// </summary>
        internal const string TemplateTag_IviNetEventSyntax = "$$$PAGE_IVI_NET_EVENT_SYNTAX$$$";

        /// <summary>
        /// Placeholder $$$PAGE_NET_NAMESPACE_NAME$$$.
        /// </summary>
        internal const string TemplateTag_NetNamespaceName = "$$$PAGE_NET_NAMESPACE_NAME$$$";

        /// <summary>
        /// Placeholder $$$PAGE_PARENT_TYPE_KIND$$$.
        /// </summary>
        internal const string TemplateTag_ParentTypeKind = "$$$PAGE_PARENT_TYPE_KIND$$$";

        /// <summary>
        /// Placeholder $$$PAGE_PARENT_TYPE_NAME$$$.
        /// </summary>
        internal const string TemplateTag_ParentTypeName = "$$$PAGE_PARENT_TYPE_NAME$$$";

        /// <summary>
        /// Placeholder $$$PAGE_PARENT_TYPE_URL$$$.
        /// </summary>
        internal const string TemplateTag_ParentTypeUrl = "$$$PAGE_PARENT_TYPE_URL$$$";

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

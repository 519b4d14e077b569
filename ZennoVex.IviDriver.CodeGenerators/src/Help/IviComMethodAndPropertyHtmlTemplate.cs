namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// The placeholders of the parameter and type fragments of the IVI-COM method and property pages.
    /// </summary>
    internal static class IviComMethodAndPropertyHtmlTemplate
    {
        /// <summary>Placeholder of the parameter name.</summary>
        public const string Tag_ParamName = "$$Name$$";

        /// <summary>Placeholder of the parameter type.</summary>
        public const string Tag_ParamType = "[param.Type]";

        /// <summary>Placeholder of the parameter direction keyword.</summary>
        public const string Tag_ParamDirection = "[param.Direction]";

        /// <summary>Placeholder of the parameter description.</summary>
        public const string Tag_ParamDescription = "$$Summary$$";

        /// <summary>Placeholder of the name of the repeated capability a parameter selects.</summary>
        public const string Tag_ParamAssociatedRepCapName = "[param.RepCapName]";

        /// <summary>Placeholder of the anchor of the repeated capability a parameter selects.</summary>
        public const string Tag_ParamAssociatedRepCapAnchor = "[param.RepCapAnchor]";

        /// <summary>Placeholder of the link to a type's page.</summary>
        public const string Tag_TypeLink = "[type.Link]";

        /// <summary>Placeholder of the type name.</summary>
        public const string Tag_TypeName = "[type.Name]";

        /// <summary>Placeholder of the array mark of a type.</summary>
        public const string Tag_TypeIsArray = "[type.IsArray]";
    }

    /// <summary>
    /// The placeholder of the model fragments of the help pages.
    /// </summary>
    internal static class CommonModelHtmlTemplate
    {
        /// <summary>Placeholder of the model name.</summary>
        public const string Tag_ModelNumberId = "[model.Name]";
    }

    /// <summary>
    /// The element ids of the parameter descriptions of the help pages.
    /// </summary>
    internal static class CommonParameterHtmlTemplate
    {
        /// <summary>The prefix of a parameter description's element id; the parameter name follows it.</summary>
        public const string NamedElementIdPrefix = "param_";
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    public class IviNetMethodAndPropertyHtmlFileGenerator : IviNetDriverHtmlTemplatizedGenerator
    {
        public IviNetMethodAndPropertyHtmlFileGenerator(IviNetDriverHtmlTemplate template)
            : base(template)
        {
        }

        /// <summary>
        /// Returns the parameters formatted for Visual Basic in a method and property syntax section.
        /// </summary>
        /// <param name="methOrProp">The method or property.</param>
        /// <returns>The parameters formatted for Visual Basic.</returns>
        protected string GetSyntaxVisualBasicParameters(IviNetMethodAndPropertyBase methOrProp)
        {
            return GetSyntaxVisualBasicParameters(methOrProp.Parameters);
        }

        /// <summary>
        /// Returns the specified parameters formatted for Visual Basic in a method and property
        /// syntax section.
        /// </summary>
        /// <param name="parameters">The parameters to format.</param>
        /// <returns>The parameters formatted for Visual Basic.</returns>
        protected string GetSyntaxVisualBasicParameters(NamedItemCollection<IviNetParameter> parameters)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            var builder = new StringBuilder();

            for (int i = 0; i < parameters.Count; i++)
            {
                // The final parameter uses a separate template so no trailing separator follows
                // it; an empty collection returns an empty string.
                if (i < parameters.Count - 1)
                    builder.Append(GetSyntaxVisualBasicParameter(parameters[i]));
                else
                    builder.Append(GetSyntaxVisualBasicParameterLast(parameters[i]));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns the specified parameter formatted for Visual Basic in a method and property syntax section.
        /// </summary>
        /// <param name="param">The parameter to format.</param>
        /// <returns>The parameter formatted for Visual Basic.</returns>
        private string GetSyntaxVisualBasicParameter(IviNetParameter param)
        {
            var template = new StringBuilder(Template.IviNetMethodAndPropertySyntaxVisualBasicParameterEntry);
            template.Replace(Resources.MethodAndPropertyParameterName_Tag, param.Name);
            template.Replace(Resources.MethodAndPropertyParameterType_Tag, GetSyntaxVisualBasicType(param.Type, param.Type.IsArray));
            template.Replace(Resources.MethodAndPropertyParameterDirection_Tag, GetSyntaxVisualBasicParameterDirection(param.Direction));
            return template.ToString();
        }

        /// <summary>
        /// Returns the specified last parameter formatted for Visual Basic in a method and property syntax section.
        /// </summary>
        /// <param name="param">The last parameter to format.</param>
        /// <returns>The last parameter formatted for Visual Basic.</returns>
        private string GetSyntaxVisualBasicParameterLast(IviNetParameter param)
        {
            var template = new StringBuilder(Template.IviNetMethodAndPropertySyntaxVisualBasicParameterEntryLast);
            template.Replace(Resources.MethodAndPropertyParameterName_Tag, param.Name);
            template.Replace(Resources.MethodAndPropertyParameterType_Tag, GetSyntaxVisualBasicType(param.Type, param.Type.IsArray));
            template.Replace(Resources.MethodAndPropertyParameterDirection_Tag, GetSyntaxVisualBasicParameterDirection(param.Direction));
            return template.ToString();
        }

        /// <summary>
        /// Returns the specified parameter direction formatted for Visual Basic in a method and property syntax section.
        /// </summary>
        /// <param name="direction">The parameter direction to format.</param>
        /// <returns>The parameter direction formatted for Visual Basic.</returns>
        private string GetSyntaxVisualBasicParameterDirection(ParameterDirection direction)
        {
            string directionWithKeyword = String.Empty;

            // Out and InOut share one template; any other value returns an empty string.
            switch (direction)
            {
                case ParameterDirection.In:
                    directionWithKeyword = Template.IviNetMethodAndPropertySyntaxVisualBasicParameterDirectionIn;
                    break;
                case ParameterDirection.Out:
                case ParameterDirection.InOut:
                    directionWithKeyword = Template.IviNetMethodAndPropertySyntaxVisualBasicParameterDirectionInOut;
                    break;
            }

            return directionWithKeyword;
        }

        /// <summary>
        /// Returns the specified type formatted for Visual Basic in a method and property syntax section.
        /// </summary>
        /// <param name="type">The type to format.</param>
        /// <param name="isArray">Specifies whether or not the type is in an array.</param>
        /// <returns>The type formatted for Visual Basic.</returns>
        protected string GetSyntaxVisualBasicType(IviNetType type, bool isArray)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            var template = new StringBuilder();

            // The link URL is substituted before the name and array suffix, and the non-linked
            // template is expected to carry no link tag.
            if (ShouldLinkType(type))
            {
                template.Append(Template.IviNetMethodAndPropertySyntaxVisualBasicTypeLinked);
                template.Replace(Resources.MethodAndPropertyType_LinkURL, GetLink(type));
            }
            else
            {
                template.Append(Template.IviNetMethodAndPropertySyntaxVisualBasicType);
            }

            template.Replace(Resources.MethodAndPropertyType_Name, IviNetDriverNameFormatters.VbNetPageContent.GetName(type));
            template.Replace(Resources.MethodAndPropertyType_ArraySuffix, GetSyntaxVisualBasicTypeArray(isArray));
            return template.ToString();
        }

        /// <summary>
        /// Returns the array suffix of a type formatted for Visual Basic in a method and property syntax section.
        /// </summary>
        /// <param name="isArray">Specifies whether or not to return the template for
        /// an array suffix or an empty string.</param>
        /// <returns>The array suffix of a type formatted for Visual Basic.</returns>
        private string GetSyntaxVisualBasicTypeArray(bool isArray)
        {
            if (!isArray)
                return String.Empty;
            return Template.IviNetMethodAndPropertySyntaxVisualBasicTypeArray;
        }

        /// <summary>
        /// Returns the parameters formatted for C# in a method and property syntax section.
        /// </summary>
        /// <param name="methOrProp">The method or property.</param>
        /// <returns>The parameters formatted for C#.</returns>
        protected string GetSyntaxCSharpParameters(IviNetMethodAndPropertyBase methOrProp)
        {
            return GetSyntaxCSharpParameters(methOrProp.Parameters);
        }

        /// <summary>
        /// Returns the specified parameters formatted for C# in a method and property
        /// syntax section.
        /// </summary>
        /// <param name="parameters">The parameters to format.</param>
        /// <returns>The parameters formatted for C#.</returns>
        protected string GetSyntaxCSharpParameters(NamedItemCollection<IviNetParameter> parameters)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            var builder = new StringBuilder();

            for (int i = 0; i < parameters.Count; i++)
            {
                // The final parameter uses a separate template so no trailing separator follows
                // it; an empty collection returns an empty string.
                if (i < parameters.Count - 1)
                    builder.Append(GetSyntaxCSharpParameter(parameters[i]));
                else
                    builder.Append(GetSyntaxCSharpParameterLast(parameters[i]));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns the specified parameter formatted for C# in a method and property syntax section.
        /// </summary>
        /// <param name="param">The parameter to format.</param>
        /// <returns>The parameter formatted for C#.</returns>
        protected string GetSyntaxCSharpParameter(IviNetParameter param)
        {
            if (param == null)
                throw new ArgumentNullException("param");

            var template = new StringBuilder(Template.IviNetMethodAndPropertySyntaxCSharpParameterEntry);
            template.Replace(Resources.MethodAndPropertyParameterName_Tag, param.Name);
            template.Replace(Resources.MethodAndPropertyParameterType_Tag, GetSyntaxCSharpType(param.Type, param.Type.IsArray));
            template.Replace(Resources.MethodAndPropertyParameterDirection_Tag, GetSyntaxCSharpParameterDirection(param.Direction));
            return template.ToString();
        }

        /// <summary>
        /// Returns the specified last parameter formatted for C# in a method and property syntax section.
        /// </summary>
        /// <param name="param">The last parameter to format.</param>
        /// <returns>The last parameter formatted for C#.</returns>
        protected string GetSyntaxCSharpParameterLast(IviNetParameter param)
        {
            if (param == null)
                throw new ArgumentNullException("param");

            var template = new StringBuilder(Template.IviNetMethodAndPropertySyntaxCSharpParameterEntryLast);
            template.Replace(Resources.MethodAndPropertyParameterName_Tag, param.Name);
            template.Replace(Resources.MethodAndPropertyParameterType_Tag, GetSyntaxCSharpType(param.Type, param.Type.IsArray));
            template.Replace(Resources.MethodAndPropertyParameterDirection_Tag, GetSyntaxCSharpParameterDirection(param.Direction));
            return template.ToString();
        }

        /// <summary>
        /// Returns the specified last parameter formatted for C# in a method and property syntax section
        /// for a hypothetical 'val' parameter on a property setter.
        /// </summary>
        /// <param name="type">The type of the 'val' parameter.</param>
        /// <param name="isArray">True if the type is an array.</param>
        /// <param name="direction">The direction of the 'val' parameter.</param>
        /// <returns>The last parameter formatted for C#.</returns>
        protected string GetSyntaxCSharpParameterPropertyVal(IviNetType type, bool isArray, ParameterDirection direction)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            var template = new StringBuilder(Template.IviNetMethodAndPropertySyntaxCSharpParameterEntryLast);
            // A property setter has no real parameter, so the name "val" is supplied here and the
            // last parameter template is used, since it is the only one in the list.
            template.Replace(Resources.MethodAndPropertyParameterName_Tag, "val");
            template.Replace(Resources.MethodAndPropertyParameterType_Tag, GetSyntaxCSharpType(type, isArray));
            template.Replace(Resources.MethodAndPropertyParameterDirection_Tag, GetSyntaxCSharpParameterDirection(direction));
            return template.ToString();
        }

        /// <summary>
        /// Returns the specified parameter direction formatted for C# in a method and property syntax section.
        /// </summary>
        /// <param name="direction">The parameter direction to format.</param>
        /// <returns>The parameter direction formatted for C#.</returns>
        private string GetSyntaxCSharpParameterDirection(ParameterDirection direction)
        {
            string directionWithKeyword = String.Empty;

            // Out and InOut share one template; any other value returns an empty string.
            switch (direction)
            {
                case ParameterDirection.In:
                    directionWithKeyword = Template.IviNetMethodAndPropertySyntaxCSharpParameterDirectionIn;
                    break;
                case ParameterDirection.Out:
                case ParameterDirection.InOut:
                    directionWithKeyword = Template.IviNetMethodAndPropertySyntaxCSharpParameterDirectionInOut;
                    break;
            }

            return directionWithKeyword;
        }

        /// <summary>
        /// Returns the specified type formatted for C# in a method and property syntax section.
        /// </summary>
        /// <param name="type">The type to format.</param>
        /// <param name="isArray">Specifies whether or not the type is in an array.</param>
        /// <returns>The type formatted for C#.</returns>
        protected string GetSyntaxCSharpType(IviNetType type, bool isArray)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            var template = new StringBuilder();

            if (ShouldLinkType(type))
            {
                template.Append(Template.IviNetMethodAndPropertySyntaxCSharpTypeLinked);
                template.Replace(Resources.MethodAndPropertyType_LinkURL, GetLink(type));
            }
            else
            {
                template.Append(Template.IviNetMethodAndPropertySyntaxCSharpType);
            }

            // Example: a non-linked array type becomes the C# type name followed by the array
            // suffix template; a scalar gets an empty suffix.
            template.Replace(Resources.MethodAndPropertyType_Name, IviNetDriverNameFormatters.CSharpPageContent.GetName(type));
            template.Replace(Resources.MethodAndPropertyType_ArraySuffix, GetSyntaxCSharpTypeArray(isArray));
            return template.ToString();
        }

        /// <summary>
        /// Returns the template for a void type
        /// </summary>
        /// <returns>The template for a void type</returns>
        protected string GetSyntaxCSharpTypeVoid()
        {
            return Template.IviNetMethodAndPropertySyntaxCSharpTypeVoid;
        }

        /// <summary>
        /// Returns the array suffix of a type formatted for C# in a method and property syntax section.
        /// </summary>
        /// <param name="isArray">Specifies whether or not to return the template for
        /// an array suffix or an empty string.</param>
        /// <returns>The array suffix of a type formatted for C#.</returns>
        private string GetSyntaxCSharpTypeArray(bool isArray)
        {
            if (!isArray)
                return String.Empty;
            return Template.IviNetMethodAndPropertySyntaxCSharpTypeArray;
        }

        /// <summary>
        /// Returns the parameter descriptions of a method.
        /// </summary>
        /// <param name="methOrProp">The method or property.</param>
        /// <param name="design">
        /// Specifies whether or not the help file should be output in a format that is viewable in 
        /// the HTML help design preview browser.
        /// </param>
        /// <param name="driver">The driver.</param>
        /// <returns>The parameter descriptions of a method.</returns>
        protected string GetParameterDescriptionEntries(IviNetMethodAndPropertyBase methOrProp, bool design, DriverBase driver)
        {
            return GetParameterDescriptionEntries(methOrProp.Parameters, design, driver);
        }

        /// <summary>
        /// Returns the parameter descriptions of a specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="design">
        /// Specifies whether or not the help file should be output in a format that is viewable in 
        /// the HTML help design preview browser.
        /// </param>
        /// <param name="driver">The driver.</param>
        /// <returns>The parameter descriptions of a method.</returns>
        protected string GetParameterDescriptionEntries(NamedItemCollection<IviNetParameter> parameters, bool design, DriverBase driver)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            var parameterDescriptions = new StringBuilder();

            foreach (IviNetParameter param in parameters)
            {
                parameterDescriptions.Append(GetParameterDescription(param, design, driver));
            }

            return parameterDescriptions.ToString();
        }

        /// <summary>
        /// Returns the parameter description of a specified parameter.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <param name="design">
        /// Specifies whether or not the help file should be output in a format that is viewable in 
        /// the HTML help design preview browser.
        /// </param>
        /// <param name="driver">The driver.</param>
        /// <returns>The parameter description of a method.</returns>
        private string GetParameterDescription(IviNetParameter param, bool design, DriverBase driver)
        {
            var template = new StringBuilder(Template.CommonParameterDescription);
            template.Replace(Resources.MethodAndPropertyParameterName_Tag, param.Name);
            template.Replace(Resources.GeneratedMethodAndPropertyParameterDescription_Tag, GetParameterDescriptionResponse(param, design, driver));
            return template.ToString();
        }

        /// <summary>
        /// Returns the parameter description of a specified parameter response.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <param name="design">
        /// Specifies whether or not the help file should be output in a format that is viewable in 
        /// the HTML help design preview browser.
        /// </param>
        /// <param name="driver">The driver.</param>
        /// <returns>The parameter description of a method.</returns>
        private string GetParameterDescriptionResponse(IviNetParameter param, bool design, DriverBase driver)
        {
            string summary = TextUtility.TextToHtmlAttribute(param.HelpSummary);

            // In design mode an empty summary is replaced by placeholder text so the preview has
            // something visible; outside design mode an empty summary stays empty.
            if (design && summary.Length == 0)
                summary = Resources.ParameterSummaryLongText;

            // The bookmark is the parameter bookmark prefix followed by the parameter name, so
            // parameter names must be unique within one page for anchors to differ.
            var response = new StringBuilder(ReplaceDesignTags(summary, Resources.ParameterBookmark_Prefix + param.Name, design));

            // The repeated capability note is added only for an index parameter whose method or
            // property has an associated repeated capability; otherwise the summary alone is
            // returned.
            if (param.Kind == ParameterKind.RepeatedCapabilityIndex && param.ParentMethodOrProperty.AssociatedRepeatedCapability != null)
                response.Append(GetParameterDescriptionResponseRepCap(param, driver));

            return response.ToString();
        }

        /// <summary>
        /// Returns the parameter description of a specified parameter response for repeated
        /// capabilities.
        /// </summary>
        /// <param name="param">The parameter.</param>
        /// <param name="driver">The driver.</param>
        /// <returns>The parameter description of a method.</returns>
        private string GetParameterDescriptionResponseRepCap(IviNetParameter param, DriverBase driver)
        {
            // Both the qualified name and the anchor are resolved through the driver from the same
            // associated repeated capability, so the displayed name and the link stay in step.
            var template = new StringBuilder(Template.IviNetMethodAndPropertyParameterDescriptionRepCap);
            template.Replace(Resources.MethodAndPropertyParameterDescriptionRepCapName_Tag, GetRepCapQualifiedNameFromDriver(driver, param.ParentMethodOrProperty.AssociatedRepeatedCapability));
            template.Replace(Resources.MethodAndPropertyParameterDescriptionRepCapAnchor_Tag, GetRepCapAnchorFromDriver(driver, param.ParentMethodOrProperty.AssociatedRepeatedCapability));
            return template.ToString();
        }

        /// <summary>
        /// Returns the supported models.
        /// </summary>
        /// <param name="modelSpecificCollection">
        /// The supported driver models that have command mappings.
        /// </param>
        /// <param name="driver">The driver.</param>
        /// <returns>The supported models.</returns>
        protected string GetSupportedModels(ModelSpecificCollection<SupportedInfo> modelSpecificCollection, DriverBase driver)
        {
            if (modelSpecificCollection == null)
                throw new ArgumentNullException("modelSpecificCollection");
            if (driver == null)
                throw new ArgumentNullException("driver");

            var supportedModels = new StringBuilder();
            // The models are sorted so the listed order does not depend on the order of the
            // collection.
            string[] models = driver.GetEffectiveSupportedModels(modelSpecificCollection).ToArray();
            Array.Sort(models);

            if (models.Length == 0)
            {
                supportedModels.Append(Template.CommonModelsNone);
            }
            else if (models.Length == driver.SupportedModelsCount)
            {
                supportedModels.Append(Template.CommonModelsAll);
            }
            else
            {
                for (int i = 0; i < models.Length; i++)
                {
                    // The last model uses its own entry template so the list can end differently
                    // from the entries before it.
                    if (i == models.Length - 1)
                        supportedModels.Append(Template.CommonModelsEntryLast.Replace(Resources.SupportedCommand_SupportedModel_Tag, models[i]));
                    else
                        supportedModels.Append(Template.CommonModelsEntry.Replace(Resources.SupportedCommand_SupportedModel_Tag, models[i]));
                }
            }

            return supportedModels.ToString();
        }

        protected void ReplaceCommandParamTags(NamedItemCollection<IviNetParameter> parameters,
            IviNetType valueType, bool valueIsArray, StringBuilder source, InstrumentCommandSpecifier commandSpec,
            string model, DriverBase driver)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (valueType == null)
                throw new ArgumentNullException("valueType");
            if (source == null)
                throw new ArgumentNullException("source");
            if (commandSpec == null)
                throw new ArgumentNullException("commandSpec");
            if (model == null)
                throw new ArgumentNullException("model");
            if (driver == null)
                throw new ArgumentNullException("driver");

            // Each tag's full matched text is replaced wherever it appears in source, so a tag
            // that occurs twice is rewritten on its first pass and later identical tags find
            // nothing left to replace.
            foreach (var paramTag in commandSpec.ParamTags)
            {
                IviNetType paramType = null;
                bool paramIsArray = false;
                // The name "value" is reserved for the property value, so its type comes from
                // valueType and valueIsArray rather than from the parameter list; a real parameter
                // named "value" is never looked up.
                if (paramTag.ParamName == "value")
                {
                    paramType = valueType;
                    paramIsArray = valueIsArray;
                }
                else
                {
                    // A tag naming a parameter that is not in the collection leaves paramType
                    // null, which falls through to the plain placeholder of the tag's own
                    // parameter name.
                    var param = parameters[paramTag.ParamName];
                    if (param != null)
                    {
                        paramType = param.Type;
                        paramIsArray = param.Type.IsArray;
                    }
                }

                var paramEnumType = paramType as IviNetEnum;
                // Only a scalar enum is expanded into its instrument command choices; an array of
                // enums falls back to the parameter name placeholder, because one list of choices
                // cannot describe every element.
                if (paramEnumType != null && paramIsArray == false)
                {
                    // Example: members with commands "VOLT", "CURR" and an empty command for this
                    // model give "{VOLT|CURR}"; if no member maps to the model the result is "{}".
                    string memberList = GetInstrumentCommandEnumMemberList(paramEnumType.Members, model);
                    source.Replace(paramTag.Match.Value, '{' + memberList + '}');
                }
                else if (ReferenceEquals(paramType, IviNetPrimitiveType.Boolean) && paramIsArray == false)
                {
                    string memberList = GetIviNetBooleanCommandString(driver);
                    source.Replace(paramTag.Match.Value, '{' + memberList + '}');
                }
                else
                {
                    // Any other type shows as its parameter name in braces, for example "{range}".
                    source.Replace(paramTag.Match.Value, '{' + paramTag.ParamName + '}');
                }
            }
        }

        protected void ReplaceCommandRepCapTags(IviNetMethodAndPropertyBase methOrProp,
            StringBuilder source, InstrumentCommandSpecifier commandSpec)
        {
            if (methOrProp == null)
                throw new ArgumentNullException("methOrProp");
            if (source == null)
                throw new ArgumentNullException("source");
            if (commandSpec == null)
                throw new ArgumentNullException("commandSpec");

            // Name tags are replaced before index tags; both go through the same routine, so a tag
            // without its own repeated capability name uses the one associated with the method or
            // property.
            foreach (var tag in commandSpec.RepCapNameTags)
            {
                ReplaceCommandRepCapTag(methOrProp, source, tag);
            }
            foreach (var tag in commandSpec.RepCapIndexTags)
            {
                ReplaceCommandRepCapTag(methOrProp, source, tag);
            }
        }

        private static void ReplaceCommandRepCapTag(IviNetMethodAndPropertyBase methOrProp, StringBuilder source,
            InstrumentCommandRepCapTag tag)
        {
            string repCapToReplace = String.Empty;
            // A name given in the tag wins over the associated repeated capability.
            if (tag.RepCapName.Length > 0)
            {
                // use name in tag
                repCapToReplace = tag.RepCapName;
            }
            else if (methOrProp.AssociatedRepeatedCapability != null)
            {
                // use name from parsed method/property
                repCapToReplace = methOrProp.AssociatedRepeatedCapability.Name;
            }
            // When neither source supplies a name the tag is left untouched in the command text
            // rather than replaced by empty braces.
            if (repCapToReplace.Length > 0)
                source.Replace(tag.Match.Value, '{' + repCapToReplace + '}');
        }

        private string GetInstrumentCommandEnumMemberList(IEnumerable<IviNetEnumMember> members, string model)
        {
            // builds instrument command list for enum text
            var list = new StringBuilder();
            foreach (var member in members)
            {
                // A member is listed only if it has a mapping for this model and that mapping's
                // command is not empty, so unmapped members never produce an empty choice between
                // separators.
                if (member.InstrumentCommandMap.ContainsModel(model) && member.InstrumentCommandMap[model].Command.Length > 0)
                {
                    // The separator goes in front of every entry except the first, so the list
                    // never starts or ends with '|'.
                    if (list.Length > 0)
                        list.Append('|');
                    list.Append(member.InstrumentCommandMap[model].Command);
                }
            }
            return list.ToString();
        }

        private string GetIviNetBooleanCommandString(ZennoVex.IviDriver.ObjectModel.DriverBase driver)
        {
            StringBuilder commandText = new StringBuilder();
            // Only the first non-empty comma-separated entry of each default is shown. Example:
            // true "ON,1" and false "OFF,0" give "ON|OFF".
            string firstItem = driver.CommandDefaultBooleanTrue.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
            if (!String.IsNullOrEmpty(firstItem))
                commandText.Append(firstItem);

            firstItem = driver.CommandDefaultBooleanFalse.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
            // If the true side yields nothing, the false entry is written without a leading
            // separator; if both yield nothing the result is empty.
            if (!String.IsNullOrEmpty(firstItem))
            {
                if (commandText.Length > 0)
                    commandText.Append('|');
                commandText.Append(firstItem);
            }
            return commandText.ToString();
        }
    }
}

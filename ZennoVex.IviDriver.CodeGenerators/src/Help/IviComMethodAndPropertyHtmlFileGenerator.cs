using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Defines functionality for generating an IVI-COM method or property HTML help file using an IVI-C method or property template.
    /// </summary>
    public partial class IviComMethodAndPropertyHtmlFileGenerator : IviComDriverHtmlTemplatizedGenerator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IviComMethodAndPropertyHtmlFileGenerator"/> class.
        /// </summary>
        /// <param name="template">The HTML file template to use.</param>
        public IviComMethodAndPropertyHtmlFileGenerator(IviComDriverHtmlTemplate template)
            : base(template)
        {}

        #region utility - replace tags

        /// <summary>
        /// Returns a string containing the text for a method or property syntax Visual Basic parameters.
        /// </summary>
        /// <param name="methOrProp">The method or property whose parameters to use.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="methOrProp"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetSyntaxVisualBasicParameters(IviComMethodAndPropertyBase methOrProp)
        {
            // The argument is checked up front, so a null input fails here with
            // ArgumentNullException rather than later inside the loop.
            if (methOrProp == null)
            {
                throw new ArgumentNullException("methOrProp");
            }

            StringBuilder paramsBuilder = new StringBuilder();
            for (int paramIndex = 0; paramIndex < methOrProp.Parameters.Count; paramIndex++)
            {
                // The final parameter uses the "last" template so that text which only belongs
                // between entries can be left off. With no parameters, the result is an empty
                // string.
                if (paramIndex < methOrProp.Parameters.Count - 1)
                {
                    paramsBuilder.Append(GetSyntaxVisualBasicParameter(methOrProp.Parameters[paramIndex]));
                }
                else
                {
                    paramsBuilder.Append(GetSyntaxVisualBasicParameterLast(methOrProp.Parameters[paramIndex]));
                }
            }

            return paramsBuilder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax Visual Basic parameter entry.
        /// </summary>
        /// <param name="param">The parameter to use.</param>
        /// <returns>The string.</returns>
        private string GetSyntaxVisualBasicParameter(IviComParameter param)
        {
            StringBuilder paramBuilder = new StringBuilder(Template.IviComMethodAndPropertySyntaxVisualBasicParameterEntry);
            paramBuilder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamName, param.Name);
            paramBuilder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamType, GetSyntaxVisualBasicType(param.Type, param.IsArray));
            paramBuilder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamDirection, GetSyntaxVisualBasicParameterDirection(param.Direction));
            return paramBuilder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax Visual Basic parameter entry for the last parameter in the list.
        /// </summary>
        /// <param name="param">The parameter to use.</param>
        /// <returns>The string.</returns>
        private string GetSyntaxVisualBasicParameterLast(IviComParameter param)
        {
            StringBuilder paramBuilder = new StringBuilder(Template.IviComMethodAndPropertySyntaxVisualBasicParameterEntryLast);
            paramBuilder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamName, param.Name);
            paramBuilder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamType, GetSyntaxVisualBasicType(param.Type, param.IsArray));
            paramBuilder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamDirection, GetSyntaxVisualBasicParameterDirection(param.Direction));
            return paramBuilder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax Visual Basic parameter direction.
        /// </summary>
        /// <param name="direction">The direction to use.</param>
        /// <returns>The string.</returns>
        private string GetSyntaxVisualBasicParameterDirection(ParameterDirection direction)
        {
            // Any direction other than In, Out or InOut leaves this empty, so the direction tag is
            // filled with nothing.
            string directionString = string.Empty;

            switch (direction)
            {
                case ParameterDirection.In:
                    directionString = Template.IviComMethodAndPropertySyntaxVisualBasicParameterDirectionIn;
                    break;

                case ParameterDirection.Out:
                // Out and InOut share one text, because this syntax does not tell them apart.
                case ParameterDirection.InOut:
                    directionString = Template.IviComMethodAndPropertySyntaxVisualBasicParameterDirectionInOut;
                    break;
            }

            return directionString;
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax Visual Basic type.
        /// </summary>
        /// <param name="type">The type to use.</param>
        /// <param name="isArray">Indicates if the method or property accepts a safearray of the type.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="type"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetSyntaxVisualBasicType(IviComType type, bool isArray)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // The template is chosen first (linked or plain), then the shared name and array tags
            // are filled. Both templates must therefore carry the same tags.
            StringBuilder paramBuilder = new StringBuilder();

            // if we should link
            if (ShouldLinkType(type))
            {
                // type linked
                paramBuilder.Append(Template.IviComMethodAndPropertySyntaxVisualBasicTypeLinked);
                // Only the linked template contains the link tag, so it is filled only on this
                // branch.
                paramBuilder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_TypeLink, GetLink(type));
            }
            else
            {
                // type
                paramBuilder.Append(Template.IviComMethodAndPropertySyntaxVisualBasicType);
            }

            paramBuilder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_TypeName, IviComTypeUtility.GetSyntaxVisualBasicTypeName(type));
            // A non-array type replaces the array tag with an empty string, which removes the
            // array marker from the output.
            paramBuilder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_TypeIsArray, GetSyntaxVisualBasicParameterIsArray(isArray));
            return paramBuilder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax Visual Basic parameter is array.
        /// </summary>
        /// <param name="isArray">Whether the parameter is an array.</param>
        /// <returns>The string.</returns>
        private string GetSyntaxVisualBasicParameterIsArray(bool isArray)
        {
            // A non-array value returns an empty string, so the array tag is filled with nothing.
            if (!isArray)
            {
                return string.Empty;
            }

            return Template.IviComMethodAndPropertySyntaxVisualBasicTypeArray;
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax C# parameters.
        /// </summary>
        /// <param name="methOrProp">The method or property whose parameters to use.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="methOrProp"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetSyntaxCSharpParameters(IviComMethodAndPropertyBase methOrProp)
        {
            if (methOrProp == null)
            {
                throw new ArgumentNullException("methOrProp");
            }

            StringBuilder builder = new StringBuilder();
            for (int paramIndex = 0; paramIndex < methOrProp.Parameters.Count; paramIndex++)
            {
                // Same split as the Visual Basic list: earlier entries use the normal template and
                // the final one uses the "last" template. No parameters gives an empty string.
                if (paramIndex < methOrProp.Parameters.Count - 1)
                {
                    builder.Append(GetSyntaxCSharpParameter(methOrProp.Parameters[paramIndex]));
                }
                else
                {
                    builder.Append(GetSyntaxCSharpParameterLast(methOrProp.Parameters[paramIndex]));
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax C# parameter.
        /// </summary>
        /// <param name="param">The parameter to use.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="param"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetSyntaxCSharpParameter(IviComParameter param)
        {
            if (param == null)
            {
                throw new ArgumentNullException("param");
            }

            StringBuilder builder = new StringBuilder(Template.IviComMethodAndPropertySyntaxCSharpParameterEntry);
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamName, param.Name);
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamType, GetSyntaxCSharpType(param.Type, param.IsArray));
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamDirection, GetSyntaxCSharpParameterDirection(param.Direction));
            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax C# last parameter.
        /// </summary>
        /// <param name="param">The parameter to use.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="param"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetSyntaxCSharpParameterLast(IviComParameter param)
        {
            if (param == null)
            {
                throw new ArgumentNullException("param");
            }

            StringBuilder builder = new StringBuilder(Template.IviComMethodAndPropertySyntaxCSharpParameterEntryLast);
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamName, param.Name);
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamType, GetSyntaxCSharpType(param.Type, param.IsArray));
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamDirection, GetSyntaxCSharpParameterDirection(param.Direction));
            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax C# pseudo last parameter.
        /// </summary>
        /// <param name="type">The value type of an IVI-COM property to use.</param>
        /// <param name="isArray">Indicates if the property accepts a safearray of the type.</param>
        /// <param name="direction">The direction to use.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="type"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetSyntaxCSharpParameterPropertyVal(IviComType type, bool isArray, ParameterDirection direction)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // The property value is shown as an extra final parameter. It reuses the "last" entry
            // template with the fixed name "propVal".
            StringBuilder builder = new StringBuilder(Template.IviComMethodAndPropertySyntaxCSharpParameterEntryLast);
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamName, "propVal");
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamType, GetSyntaxCSharpType(type, isArray));
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamDirection, GetSyntaxCSharpParameterDirection(direction));
            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax C# parameter direction.
        /// </summary>
        /// <param name="direction">The direction to use.</param>
        /// <returns>The string.</returns>
        private string GetSyntaxCSharpParameterDirection(ParameterDirection direction)
        {
            // An unlisted direction value results in an empty direction string.
            string directionString = string.Empty;

            switch (direction)
            {
                case ParameterDirection.In:
                    directionString = Template.IviComMethodAndPropertySyntaxCSharpParameterDirectionIn;
                    break;

                case ParameterDirection.Out:
                // C# syntax shows Out and InOut with the same direction text.
                case ParameterDirection.InOut:
                    directionString = Template.IviComMethodAndPropertySyntaxCSharpParameterDirectionInOut;
                    break;
            }

            return directionString;
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax C# type.
        /// </summary>
        /// <param name="type">The type to use.</param>
        /// <param name="isArray">Indicates if the method or property accepts a safearray of the type.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="type"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetSyntaxCSharpType(IviComType type, bool isArray)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Same order as the Visual Basic version: pick the template, fill the link tag if
            // linked, then fill the name and array tags.
            StringBuilder builder = new StringBuilder();

            // if we should link
            if (ShouldLinkType(type))
            {
                // type linked
                builder.Append(Template.IviComMethodAndPropertySyntaxCSharpTypeLinked);
                builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_TypeLink, GetLink(type));
            }
            else
            {
                // type
                builder.Append(Template.IviComMethodAndPropertySyntaxCSharpType);
            }

            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_TypeName, IviComTypeUtility.GetSyntaxCSharpTypeName(type));
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_TypeIsArray, GetSyntaxCSharpParameterIsArray(isArray));
            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax C# void.
        /// </summary>
        /// <returns>The string.</returns>
        protected string GetSyntaxCSharpTypeVoid()
        {
            return Template.IviComMethodAndPropertySyntaxCSharpTypeVoid;
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax C# parameter is array.
        /// </summary>
        /// <param name="isArray">Whether the parameter is an array.</param>
        /// <returns>The string.</returns>
        private string GetSyntaxCSharpParameterIsArray(bool isArray)
        {
            // A non-array value returns an empty string, so the array tag is filled with nothing.
            if (!isArray)
            {
                return string.Empty;
            }

            return Template.IviComMethodAndPropertySyntaxCSharpTypeArray;
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax C++ parameters.
        /// </summary>
        /// <param name="param">The parameter to use.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="param"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetSyntaxCppParameter(IviComParameter param)
        {
            if (param == null)
            {
                throw new ArgumentNullException("param");
            }

            StringBuilder builder = new StringBuilder(Template.IviComMethodAndPropertySyntaxCppParameterEntry);
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamName, param.Name);
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamType, GetSyntaxCppType(param.Type, param.IsArray, param.Direction));
            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax C++ parameters for the last parameter in the list.
        /// </summary>
        /// <param name="param">The parameter to use.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="param"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetSyntaxCppParameterLast(IviComParameter param)
        {
            if (param == null)
            {
                throw new ArgumentNullException("param");
            }

            StringBuilder builder = new StringBuilder(Template.IviComMethodAndPropertySyntaxCppParameterEntryLast);
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamName, param.Name);
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamType, GetSyntaxCppType(param.Type, param.IsArray, param.Direction));
            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax C++ parameters for the pseudo last parameter in the list.
        /// </summary>
        /// <param name="type">The value type of an IVI-COM property to use.</param>
        /// <param name="isArray">Indicates if the property accepts a safearray of the type.</param>
        /// <param name="direction">The direction to use.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="type"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetSyntaxCppParameterPropertyVal(IviComType type, bool isArray, ParameterDirection direction)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // This is the C++ counterpart of the property value pseudo parameter. It is also
            // always rendered with the "last" entry template.
            StringBuilder builder = new StringBuilder(Template.IviComMethodAndPropertySyntaxCppParameterEntryLast);
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamName, "propVal");
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamType, GetSyntaxCppType(type, isArray, direction));
            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax C++ retval pseudo parameter.
        /// </summary>
        /// <param name="type">The value type of an IVI-COM property to use.</param>
        /// <param name="isArray">Indicates if the property accepts a safearray of the type.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="type"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetSyntaxCppParameterRetVal(IviComType type, bool isArray)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // The return value appears in C++ as a trailing parameter named "retVal".
            StringBuilder builder = new StringBuilder(Template.IviComMethodAndPropertySyntaxCppParameterEntryLast);
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamName, "retVal");
            // The direction is fixed to Out because the value comes back through a pointer.
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamType, GetSyntaxCppType(type, isArray, ParameterDirection.Out));
            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property syntax C++ type.
        /// </summary>
        /// <param name="type">The type to use.</param>
        /// <param name="isArray">Indicates if the method or property accepts a safearray of the type.</param>
        /// <param name="direction">The direction to use.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="type"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetSyntaxCppType(IviComType type, bool isArray, ParameterDirection direction)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            StringBuilder builder = new StringBuilder();

            // if we should link
            if (ShouldLinkType(type))
            {
                // type linked
                builder.Append(Template.IviComMethodAndPropertySyntaxCppTypeLinked);
                builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_TypeLink, GetLink(type));
            }
            else
            {
                // type
                builder.Append(Template.IviComMethodAndPropertySyntaxCppType);
            }

            // In C++ the array flag and the direction both go into the type name itself, so there
            // is no separate array or direction tag.
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_TypeName, IviComTypeUtility.GetSyntaxCppTypeName(type, isArray, direction));
            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for method and property parameter descriptions.
        /// </summary>
        /// <param name="methOrProp">Method or property whose parameters to use.</param>
        /// <param name="design">Whether we are generating design help files.</param>
        /// <param name="driver">The driver to which the method or property belongs.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="methOrProp"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetParameterDescriptionEntries(IviComMethodAndPropertyBase methOrProp, bool design, DriverBase driver)
        {
            if (methOrProp == null)
            {
                throw new ArgumentNullException("methOrProp");
            }

            StringBuilder builder = new StringBuilder();
            // One description block is produced per parameter, in declared order. No parameters
            // gives an empty string.
            foreach (IviComParameter param in methOrProp.Parameters)
            {
                builder.Append(GetParameterDescriptionEntry(param, design, driver));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property parameter description.
        /// </summary>
        /// <param name="param">The parameter to use.</param>
        /// <param name="design">Whether we are generating design help files.</param>
        /// <param name="driver">The driver to which the method or property belongs.</param>
        /// <returns>The string.</returns>
        private string GetParameterDescriptionEntry(IviComParameter param, bool design, DriverBase driver)
        {
            StringBuilder builder = new StringBuilder(Template.CommonParameterDescription);
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamName, param.Name);
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamDescription, GetParameterDescription(param, design, driver));
            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property parameter description.
        /// </summary>
        /// <param name="param">The parameter to use.</param>
        /// <param name="design">Whether we are generating design help files.</param>
        /// <param name="driver">The driver to which the method or property belongs.</param>
        /// <returns>The string.</returns>
        private string GetParameterDescription(IviComParameter param, bool design, DriverBase driver)
        {
            // The summary is encoded for use as HTML attribute text before any tag replacement is
            // done.
            string commonHelpSummary = TextUtility.TextToHtmlAttribute(param.HelpSummary);

            // if we are doing design help and common help summary is empty
            if (design && commonHelpSummary.Length == 0)
            {
                // show default text
                commonHelpSummary = DefaultSummary;
            }

            // The element id is the common prefix joined with the parameter name, so each
            // parameter's design tags get their own id.
            StringBuilder builder = new StringBuilder(ReplaceDesignTags(commonHelpSummary, CommonParameterHtmlTemplate.NamedElementIdPrefix + param.Name, design));

            // Rep-cap text is appended only for rep-cap parameters whose owner has an associated
            // repeated capability. Other parameters get just the summary.
            if ((param.Kind == ParameterKind.RepCap) && (param.ParentMethodOrProperty.AssociatedRepeatedCapability != null))
            {
                builder.Append(GetParameterDescriptionAssocRepCap(param, driver));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for a method or property parameter description associated repeated capability.
        /// </summary>
        /// <param name="param">The parameter to use.</param>
        /// <param name="driver">The driver to which the method or property belongs.</param>
        /// <returns>The string.</returns>
        private string GetParameterDescriptionAssocRepCap(IviComParameter param, DriverBase driver)
        {
            StringBuilder builder = new StringBuilder(Template.IviComMethodAndPropertyParameterDescriptionRepCap);
            // The name and the anchor both come from the owning method or property's rep cap,
            // which is resolved through the driver.
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamAssociatedRepCapName, GetRepCapQualifiedNameFromDriver(driver, param.ParentMethodOrProperty.AssociatedRepeatedCapability));
            builder.Replace(IviComMethodAndPropertyHtmlTemplate.Tag_ParamAssociatedRepCapAnchor, GetRepCapAnchorFromDriver(driver, param.ParentMethodOrProperty.AssociatedRepeatedCapability));
            return builder.ToString();
        }

        /// <summary>
        /// Returns a string containing the text for supported models.
        /// </summary>
        /// <param name="modelSpecificCollection">The collection of model specific items to sort.</param>
        /// <param name="driver">The driver to which the supported models apply.</param>
        /// <returns>The string.</returns>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="modelSpecificCollection"/> is a null reference (Nothing in Visual Basic).
        ///     <b>- or -</b><br/>
        ///   Method parameter <paramref name="driver"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected string GetSupportedModels(ModelSpecificCollection<SupportedInfo> modelSpecificCollection, DriverBase driver)
        {
            if (modelSpecificCollection == null)
            {
                throw new ArgumentNullException("modelSpecificCollection");
            }
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }

            StringBuilder builder = new StringBuilder();

            // The effective models are sorted with the default string comparer before they are
            // listed, so the page order does not depend on how they are stored. For example, with
            // B and A chosen out of five models, the page shows A as an entry and B as the last
            // entry.
            List<string> models = driver.GetEffectiveSupportedModels(modelSpecificCollection).OrderBy(o => o).ToList();

            // An empty list gives the "none" text. A count equal to the driver's total gives the
            // "all" text instead of naming each model.
            if (models.Count == 0)
            {
                // none
                builder.Append(Template.CommonModelsNone);
            }
            else if (models.Count == driver.SupportedModelsCount)
            {
                // all
                builder.Append(Template.CommonModelsAll);
            }
            else
            {
                // specific
                for (int modelIndex = 0; modelIndex < models.Count; modelIndex++)
                {
                    // if we are on the last model
                    if (modelIndex == models.Count - 1)
                    {
                        // last model entry
                        builder.Append(Template.CommonModelsEntryLast.Replace(CommonModelHtmlTemplate.Tag_ModelNumberId, models[modelIndex]));
                    }
                    else
                    {
                        // Every model except the last uses the normal entry template. The last one
                        // uses its own template so the list can end differently.
                        builder.Append(Template.CommonModelsEntry.Replace(CommonModelHtmlTemplate.Tag_ModelNumberId, models[modelIndex]));
                    }
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Replaces param tags.
        /// </summary>
        /// <param name="parameters">The parameters to match.</param>
        /// <param name="valueType">Type type to use in the value places.</param>
        /// <param name="valueIsArray">Whether the value type is an array.</param>
        /// <param name="membersInfo">The info for the enumeration members to use when writing the replacements.</param>
        /// <param name="source">The command to modify.</param>
        /// <param name="commandSpec">The command specification for the item using the text.</param>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="parameters"/> is a null reference (Nothing in Visual Basic).
        ///     <b>- or -</b><br/>
        ///   Method parameter <paramref name="valueType"/> is a null reference (Nothing in Visual Basic).
        ///     <b>- or -</b><br/>
        ///   Method parameter <paramref name="membersInfo"/> is a null reference (Nothing in Visual Basic).
        ///     <b>- or -</b><br/>
        ///   Method parameter <paramref name="source"/> is a null reference (Nothing in Visual Basic).
        ///     <b>- or -</b><br/>
        ///   Method parameter <paramref name="commandSpec"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected void ReplaceCommandParamTags(NamedItemCollection<IviComParameter> parameters, IviComType valueType, bool valueIsArray, NamedItemCollection<EnumMemberInstrumentCommandInfo> membersInfo, StringBuilder source, InstrumentCommandSpecifier commandSpec)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            if (valueType == null)
            {
                throw new ArgumentNullException("valueType");
            }
            if (membersInfo == null)
            {
                throw new ArgumentNullException("membersInfo");
            }
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (commandSpec == null)
            {
                throw new ArgumentNullException("commandSpec");
            }

            // Every tag is always replaced by a placeholder. Only the text inside the placeholder
            // depends on the type.
            foreach (InstrumentCommandOrResponseParamTag tag in commandSpec.ParamTags)
            {
                // A null type means the tag names a parameter that is not in the collection. It
                // then falls through to the final branch, and the tag is shown as its own name in
                // a placeholder.
                IviComType type = null;
                bool isArray = false;

                // if this is the value parameter indicator
                if (tag.ParamName == InstrumentCommandPropertyValUtility.InstrumentCommandParamPropertyValue)
                {
                    // The property-value indicator takes its type from the caller, because a
                    // property's value is not listed among its parameters.
                    type = valueType;
                    isArray = valueIsArray;
                }
                else
                {
                    // get the actual parameter
                    IviComParameter param = parameters[tag.ParamName];
                    // The indexer result is checked for null, so an unknown parameter name is
                    // tolerated rather than thrown on.
                    if (param != null)
                    {
                        type = param.Type;
                        isArray = param.IsArray;
                    }
                }

                // if the type is an enumeration
                IviComEnum enumType = type as IviComEnum;
                // Only scalar enums expand to their member commands. An array of enums keeps the
                // parameter name, since one list of choices would not describe many values.
                if ((enumType != null) && !isArray)
                {
                    // The replacement is placed between the placeholder begin and end markers, the
                    // same as the other two branches, so every tag ends up wrapped identically.
                    string eligibleMembers = GetMemberCommands(membersInfo, enumType.GetMemberNames());

                    // replacemennt is eligible members
                    source.Replace(tag.Match.Value, InstrumentCommandSpecifier.PlaceholderBeginStr + eligibleMembers + InstrumentCommandSpecifier.PlaceholderEndStr);
                }
                else if ((type == IviComPrimitiveType.Boolean) && (!isArray))
                {
                    // A scalar Boolean is handled like a two-member enum whose members are the
                    // true and false strings. Their commands are looked up in membersInfo under
                    // those names.
                    string eligibleMembers = GetMemberCommands(membersInfo, new string[] { TextUtility.BoolTrueString, TextUtility.BoolFalseString });

                    // replacemennt is eligible members
                    source.Replace(tag.Match.Value, InstrumentCommandSpecifier.PlaceholderBeginStr + eligibleMembers + InstrumentCommandSpecifier.PlaceholderEndStr);
                }
                else
                {
                    // replacement is self
                    source.Replace(tag.Match.Value, InstrumentCommandSpecifier.PlaceholderBeginStr + tag.ParamName + InstrumentCommandSpecifier.PlaceholderEndStr);
                }
            }
        }

        /// <summary>
        /// Replaces repeated capability tags.
        /// </summary>
        /// <param name="methOrProp">The method or property whose repeated capabilities to use in the replacements.</param>
        /// <param name="source">The command to modify.</param>
        /// <param name="commandSpec">The command specification for the item using the text.</param>
        /// <exception cref="ArgumentNullException">
        ///   Method parameter <paramref name="methOrProp"/> is a null reference (Nothing in Visual Basic).
        ///     <b>- or -</b><br/>
        ///   Method parameter <paramref name="source"/> is a null reference (Nothing in Visual Basic).
        ///     <b>- or -</b><br/>
        ///   Method parameter <paramref name="commandSpec"/> is a null reference (Nothing in Visual Basic).
        /// </exception>
        protected void ReplaceCommandRepCapTags(IviComMethodAndPropertyBase methOrProp, StringBuilder source, InstrumentCommandSpecifier commandSpec)
        {
            if (methOrProp == null)
            {
                throw new ArgumentNullException("methOrProp");
            }
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (commandSpec == null)
            {
                throw new ArgumentNullException("commandSpec");
            }

            // Name tags are replaced before index tags. Both kinds go through the same routine and
            // produce the same placeholder, built only from the rep-cap name.
            foreach (InstrumentCommandRepCapNameTag tag in commandSpec.RepCapNameTags)
            {
                ReplaceCommandRepCapTag(methOrProp, source, tag);
            }

            foreach (InstrumentCommandRepCapIndexTag tag in commandSpec.RepCapIndexTags)
            {
                ReplaceCommandRepCapTag(methOrProp, source, tag);
            }
        }

        /// <summary>
        /// Replaces repeated capability tags.
        /// </summary>
        /// <param name="methOrProp">The method or property whose repeated capabilities to use in the replacements.</param>
        /// <param name="source">The command to modify.</param>
        /// <param name="tag">The tag to replace.</param>
        private static void ReplaceCommandRepCapTag(IviComMethodAndPropertyBase methOrProp, StringBuilder source, InstrumentCommandRepCapTag tag)
        {
            // The command's own rep-cap name wins over the one associated with the method or
            // property. An empty string here means neither source supplied a name.
            string repCapName = string.Empty;

            // if the command has its own repeated capability
            if (tag.RepCapName.Length > 0)
            {
                // it's the name specified in the command
                repCapName = tag.RepCapName;
            }
            else if (methOrProp.AssociatedRepeatedCapability != null)
            {
                // otherwise, it's the method or property's
                repCapName = methOrProp.AssociatedRepeatedCapability.Name;
            }

            if (repCapName.Length > 0)
            {
                // StringBuilder.Replace changes every occurrence of the matched text, so repeated
                // identical tags are all filled on the first pass. When no rep-cap name can be
                // found, the tag is left untouched in the command.
                source.Replace(tag.Match.Value, InstrumentCommandSpecifier.PlaceholderBeginStr + repCapName + InstrumentCommandSpecifier.PlaceholderEndStr);
            }
        }

        /// <summary>
        /// Gets the member commands.
        /// </summary>
        /// <param name="membersInfo">The members infos to find.</param>
        /// <param name="memberNames">The member names to look for in the members infos.</param>
        /// <returns>The commands of the found members, separated by the command separator.</returns>
        private string GetMemberCommands(NamedItemCollection<EnumMemberInstrumentCommandInfo> membersInfo, string[] memberNames)
        {
            StringBuilder builder = new StringBuilder();
            // Member names are taken in the order given, so the placeholder lists commands in enum
            // member order, or true before false for Booleans. Names missing from membersInfo, or
            // whose command is empty, are skipped rather than rendered as blanks.
            foreach (string env in memberNames)
            {
                EnumMemberInstrumentCommandInfo info = membersInfo[env];
                if ((info != null) && (info.Command.Length > 0))
                {
                    builder.Append(info.Command);
                    builder.Append(InstrumentCommandSpecifier.SeparatorStr);
                }
            }
            // Each found command was followed by a separator, so trailing '|' characters are
            // stripped here. If no member name matched a command, the result is an empty string,
            // and the placeholder then holds nothing between its begin and end markers.
            return builder.ToString().TrimEnd(new char[] { '|' });
        }

        #endregion
    }
}

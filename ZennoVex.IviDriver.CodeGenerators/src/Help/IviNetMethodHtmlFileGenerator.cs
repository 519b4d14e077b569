/*
 * Builds HTML help pages for IVI.NET driver methods. Each page starts as a copy of a template in a
 * StringBuilder, and its placeholder tags are then replaced one section at a time. GetFileContent
 * builds the page for one method: header, footer, custom fields and generic parameters first, then
 * names and links, syntax, description, returns, parameters, commands and requirements.
 * GetOverloadedMethodNodeFileContent builds the page that lists all overloads of a name, wrapped
 * by whether the parent is a class, interface or struct. When the parent is an interface flagged
 * IsImplementationType, commands and requirements come from the first assembly member implementing
 * the method, and design mode leaves out the Visual Basic syntax.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Generates HTML help file content for methods of an IVI.NET driver.
    /// </summary>
    public partial class IviNetMethodHtmlFileGenerator : IviNetMethodAndPropertyHtmlFileGenerator
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="template">
        /// Is the driver HTML template used for generating the file content.
        /// </param>
        public IviNetMethodHtmlFileGenerator(IviNetDriverHtmlTemplate template)
          : base(template)
        { }

        /// <summary>
        /// Gets the method HTML file content for the specified method.
        /// </summary>
        /// <param name="meth">
        /// Is the IVI-NET method.
        /// </param>
        /// <param name="driver">
        /// Is the driver representing the driver that contains the specified method.
        /// </param>
        /// <returns>
        /// The method specification as an HTML file content.
        /// </returns>
        public string GetFileContent(IviNetMethod meth, DriverBase driver)
        {
            // Non-design form: the same page as the three-argument overload with the design flag
            // set to false.
            return GetFileContent(meth, driver, false);
        }

        /// <summary>
        /// Gets the method HTML file content for the specified method.
        /// </summary>
        /// <param name="meth">
        /// Is the IVI-NET method.
        /// </param>
        /// <param name="driver">
        /// Is the driver representing the driver that contains the specified method.
        /// </param>
        /// <param name="design">
        /// True if design mode is used.
        /// </param>
        /// <returns>
        /// The method specification as an HTML file content.
        /// </returns>
        public string GetFileContent(IviNetMethod meth, DriverBase driver, bool design)
        {
            // Both arguments are checked before any template work, so a null method or driver
            // fails with ArgumentNullException rather than a NullReferenceException partway
            // through the replacements.
            if (meth == null) { throw new ArgumentNullException(Resources.ParameterNameNull); }
            if (driver == null) { throw new ArgumentNullException(Resources.ParameterNameDriver); }
            // StringBuilder.Replace substitutes every occurrence of a tag. If the header, footer
            // or custom-field text inserted first contains any method tag, the later Replace calls
            // fill that in as well.
            StringBuilder content = new StringBuilder(Template.IviNetMethodFileContent);
            // Header and footer go in before the method-specific tags. Design mode is passed only
            // to the header here, and later to the syntax, description, returns and parameter
            // sections.
            this.ReplaceHeader(driver, content, design);
            this.ReplaceFooter(driver, content);
            this.ReplaceCustomFields(meth.CustomFields, content, Resources.MethodUsageParagraphTag);
            // This must run on every page because it also removes the generic-parameters tag when
            // the method has no type parameters.
            this.ReplaceGenericParametersPartEntry(driver, content, meth);

            // An overloaded method gets its title with the formatter's third flag set, the same
            // form its entry shows in the overload list. A non-overloaded method uses the plain
            // form, which is also used for the full name below.
            if (meth.IsOverloaded)
            {
                content.Replace(Resources.TagMethodName, IviNetDriverNameFormatters.PageContent.GetName(meth, false, true));
            }
            else
            {
                content.Replace(Resources.TagMethodName, IviNetDriverNameFormatters.PageContent.GetName(meth, false, false));
            }

            // The full name is built from MethodFullNameFormat with the namespace-qualified name
            // of the parent type and the plain method name. It never uses the overload-specific
            // form.
            content.Replace(Resources.TagMethodFullName, String.Format(Resources.MethodFullNameFormat,
                IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(meth.ParentType), IviNetDriverNameFormatters.PageContent.GetName(meth, false, false)));
            content.Replace(Resources.TagMethodNamespace, meth.ParentType.Namespace);
            content.Replace(Resources.TagMethodAssemblyLink, this.GetLink(meth.ParentType.ParentAssembly));
            content.Replace(Resources.TagMethodAssemblyName, meth.ParentType.ParentAssembly.Name);
            content.Replace(Resources.TagMethodAssemblyFile, meth.ParentType.ParentAssembly.FileName);
            content.Replace(Resources.TagMethodType, IviNetDriverNameFormatters.PageContent.GetName(meth.ParentType));
            content.Replace(Resources.TagMethodTypeLink, this.GetLink(meth.ParentType));

            // The syntax block has C# only in design mode and both Visual Basic and C# otherwise.
            content.Replace(Resources.TagMethodSyntax, this.GetSyntaxPartEntry(meth, design));
            // The summary is converted with TextToHtmlAttribute before design-tag handling, so the
            // text is already in HTML form when ReplaceDesignTags receives it along with
            // MethodDescription and the design flag.
            content.Replace(Resources.TagMethodDescription, this.ReplaceDesignTags(ZennoVex.Utility.TextUtility.TextToHtmlAttribute(meth.HelpSummary), MethodDescription, design));
            // A void method gets an empty string here, so the returns section disappears from the
            // page.
            content.Replace(Resources.TagMethodReturnsSection, this.GetReturnsPartEntry(meth, design));
            content.Replace(Resources.TagMethodParameters, this.GetParametersPartEntry(meth, design, driver));
            content.Replace(Resources.TagMethodExceptions, this.GetExceptionsPartEntry(meth));
            // The commands and requirements sections may both resolve to an empty string. A
            // single-model driver gets no requirements, and a method without instrument commands
            // gets no command section.
            content.Replace(Resources.TagMethodCommands, this.GetMethodCommands(meth, driver));
            content.Replace(Resources.TagMethodRequirements, this.GetMethodRequirements(meth, driver));
            content.Replace(Resources.TagMethodParentTypeKind, this.GetParentTypeKind(meth));

            return content.ToString();
        }

        /// <summary>
        /// For a generic method, each type parameter fills its own copy of
        /// CommonTypeParameterDescription, one per line, and the joined lines go into the
        /// CommonTypeParameterDescriptions wrapper. For a method with T and U this gives two
        /// description lines inside one wrapper.
        /// </summary>
        private void ReplaceGenericParametersPartEntry(DriverBase driver, StringBuilder content, IviNetMethod meth)
        {
            if (meth.IsGenericMethod)
            {
                StringBuilder typeParameterDescriptions = new StringBuilder();
                foreach (IviNetGenericParameter typeParameter in meth.GenericArguments)
                {
                    StringBuilder typeParameterDescription = new StringBuilder(Template.CommonTypeParameterDescription);
                    typeParameterDescription.Replace(Resources.TagTypeParameterName, typeParameter.Name);
                    // The help summary of each type parameter is HTML-converted the same way as
                    // the method description.
                    typeParameterDescription.Replace(Resources.TagTypeParameterDescription, ZennoVex.Utility.TextUtility.TextToHtmlAttribute(typeParameter.HelpSummary));
                    typeParameterDescriptions.AppendLine(typeParameterDescription.ToString());
                }
                StringBuilder genericParameters = new StringBuilder(Template.CommonTypeParameterDescriptions);
                genericParameters.Replace(Resources.TagTypeParameters, typeParameterDescriptions.ToString());
                content.Replace(Resources.TagMethodGenericParameters, genericParameters.ToString());
            }
            else
            {
                // Non-generic methods still need the tag removed so the raw placeholder does not
                // appear in the output.
                content.Replace(Resources.TagMethodGenericParameters, string.Empty);
            }
        }

        /// <summary>
        /// Gets the requirements part entry from the specified method.
        /// </summary>
        /// <param name="meth">
        /// Is the method.
        /// </param>
        /// <param name="driver">
        /// Is the driver representing the driver that contains the specified method.
        /// </param>
        /// <returns>
        /// The requirements part entry as a string.
        /// </returns>
        public string GetMethodRequirements(IviNetMethod meth, DriverBase driver)
        {
            if (meth == null) { throw new ArgumentNullException(Resources.ParameterNameNull); }
            if (driver == null) { throw new ArgumentNullException(Resources.ParameterNameDriver); }
            StringBuilder entry = new StringBuilder();

            // Requirements are listed only when the driver supports more than one model. With one
            // model or none, the method returns an empty string and the template is never added.
            bool appendRequirements = driver.SupportedModelsCount > 1;
            if (appendRequirements)
            {
                entry.Append(Template.IviNetMethodRequirements);
                // For a method declared on an interface marked IsImplementationType, support data
                // is taken from the first assembly member implementing it. Any other method uses
                // its own map.
                IviNetInterface meth_interface = meth.ParentType as IviNetInterface;
                IviNetMethod implementationMethod = meth_interface != null && meth_interface.IsImplementationType ?
                    driver.IviNet.Assembly.FindMembersImplementingInterfaceMember(meth).FirstOrDefault() : meth;
                // If no implementing member is found, the interface method's own SupportedMap is
                // used instead, so the section is still filled in. GetMethodCommands has no such
                // fallback.
                if (implementationMethod != null)
                {
                    entry.Replace(Resources.TagModelSupportEntries, this.GetSupportedModels(implementationMethod.SupportedMap, driver));
                }
                else
                {
                    entry.Replace(Resources.TagModelSupportEntries, this.GetSupportedModels(meth.SupportedMap, driver));
                }
            }
            
            return entry.ToString();
        }

        private string GetExceptionsPartEntry(IviNetMethod iviNetMethod)
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets all command entries for the specified method.
        /// </summary>
        /// <param name="meth">
        /// Is the method.
        /// </param>
        /// <param name="driver">
        /// Is the driver representing the driver that contains the specified method.
        /// </param>
        /// <returns>
        /// All command entries as a single string.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Is thrown if the specified method is null.
        /// -or-
        /// Is thrown if the specified driver is null.
        /// </exception>
        public string GetMethodCommands(IviNetMethod meth, DriverBase driver)
        {
            if (meth == null) { throw new ArgumentNullException(Resources.ParameterNameNull); }
            if (driver == null) { throw new ArgumentNullException(Resources.ParameterNameDriver); }

            // This is the same implementation lookup as in GetMethodRequirements. Here, however, a
            // missing implementing member makes the whole command section an empty string.
            IviNetInterface meth_interface = meth.ParentType as IviNetInterface;
            IviNetMethod implementationMethod = meth_interface != null && meth_interface.IsImplementationType ?
                        driver.IviNet.Assembly.FindMembersImplementingInterfaceMember(meth).FirstOrDefault() : meth;
            if (implementationMethod == null)
                return string.Empty;

            StringBuilder entry = new StringBuilder();

            // The number of command map entries picks the layout: exactly one gives the
            // single-command template, more than one gives a per-model table, and zero gives an
            // empty string.
            if (implementationMethod.InstrumentCommandMap.Count == 1)
            {
                entry.Append(this.GetMethodCommandsSingle(implementationMethod, driver));
            }
            else if (implementationMethod.InstrumentCommandMap.Count > 1)
            {
                entry.Append(this.GetMethodCommandsTable(implementationMethod, driver));
            }
            return entry.ToString();
        }

        /// <summary>
        /// Used only when the map holds one entry. It reads that entry with the empty string as its
        /// key and fills the model-name tag with an empty string as well.
        /// </summary>
        private string GetMethodCommandsSingle(IviNetMethod meth, DriverBase driver)
        {
            StringBuilder entry = new StringBuilder(Template.IviNetMethodCommandsSingle);
            this.ReplaceMethodCommandTags(meth, string.Empty, meth.InstrumentCommandMap[string.Empty], entry, driver);
            return entry.ToString();
        }

        private string GetMethodCommandsTable(IviNetMethod meth, DriverBase driver)
        {
            // The table template receives all per-model rows at once through the command-entries
            // tag.
            StringBuilder entry = new StringBuilder(Template.IviNetMethodCommandsTable);
            entry.Replace(Resources.TagMethodCommandEntries, this.GetMethodCommandEntries(meth, driver));
            return entry.ToString();
        }

        /// <summary>
        /// Collects one row for every model, in every instrument family, on which the driver
        /// reports the method as effectively supported. Unsupported models get no row.
        /// </summary>
        private string GetMethodCommandEntries(IviNetMethod meth, DriverBase driver)
        {
            StringBuilder entry = new StringBuilder();
            // The SortedList orders rows by model name with the default string comparer, so models
            // "B2" and "A1" from any families come out as A1 then B2. Model names must be unique
            // across families, because Add throws on a duplicate key.
            SortedList<string, MethodInstrumentCommandInfo> commandSpecifierList = new SortedList<string, MethodInstrumentCommandInfo>();
            foreach (string model in (from family in driver.InstrumentFamilies from model in family.Models
                                        where driver.GetEffectiveMethodSupported(meth, model) select model))
            {
                // The command is resolved per model through the driver from the whole command map,
                // not read directly by key. This lets the driver supply the effective command for
                // each model.
                MethodInstrumentCommandInfo commandSpecifier = driver.GetEffectiveMethodInstrumentCommand(meth.InstrumentCommandMap, model);
                commandSpecifierList.Add(model, commandSpecifier);
            }
            foreach (string model in commandSpecifierList.Keys)
            {
                // Rows are appended without separators, in the sorted key order.
                entry.Append(this.GetMethodCommandsTableEntry(meth, model, commandSpecifierList[model], driver));
            }
            return entry.ToString();
        }

        private string GetMethodCommandsTableEntry(IviNetMethod meth, string model, MethodInstrumentCommandInfo methodCommand, DriverBase driver)
        {
            StringBuilder entry = new StringBuilder(Template.IviNetMethodCommandsTableEntry);
            this.ReplaceMethodCommandTags(meth, model, methodCommand, entry, driver);
            return entry.ToString();
        }

        /// <summary>
        /// Shared by the single and table layouts. It fills the model name and the processed
        /// command text into whichever template the entry holds.
        /// </summary>
        private void ReplaceMethodCommandTags(IviNetMethod meth, string model, MethodInstrumentCommandInfo methodCommand, StringBuilder entry,
            DriverBase driver)
        {
            entry.Replace(Resources.TagModelName, model);
            entry.Replace(Resources.TagModelCommand, this.GetCommandText(meth, methodCommand, model, driver));
        }

        private string GetCommandText(IviNetMethod meth, MethodInstrumentCommandInfo methodCommand, string model,
            DriverBase driver)
        {
            // The raw command string is the starting text. When InstrumentCommandParser returns
            // null for it, that raw text is returned unchanged.
            StringBuilder commandText = new StringBuilder(methodCommand.Command);
            InstrumentCommandSpecifier commandSpecifier = InstrumentCommandParser.ParseCommand(methodCommand.Command);
            if (commandSpecifier != null)
            {
                // Parameter tags are resolved against the method's parameters and return type, and
                // the array flag of the return type is passed separately. Repeated-capability tags
                // are replaced afterwards on the same text.
                this.ReplaceCommandParamTags(meth.Parameters, meth.ReturnValueType, meth.ReturnValueType.IsArray, commandText, commandSpecifier, model, driver);
                this.ReplaceCommandRepCapTags(meth, commandText, commandSpecifier);
            }
            return commandText.ToString();
        }

        private string GetReturnsPartEntry(IviNetMethod iviNetMethod, bool design)
        {
            StringBuilder entry = new StringBuilder();
            // The returns template is added only for non-void methods. The return value's help
            // summary goes through the same HTML conversion and design-tag steps as the
            // description.
            if (iviNetMethod.ReturnValueType != IviNetPrimitiveType.Void)
            {
                entry.Append(Template.IviNetMethodReturns);
                entry.Replace(Resources.TagMethodReturns, this.ReplaceDesignTags(ZennoVex.Utility.TextUtility.TextToHtmlAttribute(iviNetMethod.ReturnValueHelpSummary), MethodReturns, design));
            }
            return entry.ToString();
        }

        private string GetParametersPartEntry(IviNetMethod iviNetMethod, bool design, DriverBase driver)
        {
            StringBuilder entry = new StringBuilder();
            // Methods without parameters give an empty string, which removes the parameters
            // section from the page.
            if (iviNetMethod.Parameters.Count > 0)
            {
                entry.Append(Template.IviNetMethodParameterDescriptions);
                entry.Replace(Resources.TagMethodParameterDescriptions, this.GetParameterDescriptionEntries(iviNetMethod, design, driver));
            }
            return entry.ToString();
        }

        private string GetSyntaxPartEntry(IviNetMethod meth, bool design)
        {
            StringBuilder entry = new StringBuilder();
            // Design mode leaves out the Visual Basic block. The C# block is always appended, and
            // after the Visual Basic one when both are present.
            if (!design)
            {
                entry.Append(this.GetSyntaxVisualBasicEntry(meth));
            }
            entry.Append(this.GetSyntaxCSharpEntry(meth));
            return entry.ToString();
        }

        private string GetSyntaxVisualBasicEntry(IviNetMethod meth)
        {
            StringBuilder entry = new StringBuilder();
            // Non-void methods use the Function template with a return type, and void methods use
            // the Sub template, which needs no return type.
            if (meth.ReturnValueType != IviNetPrimitiveType.Void)
            {
                entry.Append(Template.IviNetMethodSyntaxVisualBasicFunction);
                entry.Replace(Resources.TagSyntaxVisualBasicReturnType, this.GetSyntaxVisualBasicType(meth.ReturnValueType, meth.ReturnValueType.IsArray));
            }
            else
            {
                entry.Append(Template.IviNetMethodSyntaxVisualBasicSub);
            }
            // The VB name formatter is used here, so the name shown follows Visual Basic
            // conventions, while the C# entry uses its own formatter.
            entry.Replace(Resources.TagMethodName, IviNetDriverNameFormatters.VbNetPageContent.GetName(meth, false, false));
            entry.Replace(Resources.TagSyntaxVisualBasicParameters, this.GetSyntaxVisualBasicParameters(meth));
            // Static methods get the template's static keyword. Otherwise the tag is removed
            // together with its trailing newline first, so no blank line is left. The second
            // Replace then clears any occurrence that has no newline after it. Running the two
            // steps in the other order would leave the newline behind.
            if (meth.IsStatic)
            {
                entry.Replace(Resources.TagSyntaxVisualBasicStaticKeyword, Template.CommonSyntaxVisualBasicStaticKeyword);
            }
            else
            {
                entry.Replace(Resources.TagSyntaxVisualBasicStaticKeyword + Environment.NewLine, string.Empty);
                entry.Replace(Resources.TagSyntaxVisualBasicStaticKeyword, string.Empty);
            }
            return entry.ToString();
        }

        private string GetSyntaxCSharpEntry(IviNetMethod meth)
        {
            StringBuilder entry = new StringBuilder(Template.IviNetMethodSyntaxCSharp);
            // C# uses one template for both cases; a void method gets its return type from
            // GetSyntaxCSharpTypeVoid.
            if (meth.ReturnValueType != IviNetPrimitiveType.Void)
            {
                entry.Replace(Resources.TagSyntaxCSharpReturnType, this.GetSyntaxCSharpType(meth.ReturnValueType, meth.ReturnValueType.IsArray));
            }
            else
            {
                entry.Replace(Resources.TagSyntaxCSharpReturnType, this.GetSyntaxCSharpTypeVoid());
            }
            entry.Replace(Resources.TagMethodName, IviNetDriverNameFormatters.CSharpPageContent.GetName(meth, false, false));
            entry.Replace(Resources.TagSyntaxCSharpParameters, GetSyntaxCSharpParameters(meth));
            // Removes the static keyword the same two-step way as in the Visual Basic entry: tag
            // plus newline first, then the bare tag.
            if (meth.IsStatic)
            {
                entry.Replace(Resources.TagSyntaxCSharpStaticKeyword, Template.CommonSyntaxCSharpStaticKeyword);
            }
            else
            {
                entry.Replace(Resources.TagSyntaxCSharpStaticKeyword + Environment.NewLine, string.Empty);
                entry.Replace(Resources.TagSyntaxCSharpStaticKeyword, string.Empty);
            }
            return entry.ToString();
        }

        /// <summary>
        /// Gets the HTML file content for the overloaded method specified by the method with the specified method.
        /// </summary>
        /// <param name="meth">
        /// Is the IVI method that represents an overloaded method..
        /// </param>
        /// <param name="driver">
        /// Is the driver representing the driver that contains the specified method.
        /// </param>
        /// <returns>
        /// The overloaded method specification as an HTML file content.
        /// </returns>
        public string GetOverloadedMethodNodeFileContent(IviNetMethod meth, DriverBase driver)
        {
            // Non-design form of the overload page, with the design flag set to false.
            return this.GetOverloadedMethodNodeFileContent(meth, driver, false);
        }

        /// <summary>
        /// Gets the HTML file content for the overloaded method specified by the method with the specified method.
        /// </summary>
        /// <param name="meth">
        /// Is the IVI method that represents an overloaded method..
        /// </param>
        /// <param name="driver">
        /// Is the driver representing the driver that contains the specified method.
        /// </param>
        /// <param name="design">
        /// True if design mode is used.
        /// </param>
        /// <returns>
        /// The overloaded method specification as an HTML file content.
        /// </returns>
        public string GetOverloadedMethodNodeFileContent(IviNetMethod meth, DriverBase driver, bool design)
        {
            if (meth == null) { throw new ArgumentNullException(Resources.ParameterNameNull); }
            if (driver == null) { throw new ArgumentNullException(Resources.ParameterNameDriver); }
            // The overload node page shares header, footer, custom-field, namespace and assembly
            // handling with the single-method page. It shows the plain method name and replaces
            // the syntax and detail sections with a list of all overloads.
            StringBuilder content = new StringBuilder(Template.IviNetOverloadedMethodNode);
            this.ReplaceHeader(driver, content, design);
            this.ReplaceFooter(driver, content);
            this.ReplaceCustomFields(meth.CustomFields, content, Resources.MethodUsageParagraphTag);
            content.Replace(Resources.TagMethodNamespace, meth.ParentType.Namespace);
            content.Replace(Resources.TagMethodAssemblyLink, this.GetLink(meth.ParentType.ParentAssembly));
            content.Replace(Resources.TagOverloadedMethodName, IviNetDriverNameFormatters.PageContent.GetName(meth, false, false));
            content.Replace(Resources.TagOverloadedMethodFullName, String.Format(Resources.MethodFullNameFormat,
                IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(meth.ParentType), IviNetDriverNameFormatters.PageContent.GetName(meth, false, false)));
            content.Replace(Resources.TagMethodAssemblyName, meth.ParentType.ParentAssembly.Name);
            content.Replace(Resources.TagMethodAssemblyFile, meth.ParentType.ParentAssembly.FileName);
            content.Replace(Resources.TagMethodType, IviNetDriverNameFormatters.PageContent.GetName(meth.ParentType));
            content.Replace(Resources.TagMethodTypeLink, this.GetLink(meth.ParentType));
            content.Replace(Resources.TagMethodOverloads, this.GetMethodOverloadEntries(meth));
            return content.ToString();
        }

        /// <summary>
        /// When no overload entries are produced, the result is an empty string. Entries are
        /// wrapped in the class, interface or struct list template that matches the parent type.
        /// </summary>
        private string GetMethodOverloadEntries(IviNetMethod meth)
        {
            if (meth == null) { throw new ArgumentNullException(Resources.ParameterNameNull); }
            StringBuilder entry = new StringBuilder();
            string overloadMethodEntries = this.GetMethodOverloadedEntries(meth);
            if (overloadMethodEntries.Length > 0)
            {
                // A parent that is none of the three kinds leaves the builder empty. The
                // overload-note replacement then does nothing and the result is empty.
                if (meth.ParentType is IviNetClass)
                {
                    entry.Append(Template.IviNetClassMethods);
                    entry.Replace(Resources.TagClassMethodEntries, overloadMethodEntries);
                }
                else if (meth.ParentType is IviNetInterface)
                {
                    entry.Append(Template.IviNetInterfaceMethods);
                    entry.Replace(Resources.TagInterfaceMethodEntries, overloadMethodEntries);
                }
                else if (meth.ParentType is IviNetStruct)
                {
                    entry.Append(Template.IviNetStructMethods);
                    entry.Replace(Resources.TagStructMethodEntries, overloadMethodEntries);
                }
                // The note tag is replaced only after the wrapper template has been added, because
                // that wrapper is where the tag appears.
                entry.Replace(Resources.TagMethodOverloadNote, Resources.DescriptionMethodOverloadNote);
            }
            return entry.ToString();
        }

        private string GetMethodOverloadedEntries(IviNetMethod overloadedMethod)
        {
            if (overloadedMethod == null) { throw new ArgumentNullException(Resources.ParameterNameOverloadedMethod); }
            StringBuilder entry = new StringBuilder();
            // Overloads are all methods of the parent type with the same name whose first
            // implemented interface matches that of the given method, so overloads coming from
            // different interfaces are kept apart. They are ordered by parameter count and then by
            // name with generic arguments, so Read(), Read(int) and Read(int, int) are listed in
            // that order.
            IEnumerable<IviNetMethod> methods = overloadedMethod.ParentType.GetAllMethods(true).Where(
                m => m.Name == overloadedMethod.Name && m.GetImplementedInterfaces().FirstOrDefault() == overloadedMethod.GetImplementedInterfaces().FirstOrDefault())
                .OrderBy(m => m.Parameters.Count).ThenBy(m=>m.NameWithGenericArguments);
            foreach (IviNetMethod method in methods)
            {
                // Methods declared on the same type get the normal entry. Methods from another
                // type are listed as inherited only when ShouldLinkType accepts that type, and are
                // left out otherwise.
                if (method.ParentType == overloadedMethod.ParentType)
                {   // method defined by same type
                    entry.AppendLine(this.GetMethodOverloadsEntry(method));
                }
                else if (this.ShouldLinkType(method.ParentType))
                {   // method inherited from other type
                    entry.AppendLine(this.GetMethodOverloadsInheritedEntry(method));
                }
            }
            return entry.ToString();
        }

        /// <summary>
        /// Classes and structs pick a static or instance template based on IsStatic, while
        /// interfaces use one template. Name, description, usage link and interface prefix are then
        /// filled into whichever template was chosen.
        /// </summary>
        private string GetMethodOverloadsEntry(IviNetMethod method)
        {
            if (method == null) { throw new ArgumentNullException(Resources.ParameterNameNull); }
            StringBuilder entry = new StringBuilder();
            if (method.ParentType is IviNetClass)
            {
                entry.Append(method.IsStatic ? Template.IviNetClassStaticMethod : Template.IviNetClassMethod);
                entry.Replace(Resources.TagDocClassName, IviNetDriverNameFormatters.PageContent.GetName((IviNetClass)method.ParentType));
            }
            else if (method.ParentType is IviNetInterface)
            {
                entry.Append(Template.IviNetInterfaceMethod);
                entry.Replace(Resources.TagDocInterfaceName, IviNetDriverNameFormatters.PageContent.GetName((IviNetInterface)method.ParentType));
            }
            else if (method.ParentType is IviNetStruct)
            {
                entry.Append(method.IsStatic ? Template.IviNetStructStaticMethod : Template.IviNetStructMethod);
                entry.Replace(Resources.TagDocStructName, IviNetDriverNameFormatters.PageContent.GetName((IviNetStruct)method.ParentType));
            }
            // The name uses the formatter's third flag, matching the title of the single-method
            // page for an overloaded method.
            entry.Replace(Resources.TagMethodName, IviNetDriverNameFormatters.PageContent.GetName(method, false, true));
            entry.Replace(Resources.TagMethodDescription, ZennoVex.Utility.TextUtility.TextToHtmlAttribute(method.HelpSummary));
            entry.Replace(Resources.TagMethodOverloadUsageLink, this.GetLink(method, false));
            ReplaceOverloadedMethodImplementedInterfacesEntry(entry, method, false);
            return entry.ToString();
        }

        private void ReplaceOverloadedMethodImplementedInterfacesEntry(StringBuilder content, IviNetTypeMember method, bool inlineStyle)
        {
            string implementedInterfaceMemberNames = string.Empty;
            // The prefix stays empty unless inline style is off and the method implements at least
            // one interface member. In that case it reads the parent of the first implemented
            // member, relying on that flag to mean the list is not empty.
            if (!inlineStyle && method.IsImplementingAnyInterfaceMember)
            {   // implements any interface member => show interface in overload list
                IviNetInterface parentInterfaceOfParentInterfaceMemberOfFirstImplementedInterfaceMember = method.ImplementedInterfaceMembers.First().ParentType as IviNetInterface;
                // The prefix is the interface name followed by a space. It is left out when the
                // first implemented member's parent is not an interface, or when it is the
                // Ivi.Driver.Interop.IIviDriverImplementation interface that
                // IsIviImplementationClass checks for.
                if (parentInterfaceOfParentInterfaceMemberOfFirstImplementedInterfaceMember != null
                    && !IsIviImplementationClass(parentInterfaceOfParentInterfaceMemberOfFirstImplementedInterfaceMember))
                {
                    implementedInterfaceMemberNames = IviNetDriverNameFormatters.PageContent.GetName(parentInterfaceOfParentInterfaceMemberOfFirstImplementedInterfaceMember) + " ";
                }
            }
            // The tag is replaced even when the prefix is empty, so the placeholder never shows in
            // an entry.
            content.Replace(Resources.TagOverloadedMethodImplementedInterfaceMemberNames, implementedInterfaceMemberNames);
        }

        private bool IsIviImplementationClass(IviNetInterface parentInterfaceOfParentInterfaceMemberOfFirstImplementedInterfaceMember)
        {
            // The match is an exact comparison of the namespace-qualified name, so the check
            // applies only to that one interface name.
            return parentInterfaceOfParentInterfaceMemberOfFirstImplementedInterfaceMember.NamespaceQualifiedName == "Ivi.Driver.Interop.IIviDriverImplementation";
        }

        /// <summary>
        /// Inherited entries have templates only for class and interface parents. A struct parent
        /// leaves the builder empty, the later replacements do nothing, and an empty string is
        /// returned.
        /// </summary>
        private string GetMethodOverloadsInheritedEntry(IviNetMethod method)
        {
            StringBuilder entry = new StringBuilder();
            if (method.ParentType is IviNetClass)
            {
                entry.Append(Template.IviNetClassInheritedMethod);
                entry.Replace(Resources.TagDocClassName, IviNetDriverNameFormatters.PageContent.GetName((IviNetClass)method.ParentType));
            }
            else if (method.ParentType is IviNetInterface)
            {
                entry.Append(Template.IviNetInterfaceInheritedMethod);
                entry.Replace(Resources.TagDocInterfaceName, IviNetDriverNameFormatters.PageContent.GetName((IviNetInterface)method.ParentType));
            }
            entry.Replace(Resources.TagMethodName, IviNetDriverNameFormatters.PageContent.GetName(method, false, true));
            entry.Replace(Resources.TagMethodDescription, ZennoVex.Utility.TextUtility.TextToHtmlAttribute(method.HelpSummary));
            // The usage link points to the method's own page. For an inherited entry that page
            // belongs to the declaring type, not to the type being documented.
            entry.Replace(Resources.TagMethodOverloadUsageLink, this.GetLink(method, false));
            ReplaceOverloadedMethodImplementedInterfacesEntry(entry, method, false);
            return entry.ToString();
        }
    }
}

/*
 * Builds the HTML help page for one C function of a driver by filling placeholder tokens in a
 * template copied from the shared template set. GetFileContent drives the whole process: it
 * inserts the common header, footer and custom fields, then fills each token from the function,
 * its parent library and its parent node. Each private helper expands a smaller template fragment,
 * such as the syntax block, parameter entries, enum values or the linked COM member's commands and
 * requirements. The helpers return strings and keep no state between calls. The one exception is
 * the property commands path, which changes a property's Access for the duration of one call.
 */
using System;
using System.Text;

using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Generator for generating the HTML file for a C function provider by a driver member.
    /// </summary>
    public class IviCFunctionHtmlFileGenerator : IviComDriverHtmlTemplatizedGenerator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IviCFunctionHtmlFileGenerator"/> class.
        /// </summary>
        /// <param name="template">The template.</param>
        public IviCFunctionHtmlFileGenerator(IviComDriverHtmlTemplate template)
            : base(template)
        {
        }

        /// <summary>
        /// Builds the file content string.
        /// </summary>
        /// <param name="func">The C function.</param>
        /// <param name="driver">The driver the C function belongs to.</param>
        /// <returns>The file content.</returns>
        public string GetFileContent(IviCFunction func, DriverBase driver)
        {
            // Delegates with design set to false, so the page is produced without the extra design
            // tags.
            return GetFileContent(func, driver, false);
        }

        /// <summary>
        /// Builds the file content string.
        /// </summary>
        /// <param name="func">The C function.</param>
        /// <param name="driver">The driver the C function belongs to.</param>
        /// <param name="design">If <c>true</c>, the output file will be augmented
        /// with special design tags that can be processed by a special tool to
        /// display IntelliSense help while editing the file.</param>
        /// <returns>The file content.</returns>
        public string GetFileContent(IviCFunction func, DriverBase driver, bool design)
        {
            // Both arguments are checked before any template work, so a null argument fails early
            // and no partial content is produced.
            if (func == null)
                throw new ArgumentNullException("func");

            if (driver == null)
                throw new ArgumentNullException("driver");

            // Copies the template text into the builder so the Replace calls below never change
            // the shared template.
            StringBuilder content = new StringBuilder(Template.IviCFunctionFileContent);

            // The header, footer and custom fields are inserted first, so any $$...$$ tokens they
            // contain are also filled by the replacements that follow.
            ReplaceHeader(driver, content, design);
            ReplaceFooter(driver, content);
            ReplaceCustomFields(driver, func.CustomFields, content, "FUNCTIONS");

            // Page names are derived from the library prefix; for prefix "ag" these two lines give
            // "ag.htm" and "ag_desc.htm".
            content.Replace("$$LibraryPrefixedWebsiteReference$$", func.ParentLibrary.Prefix + ".htm");
            content.Replace("$$LibraryPrefixedWebsiteReferenceAll$$", func.ParentLibrary.Prefix + "_desc.htm");
            content.Replace("$$LibraryPrefix$$", func.ParentLibrary.Prefix);
            content.Replace("$$LibraryPrefixUpperCase$$", func.ParentLibrary.Prefix.ToUpper());
            content.Replace("$$LibraryPrefixLowerCase$$", func.ParentLibrary.Prefix.ToLower());
            content.Replace("$$PrefixedName$$", func.PrefixedName);
            content.Replace("$$UnqualifiedName$$", func.Name);
            content.Replace("$$IviCFunctionSyntax$$", GetSyntax(func));
            // The summary is converted with TextToHtmlAttribute before it is embedded, and the
            // design flag is passed along with the "Summary" label.
            content.Replace("$$Summary$$", ReplaceDesignTags(TextUtility.TextToHtmlAttribute(func.HelpSummary), "Summary", design));
            content.Replace("$$Path$$", func.Path);
            content.Replace("$$IviCFunctionParameterDescriptions$$", GetParameterDescriptions(func, driver));
            content.Replace("$$IviCFunctionParameterDefinedValues$$", GetParameterDefinedValues(func));
            content.Replace("$$ShortSummary$$", GetShortSummary(func));
            content.Replace("$$ComMethodCommands$$", GetIviComMethodCommands(func, driver));
            content.Replace("$$ComMethodRequirements$$", GetIviComMethodRequirements(func, driver));
            // The cast requires the parent node to be an IviCNode; any other node type throws
            // InvalidCastException here.
            content.Replace("$$ParentName$$", ((IviCNode)func.ParentNode).DisplayName);
            content.Replace("$$ParentMemberLink$$", GetLink(func.ParentNode));
            // $$parent$$ receives the same library prefix as $$LibraryPrefix$$.
            content.Replace("$$parent$$", func.ParentLibrary.Prefix);
            // Links to the library page variant that lists both functions and attributes.
            content.Replace("$$LibraryFunctionsMemberLink$$", GetLink(func.ParentLibrary, IviCLibraryHtmlFileGenerator.PageKind.FunctionsAndAttributes));
            content.Replace("$$IviCDriverPrefixedWebsiteReference$$", CliUtilities.GetHelpFileFolder(func.ParentLibrary));

            return content.ToString();
        }

        private string GetShortSummary(IviCFunction f)
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns the requirements text of the COM property or method behind this function, or an
        /// empty string when there is none.
        /// </summary>
        private string GetIviComMethodRequirements(IviCFunction f, DriverBase driver)
        {
            StringBuilder description = new StringBuilder();

            IviComProperty prop = f.IviComMethodOrProperty as IviComProperty;

            if (prop != null)
            {
                description.Append((new IviComPropertyHtmlFileGenerator(Template)).GetPropertyRequirements(prop, driver));
            }
            else
            {
                // This is a direct cast rather than "as", so a linked member that is neither a
                // property nor a method throws InvalidCastException. A null member passes through
                // and yields an empty result.
                IviComMethod meth = (IviComMethod)f.IviComMethodOrProperty;

                if (meth != null)
                {
                    description.Append((new IviComMethodHtmlFileGenerator(Template)).GetMethodRequirements(meth, driver));
                }
            }
            return description.ToString();
        }

        /// <summary>
        /// Unlike the requirements helper, this checks for a method first; for a property it emits
        /// only the commands for the accessor this function implements.
        /// </summary>
        private string GetIviComMethodCommands(IviCFunction f, DriverBase driver)
        {
            StringBuilder description = new StringBuilder();

            IviComMethod meth = f.IviComMethodOrProperty as IviComMethod;

            if (meth != null)
            {
                description.Append((new IviComMethodHtmlFileGenerator(Template)).GetMethodCommands(meth, driver));
            }
            else
            {
                IviComProperty prop = f.IviComMethodOrProperty as IviComProperty;

                if (prop != null)
                {
                    // The property generator's output depends on Access, so Access is narrowed to
                    // Get for the getter function. It is restored afterwards because the property
                    // object is shared with the rest of the model. A function that is neither
                    // getter nor setter adds nothing.
                    if (prop.IviCGetterFunction == f)
                    {
                        PropertyAccess orgAcc = prop.Access;
                        prop.Access = PropertyAccess.Get;
                        description.Append((new IviComPropertyHtmlFileGenerator(Template)).GetPropertyCommands(prop, driver));
                        prop.Access = orgAcc;
                    }
                    else if (prop.IviCSetterFunction == f)
                    {
                        // Same narrowing for the setter function: Access is set to Set only while
                        // the commands are generated.
                        PropertyAccess orgAcc = prop.Access;
                        prop.Access = PropertyAccess.Set;
                        description.Append((new IviComPropertyHtmlFileGenerator(Template)).GetPropertyCommands(prop, driver));
                        prop.Access = orgAcc;
                    }
                }
            }

            return description.ToString();
        }

        private string GetParameterDescriptions(IviCFunction f, DriverBase driver)
        {
            StringBuilder description = new StringBuilder();

            // With zero parameters the container template is skipped entirely, so the page gets no
            // empty parameter section.
            if (f.Parameters.Count > 0)
            {
                description.Append(Template.IviCFunctionParameterDescriptions);
                description.Replace("$$IviCFunctionParameterDescription$$", GetParameterDescription(f, driver));
            }

            return description.ToString();
        }

        private string GetParameterDescription(IviCFunction f, DriverBase driver)
        {
            StringBuilder description = new StringBuilder();

            // Concatenates one entry per parameter in declaration order, with no separator added
            // between entries.
            foreach (IviCFunctionParameter param in f.Parameters)
            {
                description.Append(GetParameterDescription(param, driver));
            }

            return description.ToString();
        }

        private string GetParameterDescription(IviCFunctionParameter param, DriverBase driver)
        {
            StringBuilder description = new StringBuilder(Template.CommonParameterDescription);

            description.Replace("$$Name$$", param.Name);
            description.Replace("$$Summary$$", GetSummary(param, driver));

            return description.ToString();
        }

        private string GetSummary(IviCFunctionParameter param, DriverBase driver)
        {
            StringBuilder summary = new StringBuilder(TextUtility.TextToHtmlAttribute(param.HelpSummary));

            // The repeated-capability note is appended only when the parameter is of that kind and
            // its function names a repeated capability. A RepeatedCapability parameter whose
            // function has none gets only its plain summary.
            if (param.Kind == ParameterKind.RepeatedCapability && param.ParentFunction.AssociatedRepeatedCapability != null)
            {
                summary.Append(GetAppendRepCapSummary(param, driver));
            }

            return summary.ToString();
        }

        private string GetAppendRepCapSummary(IviCFunctionParameter param, DriverBase driver)
        {
            StringBuilder append = new StringBuilder(Template.IviCFunctionParameterDescriptionRepCap);

            // The capability's qualified name and anchor are both resolved through the driver, so
            // the note can link to the capability's entry.
            append.Replace("$$RepCap$$", GetRepCapQualifiedNameFromDriver(driver, param.ParentFunction.AssociatedRepeatedCapability));
            append.Replace("$$RepCapAnchorRel$$", GetRepCapAnchorFromDriver(driver, param.ParentFunction.AssociatedRepeatedCapability));

            return append.ToString();
        }

        private string GetParameterDefinedValues(IviCFunction f)
        {
            StringBuilder values = new StringBuilder();

            foreach (IviCFunctionParameter param in f.Parameters)
            {
                // Only enum-typed parameters contribute a defined-values block; other types add
                // nothing to the output.
                if (param.Type is IviCEnum)
                    values.Append(GetParameterDefinedValue(param));
            }

            return values.ToString();
        }

        private string GetParameterDefinedValue(IviCFunctionParameter param)
        {
            StringBuilder description = new StringBuilder(Template.IviCFunctionParameterDefinedValues);

            description.Replace("$$Name$$", param.Name);
            description.Replace("$$IviCFunctionParameterDefinedValue$$", GetParameterDefinedValue((IviCEnum)param.Type));

            return description.ToString();
        }

        private string GetParameterDefinedValue(IviCEnum @enum)
        {
            StringBuilder description = new StringBuilder();

            foreach (IviCEnumMember member in @enum.Members)
            {
                // Excluded members are skipped; if every member is excluded, the parameter still
                // gets a block with an empty value list.
                if (!member.Excluded)
                    description.Append(GetParameterDefinedValue(member));
            }

            return description.ToString();
        }

        private string GetParameterDefinedValue(IviCEnumMember member)
        {
            StringBuilder description = new StringBuilder(Template.IviCFunctionParameterDefinedValue);

            // The value is shown by its prefixed name, not its numeric value.
            description.Replace("$$Value$$", member.PrefixedName);
            description.Replace("$$Summary$$", TextUtility.TextToHtmlAttribute(member.HelpSummary));

            return description.ToString();
        }

        private string GetSyntax(IviCFunction f)
        {
            StringBuilder syntax = new StringBuilder(Template.IviCFunctionSyntax);

            // The return type is formatted as an In value, since the return type has no parameter
            // direction of its own.
            syntax.Replace("$$ReturnType$$", IviCTypeFormatter.GetCppName(f.ReturnValueType, ParameterDirection.In));
            syntax.Replace("$$PrefixedName$$", f.PrefixedName);
            syntax.Replace("$$IviCFunctionSyntaxParameters$$", GetSyntaxParameters(f));

            return syntax.ToString();
        }

        private string GetSyntaxParameters(IviCFunction f)
        {
            StringBuilder entries = new StringBuilder();

            // Every parameter except the final one uses the entry template, and the final one uses
            // the "Last" template. With three parameters, indices 0 and 1 use the entry template
            // and index 2 uses the last one. A single parameter uses only the last template, and
            // zero parameters give an empty string.
            for (int i = 0; i < f.Parameters.Count; ++i)
            {
                if (i < (f.Parameters.Count - 1))
                    entries.Append(GetNextSyntaxParameters(f.Parameters[i]));
                else
                    entries.Append(GetLastSyntaxParameters(f.Parameters[i]));
            }

            return entries.ToString();
        }

        private string GetNextSyntaxParameters(IviCFunctionParameter param)
        {
            StringBuilder description = new StringBuilder(Template.IviCFunctionSyntaxParameterEntry);

            description.Replace("$$Name$$", param.Name);
            description.Replace("$$Type$$", GetDataType(param));

            return description.ToString();
        }

        private string GetLastSyntaxParameters(IviCFunctionParameter param)
        {
            StringBuilder description = new StringBuilder(Template.IviCFunctionSyntaxParameterEntryLast);

            description.Replace("$$Name$$", param.Name);
            description.Replace("$$Type$$", GetDataType(param));

            return description.ToString();
        }

        private string GetDataType(IviCFunctionParameter param)
        {
            StringBuilder @type = new StringBuilder(Template.IviCFunctionSyntaxType);

            // The type text is built from three parts given by IviCTypeFormatter: the base name,
            // which depends on the parameter's direction, then the pointer part and the array
            // part.
            @type.Replace("$$DataType$$", IviCTypeFormatter.GetCppName(param.Type, param.Direction));
            @type.Replace("$$Pointer$$", IviCTypeFormatter.GetCppPointer(param));
            @type.Replace("$$Array$$", IviCTypeFormatter.GetCppArray(param));

            return @type.ToString();
        }
    }
}

/*
 * Builds the HTML help page for one IVI-C attribute by copying the page template and replacing its
 * $$...$$ placeholders with text from the attribute, its parent library and node, and the driver.
 * GetFileContent is the entry point: it has the base class fill the header, footer and custom
 * fields, then fills each attribute placeholder through a private helper. Most helpers follow the
 * same pattern: copy a smaller template fragment, substitute its own placeholders and return the
 * string. Requirements, ranges, discrete values and commands come from a new
 * IviComPropertyHtmlFileGenerator on the same template, and only when the attribute has a COM
 * property. Syntax and parameter text come from the getter and setter functions found in the
 * parent library.
 */
namespace ZennoVex.IviDriver.CodeGenerators.Help
{

    using System;
    using System.Collections.Generic;
    using System.Text;

    using ZennoVex.IviDriver.ObjectModel;
    using ZennoVex.IviDriver.ObjectModel.IviC;
    using ZennoVex.Utility;

    /// <summary>
    /// Template and the Replace helpers come from the base class, and this class adds no fields, so
    /// nothing carries over from one rendered page to the next.
    /// </summary>
    public class IviCAttributeHtmlFileGenerator : IviComDriverHtmlTemplatizedGenerator
    {

        public IviCAttributeHtmlFileGenerator(IviComDriverHtmlTemplate template)
            : base(template)
        { }

        /// <summary>
        /// Renders the page in non-design mode.
        /// </summary>
        public string GetFileContent(IviCAttribute attr, DriverBase driver)
        {
            return (this.GetFileContent(attr, driver, false));
        }

        /// <summary>
        /// The design flag reaches only ReplaceHeader and the design-tag pass over the help
        /// summary. Only attr and driver are null-checked; ParentLibrary and ParentNode are used as
        /// they are.
        /// </summary>
        public string GetFileContent(IviCAttribute attr, DriverBase driver, bool design)
        {
            if (attr == null)
            {
                throw new ArgumentNullException("attr");
            }

            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }

            // StringBuilder.Replace substitutes every occurrence, so a placeholder repeated in the
            // template is filled everywhere.
            StringBuilder buf = new StringBuilder(this.Template.IviCAttributeFileContent);

            this.ReplaceHeader(driver, buf, design);
            this.ReplaceFooter(driver, buf);

            this.ReplaceCustomFields(driver, attr.CustomFields, buf, "IviCAttribute");

            // Each Replace scans the whole buffer, so text inserted by an earlier call that
            // contains a later placeholder is substituted as well. With prefix "Ag", these lines
            // give "AgAny", "AgLast", "Ag", "AG" and "ag".
            buf.Replace("$$ArgsReplacedWithAny$$", attr.ParentLibrary.Prefix + "Any");
            buf.Replace("$$ArgsReplacedWithLast$$", attr.ParentLibrary.Prefix + "Last");
            buf.Replace("$$driver-prefix$$", attr.ParentLibrary.Prefix);
            buf.Replace("$$DRIVER-PREFIX$$", attr.ParentLibrary.Prefix.ToUpper());
            buf.Replace("$$driver-prefix-lowercase$$", attr.ParentLibrary.Prefix.ToLower());
            buf.Replace("$$driver-prefixed-attribute-name$$", attr.PrefixedName);
            buf.Replace("$$driver-attribute-name$$", attr.Name);
            // The defined-values block comes from the attribute's own enum type, while the
            // legal-value description below comes from the COM property.
            buf.Replace("$$driver-attribute-syntax$$", this.GetSyntax(attr));
            buf.Replace("$$driver-attribute-help-defined-values$$", this.GetDiscreteValued(attr));
            buf.Replace("$$driver-attribute-help-summary$$", this.ReplaceDesignTags(TextUtility.TextToHtmlAttribute(attr.HelpSummary), "webhelp-paraid", design));
            buf.Replace("$$driver-attribute-help-path$$", attr.Path);
            buf.Replace("$$driver-attribute-help-param-desc$$", this.GetParameterDescription(attr, driver));
            // The one-argument overload returns an empty string, so this placeholder is removed
            // from the page.
            buf.Replace("$$driver-attribute-help-commands-table$$", this.GetCommands(attr));
            buf.Replace("$$driver-attribute-help-commands$$", this.GetCommands(attr, driver));
            buf.Replace("$$driver-attribute-help-requirements$$", this.GetRequirements(attr, driver));
            buf.Replace("$$driver-attribute-help-range$$", this.GetRange(attr, driver));
            buf.Replace("$$driver-attribute-help-discreteValued-legalValue-desc$$", this.GetDiscreteValued(attr, driver));
            // The cast throws InvalidCastException if the parent node is not an IviCNode.
            buf.Replace("$$driver-attribute-help-driver-under$$", ((IviCNode)attr.ParentNode).DisplayName);
            buf.Replace("$$driver-attribute-help-driver-under-link$$", this.GetLink(attr.ParentNode));
            buf.Replace("$$driver-attribute-help-driver-link-text$$", attr.ParentLibrary.Prefix);
            buf.Replace("$$driver-attribute-help-driver-link$$", this.GetLink(attr.ParentLibrary, IviCLibraryHtmlFileGenerator.PageKind.FunctionsAndAttributes));
            return (buf.ToString());
        }

        /// <summary>
        /// This and the next three helpers return an empty string when the attribute has no COM
        /// property; otherwise they return text produced by a property generator on the same
        /// template.
        /// </summary>
        private string GetRequirements(IviCAttribute attr, DriverBase driver)
        {
            StringBuilder buf = new StringBuilder();

            if (attr.IviComProperty != null)
            {
                IviComPropertyHtmlFileGenerator gen = new IviComPropertyHtmlFileGenerator(this.Template);
                buf.Append(gen.GetPropertyRequirements(attr.IviComProperty, driver));
            }
            return (buf.ToString());
        }

        private string GetRange(IviCAttribute attr, DriverBase driver)
        {
            StringBuilder buf = new StringBuilder();

            if (attr.IviComProperty != null)
            {
                IviComPropertyHtmlFileGenerator gen = new IviComPropertyHtmlFileGenerator(this.Template);
                buf.Append(gen.GetPropertyRanges(attr.IviComProperty, driver));
            }
            return (buf.ToString());
        }

        private string GetDiscreteValued(IviCAttribute attr, DriverBase driver)
        {
            StringBuilder buf = new StringBuilder();

            if (attr.IviComProperty != null)
            {
                IviComPropertyHtmlFileGenerator gen = new IviComPropertyHtmlFileGenerator(this.Template);
                // The third argument is passed as true here.
                buf.Append(gen.GetPropertyDiscreteValues(attr.IviComProperty, driver, true));
            }
            return (buf.ToString());
        }

        private string GetCommands(IviCAttribute attr, DriverBase driver)
        {
            StringBuilder buf = new StringBuilder();

            if (attr.IviComProperty != null)
            {
                IviComPropertyHtmlFileGenerator gen = new IviComPropertyHtmlFileGenerator(this.Template);
                buf.Append(gen.GetPropertyCommands(attr.IviComProperty, driver));
            }
            return (buf.ToString());
        }

        /// <summary>
        /// Always yields an empty string.
        /// </summary>
        private string GetCommands(IviCAttribute attr)
        {

            return (string.Empty);

        }

        /// <summary>
        /// Wraps the per-parameter entries in the outer parameter-descriptions fragment.
        /// </summary>
        private string GetParameterDescription(IviCAttribute attr, DriverBase driver)
        {
            StringBuilder buf = new StringBuilder(this.Template.IviCFunctionParameterDescriptions);

            buf.Replace("$$IviCFunctionParameterDescription$$", this.GetParamDescription(attr, driver));
            return (buf.ToString());
        }

        /// <summary>
        /// Parameters are read by position. Index 0 uses its own help summary, index 1 the
        /// repeated-capability text and index 2 the attribute-ID text. The library must provide the
        /// getter, or for write-only attributes the setter, with enough parameters. For a readable
        /// string attribute the getter has one more parameter, so its value parameter is at index 4
        /// instead of 3. Example: a readable, writable non-string attribute yields five entries:
        /// getter 0 to 3, with getter 3 marked " Out Parameter", then setter 3 marked " In
        /// Parameter".
        /// </summary>
        private string GetParamDescription(IviCAttribute attr, DriverBase driver)
        {
            StringBuilder buf = new StringBuilder();

            if (attr.IsReadable)
            {
                IviCFunction getter = attr.ParentLibrary.FindAttributeGetter(attr);

                buf.Append(this.GetParamDescEntry(getter.Parameters[0].Name, this.GetParamDesc(getter.Parameters[0])));
                buf.Append(this.GetParamDescEntry(getter.Parameters[1].Name, this.GetCommonParameterDesc(attr, driver)));
                buf.Append(this.GetParamDescEntry(getter.Parameters[2].Name, this.GetIdParameterDescription(attr)));

                if (attr.Type == IviCPrimitiveType.String)
                {
                    buf.Append(this.GetParamDescEntry(getter.Parameters[3].Name, this.GetParamDesc(getter.Parameters[3])));
                    if (attr.IsWritable)
                    {
                        buf.Append(this.GetParamDescEntry(getter.Parameters[4].Name + " Out Parameter", this.GetParamDesc(getter.Parameters[4])));
                    }
                    else
                    {
                        buf.Append(this.GetParamDescEntry(getter.Parameters[4].Name, this.GetParamDesc(getter.Parameters[4])));
                    }
                }
                else
                {
                    if (attr.IsWritable)
                    {
                        buf.Append(this.GetParamDescEntry(getter.Parameters[3].Name + " Out Parameter", this.GetParamDesc(getter.Parameters[3])));
                    }
                    else
                    {
                        buf.Append(this.GetParamDescEntry(getter.Parameters[3].Name, this.GetParamDesc(getter.Parameters[3])));
                    }
                }

                // For read-write attributes only the setter's value parameter is added, because
                // the first three parameters were already described from the getter.
                if (attr.IsWritable)
                {
                    IviCFunction setter = attr.ParentLibrary.FindAttributeSetter(attr);

                    buf.Append(this.GetParamDescEntry(setter.Parameters[3].Name + " In Parameter", this.GetParamDesc(setter.Parameters[3])));
                }
            }
            else
            {
                // Write-only attributes take all four entries from the setter.
                IviCFunction setter = attr.ParentLibrary.FindAttributeSetter(attr);

                buf.Append(this.GetParamDescEntry(setter.Parameters[0].Name, this.GetParamDesc(setter.Parameters[0])));
                buf.Append(this.GetParamDescEntry(setter.Parameters[1].Name, this.GetCommonParameterDesc(attr, driver)));
                buf.Append(this.GetParamDescEntry(setter.Parameters[2].Name, this.GetIdParameterDescription(attr)));
                buf.Append(this.GetParamDescEntry(setter.Parameters[3].Name, this.GetParamDesc(setter.Parameters[3])));
            }

            return (buf.ToString());
        }

        /// <summary>
        /// Fills one name/summary entry from the shared parameter-description fragment.
        /// </summary>
        private string GetParamDescEntry(string name, string description)
        {
            StringBuilder buf = new StringBuilder(this.Template.CommonParameterDescription);

            buf.Replace("$$Name$$", name);
            buf.Replace("$$Summary$$", description);

            return (buf.ToString());
        }

        /// <summary>
        /// Converts the parameter's help summary into HTML-attribute text.
        /// </summary>
        private string GetParamDesc(IviCFunctionParameter param)
        {
            StringBuilder buf = new StringBuilder(TextUtility.TextToHtmlAttribute(param.HelpSummary));
            return (buf.ToString());
        }

        /// <summary>
        /// For every attribute kind except CoreAttribute, the associated repeated capability is
        /// replaced by its parent before a template is chosen. Example: a non-core attribute on
        /// capability B whose parent is A (a root) uses A, and gets the plain repeated-capability
        /// text. A core attribute on B uses B; because B has a parent, it gets the nested text
        /// listing "A, B".
        /// </summary>
        private string GetCommonParameterDesc(IviCAttribute attr, DriverBase driver)
        {
            StringBuilder buf = new StringBuilder();

            RepeatedCapability repCap = attr.AssociatedRepeatedCapability;

            if (repCap != null && attr.Kind != AttributeKind.CoreAttribute)
            {
                repCap = repCap.Parent;
            }

            if (repCap != null)
            {
                if (repCap.Parent != null)
                {
                    buf.Append(this.Template.IviCAttributeRepCapIdentifierDescriptionNestedRepCap);
                    // Name substitution happens before the qualified-name and anchor replacements,
                    // which apply to whichever fragment was appended.
                    buf.Replace("$$driver-available-repCap-desc$$", this.GetRepeatedCapabilityNames(repCap));
                }
                else
                {
                    buf.Append(this.Template.IviCAttributeRepCapIdentifierDescriptionRepCap);
                }

                buf.Replace("$$absolute-reapeated-capability$$", this.GetRepCapQualifiedNameFromDriver(driver, repCap));
                buf.Replace("$$driver-attribute-help-param-repCap-anchor$$", this.GetRepCapAnchorFromDriver(driver, repCap));
            }
            else
            {
                buf.Append(this.Template.IviCAttributeRepCapIdentifierDescriptionNoRepCap);
            }

            return (buf.ToString());
        }

        /// <summary>
        /// The capability must not be null, because the loop reads its Parent before any check.
        /// Walking up and inserting at the front puts the names in root-first order. Example: C,
        /// whose parent is B, whose parent is A, gives "A, B, C".
        /// </summary>
        private string GetRepeatedCapabilityNames(RepeatedCapability repCap)
        {
            StringBuilder buf = new StringBuilder();

            List<RepeatedCapability> hierarchy = new List<RepeatedCapability>();

            do
            {
                hierarchy.Insert(0, repCap);
                repCap = repCap.Parent;
            } while (repCap != null);

            foreach (RepeatedCapability i in hierarchy)
            {
                buf.Append(i.Name);
                buf.Append(", ");
            }

            // Trimming removes the trailing ", " left by the loop. It also removes any spaces or
            // commas at the very start or end of the outermost names.
            return (buf.ToString().Trim(new char[] { ' ', ',' }));
        }

        /// <summary>
        /// Fills the attribute-ID parameter description with the prefixed attribute name.
        /// </summary>
        private string GetIdParameterDescription(IviCAttribute attr)
        {
            StringBuilder buf = new StringBuilder(this.Template.IviCAttributeIdParameterDescription);

            buf.Replace("$$driver-prefixed-attribute-name$$", attr.PrefixedName);
            return (buf.ToString());
        }

        /// <summary>
        /// The constant placeholder receives AttributeId as text from ToString.
        /// </summary>
        private string GetSyntax(IviCAttribute attr)
        {
            StringBuilder buf = new StringBuilder(this.Template.IviCAttributeSyntax);

            buf.Replace("$$driver-prefixed-attribute-name$$", attr.PrefixedName);
            buf.Replace("$$driver-prefixed-attribute-name-constant$$", attr.AttributeId.ToString());
            buf.Replace("$$driver-attribute-syntax-getter$$", this.GetGetterSyntax(attr));
            buf.Replace("$$driver-attribute-syntax-setter$$", this.GetSetterSyntax(attr));
            buf.Replace("$$driver-attribute-syntax-sp$$", this.GetAccessorSeparator(attr));
            return (buf.ToString());
        }

        /// <summary>
        /// Adds a line break only when both accessors will be shown, so a read-only or write-only
        /// attribute shows a single accessor block with nothing after it.
        /// </summary>
        private string GetAccessorSeparator(IviCAttribute attr)
        {
            StringBuilder buf = new StringBuilder();

            if (attr.IsWritable && attr.IsReadable)
            {

                buf.AppendLine();

            }
            return (buf.ToString());
        }

        /// <summary>
        /// Yields an empty string if the attribute is not readable or the library has no getter for
        /// it. The return type is formatted as an In value.
        /// </summary>
        private string GetGetterSyntax(IviCAttribute attr)
        {
            StringBuilder buf = new StringBuilder();

            if (attr.IsReadable)
            {
                IviCFunction getterFunction = attr.ParentLibrary.FindAttributeGetter(attr);

                if (getterFunction != null)
                {
                    buf.Append(this.Template.IviCAttributeSyntaxAccessor);
                    buf.Replace("$$driver-attribute-syntax-type$$", IviCTypeFormatter.GetCppName(getterFunction.ReturnValueType, ParameterDirection.In));
                    buf.Replace("$$driver-prefixed-attribute-function-name$$", getterFunction.PrefixedName);
                    buf.Replace("$$driver-attribute-syntax-params$$", this.GetParameters(getterFunction));
                }
            }
            return (buf.ToString());
        }

        /// <summary>
        /// Works like the getter syntax, using the setter and IsWritable.
        /// </summary>
        private string GetSetterSyntax(IviCAttribute attr)
        {
            StringBuilder buf = new StringBuilder();

            if (attr.IsWritable)
            {
                IviCFunction setterFunction = attr.ParentLibrary.FindAttributeSetter(attr);

                if (setterFunction != null)
                {
                    buf.Append(this.Template.IviCAttributeSyntaxAccessor);
                    buf.Replace("$$driver-attribute-syntax-type$$", IviCTypeFormatter.GetCppName(setterFunction.ReturnValueType, ParameterDirection.In));
                    buf.Replace("$$driver-prefixed-attribute-function-name$$", setterFunction.PrefixedName);
                    buf.Replace("$$driver-attribute-syntax-params$$", this.GetParameters(setterFunction));
                }
            }
            return (buf.ToString());
        }

        /// <summary>
        /// Only the final parameter uses the separate Last entry template. Example: three
        /// parameters give Entry, Entry, Last; zero parameters give an empty string.
        /// </summary>
        private string GetParameters(IviCFunction function)
        {
            StringBuilder buf = new StringBuilder();

            for (int i = 0; i < function.Parameters.Count; i++)
            {
                if (i < function.Parameters.Count - 1)
                {
                    buf.Append(this.GetParameter(function.Parameters[i]));
                }
                else
                {
                    buf.Append(this.GetLastParameter(function.Parameters[i]));
                }
            }

            return (buf.ToString());
        }

        private string GetParameter(IviCFunctionParameter param)
        {
            StringBuilder buf = new StringBuilder(this.Template.IviCFunctionSyntaxParameterEntry);

            buf.Replace("$$Name$$", param.Name);
            buf.Replace("$$Type$$", this.GetParamType(param));
            return (buf.ToString());
        }

        private string GetLastParameter(IviCFunctionParameter param)
        {
            StringBuilder buf = new StringBuilder(this.Template.IviCFunctionSyntaxParameterEntryLast);

            buf.Replace("$$Name$$", param.Name);
            buf.Replace("$$Type$$", this.GetParamType(param));
            return (buf.ToString());
        }

        /// <summary>
        /// Builds a parameter's type from the C++ type name for its type and direction, followed by
        /// its pointer and array fragments.
        /// </summary>
        private string GetParamType(IviCFunctionParameter param)
        {
            StringBuilder buf = new StringBuilder(this.Template.IviCFunctionSyntaxType);

            buf.Replace("$$DataType$$", IviCTypeFormatter.GetCppName(param.Type, param.Direction));
            buf.Replace("$$Pointer$$", IviCTypeFormatter.GetCppPointer(param));
            buf.Replace("$$Array$$", IviCTypeFormatter.GetCppArray(param));
            return (buf.ToString());
        }


        /// <summary>
        /// Only attributes whose type is an IviCEnum get a defined-values block; any other type
        /// yields an empty string.
        /// </summary>
        private string GetDiscreteValued(IviCAttribute attr)
        {
            StringBuilder buf = new StringBuilder();
            if (attr.Type is IviCEnum)
            {
                buf.Append(this.Template.IviCAttributeDefinedValues);
                buf.Replace("$$driver-attribute-help-enum-table$$", this.GetDiscreteValued((IviCEnum)attr.Type));
            }
            return (buf.ToString());
        }

        /// <summary>
        /// Excluded members are skipped. If every member is excluded, the surrounding block is
        /// still produced with an empty table.
        /// </summary>
        private string GetDiscreteValued(IviCEnum e)
        {
            StringBuilder buf = new StringBuilder();

            foreach (IviCEnumMember member in e.Members)
            {
                if (!member.Excluded)
                {
                    buf.Append(this.GetDiscreteValuedEntry(member));
                }
            }

            return (buf.ToString());
        }

        /// <summary>
        /// Each row shows the member's prefixed name and its help summary as HTML-attribute text.
        /// </summary>
        private string GetDiscreteValuedEntry(IviCEnumMember member)
        {
            StringBuilder buf = new StringBuilder(this.Template.IviCAttributeDefinedValue);

            buf.Replace("$$driver-attribute-help-enum-name$$", member.PrefixedName);
            buf.Replace("$$driver-attribute-help-enum-description$$", TextUtility.TextToHtmlAttribute(member.HelpSummary));
            return (buf.ToString());
        }
    }
}

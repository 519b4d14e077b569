/*
 * Builds the HTML help page for one IVI.NET property by filling placeholder tags in templates
 * supplied by the base class's Template object. GetFileContent starts from the property page
 * template and fills the header, footer and custom fields first, then each page tag in turn. The
 * command, requirement, range and discrete-value sections all first resolve an effective property:
 * when the property is declared on an interface marked as an implementation type, the first
 * implementing member found in the driver's assembly is used instead. Each section is either one
 * single-entry block or a table with one row per supported model, sorted by model string. The
 * syntax section renders Visual Basic and C# declarations from nested templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    public class IviNetPropertyHtmlFileGenerator : IviNetMethodAndPropertyHtmlFileGenerator
    {
        #region Construction

        public IviNetPropertyHtmlFileGenerator(IviNetDriverHtmlTemplate template)
            : base(template)
        {
        }

        #endregion

        #region Interface

        public string GetFileContent(IviNetProperty prop, DriverBase driver)
        {
            return GetFileContent(prop, driver, false);
        }

        /// <summary>
        /// Overload that lets the caller pick design mode. The design flag reaches the header, the
        /// help summary and the syntax section; in design mode the syntax section carries only the
        /// C# form. A null prop or driver throws ArgumentNullException before any template work
        /// starts.
        /// </summary>
        public string GetFileContent(IviNetProperty prop, DriverBase driver, bool design)
        {
            if (prop == null)
                throw new ArgumentNullException("prop");
            if (driver == null)
                throw new ArgumentNullException("driver");

            // The builder starts as a copy of the whole property page template, and every Replace
            // below swaps all occurrences of its tag in place. Header, footer and custom fields
            // are filled first, so any page tags their text brings in are still there for the
            // replacements after them.
            StringBuilder sb = new StringBuilder(Template.IviNetPropertyFileContent);

            ReplaceHeader(driver, sb, design);
            ReplaceFooter(driver, sb);
            // The custom-field context key is built by joining the custom-document prefix, the
            // context marker, the boundary delimiter and the property context name, in that order.
            ReplaceCustomFields(prop.CustomFields, sb,
                DocTagIdentifiers.PrefixCustomDocument + DocTagIdentifiers.CustomDocumentContext +
                DocTagIdentifiers.BoundaryDelimiter + ObjectModelIdentifiers.CustomDocumentContextProperty);

            sb.Replace(DocTagIdentifiers.Name, IviNetDriverNameFormatters.PageContent.GetName(prop));
            // The member reference is the parent type's namespace-qualified name, a dot, then the
            // property name.
            sb.Replace(DocTagIdentifiers.TypeMemberReference, string.Format("{0}.{1}", IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(prop.ParentType), IviNetDriverNameFormatters.PageContent.GetName(prop)));
            sb.Replace(DocTagIdentifiers.NamespaceName, prop.ParentType.Namespace);
            sb.Replace(DocTagIdentifiers.AssemblyLinkReference, GetLink(prop.ParentType.ParentAssembly));
            sb.Replace(DocTagIdentifiers.AssemblyName, prop.ParentType.ParentAssembly.Name);
            sb.Replace(DocTagIdentifiers.AssemblyDllFileName, prop.ParentType.ParentAssembly.FileName);
            sb.Replace(DocTagIdentifiers.ParentTypeName, IviNetDriverNameFormatters.PageContent.GetName(prop.ParentType));
            sb.Replace(DocTagIdentifiers.ParentTypeLinkReference, GetLink(prop.ParentType));
            // The summary is HTML-attribute-escaped before ReplaceDesignTags handles design tags
            // for it, with the HTML line break passed in.
            sb.Replace(DocTagIdentifiers.HelpSummary, ReplaceDesignTags(TextUtility.TextToHtmlAttribute(prop.HelpSummary), DocTagIdentifiers.HtmlLineBreak, design));
            sb.Replace(DocTagIdentifiers.Syntax, GetSyntax(prop, design));
            sb.Replace(DocTagIdentifiers.ParameterDescriptions, GetRemarks(prop, design, driver));
            sb.Replace(DocTagIdentifiers.HasLimitedSupport, GetLimitedSupport(prop));
            sb.Replace(DocTagIdentifiers.InstrumentCommands, GetPropertyCommands(prop, driver));
            sb.Replace(DocTagIdentifiers.Requirements, GetPropertyRequirements(prop, driver));
            sb.Replace(DocTagIdentifiers.PropertyRanges, GetPropertyRanges(prop, driver));
            // Passes false, so enum values on this page are listed by their .NET member names, not
            // by IVI-C prefixed names.
            sb.Replace(DocTagIdentifiers.PropertyDiscreteValues, GetPropertyDiscreteValues(prop, driver, false));
            sb.Replace(DocTagIdentifiers.ParentTypeKind, GetParentTypeKind(prop));

            return sb.ToString();
        }

        /// <summary>
        /// Always returns an empty string, so the limited-support tag is removed from the page.
        /// </summary>
        private string GetLimitedSupport(IviNetProperty prop)
        {
			return string.Empty;
        }

        #region GetPropertyCommands

        /// <summary>
        /// Produces the instrument command section. It returns empty text when no effective
        /// property can be resolved or when its command map is empty. With exactly one map entry it
        /// renders a single block; with more it renders a table with a row for each supported
        /// model.
        /// </summary>
        public string GetPropertyCommands(IviNetProperty prop, DriverBase driver)
        {
            if (prop == null)
                throw new ArgumentNullException("prop");
            if (driver == null)
                throw new ArgumentNullException("driver");

            IviNetInterface parentItf = prop.ParentType as IviNetInterface;
            // Uses prop itself unless its parent is an interface flagged as an implementation
            // type. In that case it takes the first member in the driver's assembly that
            // implements prop, which may be null.
            IviNetProperty effProp = (parentItf == null) || (!parentItf.IsImplementationType) ? prop : driver.IviNet.Assembly.FindMembersImplementingInterfaceMember<IviNetProperty>(prop).FirstOrDefault();
            if (effProp == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            if (effProp.InstrumentCommandMap.Count == 1)
            {
                sb.Append(GetPropertyCommandsSingle(effProp, driver));
            }
            else if (effProp.InstrumentCommandMap.Count > 1)
            {
                sb.Append(GetPropertyCommandsTable(effProp, driver));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Relies on the single entry of the command map being stored under the empty-string key.
        /// The category tag is then filled with empty text.
        /// </summary>
        private string GetPropertyCommandsSingle(IviNetProperty prop, DriverBase driver)
        {
            StringBuilder sb = new StringBuilder(Template.IviNetPropertyCommandsSingle);

            // Calls the void overload, which fills the tags inside this builder rather than
            // starting from the table-row template.
            GetPropertyCommandsEntry(prop, string.Empty, prop.InstrumentCommandMap[string.Empty], sb, driver);

            return sb.ToString();
        }

        /// <summary>
        /// Wraps the rows in the table template; the rows replace every command-list tag in it.
        /// </summary>
        private string GetPropertyCommandsTable(IviNetProperty prop, DriverBase driver)
        {
            StringBuilder sb = new StringBuilder(Template.IviNetPropertyCommandsTable);

            sb.Replace(DocTagIdentifiers.CommandList, GetPropertyCommandsTableEntries(prop, driver));

            return sb.ToString();
        }

        /// <summary>
        /// Builds one row per model across all instrument families, keeping only models for which
        /// the driver reports the property as supported. The command shown for each model comes
        /// from the driver's resolution of the property's command map, not from a direct map
        /// lookup.
        /// </summary>
        private string GetPropertyCommandsTableEntries(IviNetProperty prop, DriverBase driver)
        {
            StringBuilder sb = new StringBuilder();

            // The SortedList keeps rows in key order, so the table is sorted by model string
            // whatever order the families list them in. A model that appears in two families makes
            // Add throw ArgumentException on its second key.
            SortedList<string, PropertyInstrumentCommandInfo> effectiveInstrumentCommandMap = new SortedList<string, PropertyInstrumentCommandInfo>();
            foreach (string deviceCategory in driver.InstrumentFamilies.SelectMany(x => x.Models).Where(m => driver.GetEffectivePropertySupported(prop, m)))
            {
                PropertyInstrumentCommandInfo info = driver.GetEffectivePropertyInstrumentCommand(prop.InstrumentCommandMap, deviceCategory);
                effectiveInstrumentCommandMap.Add(deviceCategory, info);
            }

            foreach (var deviceCategory in effectiveInstrumentCommandMap.Keys)
            {
                sb.Append(GetPropertyCommandsEntry(prop, deviceCategory, effectiveInstrumentCommandMap[deviceCategory], driver));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns one filled table row: a fresh copy of the row template is passed to the void
        /// overload that does the replacements.
        /// </summary>
        private string GetPropertyCommandsEntry(IviNetProperty prop, string category, PropertyInstrumentCommandInfo instructionInfo, DriverBase driver)
        {
            StringBuilder sb = new StringBuilder(Template.IviNetPropertyCommandsTableEntry);

            GetPropertyCommandsEntry(prop, category, instructionInfo, sb, driver);

            return sb.ToString();
        }

        /// <summary>
        /// A side is rendered only when the property allows it, so a read-only property gets an
        /// empty setter. The separator appears only when both getter and setter text are non-empty.
        /// For example, a read-write property with commands on both sides gets the separator, and a
        /// write-only property does not.
        /// </summary>
        private void GetPropertyCommandsEntry(IviNetProperty prop, string category, PropertyInstrumentCommandInfo instructionInfo, StringBuilder sb, DriverBase driver)
        {
            string setter = prop.IsWritable ? GetPropertySetter(prop, instructionInfo, category, driver) : string.Empty;
            string getter = prop.IsReadable ? GetPropertyGetter(prop, instructionInfo, category, driver) : string.Empty;

            sb.Replace(DocTagIdentifiers.InstrumentCategory, category);
            sb.Replace(DocTagIdentifiers.SetterCommand, setter);
            sb.Replace(DocTagIdentifiers.GetterCommand, getter);
            sb.Replace(DocTagIdentifiers.Separator, ((getter.Length > 0) && (setter.Length > 0)) ? Template.IviNetPropertyCommandsSeparator : string.Empty);
        }

        /// <summary>
        /// Starts from the raw getter command text. If InstrumentCommandParser cannot parse it
        /// (returns null), that raw text is returned unchanged. Otherwise parameter and
        /// repeated-capability tags in the text are replaced using the parsed command, the category
        /// and the property's parameters and type.
        /// </summary>
        private string GetPropertyGetter(IviNetProperty prop, PropertyInstrumentCommandInfo instructionInfo, string category, DriverBase driver)
        {
            StringBuilder sb = new StringBuilder(instructionInfo.GetterCommand);

            InstrumentCommandSpecifier command = InstrumentCommandParser.ParseCommand(instructionInfo.GetterCommand);
            if (command != null)
            {
                ReplaceCommandParamTags(prop.Parameters, prop.Type, prop.Type.IsArray, sb, command, category, driver);
                ReplaceCommandRepCapTags(prop, sb, command);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Same steps as GetPropertyGetter, applied to the setter command text.
        /// </summary>
        private string GetPropertySetter(IviNetProperty prop, PropertyInstrumentCommandInfo instructionInfo, string category, DriverBase driver)
        {
            StringBuilder sb = new StringBuilder(instructionInfo.SetterCommand);

            InstrumentCommandSpecifier command = InstrumentCommandParser.ParseCommand(instructionInfo.SetterCommand);
            if (command != null)
            {
                ReplaceCommandParamTags(prop.Parameters, prop.Type, prop.Type.IsArray, sb, command, category, driver);
                ReplaceCommandRepCapTags(prop, sb, command);
            }

            return sb.ToString();
        }

        #endregion

        #region GetPropertyRequirements

        /// <summary>
        /// Produces the requirements section only when the driver supports more than one model.
        /// With one model or none it returns empty text, so the tag is removed.
        /// </summary>
        public string GetPropertyRequirements(IviNetProperty prop, DriverBase driver)
        {
            if (prop == null)
                throw new ArgumentNullException("prop");
            if (driver == null)
                throw new ArgumentNullException("driver");

            StringBuilder sb = new StringBuilder();

			if (driver.SupportedModelsCount > 1)
			{
				sb.Append(Template.IviNetPropertyRequirements);

				IviNetInterface parentItf = prop.ParentType as IviNetInterface;
				// Resolves the effective property as in the other sections. Unlike them, when no
				// implementing member is found it falls back to prop's own supported map instead
				// of returning empty text.
				IviNetProperty effProp = (parentItf == null) || (!parentItf.IsImplementationType) ? prop : driver.IviNet.Assembly.FindMembersImplementingInterfaceMember<IviNetProperty>(prop).FirstOrDefault();

				if (effProp != null)
					sb.Replace(DocTagIdentifiers.SupportedModels, GetSupportedModels(effProp.SupportedMap, driver));
				else
					sb.Replace(DocTagIdentifiers.SupportedModels, GetSupportedModels(prop.SupportedMap, driver));
			}

            return sb.ToString();
        }
        #endregion

        #region GetPropertyRanges

        /// <summary>
        /// Produces the range section only when the effective property's range check style is
        /// Range, so list-style checks give empty text here and are handled by
        /// GetPropertyDiscreteValues. As with commands, one data-map entry gives a single block and
        /// more than one gives a table with a row per supported model.
        /// </summary>
        public string GetPropertyRanges(IviNetProperty prop, DriverBase driver)
        {
            if (prop == null)
                throw new ArgumentNullException("prop");
            if (driver == null)
                throw new ArgumentNullException("driver");

            IviNetInterface parentItf = prop.ParentType as IviNetInterface;
            IviNetProperty effProp = (parentItf == null) || (!parentItf.IsImplementationType) ? prop : driver.IviNet.Assembly.FindMembersImplementingInterfaceMember<IviNetProperty>(prop).FirstOrDefault();
            if (effProp == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            if (effProp.RangeCheck.Style == RangeCheckStyle.Range)
            {
                if (effProp.RangeCheck.DataMap.Count == 1)
                {
                    sb.Append(GetPropertyRangesSingle(effProp));
                }
                else if (effProp.RangeCheck.DataMap.Count > 1)
                {
                    sb.Append(GetPropertyRangesTable(effProp, driver));
                }
            }

            return sb.ToString();
        }

        private string GetPropertyRangesSingle(IviNetProperty prop)
        {
            StringBuilder sb = new StringBuilder(Template.IviNetPropertyRangesSingle);

            // Reads the entry stored under the empty-string key, on the same assumption as
            // GetPropertyCommandsSingle.
            GetPropertyRangesEntry(prop, string.Empty, prop.RangeCheck.DataMap[string.Empty], sb);

            return sb.ToString();
        }

        private string GetPropertyRangesTable(IviNetProperty prop, DriverBase driver)
        {
            StringBuilder sb = new StringBuilder(Template.IviNetPropertyRangesTable);

            sb.Replace(DocTagIdentifiers.RangeList, GetPropertyRangesTableEntries(prop, driver));

            return sb.ToString();
        }

        /// <summary>
        /// Each key is a model string from the families' Models, kept only when the driver reports
        /// the property as supported for that model. Its range data comes from
        /// driver.GetEffectiveRangeCheckData. Keys are sorted by the SortedList, and a duplicate
        /// model makes Add throw.
        /// </summary>
        private string GetPropertyRangesTableEntries(IviNetProperty prop, DriverBase driver)
        {
            StringBuilder sb = new StringBuilder();

            SortedList<string, RangeCheckData> effectiveStat = new SortedList<string, RangeCheckData>();
            foreach (string family in driver.InstrumentFamilies.SelectMany(x => x.Models).Where(m => driver.GetEffectivePropertySupported(prop, m)))
            {
                RangeCheckData stat = driver.GetEffectiveRangeCheckData(prop, family);
                effectiveStat.Add(family, stat);
            }

            foreach (string family in effectiveStat.Keys)
            {
                sb.Append(GetPropertyRangesEntry(prop, family, effectiveStat[family]));
            }

            return sb.ToString();
        }

        private string GetPropertyRangesEntry(IviNetProperty prop, string category, RangeCheckData stat)
        {
            StringBuilder sb = new StringBuilder(Template.IviNetPropertyRangesTableEntry);

            GetPropertyRangesEntry(prop, category, stat, sb);

            return sb.ToString();
        }

        private void GetPropertyRangesEntry(IviNetProperty prop, string category, RangeCheckData stat, StringBuilder sb)
        {
            sb.Replace(DocTagIdentifiers.InstrumentCategory, category);
            sb.Replace(DocTagIdentifiers.Range, GetPropertyRange(prop, stat));
        }

        /// <summary>
        /// Picks a template by which bounds are infinite. If only the minimum is negative infinity,
        /// it shows an upper bound. If only the maximum is positive infinity, it shows a lower
        /// bound. Any other case, including both bounds finite or both infinite, uses the two-bound
        /// template. For example, Min=0 inclusive and Max=10 exclusive gives Bound1 less-or-equal,
        /// Bound2 less, Extreme1 "0" and Extreme2 "10".
        /// </summary>
        private string GetPropertyRange(IviNetProperty prop, RangeCheckData stat)
        {
            StringBuilder sb = new StringBuilder();

            if ((stat.Min == double.NegativeInfinity) && (stat.Max != double.PositiveInfinity))
            {
                sb.Append(Template.CommonRangesMinOrMax);
                sb.Replace(DocTagIdentifiers.Bound, stat.MaxInclusive ? Template.CommonRangesLessOrEqual : Template.CommonRangesLess);
                // double.ToString uses the current culture, so the decimal separator in the page
                // follows the generating machine's culture.
                sb.Replace(DocTagIdentifiers.Extreme, stat.Max.ToString());
            }
            else if ((stat.Min != double.NegativeInfinity) && (stat.Max == double.PositiveInfinity))
            {
                sb.Append(Template.CommonRangesMinOrMax);
                // A lower bound uses the greater-than wording, picked by MinInclusive; for
                // example, Min=5 inclusive with an unbounded max renders greater-or-equal with
                // "5".
                sb.Replace(DocTagIdentifiers.Bound, stat.MinInclusive ? Template.CommonRangesGreaterOrEqual : Template.CommonRangesGreater);
                sb.Replace(DocTagIdentifiers.Extreme, stat.Min.ToString());
            }
            else
            {
                sb.Append(Template.CommonRangesMinAndMax);
                // Both bound slots use less-than wording because the template reads as min, bound,
                // value, bound, max. MinInclusive picks the first comparison and MaxInclusive the
                // second.
                sb.Replace(DocTagIdentifiers.Bound1, stat.MinInclusive ? Template.CommonRangesLessOrEqual : Template.CommonRangesLess);
                sb.Replace(DocTagIdentifiers.Bound2, stat.MaxInclusive ? Template.CommonRangesLessOrEqual : Template.CommonRangesLess);
                sb.Replace(DocTagIdentifiers.Extreme1, stat.Min.ToString());
                sb.Replace(DocTagIdentifiers.Extreme2, stat.Max.ToString());
            }

            return sb.ToString();
        }

        #endregion

        #region GetPropertyDiscreteValues

        /// <summary>
        /// Produces the discrete-values section only for list-style range checks, mirroring
        /// GetPropertyRanges. The useIviCEnumMemberNames flag is passed down to choose how enum
        /// values are named.
        /// </summary>
        public string GetPropertyDiscreteValues(IviNetProperty prop, DriverBase driver, bool useIviCEnumMemberNames)
        {
            if (prop == null)
                throw new ArgumentNullException("prop");
            if (driver == null)
                throw new ArgumentNullException("driver");

            IviNetInterface parentItf = prop.ParentType as IviNetInterface;
            IviNetProperty effProp = (parentItf == null) || (!parentItf.IsImplementationType) ? prop : driver.IviNet.Assembly.FindMembersImplementingInterfaceMember<IviNetProperty>(prop).FirstOrDefault();
            if (effProp == null)
                return string.Empty;

            StringBuilder sb = new StringBuilder();

            if (effProp.RangeCheck.Style == RangeCheckStyle.List)
            {
                if (effProp.RangeCheck.DataMap.Count == 1)
                {
                    sb.Append(GetPropertyDiscreteValuesSingle(effProp, useIviCEnumMemberNames));
                }
                else if (effProp.RangeCheck.DataMap.Count > 1)
                {
                    sb.Append(GetPropertyDiscreteValuesTable(effProp, driver, useIviCEnumMemberNames));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Takes the entry under the empty-string key and fills the single-block template, leaving
        /// the category empty.
        /// </summary>
        private string GetPropertyDiscreteValuesSingle(IviNetProperty prop, bool useIviCEnumMemberNames)
        {
            StringBuilder sb = new StringBuilder(Template.IviNetPropertyDiscreteValuesSingle);

            GetPropertyDiscreteValuesEntry(prop, string.Empty, prop.RangeCheck.DataMap[string.Empty], sb, useIviCEnumMemberNames);

            return sb.ToString();
        }

        private string GetPropertyDiscreteValuesTable(IviNetProperty prop, DriverBase driver, bool useIviCEnumMemberNames)
        {
            StringBuilder sb = new StringBuilder(Template.IviNetPropertyDiscreteValuesTable);

            sb.Replace(DocTagIdentifiers.ValueList, GetPropertyDiscreteValuesTableEntries(prop, driver, useIviCEnumMemberNames));

            return sb.ToString();
        }

        /// <summary>
        /// One row per supported model, built the same way as the range rows. Each row lists that
        /// model's AllowedValues from the driver's effective range-check data, in sorted key order.
        /// </summary>
        private string GetPropertyDiscreteValuesTableEntries(IviNetProperty prop, DriverBase driver, bool useIviCEnumMemberNames)
        {
            StringBuilder sb = new StringBuilder();

            SortedList<string, RangeCheckData> effectiveStat = new SortedList<string, RangeCheckData>();
            foreach (string family in driver.InstrumentFamilies.SelectMany(x => x.Models).Where(m => driver.GetEffectivePropertySupported(prop, m)))
            {
                RangeCheckData stat = driver.GetEffectiveRangeCheckData(prop, family);
                effectiveStat.Add(family, stat);
            }

            foreach (string family in effectiveStat.Keys)
            {
                sb.Append(GetPropertyDiscreteValuesEntry(prop, family, effectiveStat[family], useIviCEnumMemberNames));
            }

            return sb.ToString();
        }

        private string GetPropertyDiscreteValuesEntry(IviNetProperty prop, string category, RangeCheckData stat, bool useIviCEnumMemberNames)
        {
            StringBuilder sb = new StringBuilder(Template.IviNetPropertyDiscreteValuesTableEntry);

            GetPropertyDiscreteValuesEntry(prop, category, stat, sb, useIviCEnumMemberNames);

            return sb.ToString();
        }

        private void GetPropertyDiscreteValuesEntry(IviNetProperty prop, string category, RangeCheckData stat, StringBuilder sb, bool useIviCEnumMemberNames)
        {
            sb.Replace(DocTagIdentifiers.InstrumentCategory, category);
            sb.Replace(DocTagIdentifiers.DiscreteValues, GetPropertyDiscreteValues(prop, stat.AllowedValues, useIviCEnumMemberNames));
        }

        /// <summary>
        /// Turns the allowed values into a comma-separated list. Values that end up as empty text
        /// are skipped, so no empty slot appears between commas.
        /// </summary>
        private string GetPropertyDiscreteValues(IviNetProperty prop, IEnumerable<string> values, bool useIviCEnumMemberNames)
        {
            StringBuilder sb = new StringBuilder();
            string valueMangled;

            foreach (string value in values)
            {
                valueMangled = value;

                // String values are HTML-escaped and wrapped in encoded quotes, so "x" renders as
                // &quot;x&quot;.
                if (prop.Type == IviNetPrimitiveType.String)
                {
                    valueMangled = TextUtility.TextToHtmlAttribute(valueMangled);
                    valueMangled = "&quot;" + valueMangled + "&quot;";
                }
                else
                {
                    // An enum value is replaced only when FindMemberByName finds a matching
                    // member. Unmatched text is kept as it is. Other non-string types keep their
                    // raw value.
                    IviNetEnum enumType = prop.Type as IviNetEnum;
                    if (enumType != null)
                    {
                        IviNetEnumMember member = enumType.FindMemberByName(valueMangled, true);
                        if (member != null)
                        {
                            if (useIviCEnumMemberNames)
                            {
                                // When IVI-C names are requested but the member has no IVI-C
                                // counterpart, the value becomes empty and is dropped from the
                                // list.
                                valueMangled = member.IviCEnumMember != null ? member.IviCEnumMember.PrefixedName : string.Empty;
                            }
                            else
                            {
                                valueMangled = member.Name;
                            }
                        }
                    }
                }

                if (valueMangled.Length > 0)
                {
                    sb.Append(valueMangled);
                    sb.Append(", ");
                }
            }

            // Each kept value is followed by ", ", and Trim then removes commas and spaces from
            // both ends. For example, values A and B build "A, B, ", which becomes "A, B".
            return sb.ToString().Trim(new char[] { ',', ' ' });
        }

        #endregion

        #region GetRemarks

        /// <summary>
        /// The parameter description block is added only when the property has parameters;
        /// otherwise the tag is replaced with empty text.
        /// </summary>
        private string GetRemarks(IviNetProperty prop, bool design, DriverBase driver)
        {
            StringBuilder sb = new StringBuilder();

            if (prop.Parameters.Count > 0)
            {
                sb.Append(Template.IviNetPropertyParameterDescriptions);
                sb.Replace(DocTagIdentifiers.ParameterDescriptionEntries, GetParameterDescriptionEntries(prop, design, driver));
            }

            return sb.ToString();
        }

        #endregion

        #region GetSyntax

        /// <summary>
        /// In design mode the Visual Basic form is left out and only the C# declaration is emitted.
        /// </summary>
        private string GetSyntax(IviNetProperty prop, bool design)
        {
            StringBuilder sb = new StringBuilder();

            if (!design)
                sb.Append(GetSyntaxVisualBasicProperty(prop));

            sb.Append(GetSyntaxCSharpProperty(prop));

            return sb.ToString();
        }

        /// <summary>
        /// Picks the parameterised or parameterless VB template, then fills the data type, the
        /// VB-formatted name and the access clause. The static tag is filled afterwards.
        /// </summary>
        private string GetSyntaxVisualBasicProperty(IviNetProperty prop)
        {
            StringBuilder sb = new StringBuilder();

            if (prop.Parameters.Count > 0)
            {
                sb.Append(Template.IviNetPropertySyntaxVisualBasicWithParams);
                sb.Replace(DocTagIdentifiers.ParameterList, GetSyntaxVisualBasicParameters(prop));
            }
            else
            {
                sb.Append(Template.IviNetPropertySyntaxVisualBasicNoParam);
            }

            sb.Replace(DocTagIdentifiers.DataType, GetSyntaxVisualBasicType(prop.Type, prop.Type.IsArray));
            sb.Replace(DocTagIdentifiers.Name, IviNetDriverNameFormatters.VbNetPageContent.GetName(prop));
            sb.Replace(DocTagIdentifiers.Accessibility, GetSyntaxVisualBasicPropertyAccessibility(prop.Access));

            if (prop.IsStatic)
            {
                sb.Replace(DocTagIdentifiers.StaticKeyword, Template.CommonSyntaxVisualBasicStaticKeyword);
            }
            else
            {
                // Removing the tag together with its trailing newline first drops the whole line
                // the tag sat on. The second Replace then clears any tag not followed by a
                // newline. Reversing the order would leave a blank line.
                sb.Replace(DocTagIdentifiers.StaticKeyword + Environment.NewLine, string.Empty);
                sb.Replace(DocTagIdentifiers.StaticKeyword, string.Empty);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Maps the access kind to its VB template text. A value matching none of the three cases
        /// yields empty text.
        /// </summary>
        private string GetSyntaxVisualBasicPropertyAccessibility(PropertyAccess access)
        {
            string accessTemplateText = string.Empty;

            switch (access)
            {
                case PropertyAccess.ReadOnly:
                    accessTemplateText = Template.IviNetPropertySyntaxVisualBasicAccessReadOnly;
                    break;
                case PropertyAccess.WriteOnly:
                    accessTemplateText = Template.IviNetPropertySyntaxVisualBasicAccessWriteOnly;
                    break;
                case PropertyAccess.ReadWrite:
                    accessTemplateText = Template.IviNetPropertySyntaxVisualBasicAccessReadWrite;
                    break;
            }
            return accessTemplateText;
        }

        /// <summary>
        /// There are three shapes. A parameterless property uses the plain property template. An
        /// indexer uses the indexer template with its parameters and accessors. Any other
        /// parameterised property is shown as separate Get and Set methods, since C# has no named
        /// parameterised properties.
        /// </summary>
        private string GetSyntaxCSharpProperty(IviNetProperty prop)
        {
            StringBuilder sb = new StringBuilder();

            if (prop.Parameters.Count > 0)
            {
                if (prop.IsIndexer)
                {
                    sb.Append(Template.IviNetPropertySyntaxCSharpIndexer);
                    sb.Replace(DocTagIdentifiers.DataType, GetSyntaxCSharpType(prop.Type, prop.Type.IsArray));
                    sb.Replace(DocTagIdentifiers.ParameterList, GetSyntaxCSharpIndexerParameterList(prop));
                    sb.Replace(DocTagIdentifiers.Accessibility, GetSyntaxCSharpIndexerAccessibility(prop.Access));
                }
                else
                {
                    sb.Append(Template.IviNetPropertySyntaxCSharpWithParams);
                    sb.Replace(DocTagIdentifiers.GetterParameterList, GetSyntaxCSharpGetter(prop));
                    sb.Replace(DocTagIdentifiers.SetterParameterList, GetSyntaxCSharpSetter(prop));
                }
            }
            else
            {
                sb.Append(Template.IviNetPropertySyntaxCSharpNoParam);
                sb.Replace(DocTagIdentifiers.DataType, GetSyntaxCSharpType(prop.Type, prop.Type.IsArray));
                sb.Replace(DocTagIdentifiers.Name, IviNetDriverNameFormatters.CSharpPageContent.GetName(prop));
                sb.Replace(DocTagIdentifiers.Accessibility, GetSyntaxCSharpPropertyAccessibility(prop.Access));
            }

            // Uses the same two-step static-keyword removal as the VB syntax, for the same reason.
            if (prop.IsStatic)
            {
                sb.Replace(DocTagIdentifiers.StaticKeyword, Template.CommonSyntaxCSharpStaticKeyword);
            }
            else
            {
                sb.Replace(DocTagIdentifiers.StaticKeyword + Environment.NewLine, string.Empty);
                sb.Replace(DocTagIdentifiers.StaticKeyword, string.Empty);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Produces an empty string for write-only properties, so no getter method is shown.
        /// Otherwise it renders a method named "Get" plus the property name, returning the property
        /// type.
        /// </summary>
        private string GetSyntaxCSharpGetter(IviNetProperty prop)
        {
            StringBuilder sb = new StringBuilder();

            if (prop.Access != PropertyAccess.WriteOnly)
            {
                sb.Append(Template.IviNetPropertySyntaxCSharpGetterSetter);

                sb.Replace(DocTagIdentifiers.MethodName, string.Format("Get{0}", IviNetDriverNameFormatters.CSharpPageContent.GetName(prop)));
                sb.Replace(DocTagIdentifiers.ReturnType, GetSyntaxCSharpType(prop.Type, prop.Type.IsArray));
                sb.Replace(DocTagIdentifiers.ParameterList, GetSyntaxCSharpGetterParameterList(prop));
            }

            return sb.ToString();
        }

        /// <summary>
        /// The last parameter is detected by reference against the final list element and gets its
        /// own template.
        /// </summary>
        private string GetSyntaxCSharpGetterParameterList(IviNetProperty prop)
        {
            StringBuilder sb = new StringBuilder();

            foreach (IviNetParameter param in prop.Parameters)
            {
                if ((object)param == (object)prop.Parameters[prop.Parameters.Count - 1])
                {
                    sb.Append(GetSyntaxCSharpParameterLast(param));
                }
                else
                {
                    sb.Append(GetSyntaxCSharpParameter(param));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// The first parameter uses a separate template from the rest; for example, parameters (a,
        /// b) render as first(a) followed by other(b).
        /// </summary>
        private string GetSyntaxCSharpIndexerParameterList(IviNetProperty prop)
        {
            StringBuilder sb = new StringBuilder();

            bool firstParam = true;

            foreach (IviNetParameter param in prop.Parameters)
            {
                if (firstParam)
                {
                    firstParam = false;
                    sb.Append(GetSyntaxCSharpIndexerParameterFirst(param));
                }
                else
                {
                    sb.Append(GetSyntaxCSharpIndexerParameter(param));
                }
            }

            return sb.ToString();
        }

        protected string GetSyntaxCSharpIndexerParameterFirst(IviNetParameter param)
        {
            if (param == null)
                throw new ArgumentNullException("param");

            StringBuilder sb = new StringBuilder(Template.IviNetPropertySyntaxCSharpIndexerParameterFirst);

            sb.Replace(DocTagIdentifiers.ParameterName, param.Name);
            sb.Replace(DocTagIdentifiers.ParameterType, GetSyntaxCSharpType(param.Type, param.Type.IsArray));

            return sb.ToString();
        }

        protected string GetSyntaxCSharpIndexerParameter(IviNetParameter param)
        {
            if (param == null)
                throw new ArgumentNullException("param");

            StringBuilder sb = new StringBuilder(Template.IviNetPropertySyntaxCSharpIndexerParameter);

            sb.Replace(DocTagIdentifiers.ParameterName, param.Name);
            sb.Replace(DocTagIdentifiers.ParameterType, GetSyntaxCSharpType(param.Type, param.Type.IsArray));

            return sb.ToString();
        }

        private string GetSyntaxCSharpIndexerAccessibility(PropertyAccess access)
        {
            string accessTemplateText = string.Empty;

            switch (access)
            {
                case PropertyAccess.ReadOnly:
                    accessTemplateText = Template.IviNetPropertySyntaxCSharpIndexerAccessReadOnly;
                    break;
                case PropertyAccess.WriteOnly:
                    accessTemplateText = Template.IviNetPropertySyntaxCSharpIndexerAccessWriteOnly;
                    break;
                case PropertyAccess.ReadWrite:
                    accessTemplateText = Template.IviNetPropertySyntaxCSharpIndexerAccessReadWrite;
                    break;
            }
            return accessTemplateText;
        }

        /// <summary>
        /// Produces an empty string for read-only properties. Otherwise it renders a void method
        /// named "Set" plus the property name.
        /// </summary>
        private string GetSyntaxCSharpSetter(IviNetProperty prop)
        {
            StringBuilder sb = new StringBuilder();

            if (prop.Access != PropertyAccess.ReadOnly)
            {
                sb.Append(Template.IviNetPropertySyntaxCSharpGetterSetter);

                sb.Replace(DocTagIdentifiers.MethodName, string.Format("Set{0}", IviNetDriverNameFormatters.CSharpPageContent.GetName(prop)));
                sb.Replace(DocTagIdentifiers.ReturnType, GetSyntaxCSharpType(IviNetPrimitiveType.Void, false));
                sb.Replace(DocTagIdentifiers.ParameterList, GetSyntaxCSharpSetterParameterList(prop));
            }

            return sb.ToString();
        }

        /// <summary>
        /// The index parameters all use the ordinary parameter template. The property value
        /// parameter, of the property's type and passed In, is always appended last, so it closes
        /// the list.
        /// </summary>
        private string GetSyntaxCSharpSetterParameterList(IviNetProperty prop)
        {
            StringBuilder sb = new StringBuilder();

            foreach (IviNetParameter param in prop.Parameters)
            {
                sb.Append(GetSyntaxCSharpParameter(param));
            }

            sb.Append(GetSyntaxCSharpParameterPropertyVal(prop.Type, prop.Type.IsArray, ParameterDirection.In));

            return sb.ToString();
        }

        /// <summary>
        /// Maps the access kind to the C# property accessor template. A value matching none of the
        /// three cases gives empty text, so the accessor slot is left blank.
        /// </summary>
        private string GetSyntaxCSharpPropertyAccessibility(PropertyAccess access)
        {
            string accessTemplateText = string.Empty;

            switch (access)
            {
                case PropertyAccess.ReadOnly:
                    accessTemplateText = Template.IviNetPropertySyntaxCSharpAccessReadOnly;
                    break;
                case PropertyAccess.WriteOnly:
                    accessTemplateText = Template.IviNetPropertySyntaxCSharpAccessWriteOnly;
                    break;
                case PropertyAccess.ReadWrite:
                    accessTemplateText = Template.IviNetPropertySyntaxCSharpAccessReadWrite;
                    break;
            }
            return accessTemplateText;
        }
        #endregion

        #endregion
    }
}

/*
 * Builds the HTML help page for one IVI-COM property by filling placeholder tags in template text
 * supplied through the base class's Template. GetFileContent is the entry point: it runs the
 * shared header, footer and custom-field replacements first, then replaces each property tag with
 * a block built by a helper. The helpers each follow the same pattern: copy a template string into
 * a StringBuilder, replace its tags, and return the text. Command, range and discrete-value blocks
 * have three shapes: empty when there is no data, a single block when there is one entry, and a
 * per-model table when there are several. Per-model rows cover each supported model of the
 * driver's instrument families, in sorted order. Signature blocks for Visual Basic, C# and C++ are
 * built from the property's parameters, type and access.
 */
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
    /// Generates HTML help for IVI-COM properties
    /// </summary>
    public class IviComPropertyHtmlFileGenerator : IviComMethodAndPropertyHtmlFileGenerator
    {
        //==============================================================

        /// <summary>
        /// Constructor with supplied template
        /// </summary>
        /// <param name="template">supplied template</param>
        public IviComPropertyHtmlFileGenerator(IviComDriverHtmlTemplate template) :
            base(template) { }

        /// <summary>
        /// Generates contents of HTML help file as a string.
        /// Assumes that design-time help will <b>not</b> be generated.
        /// </summary>
        /// <param name="prop">the IVI-COM property to generate docs for</param>
        /// <param name="driver">the driver that owns the property</param>
        /// <returns>contents of HTML help file as a string</returns>
        public string GetFileContent(IviComProperty prop, DriverBase driver)
        {
            // Passes design as false, so the page gets the Visual Basic, C# and C++ signatures and
            // the non-design form of the summary.
            return (GetFileContent(prop, driver, false));
        }

        /// <summary>
        /// Generates contents of HTML help file as a string.
        /// </summary>
        /// <param name="prop">the IVI-COM property to generate docs for</param>
        /// <param name="driver">the driver that owns the property</param>
        /// <param name="design">generate general (<c>false</c>) or design-specific (<c>true</c> information</param>
        /// <returns>contents of HTML help file as a string</returns>
        public string GetFileContent(IviComProperty prop, DriverBase driver,
                                     bool design)
        {
            // Both arguments are dereferenced on every path below, so they are checked up front. A
            // null argument raises ArgumentNullException naming the parameter instead of failing
            // partway through the replacements.
            if (prop == null)
                throw new ArgumentNullException("prop");
            if (driver == null)
                throw new ArgumentNullException("driver");

            // The page starts as a copy of the property-file template, so each call edits its own
            // buffer and never the shared template text.
            StringBuilder docs = new StringBuilder(Template.IviComPropertyFileContent);

            // Header, footer and custom fields are replaced before the property tags. Any [prop.*]
            // tags that their text brings into the buffer are then still filled in by the
            // replacements that follow.
            ReplaceHeader(driver, docs, design);
            ReplaceFooter(driver, docs);
            ReplaceCustomFields(driver, prop.CustomFields, docs, "CustomFields");

            // StringBuilder.Replace changes every occurrence, so a tag that appears several times
            // in the template is filled everywhere it appears.
            docs.Replace("[prop.Name]", prop.Name);
            docs.Replace("[prop.NamespaceQualifiedName]", prop.NamespaceQualifiedName);
            // These lines reach through ParentType to ParentTypeLibrary, so the property must
            // already be attached to a parent type that belongs to a type library. Otherwise they
            // fail with a NullReferenceException.
            docs.Replace("[prop.TypeLibrary.Namespace]", prop.ParentType.ParentTypeLibrary.Namespace);
            docs.Replace("[prop.TypeLibrary.Namespace\"Link]", GetLink(prop.ParentType.ParentTypeLibrary));
            docs.Replace("[prop.TypeLibrary.AssemblyName]", prop.ParentType.ParentTypeLibrary.AssemblyName);
            docs.Replace("[prop.TypeLibrary.AssemblyFileName]", prop.ParentType.ParentTypeLibrary.AssemblyFileName);
            docs.Replace("[prop.Parent.Name]", prop.ParentType.Name);
            docs.Replace("[prop.Parent.Name\"Link]", GetLink(prop.ParentType));
            // The summary is first encoded for HTML attribute use. ReplaceDesignTags then handles
            // its DesignTags markup according to the design flag.
            docs.Replace("[prop.HelpSummary]",
                         ReplaceDesignTags(
                             TextUtility.TextToHtmlAttribute(prop.HelpSummary), "DesignTags", design));
            // Each block below is built in full even when its tag is absent from the template.
            // Replace then simply finds nothing to change.
            docs.Replace("[prop.PrimaryHelpSignature]", GetPrimaryHelpSignature(prop, design));
            docs.Replace("[prop.ParameterDescriptions]",
                         GetParameterDescriptions(prop, design, driver));
            // The additional-details helper returns an empty string, so the [prop.HelpDetails] tag
            // is removed from the page.
            docs.Replace("[prop.HelpDetails]", GetAdditionalHelpDetails(prop));
            docs.Replace("[prop.Commands]", GetPropertyCommands(prop, driver));
            docs.Replace("[prop.Requirements]", GetPropertyRequirements(prop, driver));
            docs.Replace("[prop.Ranges]", GetPropertyRanges(prop, driver));
            // Discrete values on this page always use the IVI-COM enum member names, because false
            // is passed for the IVI-C naming flag.
            docs.Replace("[prop.DiscreteValues]", GetPropertyDiscreteValues(prop, driver, false));

            return (docs.ToString());
        }

        /// <summary>
        /// Returns String.Empty for every property, whatever it is given.
        /// </summary>
        private string GetAdditionalHelpDetails(IviComProperty prop)
        {
            return String.Empty;
        }

        //==============================================================

        /// <summary>
        /// Generates commands block for the specified property
        /// </summary>
        /// <param name="prop">the property that is generating the commands block</param>
        /// <param name="driver">the driver that owns the property</param>
        /// <returns>commands block</returns>
        public string GetPropertyCommands(IviComProperty prop, DriverBase driver)
        {
            // Validates on its own because this method is public and may be called without
            // GetFileContent.
            if (prop == null)
                throw new ArgumentNullException("prop");
            if (driver == null)
                throw new ArgumentNullException("driver");

            StringBuilder docs = new StringBuilder();

            // A command map with no entries adds nothing, so the result is an empty string. With
            // one entry the model-less single form is used, and with more than one a table is
            // built with a row per supported model.
            if (prop.InstrumentCommandMap.Count == 1)
            {
                docs.Append(GetSingleCommand(prop));
            }
            else if (prop.InstrumentCommandMap.Count > 1)
            {
                docs.Append(GetCommandTable(prop, driver));
            }

            return (docs.ToString());
        }

        /// <summary>
        /// Builds the single-command block. The model-name tag in it is replaced with an empty
        /// string.
        /// </summary>
        private string GetSingleCommand(IviComProperty prop)
        {
            StringBuilder docs = new StringBuilder(Template.IviComPropertyCommandsSingle);

            // Assumes that the map's only entry is keyed by the empty string. A lone entry stored
            // under any other key is not found by this lookup.
            GetCommandContent(prop, String.Empty, 
                              prop.InstrumentCommandMap[String.Empty], docs);

            return (docs.ToString());
        }

        private string GetCommandTable(IviComProperty prop, DriverBase driver)
        {
            StringBuilder docs = new StringBuilder(Template.IviComPropertyCommandsTable);

            docs.Replace("[prop.CommandTableEntries]", GetCommandTableEntries(prop, driver));

            return (docs.ToString());
        }

        /// <summary>
        /// Builds one row per supported model, not one per map entry. Each model's command comes
        /// from the driver's effective lookup on the whole map. For example, a map holding a
        /// default entry and one model entry, on a driver with three supported models, yields three
        /// rows.
        /// </summary>
        private string GetCommandTableEntries(IviComProperty prop, DriverBase driver)
        {
            StringBuilder docs = new StringBuilder();

            // only the effective commands of the supported models are collected and
            // they are sorted by model
            SortedList<string, PropertyInstrumentCommandInfo> sortedCommands =
                new SortedList<string, PropertyInstrumentCommandInfo>();

            // The loop variable holds model names: SelectMany flattens every family's models, and
            // Where keeps those for which the driver reports the property as supported.
            foreach (string family in
                driver.InstrumentFamilies.SelectMany(f => f.Models).
                    Where(m => driver.GetEffectivePropertySupported(prop, m)))
            {
                PropertyInstrumentCommandInfo commandInfo =
                    driver.GetEffectivePropertyInstrumentCommand(prop.InstrumentCommandMap, family);
                // SortedList.Add throws an ArgumentException if a key is already present, so the
                // same model name listed under two families stops the table from being built.
                sortedCommands.Add(family, commandInfo);
            }

            // The keys come back in the SortedList's order under the default string comparer, so
            // the rows are alphabetical by model name rather than in family order.
            foreach (string family in sortedCommands.Keys)
            {
                docs.Append(GetCommandRow(prop, family, sortedCommands[family]));
            }

            return (docs.ToString());
        }

        private string GetCommandRow(IviComProperty prop, string family, PropertyInstrumentCommandInfo command)
        {
            StringBuilder docs = new StringBuilder(Template.IviComPropertyCommandsTableEntry);

            GetCommandContent(prop, family, command, docs);

            return (docs.ToString());
        }

        /// <summary>
        /// Fills one command block or row in place within docs. The caller supplies either the
        /// single-block template with an empty model name or a table-row template with a model
        /// name.
        /// </summary>
        private void GetCommandContent(IviComProperty prop, string family,
                                       PropertyInstrumentCommandInfo command, 
                                       StringBuilder docs)
        {
            //the setter is only shown for writable and the getter only for
            //readable properties
            string setterCommand = prop.IsWritable ? GetSetterCommand(prop, command) : string.Empty;
            // The separator appears only when both texts are non-empty. For a read-only property
            // the setter text is empty, so the getter is shown alone with no separator, and a
            // readable property whose getter command is an empty string likewise gets none.
            string getterCommand = prop.IsReadable ? GetGetterCommand(prop, command) : string.Empty;

            //replace [instrumentModelName]
            docs.Replace("[instrumentModelName]", family);

            //replace [setterCommand]
            docs.Replace("[setterCommand]", setterCommand);

            //replace [getterCommand]
            docs.Replace("[getterCommand]", getterCommand);

            //replace [setterGetterSeparator] if necessary
            docs.Replace("[setterGetterSeparator]",
                         (getterCommand.Length > 0 && setterCommand.Length > 0) ?
                             Template.IviComPropertyCommandsSeparator : string.Empty);
        }

        /// <summary>
        /// Returns the getter command text with its tags filled in. When the parser yields no
        /// specifier, the raw command text is returned unchanged.
        /// </summary>
        private string GetGetterCommand(IviComProperty prop, 
                                        PropertyInstrumentCommandInfo propInfo)
        {
            StringBuilder docs = new StringBuilder(propInfo.GetterCommand);

            // The text is parsed from the original command string while the edits go into the docs
            // copy, so the specifier always describes the unedited command.
            InstrumentCommandSpecifier specifier = 
                InstrumentCommandParser.ParseCommand(propInfo.GetterCommand);

            if (specifier != null)
            {
                // Parameter tags are replaced using the property's parameters, type, array flag
                // and the per-enum-member command texts. Repeated-capability tags are replaced
                // after them.
                ReplaceCommandParamTags(prop.Parameters, prop.Type, prop.IsArray,
                            propInfo.EnumMemberCommands, docs, specifier);
                ReplaceCommandRepCapTags(prop, docs, specifier);
            }

            return (docs.ToString());
        }

        /// <summary>
        /// Mirrors GetGetterCommand but starts from the setter command text. Parsing and tag
        /// replacement follow the same rules.
        /// </summary>
        private string GetSetterCommand(IviComProperty prop, 
                                        PropertyInstrumentCommandInfo propInfo)
        {
            StringBuilder docs = new StringBuilder(propInfo.SetterCommand);

            InstrumentCommandSpecifier specifier =
                InstrumentCommandParser.ParseCommand(propInfo.SetterCommand);

            if (specifier != null)
            {
                ReplaceCommandParamTags(prop.Parameters, prop.Type, prop.IsArray,
                            propInfo.EnumMemberCommands, docs, specifier);
                ReplaceCommandRepCapTags(prop, docs, specifier);
            }

            return (docs.ToString());
        }

        //==============================================================

        /// <summary>
        /// Generates requirements block for a given property
        /// </summary>
        /// <param name="prop">the property that is generating the requirements block</param>
        /// <param name="driver">the driver that owns the property</param>
        /// <returns>requirements block</returns>
        public string GetPropertyRequirements(IviComProperty prop, DriverBase driver)
        {
            // Validates on its own because the method is public.
            if (prop == null)
                throw new ArgumentNullException("prop");
            if (driver == null)
                throw new ArgumentNullException("driver");

            StringBuilder docs = new StringBuilder();

            // The requirements block is produced only when the driver supports more than one
            // model. With a single model the result is an empty string, since there is no
            // per-model support to list.
            if (driver.SupportedModelsCount > 1)
            {
                docs.Append(Template.IviComPropertyRequirements);

                docs.Replace("[supportedModels]", GetSupportedModels(prop.SupportedMap, driver));
            }

            return (docs.ToString());
        }

        //==============================================================

        /// <summary>
        /// Generates ranges block for a given property that has a ranged value.
        /// </summary>
        /// <param name="prop">the property that is generating the ranges block</param>
        /// <param name="driver">the driver that owns the property</param>
        /// <returns>ranges block</returns>
        public string GetPropertyRanges(IviComProperty prop, DriverBase driver)
        {
            if (prop == null)
                throw new ArgumentNullException("prop");
            if (driver == null)
                throw new ArgumentNullException("driver");

            StringBuilder docs = new StringBuilder();

            // Only properties whose range-check style is Ranged get this block; discrete or other
            // styles return an empty string. A Ranged property whose data map is empty also
            // returns an empty string.
            if (prop.RangeCheck.Style == RangeCheckStyle.Ranged)
            {
                if (prop.RangeCheck.DataMap.Count == 1)
                {
                    docs.Append(GetSingleRanges(prop));
                }
                else if (prop.RangeCheck.DataMap.Count > 1)
                {
                    docs.Append(GetRangesTable(prop, driver));
                }
            }

            return (docs.ToString());
        }

        /// <summary>
        /// Like GetSingleCommand, assumes that the map's single range entry is keyed by the empty
        /// string, and leaves the model name empty.
        /// </summary>
        private string GetSingleRanges(IviComProperty prop)
        {
            StringBuilder docs = new StringBuilder(Template.IviComPropertyRangesSingle);

            GetRangesContent(prop, String.Empty, prop.RangeCheck.DataMap[String.Empty],
                             docs);

            return (docs.ToString());
        }

        private string GetRangesTable(IviComProperty prop, DriverBase driver)
        {
            StringBuilder docs = new StringBuilder(Template.IviComPropertyRangesTable);

            docs.Replace("[prop.RangesTableEntries]", GetRangesTableEntries(prop, driver));

            return (docs.ToString());
        }

        private string GetRangesTableEntries(IviComProperty prop, DriverBase driver)
        {
            StringBuilder docs = new StringBuilder();

            // only the effective ranges of the supported models are collected and
            // they are sorted by model
            SortedList<string, RangeCheckData> sortedRanges = new SortedList<string, RangeCheckData>();

            // Same model selection and sorting as the command table. Each row holds the driver's
            // effective range data for that model rather than a raw map entry, and a duplicate
            // model name makes SortedList.Add throw.
            foreach (string family in
                driver.InstrumentFamilies.SelectMany(f => f.Models).
                    Where(m => driver.GetEffectivePropertySupported(prop, m)))
            {
                RangeCheckData rangeInfo = driver.GetEffectiveRangeCheckData(prop, family);
                sortedRanges.Add(family, rangeInfo);
            }

            // The keys are enumerated in sorted order, so the range rows are listed alphabetically
            // by model name.
            foreach (string family in sortedRanges.Keys)
            {
                docs.Append(GetRangesRow(prop, family, sortedRanges[family]));
            }

            return (docs.ToString());
        }

        private string GetRangesRow(IviComProperty prop, string family, RangeCheckData range)
        {
            StringBuilder docs = new StringBuilder(Template.IviComPropertyRangesTableEntry);

            GetRangesContent(prop, family, range, docs);

            return (docs.ToString());
        }

        private void GetRangesContent(IviComProperty prop, string family,
                                      RangeCheckData range, StringBuilder docs)
        {
            docs.Replace("[instrumentModelName]", family);
            docs.Replace("[ranges]", GetRangeDescription(prop, range));
        }

        /// <summary>
        /// Picks one of three phrasings from the bounds. The one-sided form is used when exactly
        /// one bound is infinite, and the two-bound form is used otherwise, including when both
        /// bounds are infinite.
        /// </summary>
        private string GetRangeDescription(IviComProperty prop, RangeCheckData range)
        {
            StringBuilder docs = new StringBuilder();

            // Only an upper bound. For example, Min = -infinity, Max = 10 and MaxInclusive = true
            // gives the min-or-max template with the less-or-equal operator and the value "10".
            if (range.Min == Double.NegativeInfinity && range.Max != Double.PositiveInfinity)
            {
                docs.Append(Template.CommonRangesMinOrMax);

                docs.Replace("[comparisonOperator]",
                             range.MaxInclusive ?
                                Template.CommonRangesLessOrEqual : Template.CommonRangesLess);
                // double.ToString uses the current culture, so the number's format (for example
                // the decimal separator) follows the machine that generates the help.
                docs.Replace("[value]", range.Max.ToString());
            }
            else if (range.Min != Double.NegativeInfinity && range.Max == Double.PositiveInfinity)
            {
                // Only a lower bound. For example, Min = 0, Max = +infinity and MinInclusive =
                // false gives the greater operator and the value "0".
                docs.Append(Template.CommonRangesMinOrMax);

                docs.Replace("[comparisonOperator]",
                             range.MinInclusive ?
                                Template.CommonRangesGreaterOrEqual : Template.CommonRangesGreater);
                docs.Replace("[value]", range.Min.ToString());
            }
            else
            {
                // The two-bound form uses less-than operators on both sides, so the minimum comes
                // first. For example, Min = 0 inclusive and Max = 10 exclusive gives
                // less-or-equal, then less, with low value "0" and high value "10".
                docs.Append(Template.CommonRangesMinAndMax);

                docs.Replace("[minComparisonOperator]",
                             range.MinInclusive ?
                                Template.CommonRangesLessOrEqual : Template.CommonRangesLess);
                docs.Replace("[maxComparisonOperator]",
                             range.MaxInclusive ?
                                Template.CommonRangesLessOrEqual : Template.CommonRangesLess);
                docs.Replace("[lowValue]", range.Min.ToString());
                docs.Replace("[highValue]", range.Max.ToString());
            }

            return (docs.ToString());
        }

        //==============================================================

        /// <summary>
        /// Generates the discrete value block for the specified property 
        /// that has a discrete value.
        /// </summary>
        /// <param name="prop">the property that is generating the discrete value block</param>
        /// <param name="driver">the driver that owns the property</param>
        /// <param name="useIviCEnumMemberNames">flag that determines if IVI-C enum names are generated</param>
        /// <returns>discrete value block</returns>
        public string GetPropertyDiscreteValues(IviComProperty prop, DriverBase driver,
                                                   bool useIviCEnumMemberNames)
        {
            if (prop == null)
                throw new ArgumentNullException("prop");
            if (driver == null)
                throw new ArgumentNullException("driver");

            StringBuilder docs = new StringBuilder();

            // Only properties whose range-check style is Discrete get this block. Any other style,
            // or an empty data map, returns an empty string.
            if (prop.RangeCheck.Style == RangeCheckStyle.Discrete)
            {
                // The single case indexes the data map by the empty string, as the single-range
                // case does.
                if (prop.RangeCheck.DataMap.Count == 1)
                {
                    docs.Append(GetSingleDiscreteValues(prop, useIviCEnumMemberNames));
                }
                else if (prop.RangeCheck.DataMap.Count > 1)
                {
                    // The flag is passed down so that every table row uses the same naming choice.
                    docs.Append(GetDiscreteValuesTable(prop, driver, 
                                                       useIviCEnumMemberNames));
                }
            }

            return (docs.ToString());
        }

        private string GetSingleDiscreteValues(IviComProperty prop, bool useIviCEnumMemberNames)
        {
            StringBuilder docs = new StringBuilder(Template.IviComPropertyDiscreteValuesSingle);

            GetDiscreteValuesContent(prop, String.Empty, 
                                     prop.RangeCheck.DataMap[String.Empty], docs, 
                                     useIviCEnumMemberNames);

            return (docs.ToString());
        }

        private string GetDiscreteValuesTable(IviComProperty prop, DriverBase driver, 
                                              bool useIviCEnumMemberNames)
        {
            StringBuilder docs = new StringBuilder(Template.IviComPropertyDiscreteValuesTable);

            docs.Replace("[prop.DiscreteValuesTableEntries]", 
                         GetDiscreteValuesTableEntries(prop, driver, useIviCEnumMemberNames));

            return (docs.ToString());
        }

        private string GetDiscreteValuesTableEntries(IviComProperty prop, DriverBase driver, 
                                                       bool useIviCEnumMemberNames)
        {
            StringBuilder docs = new StringBuilder();

            // only the effective ranges of the supported models are collected and
            // they are sorted by model
            SortedList<string, RangeCheckData> sortedRanges = new SortedList<string, RangeCheckData>();

            // Same model collection as the range table: the effective range data of each supported
            // model, keyed by model name and sorted. A model name that occurs twice makes
            // SortedList.Add throw.
            foreach (string family in
                driver.InstrumentFamilies.SelectMany(f => f.Models).
                    Where(m => driver.GetEffectivePropertySupported(prop, m)))
            {
                RangeCheckData rangeInfo = driver.GetEffectiveRangeCheckData(prop, family);
                sortedRanges.Add(family, rangeInfo);
            }

            foreach (string family in sortedRanges.Keys)
            {
                docs.Append(GetDiscreteValuesRow(prop, family, sortedRanges[family],
                                                 useIviCEnumMemberNames));
            }

            return (docs.ToString());
        }

        private string GetDiscreteValuesRow(IviComProperty prop, string family,
                                            RangeCheckData range, bool useIviCEnumMemberNames)
        {
            StringBuilder docs = new StringBuilder(Template.IviComPropertyDiscreteValuesTableEntry);

            GetDiscreteValuesContent(prop, family, range, docs, useIviCEnumMemberNames);

            return (docs.ToString());
        }

        private void GetDiscreteValuesContent(IviComProperty prop, string family,
                                              RangeCheckData range, StringBuilder docs,
                                              bool useIviCEnumMemberNames)
        {
            docs.Replace("[instrumentModelName]", family);
            // The allowed values of the effective range data are joined into a comma-separated
            // list. The model-name tag is empty in the single form.
            docs.Replace("[discreteValues]", GetDiscreteValueRanges(prop, range.AllowedValues, useIviCEnumMemberNames));
        }

        private string GetDiscreteValueRanges(IviComProperty prop,
            IEnumerable<string> discreteRanges, bool useIviCEnumMemberNames)
        {
            StringBuilder docs = new StringBuilder();

            // Each allowed value is turned into display text: quoted for string properties, mapped
            // to an enum member name for enum properties, and left as given otherwise. Values that
            // end up empty are skipped.
            foreach (string comByteStr in discreteRanges)
            {
                string str = comByteStr;

                // String values are encoded for HTML and wrapped in double quotes, so a value
                // containing commas or spaces is not touched by the final trim.
                if (prop.Type == IviComPrimitiveType.String)
                {
                    str = TextUtility.TextToHtmlAttribute(str);
                    str = '\"' + str + '\"';
                }
                else
                {
                    // For enum-typed properties the value text is looked up as a member. If no
                    // member is found, the raw value text is kept.
                    IviComEnum comEnumType = prop.Type as IviComEnum;
                    if (comEnumType != null)
                    {
                        IviComEnumMember comEnumMember = comEnumType.FindMemberByName(str, true, true);
                        if (comEnumMember != null)
                        {
                            // With IVI-C naming, the member's IVI-C counterpart's prefixed name is
                            // used. A member without an IVI-C counterpart becomes empty and is
                            // left out of the list.
                            if (useIviCEnumMemberNames)
                            {
                                if (comEnumMember.IviCEnumMember != null)
                                    str = comEnumMember.IviCEnumMember.PrefixedName;
                                else
                                    str = string.Empty;
                            }
                            else
                            {
                                str = comEnumMember.Name;
                            }
                        }
                    }
                }

                // Empty results are not appended, so skipped members leave no stray separators.
                if (str.Length > 0)
                {
                    docs.Append(str);
                    docs.Append(", ");
                }
            }

            // Each kept value is followed by ", ", and Trim removes the final one. For example,
            // values A and B give "A, B, " and then "A, B". A list with no kept values gives an
            // empty string.
            return (docs.ToString().Trim(new char[] { ',', ' ' }));
        }

        //==============================================================

        private string GetParameterDescriptions(IviComProperty prop, 
                                                        bool design,
                                                        DriverBase driver)
        {
            StringBuilder docs = new StringBuilder();

            // The parameter section is emitted only for properties that take parameters. Otherwise
            // the tag is replaced with an empty string.
            if (prop.Parameters.Count > 0)
            {
                docs.Append(Template.IviComPropertyParameterDescriptions);

                docs.Replace("[prop.ParameterDescriptionEntries]", 
                                GetParameterDescriptionEntries(prop, design, driver));
            }

            return (docs.ToString());
        }

        //==============================================================

        private string GetPrimaryHelpSignature(IviComProperty prop, bool design)
        {
            StringBuilder docs = new StringBuilder();

            // In design mode only the C# signature is emitted. Otherwise the order is Visual
            // Basic, C#, then C++.
            if (!design)
                docs.Append(GetHelpSyntaxVisualBasic(prop));
            docs.Append(GetHelpSyntaxCSharp(prop));
            if (!design)
                docs.Append(GetHelpSyntaxCpp(prop));

            return (docs.ToString());
        }

        private string GetHelpSyntaxVisualBasic(IviComProperty prop)
        {
            StringBuilder docs = new StringBuilder();

            // Properties with parameters use the with-params template and fill in its parameter
            // list. The type, name and access tags below are replaced in whichever template was
            // chosen.
            if (prop.Parameters.Count > 0)
            {
                docs.Append(Template.IviComPropertySyntaxVisualBasicWithParams);
                docs.Replace("[prop.SyntaxVisualBasicParameters]", GetSyntaxVisualBasicParameters(prop));
            }
            else
            {
                docs.Append(Template.IviComPropertySyntaxVisualBasicNoParam);
            }

            // The array flag is passed with the type so that array properties get the Visual Basic
            // array form of the type name.
            docs.Replace("[prop.SyntaxVisualBasicType]",
                            GetSyntaxVisualBasicType(prop.Type, prop.IsArray));

            docs.Replace("[prop.Name]", prop.Name);
            docs.Replace("[prop.SyntaxVisualBasicAccess]", GetSyntaxVisualBasicAccess(prop.Access));

            return (docs.ToString());
        }

        private string GetSyntaxVisualBasicAccess(PropertyAccess access)
        {
            string res = string.Empty;

            // Maps the access value to the matching Visual Basic access text. Any value other than
            // the three listed yields an empty string.
            switch(access)
            {
                case PropertyAccess.Read:
                    res = Template.IviComPropertySyntaxVisualBasicAccessReadOnly;
                    break;
                case PropertyAccess.Write:
                    res = Template.IviComPropertySyntaxVisualBasicAccessWriteOnly;
                    break;
                case PropertyAccess.ReadWrite:
                    res = Template.IviComPropertySyntaxVisualBasicAccessReadWrite;
                    break;
            }

            return res;
        }

        private string GetHelpSyntaxCSharp(IviComProperty prop)
        {
            StringBuilder docs = new StringBuilder();

            // A property with parameters is shown as separate get and set methods rather than as a
            // C# property, so the type, name and access tags are filled only for the no-parameter
            // form.
            if (prop.Parameters.Count > 0)
            {
                docs.Append(Template.IviComPropertySyntaxCSharpWithParams);
                docs.Replace("[prop.SyntaxCSharpGetterSetter]", GetSyntaxCSharpGetterSetter(prop));
                docs.Replace("[prop.SyntaxCSharpGetSetMetods]", GetSyntaxCSharpGetSetMethods(prop));
            }
            else
            {
                docs.Append(Template.IviComPropertySyntaxCSharpNoParam);

                // these tags only apply to the short form
                docs.Replace("[prop.SyntaxCSharpType]",
                                GetSyntaxCSharpType(prop.Type, prop.IsArray));
                docs.Replace("[prop.Name]", prop.Name);
                docs.Replace("[prop.SyntaxCSharpAccess]",
                                GetSyntaxCSharpAccessString(prop.Access));
            }

            return (docs.ToString());
        }

        private string GetSyntaxCSharpGetterSetter(IviComProperty prop)
        {
            StringBuilder docs = new StringBuilder();

            // The getter method is emitted for every access except write-only, so read-only and
            // read-write properties get it. Write-only properties get an empty string here.
            if (prop.Access != PropertyAccess.Write)
            {
                docs.Append(Template.IviComPropertySyntaxCSharpGetterSetter);
                // The getter template is used as a format string with the property name as
                // argument 0. The getter returns the property's own type.
                docs.Replace("[getSet]",
                             string.Format(Template.IviComPropertySyntaxCSharpGet,
                             prop.Name));
                docs.Replace("[prop.SyntaxCSharpType]", GetSyntaxCSharpType(prop.Type, prop.IsArray));
                docs.Replace("[prop.SyntaxCSharpGetSetParameters]", GetSyntaxCSharpGetSetParameters(prop));
            }

            return (docs.ToString());
        }

        private string GetSyntaxCSharpGetSetParameters(IviComProperty prop)
        {
            StringBuilder docs = new StringBuilder();

            foreach (IviComParameter p in prop.Parameters)
            {
                // Detects the last parameter by comparing object references with the list's final
                // element, so that element gets the closing parameter form and all earlier ones
                // the ordinary form. No parameters gives an empty string.
                if ((object)p == (object)prop.Parameters[prop.Parameters.Count - 1])
                    docs.Append(GetSyntaxCSharpParameterLast(p));
                else
                    docs.Append(GetSyntaxCSharpParameter(p));
            }
            return (docs.ToString());
        }

        private string GetSyntaxCSharpGetSetMethods(IviComProperty prop)
        {
            StringBuilder docs = new StringBuilder();

            // The setter method is emitted for every access except read-only. It is declared as
            // returning void.
            if (prop.Access != PropertyAccess.Read)
            {
                docs.Append(Template.IviComPropertySyntaxCSharpGetterSetter);
                docs.Replace("[getSet]",
                             string.Format(Template.IviComPropertySyntaxCSharpSet,
                             prop.Name));
                docs.Replace("[prop.SyntaxCSharpType]", GetSyntaxCSharpType(IviComPrimitiveType.Void,
                                                            false));
                docs.Replace("[prop.SyntaxCSharpGetSetParameters]", GetSyntaxCSharpSetParameters(prop));
            }

            return (docs.ToString());
        }

        /// <summary>
        /// Lists the setter's index parameters in the ordinary form and then appends the property
        /// value as a final input parameter. That value parameter closes the list, so no index
        /// parameter uses the last-parameter form.
        /// </summary>
        private string GetSyntaxCSharpSetParameters(IviComProperty prop)
        {
            StringBuilder docs = new StringBuilder();

            foreach (IviComParameter p in prop.Parameters)
            {
                docs.Append(GetSyntaxCSharpParameter(p));
            }
            // add the property
            docs.Append(GetSyntaxCSharpParameterPropertyVal(prop.Type, prop.IsArray, ParameterDirection.In));

            return (docs.ToString());
        }

        private string GetSyntaxCSharpAccessString(PropertyAccess access)
        {
            string res = string.Empty;

            switch (access)
            {
                case PropertyAccess.Read:
                    res = Template.IviComPropertySyntaxCSharpAccessReadOnly;
                    break;
                case PropertyAccess.Write:
                    res = Template.IviComPropertySyntaxCSharpAccessWriteOnly;
                    break;
                case PropertyAccess.ReadWrite:
                    res = Template.IviComPropertySyntaxCSharpAccessReadWrite;
                    break;
            }

            return res;
        }

        /// <summary>
        /// The C++ signature always uses the getter and setter method forms, whether or not the
        /// property has parameters. Each form is empty when the access rules exclude it.
        /// </summary>
        private string GetHelpSyntaxCpp(IviComProperty prop)
        {
            StringBuilder docs = new StringBuilder(Template.IviComPropertySyntaxCpp);

            // parameter-specific content
            docs.Replace("[prop.SyntaxCppGetterSetter]", GetSyntaxCppGetterSetter(prop));
            docs.Replace("[prop.SyntaxCppGetSetMethods]", GetSyntaxCppGetSetMethods(prop));

            return (docs.ToString());
        }

        private string GetSyntaxCppGetterSetter(IviComProperty prop)
        {
            StringBuilder docs = new StringBuilder();

            // As in C#, the C++ getter is omitted only for write-only properties.
            if (prop.Access != PropertyAccess.Write)
            {
                docs.Append(Template.IviComPropertySyntaxCppGetterSetter);
                docs.Replace("[getSet]",
                             String.Format(Template.IviComPropertySyntaxCppGet,
                             prop.Name));
                docs.Replace("[prop.SyntaxCppGetSetParameters]", GetSyntaxCppGetSetParameters(prop));
            }

            return (docs.ToString());
        }

        private string GetSyntaxCppGetSetParameters(IviComProperty prop)
        {
            StringBuilder docs = new StringBuilder();

            foreach (IviComParameter p in prop.Parameters)
            {
                docs.Append(GetSyntaxCppParameter(p));
            }
            // The C++ getter returns the value through a final output parameter placed after the
            // index parameters, in contrast to the C# getter, which returns it.
            docs.Append(GetSyntaxCppParameterPropertyVal(prop.Type, prop.IsArray,
                                                         ParameterDirection.Out));

            return (docs.ToString());
        }

        private string GetSyntaxCppGetSetMethods(IviComProperty prop)
        {
            StringBuilder docs = new StringBuilder();

            // The C++ setter is omitted only for read-only properties.
            if (prop.Access != PropertyAccess.Read)
            {
                docs.Append(Template.IviComPropertySyntaxCppGetterSetter);
                docs.Replace("[getSet]",
                             String.Format(Template.IviComPropertySyntaxCppSet,
                             prop.Name));
                docs.Replace("[prop.SyntaxCppGetSetParameters]", GetSyntaxCppSetParameters(prop));
            }

            return (docs.ToString());
        }

        /// <summary>
        /// Like the getter list, but the trailing property value is passed as an input parameter.
        /// </summary>
        private string GetSyntaxCppSetParameters(IviComProperty prop)
        {
            StringBuilder docs = new StringBuilder();

            foreach (IviComParameter p in prop.Parameters)
            {
                docs.Append(GetSyntaxCppParameter(p));
            }
            // add the property
            docs.Append(GetSyntaxCppParameterPropertyVal(prop.Type, prop.IsArray, 
                                                         ParameterDirection.In));

            return (docs.ToString());
        }
    }
}

/*
 * Builds HTML help pages for an IVI/.NET interface by copying a page template from the inherited
 * Template object into a StringBuilder and replacing its placeholder tags with generated text.
 * Each public page method first runs the base-class header, footer and custom-field replacement,
 * then fills in the interface name, namespace, assembly details, a syntax block and one or more
 * member tables. The syntax block is the Visual Basic declaration followed by the C# declaration,
 * each listing its base interfaces through first/next templates. Member tables come from
 * GetAllMethods, GetAllProperties or GetAllEvents with true, sorted by name, with one row per
 * member. Each two-argument overload forwards to its three-argument form with design set to false.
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
    /// <summary>
    /// Provides generation of IVI/.NET interface HTML documentation files.
    /// </summary>
    public class IviNetInterfaceHtmlFileGenerator : IviNetDriverHtmlTemplatizedGenerator
    {
        #region Construction and initialization #################################

        /// <summary>
        /// Initializes a new instance of the <see cref="IviNetInterfaceHtmlFileGenerator"/> class.
        /// </summary>
        /// <param name="template">The IVI/.NET driver Web site template object to use to generate files.</param>
        public IviNetInterfaceHtmlFileGenerator(IviNetDriverHtmlTemplate template)
            : base(template)
        {
        }

        #endregion Construction and initialization

        #region Methods ##########################################################

        /// <summary>
        /// Gets an HTML help file for an IVI/.NET interface.
        /// </summary>
        /// <param name="intf">The IVI/.NET interface.</param>
        /// <param name="driver">The driver to which the interface belongs.</param>
        /// <returns>
        /// The contents for the file.
        /// </returns>
        public string GetFileContent(IviNetInterface intf, DriverBase driver)
        {
            // Convenience form of the full-page generator that passes false for design.
            return GetFileContent(intf, driver, false);
        }

        /// <summary>
        /// Gets an HTML help file for an IVI/.NET interface.
        /// </summary>
        /// <param name="intf">The IVI/.NET interface.</param>
        /// <param name="driver">The driver to which the interface belongs.</param>
        /// <param name="design">if set to <c>true</c> include design tags ("/*$&lt;tag&gt; ... */").</param>
        /// <returns>
        /// The contents for the file.
        /// </returns>
        public string GetFileContent(IviNetInterface intf, DriverBase driver, bool design)
        {
            // Both arguments are checked before any template work, because intf.ParentAssembly,
            // intf.HelpSummary and the driver are dereferenced below without further checks.
            if (intf == null) throw new ArgumentNullException("intf");
            if (driver == null) throw new ArgumentNullException("driver");
            // StringBuilder.Replace rewrites every occurrence of a tag, so a tag that appears
            // several times in the template gets the same value everywhere. Header, footer and
            // custom fields are replaced first, so any interface tags that they insert are still
            // filled by the replacements that follow.
            var fileContent = new StringBuilder(Template.IviNetInterfaceFileContent);
            ReplaceHeader(driver, fileContent, design);
            ReplaceFooter(driver, fileContent);
            ReplaceCustomFields(intf.CustomFields, fileContent, "INTERFACE_CUSTOM_FIELD_PREFIX");
            // Only the full interface page fills type parameters; the Methods, Properties and
            // Events node pages skip this step.
            ReplaceTypeParameters(driver, fileContent, intf);
            fileContent.Replace("<INTERFACE_NAMESPACE/>", intf.Namespace);
            fileContent.Replace("<INTERFACE_NAMESPACE_LINK/>", GetLink(intf.ParentAssembly));
            fileContent.Replace("<INTERFACE_NAME/>", IviNetDriverNameFormatters.PageContent.GetName(intf));
            fileContent.Replace("<INTERFACE_NAMESPACE_QUALIFIED_NAME/>", IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(intf));
            // The tag text has a space before the slash, unlike the other tags, and it has to
            // match the template exactly or the syntax block is not inserted.
            fileContent.Replace("<INTERFACE_NAME_SYNTAX />", GetNameSyntax(intf, design));
            fileContent.Replace("<INTERFACE_ASSEMBLY_NAME/>", intf.ParentAssembly.Name);
            fileContent.Replace("<INTERFACE_ASSEMBLY_FILENAME/>", intf.ParentAssembly.FileName);
            // Each member section below becomes an empty string when the interface has no entries
            // of that kind, so the whole section is dropped from the page rather than left as an
            // empty table.
            fileContent.Replace("<INTERFACE_METHODS/>", GetMethodsPageInnerContent(intf));
            fileContent.Replace("<INTERFACE_PROPERTIES/>", GetPropertiesPageInnerContent(intf));
            fileContent.Replace("<INTERFACE_EVENTS/>", GetEventsPageInnerContent(intf));
            // The summary is converted with TextToHtmlAttribute first and then passed to
            // ReplaceDesignTags under the key "ivi.interface.summary", together with the design
            // flag.
            fileContent.Replace("<INTERFACE_SUMMARY/>", ReplaceDesignTags(intf.HelpSummary.TextToHtmlAttribute(), "ivi.interface.summary", design));
            return fileContent.ToString();
        }

        /// <summary>
        /// Gets an HTML help file for the Methods node of an IVI/.NET interface.
        /// </summary>
        /// <param name="intf">The IVI/.NET interface.</param>
        /// <param name="driver">The driver to which the interface belongs.</param>
        /// <returns>
        /// The contents for the file.
        /// </returns>
        public string GetMethodsNodeFileContent(IviNetInterface intf, DriverBase driver)
        {
            // Convenience form of the Methods node generator that passes false for design.
            return GetMethodsNodeFileContent(intf, driver, false);
        }

        /// <summary>
        /// Gets an HTML help file for the Methods node of an IVI/.NET interface.
        /// </summary>
        /// <param name="intf">The IVI/.NET interface.</param>
        /// <param name="driver">The driver to which the interface belongs.</param>
        /// <param name="design">if set to <c>true</c> include design tags ("/*$&lt;tag&gt; ... */").</param>
        /// <returns>
        /// The contents for the file.
        /// </returns>
        public string GetMethodsNodeFileContent(IviNetInterface intf, DriverBase driver, bool design)
        {
            if (intf == null) throw new ArgumentNullException("intf");
            if (driver == null) throw new ArgumentNullException("driver");
            // The Methods node page uses its own template and fills both the properties and the
            // methods tables, but not events and not type parameters.
            var fileContent = new StringBuilder(Template.IviNetInterfaceMethodsNode);
            ReplaceHeader(driver, fileContent, design);
            ReplaceFooter(driver, fileContent);
            ReplaceCustomFields(intf.CustomFields, fileContent, "INTERFACE_CUSTOM_FIELD_PREFIX");
            fileContent.Replace("<INTERFACE_NAMESPACE/>", intf.Namespace);
            fileContent.Replace("<INTERFACE_NAMESPACE_LINK/>", GetLink(intf.ParentAssembly));
            fileContent.Replace("<INTERFACE_NAME/>", IviNetDriverNameFormatters.PageContent.GetName(intf));
            fileContent.Replace("<INTERFACE_NAMESPACE_QUALIFIED_NAME/>", IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(intf));
            fileContent.Replace("<INTERFACE_NAME_SYNTAX />", GetNameSyntax(intf, design));
            fileContent.Replace("<INTERFACE_ASSEMBLY_NAME/>", intf.ParentAssembly.Name);
            fileContent.Replace("<INTERFACE_ASSEMBLY_FILENAME/>", intf.ParentAssembly.FileName);
            fileContent.Replace("<INTERFACE_PROPERTIES/>", GetPropertiesPageInnerContent(intf));
            fileContent.Replace("<INTERFACE_METHODS/>", GetMethodsPageInnerContent(intf));
            fileContent.Replace("<INTERFACE_SUMMARY/>", ReplaceDesignTags(intf.HelpSummary.TextToHtmlAttribute(), "ivi.interface.summary", design));
            return fileContent.ToString();
        }

        /// <summary>
        /// Gets an HTML help file for the Properties node of an IVI/.NET interface.
        /// </summary>
        /// <param name="intf">The IVI/.NET interface.</param>
        /// <param name="driver">The driver to which the interface belongs.</param>
        /// <returns>
        /// The contents for the file.
        /// </returns>
        public string GetPropertiesNodeFileContent(IviNetInterface intf, DriverBase driver)
        {
            // Convenience form of the Properties node generator that passes false for design.
            return GetPropertiesNodeFileContent(intf, driver, false);
        }

        /// <summary>
        /// Gets an HTML help file for the Properties node of an IVI/.NET interface.
        /// </summary>
        /// <param name="intf">The IVI/.NET interface.</param>
        /// <param name="driver">The driver to which the interface belongs.</param>
        /// <param name="design">if set to <c>true</c> include design tags ("/*$&lt;tag&gt; ... */").</param>
        /// <returns>
        /// The contents for the file.
        /// </returns>
        public string GetPropertiesNodeFileContent(IviNetInterface intf, DriverBase driver, bool design)
        {
            if (intf == null) throw new ArgumentNullException("intf");
            if (driver == null) throw new ArgumentNullException("driver");
            // The Properties node page fills only the properties table among the member sections.
            var fileContent = new StringBuilder(Template.IviNetInterfacePropertiesNode);
            ReplaceHeader(driver, fileContent, design);
            ReplaceFooter(driver, fileContent);
            ReplaceCustomFields(intf.CustomFields, fileContent, "INTERFACE_CUSTOM_FIELD_PREFIX");
            fileContent.Replace("<INTERFACE_NAMESPACE/>", intf.Namespace);
            fileContent.Replace("<INTERFACE_NAMESPACE_LINK/>", GetLink(intf.ParentAssembly));
            fileContent.Replace("<INTERFACE_NAME/>", IviNetDriverNameFormatters.PageContent.GetName(intf));
            fileContent.Replace("<INTERFACE_NAMESPACE_QUALIFIED_NAME/>", IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(intf));
            fileContent.Replace("<INTERFACE_NAME_SYNTAX />", GetNameSyntax(intf, design));
            fileContent.Replace("<INTERFACE_ASSEMBLY_NAME/>", intf.ParentAssembly.Name);
            fileContent.Replace("<INTERFACE_ASSEMBLY_FILENAME/>", intf.ParentAssembly.FileName);
            fileContent.Replace("<INTERFACE_PROPERTIES/>", GetPropertiesPageInnerContent(intf));
            fileContent.Replace("<INTERFACE_SUMMARY/>", ReplaceDesignTags(intf.HelpSummary.TextToHtmlAttribute(), "ivi.interface.summary", design));
            return fileContent.ToString();
        }

        /// <summary>
        /// Gets an HTML help file for the Events node of an IVI/.NET interface.
        /// </summary>
        /// <param name="intf">The IVI/.NET interface.</param>
        /// <param name="driver">The driver to which the interface belongs.</param>
        /// <returns>
        /// The contents for the file.
        /// </returns>
        public string GetEventsNodeFileContent(IviNetInterface intf, DriverBase driver)
        {
            // Convenience form of the Events node generator that passes false for design.
            return GetEventsNodeFileContent(intf, driver, false);
        }

        /// <summary>
        /// Gets an HTML help file for the Events node of an IVI/.NET interface.
        /// </summary>
        /// <param name="intf">The IVI/.NET interface.</param>
        /// <param name="driver">The driver to which the interface belongs.</param>
        /// <param name="design">if set to <c>true</c> include design tags ("/*$&lt;tag&gt; ... */").</param>
        /// <returns>
        /// The contents for the file.
        /// </returns>
        public string GetEventsNodeFileContent(IviNetInterface intf, DriverBase driver, bool design)
        {
            if (intf == null) throw new ArgumentNullException("intf");
            if (driver == null) throw new ArgumentNullException("driver");
            // The Events node page fills only the events table among the member sections.
            var fileContent = new StringBuilder(Template.IviNetInterfaceEventsNode);
            ReplaceHeader(driver, fileContent, design);
            ReplaceFooter(driver, fileContent);
            ReplaceCustomFields(intf.CustomFields, fileContent, "INTERFACE_CUSTOM_FIELD_PREFIX");
            fileContent.Replace("<INTERFACE_NAMESPACE/>", intf.Namespace);
            fileContent.Replace("<INTERFACE_NAMESPACE_LINK/>", GetLink(intf.ParentAssembly));
            fileContent.Replace("<INTERFACE_NAME/>", IviNetDriverNameFormatters.PageContent.GetName(intf));
            fileContent.Replace("<INTERFACE_NAMESPACE_QUALIFIED_NAME/>", IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(intf));
            fileContent.Replace("<INTERFACE_NAME_SYNTAX />", GetNameSyntax(intf, design));
            fileContent.Replace("<INTERFACE_ASSEMBLY_NAME/>", intf.ParentAssembly.Name);
            fileContent.Replace("<INTERFACE_ASSEMBLY_FILENAME/>", intf.ParentAssembly.FileName);
            fileContent.Replace("<INTERFACE_EVENTS/>", GetEventsPageInnerContent(intf));
            fileContent.Replace("<INTERFACE_SUMMARY/>", ReplaceDesignTags(intf.HelpSummary.TextToHtmlAttribute(), "ivi.interface.summary", design));
            return fileContent.ToString();
        }

        /// <summary>
        /// Concatenates the Visual Basic declaration and then the C# declaration, each followed by
        /// a line break from AppendLine, into the single syntax block inserted into every page.
        /// </summary>
        private string GetNameSyntax(IviNetInterface intf, bool design)
        {
            var nameContent = new StringBuilder();
            nameContent.AppendLine(GetNameSyntaxVisualBasicContent(intf));
            nameContent.AppendLine(GetNameSyntaxCSharpContent(intf));
            return nameContent.ToString();
        }

        private string GetNameSyntaxVisualBasicContent(IviNetInterface intf)
        {
            // Fills the Visual Basic syntax template with the interface name from the VB.NET
            // formatter and with its base-interface list.
            var nameContent = new StringBuilder(Template.IviNetInterfaceSyntaxVisualBasic);
            nameContent.Replace("<INTERFACE_NAME/>", IviNetDriverNameFormatters.VbNetPageContent.GetName(intf));
            nameContent.Replace("<INTERFACE_INHERITED_INTERFACES />", GetInheritedInterfacesSyntaxVisualBasicContent(intf));
            return nameContent.ToString();
        }

        private string GetInheritedInterfacesSyntaxVisualBasicContent(IviNetInterface intf)
        {
            // With no base interfaces the list is an empty string, so the template's
            // inherited-interfaces tag is removed and no inheritance clause appears.
            if (intf.BaseInterfaces.Count <= 0) return String.Empty;
            var inheritedInterfacesSyntaxVisualBasicContent = new StringBuilder();
            var isFirstInterface = true;
            // Each base interface gets one of four templates, chosen by its position (first or
            // subsequent) and by whether ShouldLinkType says it should be rendered as a link.
            foreach (var baseInterface in intf.BaseInterfaces)
            {
                var interfaceShouldBeLinked = ShouldLinkType(baseInterface);
                string template;
                if (isFirstInterface)
                {
                    isFirstInterface = false;
                    template = interfaceShouldBeLinked
                        ? Template.IviNetInterfaceSyntaxVisualBasicFirstBaseInterfaceLinked
                        : Template.IviNetInterfaceSyntaxVisualBasicFirstBaseInterface;
                }
                else
                {
                    template = interfaceShouldBeLinked
                        ? Template.IviNetInterfaceSyntaxVisualBasicNextBaseInterfaceLinked
                        : Template.IviNetInterfaceSyntaxVisualBasicNextBaseInterface;
                }
                // Each template copy is appended and then filled on the whole builder. Earlier
                // copies no longer contain the tags, so only the newly appended copy is affected.
                // For bases A (linked) and B (not linked), iteration one leaves A's link and name,
                // and iteration two fills only B's copy. Moving these replacements out of the loop
                // would give every entry the same name.
                inheritedInterfacesSyntaxVisualBasicContent.Append(template);
                // Only the linked templates carry a link tag, so the link is computed and replaced
                // just for them.
                if (interfaceShouldBeLinked) inheritedInterfacesSyntaxVisualBasicContent.Replace("<INTERFACE_NAME_LINK/>", GetLink(baseInterface));
                inheritedInterfacesSyntaxVisualBasicContent.Replace("<INTERFACE_NAME/>", IviNetDriverNameFormatters.VbNetPageContent.GetName(baseInterface));
            }
            return inheritedInterfacesSyntaxVisualBasicContent.ToString();
        }

        private string GetNameSyntaxCSharpContent(IviNetInterface intf)
        {
            // Same construction as the Visual Basic form, using the C# syntax template and the C#
            // name formatter.
            var nameContent = new StringBuilder(Template.IviNetInterfaceSyntaxCSharp);
            nameContent.Replace("<INTERFACE_NAME/>", IviNetDriverNameFormatters.CSharpPageContent.GetName(intf));
            nameContent.Replace("<INTERFACE_INHERITED_INTERFACES />", GetInheritedInterfacesSyntaxCSharpContent(intf));
            return nameContent.ToString();
        }

        private string GetInheritedInterfacesSyntaxCSharpContent(IviNetInterface intf)
        {
            // With no base interfaces an empty string is returned, so the C# declaration shows no
            // base list.
            if (intf.BaseInterfaces.Count <= 0) return String.Empty;
            var inheritedInterfacesSyntaxCSharpContent = new StringBuilder();
            var isFirstInterface = true;
            // Mirrors the Visual Basic loop: first and subsequent base interfaces use different C#
            // templates, each in a linked and an unlinked variant.
            foreach (var baseInterface in intf.BaseInterfaces)
            {
                var interfaceShouldBeLinked = ShouldLinkType(baseInterface);
                string template;
                if (isFirstInterface)
                {
                    isFirstInterface = false;
                    template = interfaceShouldBeLinked
                        ? Template.IviNetInterfaceSyntaxCSharpFirstBaseInterfaceLinked
                        : Template.IviNetInterfaceSyntaxCSharpFirstBaseInterface;
                }
                else
                {
                    template = interfaceShouldBeLinked
                        ? Template.IviNetInterfaceSyntaxCSharpNextBaseInterfaceLinked
                        : Template.IviNetInterfaceSyntaxCSharpNextBaseInterface;
                }
                // As in the Visual Basic loop, the fill after each Append only hits the copy just
                // added, because earlier copies have already had their tags replaced.
                inheritedInterfacesSyntaxCSharpContent.Append(template);
                if (interfaceShouldBeLinked) inheritedInterfacesSyntaxCSharpContent.Replace("<INTERFACE_NAME_LINK/>", GetLink(baseInterface));
                inheritedInterfacesSyntaxCSharpContent.Replace("<INTERFACE_NAME/>", IviNetDriverNameFormatters.CSharpPageContent.GetName(baseInterface));
            }
            return inheritedInterfacesSyntaxCSharpContent.ToString();
        }

        private string GetMethodsPageInnerContent(IviNetInterface intf)
        {
            var methodsPageInnerContent = new StringBuilder();
            var methods = GetMethods(intf);
            // The section wrapper is added only when at least one method row was produced;
            // otherwise an empty string is returned and the page omits the section.
            if (methods.Length > 0)
            {
                methodsPageInnerContent.Append(Template.IviNetInterfaceMethods);
                // The row-list tag name comes from Resources rather than a literal, so the
                // template and the resource value have to agree.
                methodsPageInnerContent.Replace(Resources.TagInterfaceMethodEntries, methods);
                // Only the methods section replaces this commented marker, filling it with
                // resource text.
                methodsPageInnerContent.Replace("//<INTERFACE_METHODS_CONTENTS_ADDED/>", Resources.InterfaceMethodsContentsAdded);
            }
            return methodsPageInnerContent.ToString();
        }

        private string GetPropertiesPageInnerContent(IviNetInterface intf)
        {
            var propertiesPageInnerContent = new StringBuilder();
            var properties = GetProperties(intf);
            // Same rule as methods: with no property rows, an empty string is returned and no
            // properties section appears.
            if (properties.Length > 0)
            {
                propertiesPageInnerContent.Append(Template.IviNetInterfaceProperties);
                propertiesPageInnerContent.Replace("<INTERFACE_PROPERTIES/>", properties);
            }
            return propertiesPageInnerContent.ToString();
        }

        private string GetEventsPageInnerContent(IviNetInterface intf)
        {
            var eventsPageInnerContent = new StringBuilder();
            var events = GetEvents(intf);
            if (events.Length > 0)
            {
                // The events wrapper is emitted only when at least one event row exists.
                eventsPageInnerContent.Append(Template.IviNetInterfaceEvents);
                eventsPageInnerContent.Replace("<INTERFACE_EVENTS/>", events);
            }
            return eventsPageInnerContent.ToString();
        }

        private string GetMethods(IviNetInterface intf)
        {
            var methods = new StringBuilder();
            // Methods are ordered by NameWithGenericArguments. OrderBy is a stable sort, so
            // methods with equal keys keep their relative order from GetAllMethods.
            var allMethods = intf.GetAllMethods(true).OrderBy(
                method => method.NameWithGenericArguments);
            // Records the names of overloaded methods already given a row, so that a set of
            // overloads produces one entry. For example, Configure(int) and Configure(string),
            // both marked IsOverloaded, yield a single row for whichever comes first in sorted
            // order.
            var entriesMade = new List<string>();
            foreach (var method in allMethods)
            {
                var overloaded = method.IsOverloaded;
                if (overloaded)
                {
                    var name = method.Name;
                    // The key is method.Name, not the generic-argument form. The name is recorded
                    // before the parent-type check below, so if the first overload belongs to a
                    // type that ShouldLinkType rejects, later overloads with that name are skipped
                    // as well.
                    if (entriesMade.Contains(name)) continue;
                    entriesMade.Add(name);
                }
                // Methods declared on this interface use the local row template. Inherited ones
                // are listed only when their declaring type should be linked, and all others are
                // left out.
                if (method.ParentType == intf) methods.AppendLine(GetDeclareMethodContent(method, overloaded));
                else if (ShouldLinkType(method.ParentType)) methods.AppendLine(GetDeclareInheritedMethodContent(method, overloaded));
            }
            return methods.ToString();
        }

        private string GetProperties(IviNetInterface intf)
        {
            var properties = new StringBuilder();
            // Properties are sorted by name and are not grouped, so every property returned
            // produces its own row, subject to the parent-type rule below.
            var allProperties = intf.GetAllProperties(true).OrderBy(
                property => property.Name);
            foreach (var property in allProperties)
            {
                // As with methods, declared properties get a local row, and inherited ones appear
                // only when ShouldLinkType accepts the declaring type.
                if (property.ParentType == intf) properties.AppendLine(GetDeclarePropertyContent(property));
                else if (ShouldLinkType(property.ParentType)) properties.AppendLine(GetDeclareInheritedPropertyContent(property));
            }
            return properties.ToString();
        }

        private string GetEvents(IviNetInterface intf)
        {
            var events = new StringBuilder();
            // Events are ordered by name and handled like properties, with no overload grouping.
            var allEvents = intf.GetAllEvents(true).OrderBy(
                evnt => evnt.Name);
            foreach (var evnt in allEvents)
            {
                // A declared event gets a local row, an inherited event needs a linkable declaring
                // type, and any other event is omitted.
                if (evnt.ParentType == intf) events.AppendLine(GetDeclareEventContent(evnt));
                else if (ShouldLinkType(evnt.ParentType)) events.AppendLine(GetDeclareInheritedEventContent(evnt));
            }
            return events.ToString();
        }

        private string GetDeclareMethodContent(IviNetMethod method, Boolean overloaded)
        {
            var declareMethodContent = new StringBuilder(Template.IviNetInterfaceMethod);
            string name, summary;
            // An overload group row uses the formatter with a different last flag and the shared
            // Resources.MethodOverload text instead of one overload's own summary. GetLink also
            // receives the overloaded flag, so the row links to a different target for a group
            // than for a single method.
            if (overloaded)
            {
                name = IviNetDriverNameFormatters.PageContent.GetName(method, false, false);
                summary = Resources.MethodOverload;
            }
            else
            {
                name = IviNetDriverNameFormatters.PageContent.GetName(method, false, true);
                summary = method.HelpSummary;
            }
            // The tag names for method rows come from Resources, and the description is converted
            // with TextToHtmlAttribute before insertion.
            declareMethodContent.Replace(Resources.TagMethodName, name);
            declareMethodContent.Replace(Resources.TagMethodDescription, summary.TextToHtmlAttribute());
            declareMethodContent.Replace(Resources.TagMethodOverloadUsageLink, GetLink(method, overloaded));
            return declareMethodContent.ToString();
        }

        private string GetDeclarePropertyContent(IviNetProperty property)
        {
            // A declared property row is filled with the formatted property name, its
            // HTML-attribute-encoded summary and its link.
            var declarePropertyContent = new StringBuilder(Template.IviNetInterfaceProperty);
            declarePropertyContent.Replace("<PROPERTY_NAME/>", IviNetDriverNameFormatters.PageContent.GetName(property));
            declarePropertyContent.Replace("<PROPERTY_SUMMARY/>", property.HelpSummary.TextToHtmlAttribute());
            declarePropertyContent.Replace("<PROPERTY_LINK/>", GetLink(property));
            return declarePropertyContent.ToString();
        }

        private string GetDeclareEventContent(IviNetEvent evnt)
        {
            // A declared event row is filled the same way as a property row, with name, encoded
            // summary and link.
            var declareEventContent = new StringBuilder(Template.IviNetInterfaceEvent);
            declareEventContent.Replace("<EVENT_NAME/>", IviNetDriverNameFormatters.PageContent.GetName(evnt));
            declareEventContent.Replace("<EVENT_SUMMARY/>", evnt.HelpSummary.TextToHtmlAttribute());
            declareEventContent.Replace("<EVENT_LINK/>", GetLink(evnt));
            return declareEventContent.ToString();
        }

        private string GetDeclareInheritedMethodContent(IviNetMethod method, Boolean overloaded)
        {
            // A method whose declaring type is not an interface yields an empty string. The caller
            // still calls AppendLine on it, so this adds a blank line instead of a row.
            if (!(method.ParentType is IviNetInterface)) return String.Empty;
            // The cast cannot produce null here, because the type test above has already returned
            // for anything that is not an IviNetInterface.
            var parentInterface = method.ParentType as IviNetInterface;
            // The inherited-method row chooses its name and summary in the same way as the local
            // row, but it also names the interface that declares the method.
            var declareInheritedMethodContent = new StringBuilder(Template.IviNetInterfaceInheritedMethod);
            string name, summary;
            if (overloaded)
            {
                name = IviNetDriverNameFormatters.PageContent.GetName(method, false, false);
                summary = Resources.MethodOverload;
            }
            else
            {
                name = IviNetDriverNameFormatters.PageContent.GetName(method, false, true);
                summary = method.HelpSummary;
            }
            // Fills the declaring interface's name, so an inherited row shows which base interface
            // the method comes from.
            declareInheritedMethodContent.Replace(Resources.TagDocInterfaceName, IviNetDriverNameFormatters.PageContent.GetName(parentInterface));
            declareInheritedMethodContent.Replace(Resources.TagMethodName, name);
            declareInheritedMethodContent.Replace(Resources.TagMethodDescription, summary.TextToHtmlAttribute());
            declareInheritedMethodContent.Replace(Resources.TagMethodOverloadUsageLink, GetLink(method, overloaded));
            return declareInheritedMethodContent.ToString();
        }

        private string GetDeclareInheritedPropertyContent(IviNetProperty property)
        {
            // A property whose declaring type is not an interface yields an empty string, which
            // the caller appends as a blank line.
            if (!(property.ParentType is IviNetInterface)) return String.Empty;
            var parentInterface = property.ParentType as IviNetInterface;
            var declareInheritedPropertyContent = new StringBuilder(Template.IviNetInterfaceInheritedProperty);
            // Inherited property rows use the literal INTERFACE_NAME tag for the declaring
            // interface, unlike the inherited-method row, which takes its tag from Resources.
            declareInheritedPropertyContent.Replace("<INTERFACE_NAME/>", IviNetDriverNameFormatters.PageContent.GetName(parentInterface));
            declareInheritedPropertyContent.Replace("<PROPERTY_NAME/>", IviNetDriverNameFormatters.PageContent.GetName(property));
            declareInheritedPropertyContent.Replace("<PROPERTY_SUMMARY/>", property.HelpSummary.TextToHtmlAttribute());
            declareInheritedPropertyContent.Replace("<PROPERTY_LINK/>", GetLink(property));
            return declareInheritedPropertyContent.ToString();
        }

        private string GetDeclareInheritedEventContent(IviNetEvent evnt)
        {
            // An event whose declaring type is not an interface yields an empty string, so no
            // inherited row is built for it.
            if (!(evnt.ParentType is IviNetInterface)) return String.Empty;
            var parentInterface = evnt.ParentType as IviNetInterface;
            var declareInheritedEventContent = new StringBuilder(Template.IviNetInterfaceInheritedEvent);
            // Fills the declaring interface name first, then the event name, summary and link,
            // matching the inherited property row.
            declareInheritedEventContent.Replace("<INTERFACE_NAME/>", IviNetDriverNameFormatters.PageContent.GetName(parentInterface));
            declareInheritedEventContent.Replace("<EVENT_NAME/>", IviNetDriverNameFormatters.PageContent.GetName(evnt));
            declareInheritedEventContent.Replace("<EVENT_SUMMARY/>", evnt.HelpSummary.TextToHtmlAttribute());
            declareInheritedEventContent.Replace("<EVENT_LINK/>", GetLink(evnt));
            return declareInheritedEventContent.ToString();
        }

        #endregion Methods
    }
}

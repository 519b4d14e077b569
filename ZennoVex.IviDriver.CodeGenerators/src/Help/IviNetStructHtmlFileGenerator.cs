/*
 * Builds HTML help pages for one struct of the IVI.NET driver model by copying a template string
 * into a StringBuilder and replacing its tag placeholders with generated text. The public entry
 * points produce either the full struct page or a node page for one member kind: methods,
 * constructors, properties or events. Each entry point checks its arguments, then fills the shared
 * header, footer, custom-field, namespace, assembly, name, syntax and summary tags, and finally
 * the member tables it owns. A member table is built by listing the struct's members, ordering
 * them, collapsing overloads into one row, and rendering each row from its own template fragment.
 * The syntax block joins a Visual Basic and a C# declaration, and each declaration lists the base
 * interfaces using first/next patterns with optional links.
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
    /// Declares no fields of its own. Template, GetLink, ShouldLinkType and the header, footer,
    /// custom-field, type-parameter and design-tag helpers all come from the base generator.
    /// </summary>
    public class IviNetStructHtmlFileGenerator : IviNetDriverHtmlTemplatizedGenerator
    {
        /// <summary>
        /// The template passed here is what the base exposes as Template, and it is the source of
        /// every page, section and row fragment used below.
        /// </summary>
        public IviNetStructHtmlFileGenerator(IviNetDriverHtmlTemplate template)
            : base(template)
        {
        }
        /// <summary>
        /// Same as the three-argument overload with design set to false.
        /// </summary>
        public string GetFileContent(IviNetStruct strct, DriverBase driver)
        {
            return GetFileContent(strct, driver, false);
        }
        /// <summary>
        /// Each Replace scans the whole buffer, so text inserted by an earlier step is also
        /// searched by every later step. The summary is filled last, so the help text written for
        /// the struct is never searched for other tags.
        /// </summary>
        public string GetFileContent(IviNetStruct strct, DriverBase driver, bool design)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");
            if (driver == null)
                throw new ArgumentNullException("driver");
            // Working copy of the full-page template; every tag below is replaced in place in this
            // builder.
            StringBuilder content = new StringBuilder(Template.IviNetStructFileContent);
            base.ReplaceHeader(driver, content, design);
            ReplaceFooter(driver, content);
            ReplaceCustomFields(strct.CustomFields, content, Resources.CustomFilesInfoFile);
            // Only the full page fills type parameters; the four node pages below skip this step.
            ReplaceTypeParameters(driver, content, strct);
            content.Replace(Tags.IviNetNamespace, strct.Namespace);
            content.Replace(Tags.IviNetAssemblyLink, GetLink(strct.ParentAssembly));
            content.Replace(Tags.IviNetName, IviNetDriverNameFormatters.PageContent.GetName(strct));
            content.Replace(Tags.IviNetNamespaceQualifiedName, IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(strct));
            content.Replace(Tags.IviNetSyntax, this.GetSyntax(strct, design));
            content.Replace(Tags.IviNetAssemblyName, strct.ParentAssembly.Name);
            content.Replace(Tags.IviNetAssemblyFileName, strct.ParentAssembly.FileName);
            // Each of these four calls returns an empty string when the struct has no members of
            // that kind, so the whole section, heading included, drops out of the page.
            content.Replace(Tags.IviNetProperties, this.GetProperties(strct));
            content.Replace(Tags.IviNetMethods, this.GetMethods(strct));
            content.Replace(Tags.IviNetConstructors, this.GetConstructors(strct));
            content.Replace(Tags.IviNetEvents, this.GetEvents(strct));
            // The summary is converted by TextToHtmlAttribute before ReplaceDesignTags sees it,
            // and the design flag is passed on to both the header and this step.
            content.Replace(Tags.IviNetSummary, ReplaceDesignTags(TextUtility.TextToHtmlAttribute(strct.HelpSummary), KnownTags.Summary, design));
            return content.ToString();
        }

        /// <summary>
        /// Visual Basic comes first, then C#. Each is followed by a line break from AppendLine, and
        /// both go into the single syntax tag.
        /// </summary>
        private string GetSyntax(IviNetStruct strct, bool design)
        {
            StringBuilder syntaxString = new StringBuilder();
            syntaxString.AppendLine(this.GetSyntaxVisualBasic(strct));
            syntaxString.AppendLine(this.GetSyntaxCSharp(strct));
            return syntaxString.ToString();
        }
        /// <summary>
        /// The struct name is formatted with the VB formatter, so generic arguments and similar
        /// details follow VB notation here.
        /// </summary>
        private string GetSyntaxVisualBasic(IviNetStruct strct)
        {
            StringBuilder syntaxVisualBasic = new StringBuilder(Template.IviNetStructSyntaxVisualBasic);
            syntaxVisualBasic.Replace(Tags.IviNetName, IviNetDriverNameFormatters.VbNetPageContent.GetName(strct));
            syntaxVisualBasic.Replace(Tags.IviNetSyntaxVisualBasicBaseInterfaces, this.GetSyntaxVisualBasicBaseInterfaces(strct));
            return syntaxVisualBasic.ToString();
        }
        /// <summary>
        /// Builds the base-interface part of the VB declaration. When there are no base interfaces
        /// it returns an empty string, so the tag disappears from the declaration.
        /// </summary>
        private string GetSyntaxVisualBasicBaseInterfaces(IviNetStruct strct)
        {
            if (strct.BaseInterfaces.Count <= 0)
                return string.Empty;
            StringBuilder syntaxVisualBasicBaseInterfaces = new StringBuilder();
            bool first = true;
            // Each pattern is appended and then Replace runs over the whole builder. Tags of
            // earlier entries are already gone, so only the newly appended pattern gets filled.
            // Example: for A (linked) and then B (not linked), the first pass adds FirstLinked and
            // fills A's link and name. The second pass adds Next and fills B's name.
            foreach (IviNetInterface baseInterface in strct.BaseInterfaces)
            {
                // The link tag exists only in the Linked patterns, so it is replaced only when
                // ShouldLinkType selected one of those.
                bool shouldLink = this.ShouldLinkType((IviNetType)baseInterface);
                string baseInterfacePattern;
                if (first)
                {
                    first = false;
                    baseInterfacePattern = shouldLink ? Template.IviNetStructSyntaxVisualBasicFirstBaseInterfaceLinked : Template.IviNetStructSyntaxVisualBasicFirstBaseInterface;
                }
                else
                    baseInterfacePattern = shouldLink ? Template.IviNetStructSyntaxVisualBasicNextBaseInterfaceLinked : Template.IviNetStructSyntaxVisualBasicNextBaseInterface;

                syntaxVisualBasicBaseInterfaces.Append(baseInterfacePattern);
                if (shouldLink)
                    syntaxVisualBasicBaseInterfaces.Replace(Tags.IviNetBaseInterfaceLink, this.GetLink((IviNetType)baseInterface));
                syntaxVisualBasicBaseInterfaces.Replace(Tags.IviNetBaseInterfaceName, IviNetDriverNameFormatters.VbNetPageContent.GetName((IviNetType)baseInterface));
            }
            return syntaxVisualBasicBaseInterfaces.ToString();
        }
        /// <summary>
        /// Mirrors the VB path but uses the C# templates and the C# name formatter.
        /// </summary>
        private string GetSyntaxCSharp(IviNetStruct strct)
        {
            StringBuilder syntaxCSharp = new StringBuilder(Template.IviNetStructSyntaxCSharp);
            syntaxCSharp.Replace(Tags.IviNetName, IviNetDriverNameFormatters.CSharpPageContent.GetName(strct));
            syntaxCSharp.Replace(Tags.IviNetSyntaxCSharpBaseInterfaces, this.GetSyntaxCSharpBaseInterfaces(strct));
            return syntaxCSharp.ToString();
        }
        /// <summary>
        /// Uses the same first/next append-then-replace loop as the VB version, and the same empty
        /// result when there are no base interfaces.
        /// </summary>
        private string GetSyntaxCSharpBaseInterfaces(IviNetStruct strct)
        {
            if (strct.BaseInterfaces.Count <= 0)
                return string.Empty;
            StringBuilder syntaxCSharpBaseInterfaces = new StringBuilder();
            bool first = true;
            foreach (IviNetInterface baseInterface in strct.BaseInterfaces)
            {
                bool shouldLink = this.ShouldLinkType((IviNetType)baseInterface);
                string baseInterfacePattern;
                if (first)
                {
                    first = false;
                    baseInterfacePattern = shouldLink ? Template.IviNetStructSyntaxCSharpFirstBaseInterfaceLinked : Template.IviNetStructSyntaxCSharpFirstBaseInterface;
                }
                else
                    baseInterfacePattern = shouldLink ? Template.IviNetStructSyntaxCSharpNextBaseInterfaceLinked : Template.IviNetStructSyntaxCSharpNextBaseInterface;
                syntaxCSharpBaseInterfaces.Append(baseInterfacePattern);

                if (shouldLink)
                    syntaxCSharpBaseInterfaces.Replace(Tags.IviNetBaseInterfaceLink, this.GetLink((IviNetType)baseInterface));
                syntaxCSharpBaseInterfaces.Replace(Tags.IviNetBaseInterfaceName, IviNetDriverNameFormatters.CSharpPageContent.GetName((IviNetType)baseInterface));
            }
            return syntaxCSharpBaseInterfaces.ToString();
        }
        /// <summary>
        /// Returns an empty string when no constructor rows were produced. The list is inserted
        /// before the Info tag is filled, so an Info tag inside a row would be filled too.
        /// </summary>
        private string GetConstructors(IviNetStruct strct)
        {
            StringBuilder result = new StringBuilder();
            string cosntructorsList = GetConstructorsList(strct);
            if (cosntructorsList.Length > 0)
            {
                result.Append(Template.IviNetStructConstructors);
                result.Replace(Tags.IviNetConstructorsList, cosntructorsList);
                result.Replace(Tags.IviNetInfo, Resources.CustomFilesInfoConstructors);
            }
            return result.ToString();
        }
        /// <summary>
        /// Like the constructor section, wraps the rows in a section template and fills its Info
        /// tag with the methods resource text.
        /// </summary>
        private string GetMethods(IviNetStruct strct)
        {
            StringBuilder result = new StringBuilder();
            string methodList = GetMethodList(strct);
            if (methodList.Length > 0)
            {
                result.Append(Template.IviNetStructMethods);
                result.Replace(Tags.IviNetMethodList, methodList);
                result.Replace(Tags.IviNetInfo, Resources.CustomFilesInfoMethods);
            }
            return result.ToString();
        }
        /// <summary>
        /// Unlike methods and constructors, the event and property sections have no Info tag to
        /// fill.
        /// </summary>
        private string GetEvents(IviNetStruct strct)
        {
            StringBuilder result = new StringBuilder();
            string eventList = GetEventList(strct);
            if (eventList.Length > 0)
            {
                result.Append(Template.IviNetStructEvents);
                result.Replace(Tags.IviNetEventList, eventList);
            }
            return result.ToString();
        }
        private string GetProperties(IviNetStruct strct)
        {
            StringBuilder result = new StringBuilder();
            string propertyList = GetPropertyList(strct);
            if (propertyList.Length > 0)
            {
                result.Append(Template.IviNetStructProperties);
                result.Replace(Tags.IviNetPropertyList, propertyList);
            }
            return result.ToString();
        }

        /// <summary>
        /// Lists non-constructor methods grouped by the name of the first interface each one
        /// implements. Methods that implement no interface get an empty key, so they sort before
        /// every interface group. Within a group, methods are ordered by name with generic
        /// arguments.
        /// </summary>
        private string GetMethodList(IviNetStruct strct)
        {
            StringBuilder result = new StringBuilder();

            IEnumerable<IviNetMethod> methods = strct.GetAllMethods(true).Where(f => !f.IsConstructor).
                OrderBy(p => p.IsImplementingAnyInterfaceMember ? p.GetImplementedInterfaces().First().Name : string.Empty).
                ThenBy(p => p.NameWithGenericArguments);

            // Overloaded methods are rendered once per plain Name: only the first one in sort
            // order gets a row. Example: Read(int) and Read(string) produce a single overload row.
            // The key ignores the interface group, so the same name in two groups still gives one
            // row. Methods that are not overloaded are never recorded and always get their own
            // row.
            List<string> processedMethodNames = new List<string>();
            foreach (IviNetMethod method in methods)
            {
                bool isOverloaded = method.IsOverloaded;
                if (isOverloaded)
                {
                    string name = method.Name;
                    if (processedMethodNames.Contains(name))
                        continue;
                    processedMethodNames.Add(name);
                }
                result.AppendLine(this.GetMethod(method, isOverloaded));
            }
            return result.ToString();
        }
        /// <summary>
        /// Constructors are ordered only by name with generic arguments. There is no interface
        /// grouping, because constructors take no interface caption.
        /// </summary>
        private string GetConstructorsList(IviNetStruct strct)
        {
            StringBuilder result = new StringBuilder();

            IEnumerable<IviNetMethod> methods = strct.GetAllMethods(true).Where(p => p.IsConstructor).
                OrderBy(p => p.NameWithGenericArguments);

            List<string> processedMethodNames = new List<string>();
            foreach (IviNetMethod method in methods)
            {
                bool isOverloaded = method.IsOverloaded;
                if (isOverloaded)
                {
                    // The dedupe key here is the formatter's page name rather than method.Name. It
                    // uses the same call as a single row's name, but with its last argument false.
                    string name = IviNetDriverNameFormatters.PageContent.GetName(method, false, false);
                    if (processedMethodNames.Contains(name))
                        continue;
                    processedMethodNames.Add(name);
                }
                result.AppendLine(this.GetConstructor(method, isOverloaded));
            }
            return result.ToString();
        }

        /// <summary>
        /// Properties have no overload collapsing, so every property gets its own row. Ordering
        /// uses the same interface-name-then-name rule as methods.
        /// </summary>
        private string GetPropertyList(IviNetStruct strct)
        {
            StringBuilder result = new StringBuilder();

            IEnumerable<IviNetProperty> properties = strct.GetAllProperties(true).
                OrderBy(p => p.IsImplementingAnyInterfaceMember ? p.GetImplementedInterfaces().First().Name : string.Empty).
                ThenBy(p => p.Name);

            foreach (IviNetProperty property in properties)
                result.AppendLine(this.GetProperty(property));

            return result.ToString();
        }

        /// <summary>
        /// Events are ordered and rendered like properties, one row each.
        /// </summary>
        private string GetEventList(IviNetStruct strct)
        {
            StringBuilder result = new StringBuilder();
            IEnumerable<IviNetEvent> events = strct.GetAllEvents(true).
                OrderBy(p => p.IsImplementingAnyInterfaceMember ? p.GetImplementedInterfaces().First().Name : string.Empty).
                ThenBy(p => p.Name);
            foreach (IviNetEvent evnt in events)
                result.AppendLine(this.GetEvent(evnt));
            return result.ToString();
        }

   
        /// <summary>
        /// Fills the caption tag with the interface name plus a dot when the member is not an
        /// overload row and implements an interface member. The interface is taken from the first
        /// implemented member's parent type. The tag is always replaced, with an empty string when
        /// no caption applies, so it never stays in the output.
        /// </summary>
        private void ReplaceImplementedMemberCaption(StringBuilder workContent, IviNetTypeMember member, bool overloaded)
        {
            string interfaceCaption = string.Empty;
            if (!overloaded)
            {
                if (member.IsImplementingAnyInterfaceMember)
                {
                    // When the parent type is not an IviNetInterface, the as cast yields null and
                    // the caption stays empty.
                    IviNetInterface inter = member.ImplementedInterfaceMembers.First().ParentType as IviNetInterface;
                    // Example: a property implementing IFoo.Name gets the caption "IFoo.". A
                    // member of the interface matched by IsInterfaceIVi gets no caption.
                    if (inter != null && !IsInterfaceIVi(inter))
                        interfaceCaption = IviNetDriverNameFormatters.PageContent.GetName((IviNetType)inter) + ".";
                }
            }
            workContent.Replace(Tags.IviNetImplementedInterfaceCaption, interfaceCaption);
        }
        /// <summary>
        /// Compares the full namespace-qualified name with the == operator on strings, which is
        /// exact, ordinal and case-sensitive.
        /// </summary>
        private bool IsInterfaceIVi(IviNetInterface iInterface)
        {
            return iInterface.NamespaceQualifiedName == "Ivi.Driver.IIviComponent";
        }

        /// <summary>
        /// Static methods use a separate row template.
        /// </summary>
        private string GetMethod(IviNetMethod method, bool overloaded)
        {
            StringBuilder workContent = new StringBuilder(method.IsStatic ? Template.IviNetStructStaticMethod : Template.IviNetStructMethod);

            // An overload row stands for every overload, so it shows the shared methods resource
            // text instead of the method's own summary. The name formatter's last argument and
            // GetLink also receive the flag, so overload rows get a different name and link from
            // single rows.
            string help = overloaded ? Resources.CustomFilesInfoMethod : method.HelpSummary;
            string fullName = IviNetDriverNameFormatters.PageContent.GetName(method, false, !overloaded);

            workContent.Replace(Tags.IviNetMethodName, fullName);
            workContent.Replace(Tags.IviNetMethodSummary, TextUtility.TextToHtmlAttribute(help));
            workContent.Replace(Tags.IviNetMethodLink, this.GetLink(method, overloaded));
            this.ReplaceImplementedMemberCaption(workContent, method, overloaded);

            return workContent.ToString();
        }
        /// <summary>
        /// Works like GetMethod, but there is one template for every constructor and no interface
        /// caption.
        /// </summary>
        private string GetConstructor(IviNetMethod method, bool overloaded)
        {
            StringBuilder workContent = new StringBuilder(Template.IviNetStructConstructor);

            string help = overloaded ? Resources.CustomFilesInfoConstructor : method.HelpSummary;
            string fullName = IviNetDriverNameFormatters.PageContent.GetName(method, false, !overloaded);

            workContent.Replace(Tags.IviNetConstructorName, fullName);
            workContent.Replace(Tags.IviNetConstructorSummary, TextUtility.TextToHtmlAttribute(help));
            workContent.Replace(Tags.IviNetConstructorLink, this.GetLink(method, overloaded));

            return workContent.ToString();
        }

        /// <summary>
        /// Properties are never rendered as overload rows, so false is passed both to the caption
        /// and implicitly to the link and name.
        /// </summary>
        private string GetProperty(IviNetProperty property)
        {
            StringBuilder workContent = new StringBuilder(property.IsStatic ? Template.IviNetStructStaticProperty : Template.IviNetStructProperty);
            workContent.Replace(Tags.IviNetPropertyName, IviNetDriverNameFormatters.PageContent.GetName(property));
            workContent.Replace(Tags.IviNetPropertySummary, TextUtility.TextToHtmlAttribute(property.HelpSummary));
            workContent.Replace(Tags.IviNetPropertyLink, this.GetLink(property));
            this.ReplaceImplementedMemberCaption(workContent, property, false);

            return workContent.ToString();
        }
        /// <summary>
        /// Works like GetProperty, choosing between the static and instance event row templates.
        /// </summary>
        private string GetEvent(IviNetEvent evnt)
        {
            StringBuilder workContent = new StringBuilder(evnt.IsStatic ? Template.IviNetStructStaticEvent : Template.IviNetStructEvent);
            workContent.Replace(Tags.IviNetEventName, IviNetDriverNameFormatters.PageContent.GetName(evnt));
            workContent.Replace(Tags.IviNetEventSummary, TextUtility.TextToHtmlAttribute(evnt.HelpSummary));
            workContent.Replace(Tags.IviNetEventLink, this.GetLink(evnt));
            this.ReplaceImplementedMemberCaption(workContent, evnt, false);
            return workContent.ToString();
        }

        
        /// <summary>
        /// Same as the three-argument overload with design set to false.
        /// </summary>
        public string GetMethodsNodeFileContent(IviNetStruct strct, DriverBase driver)
        {
            return GetMethodsNodeFileContent(strct, driver, false);
        }
        /// <summary>
        /// Fills the same common tags as the full page, in the same order, but without type
        /// parameters, and then fills only the methods section. Tags for the other sections are not
        /// replaced by this method.
        /// </summary>
        public string GetMethodsNodeFileContent(IviNetStruct strct, DriverBase driver, bool design)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");
            if (driver == null)
                throw new ArgumentNullException("driver");
            StringBuilder content = new StringBuilder(Template.IviNetStructMethodsNode);
            base.ReplaceHeader(driver, content, design);
            ReplaceFooter(driver, content);
            ReplaceCustomFields(strct.CustomFields, content, Resources.CustomFilesInfoFile);
            content.Replace(Tags.IviNetNamespace, strct.Namespace);
            content.Replace(Tags.IviNetAssemblyLink, GetLink(strct.ParentAssembly));
            content.Replace(Tags.IviNetName, IviNetDriverNameFormatters.PageContent.GetName(strct));
            content.Replace(Tags.IviNetNamespaceQualifiedName, IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(strct));
            content.Replace(Tags.IviNetSyntax, this.GetSyntax(strct, design));
            content.Replace(Tags.IviNetAssemblyName, strct.ParentAssembly.Name);
            content.Replace(Tags.IviNetAssemblyFileName, strct.ParentAssembly.FileName);
            content.Replace(Tags.IviNetMethods, this.GetMethods(strct));
            content.Replace(Tags.IviNetSummary, ReplaceDesignTags(TextUtility.TextToHtmlAttribute(strct.HelpSummary), KnownTags.Summary, design));
            return content.ToString();
        }
        /// <summary>
        /// Same as the three-argument overload with design set to false.
        /// </summary>
        public string GetConstructorsNodeFileContent(IviNetStruct strct, DriverBase driver)
        {
            return GetConstructorsNodeFileContent(strct, driver, false);
        }
        /// <summary>
        /// Same flow as the methods node page, but only the constructors section is filled.
        /// </summary>
        public string GetConstructorsNodeFileContent(IviNetStruct strct, DriverBase driver, bool design)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");
            if (driver == null)
                throw new ArgumentNullException("driver");
            StringBuilder content = new StringBuilder(Template.IviNetStructConstructorsNode);
            base.ReplaceHeader(driver, content, design);
            ReplaceFooter(driver, content);
            ReplaceCustomFields(strct.CustomFields, content, Resources.CustomFilesInfoFile);
            content.Replace(Tags.IviNetNamespace, strct.Namespace);
            content.Replace(Tags.IviNetAssemblyLink, GetLink(strct.ParentAssembly));
            content.Replace(Tags.IviNetName, IviNetDriverNameFormatters.PageContent.GetName(strct));
            content.Replace(Tags.IviNetNamespaceQualifiedName, IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(strct));
            content.Replace(Tags.IviNetSyntax, this.GetSyntax(strct, design));
            content.Replace(Tags.IviNetAssemblyName, strct.ParentAssembly.Name);
            content.Replace(Tags.IviNetAssemblyFileName, strct.ParentAssembly.FileName);
            content.Replace(Tags.IviNetConstructors, this.GetConstructors(strct));
            content.Replace(Tags.IviNetSummary, ReplaceDesignTags(TextUtility.TextToHtmlAttribute(strct.HelpSummary), KnownTags.Summary, design));
            return content.ToString();
        }
        /// <summary>
        /// Same as the three-argument overload with design set to false.
        /// </summary>
        public string GetPropertiesNodeFileContent(IviNetStruct strct, DriverBase driver)
        {
            return GetPropertiesNodeFileContent(strct, driver, false);
        }
        /// <summary>
        /// Same flow as the methods node page, but only the properties section is filled.
        /// Properties get no overload collapsing.
        /// </summary>
        public string GetPropertiesNodeFileContent(IviNetStruct strct, DriverBase driver, bool design)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");
            if (driver == null)
                throw new ArgumentNullException("driver");
            StringBuilder content = new StringBuilder(Template.IviNetStructPropertiesNode);
            base.ReplaceHeader(driver, content, design);
            ReplaceFooter(driver, content);
            ReplaceCustomFields(strct.CustomFields, content, Resources.CustomFilesInfoFile);
            content.Replace(Tags.IviNetNamespace, strct.Namespace);
            content.Replace(Tags.IviNetAssemblyLink, GetLink(strct.ParentAssembly));
            content.Replace(Tags.IviNetName, IviNetDriverNameFormatters.PageContent.GetName(strct));
            content.Replace(Tags.IviNetNamespaceQualifiedName, IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(strct));
            content.Replace(Tags.IviNetSyntax, this.GetSyntax(strct, design));
            content.Replace(Tags.IviNetAssemblyName, strct.ParentAssembly.Name);
            content.Replace(Tags.IviNetAssemblyFileName, strct.ParentAssembly.FileName);
            content.Replace(Tags.IviNetProperties, this.GetProperties(strct));
            content.Replace(Tags.IviNetSummary, ReplaceDesignTags(TextUtility.TextToHtmlAttribute(strct.HelpSummary), KnownTags.Summary, design));
            return content.ToString();
        }
        /// <summary>
        /// Same as the three-argument overload with design set to false.
        /// </summary>
        public string GetEventsNodeFileContent(IviNetStruct strct, DriverBase driver)
        {
            return GetEventsNodeFileContent(strct, driver, false);
        }
        /// <summary>
        /// Same flow as the methods node page, but only the events section is filled, and the
        /// summary is still replaced last.
        /// </summary>
        public string GetEventsNodeFileContent(IviNetStruct strct, DriverBase driver, bool design)
        {
            if (strct == null)
                throw new ArgumentNullException("strct");
            if (driver == null)
                throw new ArgumentNullException("driver");
            StringBuilder content = new StringBuilder(Template.IviNetStructEventsNode);
            base.ReplaceHeader(driver, content, design);
            ReplaceFooter(driver, content);
            ReplaceCustomFields(strct.CustomFields, content, Resources.CustomFilesInfoFile);
            content.Replace(Tags.IviNetNamespace, strct.Namespace);
            content.Replace(Tags.IviNetAssemblyLink, GetLink(strct.ParentAssembly));
            content.Replace(Tags.IviNetName, IviNetDriverNameFormatters.PageContent.GetName(strct));
            content.Replace(Tags.IviNetNamespaceQualifiedName, IviNetDriverNameFormatters.PageContent.GetNamespaceQualifiedName(strct));
            content.Replace(Tags.IviNetSyntax, this.GetSyntax(strct, design));
            content.Replace(Tags.IviNetAssemblyName, strct.ParentAssembly.Name);
            content.Replace(Tags.IviNetAssemblyFileName, strct.ParentAssembly.FileName);
            content.Replace(Tags.IviNetEvents, this.GetEvents(strct));
            content.Replace(Tags.IviNetSummary, ReplaceDesignTags(TextUtility.TextToHtmlAttribute(strct.HelpSummary), KnownTags.Summary, design));
            return content.ToString();
        }
    }
}

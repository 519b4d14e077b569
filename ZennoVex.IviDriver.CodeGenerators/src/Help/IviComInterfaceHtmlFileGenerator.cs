/*
 * Builds the HTML help pages for one COM interface by filling template strings with the
 * interface's data. Each public generator copies a template, fills the shared header, footer and
 * custom-field tokens from the base class, then the interface-specific tokens. The syntax,
 * properties and methods sections are built separately and inserted into their tokens. The
 * property and method lists are name-sorted, and members inherited from a type that should not be
 * linked are left out. A section with no items becomes an empty string, which removes it from the
 * page.
 */
using System;
using System.Text;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;
using System.Linq;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    public class IviComInterfaceHtmlFileGenerator : IviComDriverHtmlTemplatizedGenerator
    {
        #region Constructors

        /// <summary>
        /// Only passes the template to the base class; every template string read below comes from
        /// it through the Template property.
        /// </summary>
        public IviComInterfaceHtmlFileGenerator(
            IviComDriverHtmlTemplate template)
            : base(template)
        { }

        #endregion Constructors


        #region Methods

        /// <summary>
        /// Convenience overload that renders the interface page with the design flag off.
        /// </summary>
        public string GetFileContent(
            IviComInterface intf,
            DriverBase driver)
        {
            return this.GetFileContent(intf, driver, false);
        }

        /// <summary>
        /// Fills the main interface page template and returns the finished text.
        /// StringBuilder.Replace changes every occurrence of a token and does nothing when the
        /// token is absent. So a template may use a token many times or not at all. Throws
        /// ArgumentNullException before any work if either argument is null.
        /// </summary>
        public string GetFileContent(
            IviComInterface intf,
            DriverBase driver,
            bool design)
        {
            if (intf == null)
                throw new ArgumentNullException("intf");
            if (driver == null)
                throw new ArgumentNullException("driver");

            StringBuilder content =
                new StringBuilder(this.Template.IviComInterfaceFileContent);

            // Header, footer and custom fields are filled first, so any $if_...$ tokens their
            // inserted text contains are still resolved by the replacements below.
            ReplaceHeader(driver, content, design);
            ReplaceFooter(driver, content);
            ReplaceCustomFields(driver, intf.CustomFields, content, "HelpFileTemplateReplacementToken");

            content.Replace("$if_library_namespace$", intf.ParentTypeLibrary.Namespace);
            content.Replace("$if_library_link$", GetLink(intf.ParentTypeLibrary));
            content.Replace("$if_name$", intf.Name);
            content.Replace("$if_full_name$", intf.NamespaceQualifiedName);
            content.Replace("$if_syntax_declaration$", this.GetSyntaxSection(intf));
            content.Replace("$if_library_assembly_name$", intf.ParentTypeLibrary.AssemblyName);
            content.Replace("$if_library_assembly_filename$", intf.ParentTypeLibrary.AssemblyFileName);
            // The "visibility" tokens receive either a whole section or an empty string, which is
            // how a section with no members disappears from the page.
            content.Replace("$if_properties_summary_visibility$", this.GetPropertiesSection(intf));
            content.Replace("$if_methods_summary_visibility$", this.GetMethodsSection(intf));
            // The summary is encoded for an HTML attribute first, then passed with the design flag
            // and the "HelpSummary" key to the base class's design-tag handling.
            content.Replace("$if_summary$", ReplaceDesignTags(TextUtility.TextToHtmlAttribute(intf.HelpSummary), "HelpSummary", design));

            return content.ToString();
        }

        /// <summary>
        /// Convenience overload for the methods node page, with the design flag off.
        /// </summary>
        public string GetMethodsNodeFileContent(
            IviComInterface intf,
            DriverBase driver)
        {
            return this.GetMethodsNodeFileContent(intf, driver, false);
        }

        /// <summary>
        /// Same token set and order as GetFileContent, but it starts from the methods node
        /// template; a change to one of the three fillers usually has to be made in the other two.
        /// </summary>
        public string GetMethodsNodeFileContent(
            IviComInterface intf,
            DriverBase driver,
            bool design)
        {
            if (intf == null)
                throw new ArgumentNullException("intf");
            if (driver == null)
                throw new ArgumentNullException("driver");

            StringBuilder content =
                new StringBuilder(this.Template.IviComInterfaceMethodsNode);

            ReplaceHeader(driver, content, design);
            ReplaceFooter(driver, content);
            ReplaceCustomFields(driver, intf.CustomFields, content, "HelpFileTemplateReplacementToken");

            content.Replace("$if_library_namespace$", intf.ParentTypeLibrary.Namespace);
            content.Replace("$if_library_link$", GetLink(intf.ParentTypeLibrary));
            content.Replace("$if_name$", intf.Name);
            content.Replace("$if_full_name$", intf.NamespaceQualifiedName);
            content.Replace("$if_syntax_declaration$", this.GetSyntaxSection(intf));
            content.Replace("$if_library_assembly_name$", intf.ParentTypeLibrary.AssemblyName);
            content.Replace("$if_library_assembly_filename$", intf.ParentTypeLibrary.AssemblyFileName);
            content.Replace("$if_properties_summary_visibility$", this.GetPropertiesSection(intf));
            content.Replace("$if_methods_summary_visibility$", this.GetMethodsSection(intf));
            content.Replace("$if_summary$", ReplaceDesignTags(TextUtility.TextToHtmlAttribute(intf.HelpSummary), "HelpSummary", design));

            return content.ToString();
        }

        /// <summary>
        /// Convenience overload for the properties node page, with the design flag off.
        /// </summary>
        public string GetPropertiesNodeFileContent(
            IviComInterface intf,
            DriverBase driver)
        {
            return this.GetPropertiesNodeFileContent(intf, driver, false);
        }

        /// <summary>
        /// Same token set and order as GetFileContent, but it starts from the properties node
        /// template.
        /// </summary>
        public string GetPropertiesNodeFileContent(
            IviComInterface intf,
            DriverBase driver,
            bool design)
        {
            if (intf == null)
                throw new ArgumentNullException("intf");
            if (driver == null)
                throw new ArgumentNullException("driver");

            StringBuilder content =
                new StringBuilder(this.Template.IviComInterfacePropertiesNode);

            ReplaceHeader(driver, content, design);
            ReplaceFooter(driver, content);
            ReplaceCustomFields(driver, intf.CustomFields, content, "HelpFileTemplateReplacementToken");

            content.Replace("$if_library_namespace$", intf.ParentTypeLibrary.Namespace);
            content.Replace("$if_library_link$", GetLink(intf.ParentTypeLibrary));
            content.Replace("$if_name$", intf.Name);
            content.Replace("$if_full_name$", intf.NamespaceQualifiedName);
            content.Replace("$if_syntax_declaration$", this.GetSyntaxSection(intf));
            content.Replace("$if_library_assembly_name$", intf.ParentTypeLibrary.AssemblyName);
            content.Replace("$if_library_assembly_filename$", intf.ParentTypeLibrary.AssemblyFileName);
            content.Replace("$if_properties_summary_visibility$", this.GetPropertiesSection(intf));
            content.Replace("$if_methods_summary_visibility$", this.GetMethodsSection(intf));
            content.Replace("$if_summary$", ReplaceDesignTags(TextUtility.TextToHtmlAttribute(intf.HelpSummary), "HelpSummary", design));

            return content.ToString();
        }

        /// <summary>
        /// Joins the Visual Basic, C# and C++ syntax fragments in that order, each ending with a
        /// line break from AppendLine.
        /// </summary>
        private string GetSyntaxSection(IviComInterface intf)
        {
            StringBuilder syntax = new StringBuilder();
            syntax.AppendLine(this.GetSyntaxSectionVB(intf));
            syntax.AppendLine(this.GetSyntaxSectionCS(intf));
            syntax.AppendLine(this.GetSyntaxSectionCPP(intf));
            return syntax.ToString();
        }

        /// <summary>
        /// Fills the interface name first and then inserts the base-interface fragment. That
        /// fragment has already resolved its own $if_name$ to the base name, so the two names never
        /// mix.
        /// </summary>
        private string GetSyntaxSectionVB(IviComInterface intf)
        {
            StringBuilder sectionContent =
                new StringBuilder(this.Template.IviComInterfaceSyntaxVisualBasic);

            sectionContent.Replace("$if_name$", intf.Name);
            sectionContent.Replace("$if_vb_base_interface$", this.GetSyntaxSectionVbBaseInterface(intf));
            return sectionContent.ToString();
        }

        /// <summary>
        /// Returns an empty string when there is no base interface, so the $if_vb_base_interface$
        /// token is simply removed. Otherwise it picks the linked or unlinked fragment by
        /// ShouldLinkType. Only the linked fragment gets a $if_base_library_link$ value. $if_name$
        /// here means the base interface's name, not the documented interface's.
        /// </summary>
        private string GetSyntaxSectionVbBaseInterface(IviComInterface intf)
        {
            StringBuilder syntax = new StringBuilder();

            if (intf.BaseInterface != null)
            {
                if (this.ShouldLinkType(intf.BaseInterface))
                {
                    syntax.AppendLine(this.Template.IviComInterfaceSyntaxVisualBasicBaseInterfaceLinked);
                    syntax.Replace("$if_base_library_link$", GetLink(intf.BaseInterface));
                }
                else
                {
                    syntax.AppendLine(this.Template.IviComInterfaceSyntaxVisualBasicBaseInterface);
                }
                syntax.Replace("$if_name$", intf.BaseInterface.Name);
            }

            return syntax.ToString();
        }

        /// <summary>
        /// Same pattern as the Visual Basic fragment, using the C# templates and the
        /// $if_cs_base_interface$ token.
        /// </summary>
        private string GetSyntaxSectionCS(IviComInterface intf)
        {
            StringBuilder sectionContent =
                new StringBuilder(this.Template.IviComInterfaceSyntaxCSharp);

            sectionContent.Replace("$if_name$", intf.Name);
            sectionContent.Replace("$if_cs_base_interface$", this.GetSyntaxSectionCsBaseInterface(intf));
            return sectionContent.ToString();
        }

        /// <summary>
        /// C# counterpart of the base-interface fragment: empty when there is no base interface,
        /// linked or unlinked otherwise.
        /// </summary>
        private string GetSyntaxSectionCsBaseInterface(IviComInterface intf)
        {
            StringBuilder syntax = new StringBuilder();

            if (intf.BaseInterface != null)
            {
                if (this.ShouldLinkType(intf.BaseInterface))
                {
                    syntax.AppendLine(this.Template.IviComInterfaceSyntaxCSharpBaseInterfaceLinked);
                    syntax.Replace("$if_base_library_link$", GetLink(intf.BaseInterface));
                }
                else
                {
                    syntax.AppendLine(this.Template.IviComInterfaceSyntaxCSharpBaseInterface);
                }
                syntax.Replace("$if_name$", intf.BaseInterface.Name);
            }

            return syntax.ToString();
        }

        /// <summary>
        /// Same pattern as the other languages, using the C++ templates and the
        /// $if_cpp_base_interface$ token.
        /// </summary>
        private string GetSyntaxSectionCPP(IviComInterface intf)
        {
            StringBuilder sectionContent =
                new StringBuilder(this.Template.IviComInterfaceSyntaxCpp);

            sectionContent.Replace("$if_name$", intf.Name);
            sectionContent.Replace("$if_cpp_base_interface$", this.GetSyntaxSectionCPPBaseInterface(intf));
            return sectionContent.ToString();
        }

        /// <summary>
        /// C++ counterpart of the base-interface fragment: empty when there is no base interface,
        /// linked or unlinked otherwise.
        /// </summary>
        private string GetSyntaxSectionCPPBaseInterface(IviComInterface intf)
        {
            StringBuilder syntax = new StringBuilder();

            if (intf.BaseInterface != null)
            {
                if (this.ShouldLinkType(intf.BaseInterface))
                {
                    syntax.AppendLine(this.Template.IviComInterfaceSyntaxCppBaseInterfaceLinked);
                    syntax.Replace("$if_base_library_link$", GetLink(intf.BaseInterface));
                }
                else
                {
                    syntax.AppendLine(this.Template.IviComInterfaceSyntaxCppBaseInterface);
                }
                syntax.Replace("$if_name$", intf.BaseInterface.Name);
            }

            return syntax.ToString();
        }

        /// <summary>
        /// Wraps the method list in the methods section template only when the list has text. An
        /// interface with no listable methods yields an empty string, and the section is dropped.
        /// </summary>
        private string GetMethodsSection(IviComInterface intf)
        {
            StringBuilder methods = new StringBuilder();

            string methodHelpIndex = GetMethodsSectionByHelpIndex(intf);
            // Zero length happens when there are no methods or when every method belongs to a
            // parent type that should not be linked.
            if (methodHelpIndex.Length > 0)
            {
                methods.Append(this.Template.IviComInterfaceMethods);
                methods.Replace("$if_methods_by_help_index$", methodHelpIndex);
            }

            return methods.ToString();
        }

        /// <summary>
        /// Properties counterpart of GetMethodsSection: the section template is used only when at
        /// least one property item was produced.
        /// </summary>
        private string GetPropertiesSection(IviComInterface intf)
        {
            StringBuilder properties = new StringBuilder();

            string propertyHelpIndex = GetPropertyCollectionSectionByHelpIndex(intf);
            if (propertyHelpIndex.Length > 0)
            {
                properties.Append(this.Template.IviComInterfaceProperties);
                properties.Replace("$if_property_collection_by_help_index$", propertyHelpIndex);
            }
            
            return properties.ToString();
        }

        /// <summary>
        /// Lists methods from GetAllMethods(true) sorted by name with the default string comparer.
        /// Methods declared on this interface use the own-method template. Inherited ones use the
        /// inherited template only when their parent type should be linked, and are otherwise
        /// skipped. For example, sorted methods Abort (from an unlinked parent), Close (from a
        /// linked parent) and Reset (own) produce two lines: Close as inherited, then Reset.
        /// </summary>
        private string GetMethodsSectionByHelpIndex(IviComInterface intf)
        {
            StringBuilder helpField = new StringBuilder();
            IviComMethod[] methods = intf.GetAllMethods(true);

            IOrderedEnumerable<IviComMethod> orderedMethods = methods.OrderBy(method => method.Name);
            foreach (IviComMethod method in orderedMethods)
            {
                // A method is treated as the interface's own only when its ParentType is this
                // interface object.
                if (method.ParentType == intf)
                {
                    helpField.AppendLine(this.GetMethodItem(method));
                }
                else if (this.ShouldLinkType(method.ParentType))
                {
                    helpField.AppendLine(this.GetInheritedMethodItem(method));
                }
            }

            return helpField.ToString();
        }

        /// <summary>
        /// Same selection and ordering rules as the method list, applied to GetAllProperties(true)
        /// and the property item templates.
        /// </summary>
        private string GetPropertyCollectionSectionByHelpIndex(IviComInterface intf)
        {
            StringBuilder helpIndex = new StringBuilder();
            IviComProperty[] properties = intf.GetAllProperties(true);

            IOrderedEnumerable<IviComProperty> orderedProperties = properties.OrderBy(property => property.Name);
            foreach (IviComProperty property in orderedProperties)
            {
                if (property.ParentType == intf)
                {
                    helpIndex.AppendLine(this.GetPropertyItem(property));
                }
                else if (this.ShouldLinkType(property.ParentType))
                {
                    helpIndex.AppendLine(this.GetInheritedPropertyItem(property));
                }
            }
            
            return helpIndex.ToString();
        }

        /// <summary>
        /// Fills one own-method row: name, HTML-attribute-encoded summary, and the link produced by
        /// the base class's GetLink.
        /// </summary>
        private string GetMethodItem(IviComMethod method)
        {
            StringBuilder helpIndex =
                    new StringBuilder(this.Template.IviComInterfaceMethod);

            helpIndex.Replace("$if_methods_by_help_index_item_name$", method.Name);
            helpIndex.Replace("$if_methods_by_help_index_item_summary$", TextUtility.TextToHtmlAttribute(method.HelpSummary));
            helpIndex.Replace("$if_methods_by_help_index_item_link$", GetLink(method));

            return helpIndex.ToString();
        }

        /// <summary>
        /// Fills one own-property row with the same three values as a method row.
        /// </summary>
        private string GetPropertyItem(IviComProperty property)
        {
            StringBuilder helpIndex =
                    new StringBuilder(this.Template.IviComInterfaceProperty);

            helpIndex.Replace("$if_properties_by_help_index_item_name$", property.Name);
            helpIndex.Replace("$if_properties_by_help_index_item_summary$", TextUtility.TextToHtmlAttribute(property.HelpSummary));
            helpIndex.Replace("$if_properties_by_help_index_item_link$", GetLink(property));

            return helpIndex.ToString();
        }

        /// <summary>
        /// Like GetMethodItem but also fills the declaring parent type's name, so the row can show
        /// where the method comes from.
        /// </summary>
        private string GetInheritedMethodItem(IviComMethod method)
        {
            StringBuilder helpIndex =
                new StringBuilder(this.Template.IviComInterfaceInheritedMethod);

            helpIndex.Replace("$if_methods_by_help_index_item_parent_name$", method.ParentType.Name);
            helpIndex.Replace("$if_methods_by_help_index_item_name$", method.Name);
            helpIndex.Replace("$if_methods_by_help_index_item_summary$", TextUtility.TextToHtmlAttribute(method.HelpSummary));
            helpIndex.Replace("$if_methods_by_help_index_item_link$", GetLink(method));

            return helpIndex.ToString();
        }

        /// <summary>
        /// Like GetPropertyItem but also fills the declaring parent type's name for the
        /// inherited-property row.
        /// </summary>
        private string GetInheritedPropertyItem(IviComProperty property)
        {
            StringBuilder helpIndex =
                new StringBuilder(this.Template.IviComInterfaceInheritedProperty);

            helpIndex.Replace("$if_properties_by_help_index_item_parent_name$", property.ParentType.Name);
            helpIndex.Replace("$if_properties_by_help_index_item_name$", property.Name);
            helpIndex.Replace("$if_properties_by_help_index_item_summary$", TextUtility.TextToHtmlAttribute(property.HelpSummary));
            helpIndex.Replace("$if_properties_by_help_index_item_link$", GetLink(property));

            return helpIndex.ToString();
        }

        #endregion Methods
    }
}

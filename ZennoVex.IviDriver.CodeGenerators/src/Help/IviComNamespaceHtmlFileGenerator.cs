using System;
using System.Text;
using System.Linq;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Generates the content for a TLB help namespace file that conforms to an <see cref="IviComDriverHtmlTemplate"/>.
    /// </summary>	
    public class IviComNamespaceHtmlFileGenerator : IviComDriverHtmlTemplatizedGenerator
    {
        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="template">Customized help template</param>
        public IviComNamespaceHtmlFileGenerator(IviComDriverHtmlTemplate template) : base(template)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Generates the content for the Namespace.htm file based on the type of visitor passed into this method.
        /// </summary>
        /// <param name="typeLib">Type library object model</param>
        /// <param name="driver">Driver object model</param>
        /// <returns>Namespace.htm file content</returns>
        public string GetFileContent(IviComTypeLibrary typeLib, DriverBase driver)
        {
            // Without the design flag the page is built for writing to a file, with no design-time
            // markup in the header or summary.
            return GetFileContent(typeLib, driver, false);
        }

        /// <summary>
        /// Generates the content for the Namespace.htm file based on the type of visitor passed into this method.
        /// </summary>
        /// <param name="typeLib">Type library object model</param>
        /// <param name="driver">Driver object model</param>
        /// <param name="design">If true then content will be appended for IDE, if false then content will be written to file</param>
        /// <returns>Namespace.htm file content</returns>
        public string GetFileContent(IviComTypeLibrary typeLib, DriverBase driver, bool design)
        {
            // Check arguments
            if (typeLib == null)
                throw new ArgumentNullException(nameof(typeLib));
            // Both arguments are checked before any template work, so a null throws
            // ArgumentNullException and no partial page is built.
            if (driver == null)
                throw new ArgumentNullException(nameof(driver));

            // Replace tags
            StringBuilder sb = new StringBuilder(Template.IviComNamespaceFileContent);
            // The header and footer are replaced before the body tags. The list and namespace text
            // inserted later is then never rescanned for header, footer or custom field tags. Text
            // inserted by the header could still hold the namespace or list tags and be replaced
            // by the later steps.
            ReplaceHeader(driver, sb, design);
            ReplaceFooter(driver, sb);
            // All four pages use the namespace page's custom fields tag, so one set of custom
            // field markup serves every namespace page variant.
            ReplaceCustomFields(driver, typeLib.CustomFields, sb, Template.IviComNamespaceFileContentCustomFieldsTag);
            // StringBuilder.Replace changes every occurrence, so the template may use the
            // namespace tag any number of times. The value should not be null, because Replace
            // with a null value removes the tag; a library without a namespace would leave blank
            // text where the name belongs.
            sb.Replace(Template.NamespaceTag, typeLib.Namespace);
            // The summary is converted to HTML first and then wrapped for design mode. Reversing
            // these would convert the markup added by ReplaceDesignTags.
            sb.Replace(Template.NamespaceSummaryTag, ReplaceDesignTags(TextUtility.TextToHtmlAttribute(typeLib.HelpSummary), "span", design));
            // Each list section is replaced by an empty string when its list has no items, so the
            // page omits the heading and wrapper for a library with no classes, interfaces or
            // enums rather than showing an empty section.
            sb.Replace(Template.IviComNamespaceFileContentClassesTag, GetClassesString(typeLib));
            sb.Replace(Template.IviComNamespaceFileContentInterfacesTag, GetInterfacesString(typeLib));
            sb.Replace(Template.IviComNamespaceFileContentEnumsTag, GetEnumsString(typeLib));

            // Return content
            return sb.ToString();
        }

        /// <summary>
        /// Generates the content for the ClassesNode.htm file based on the type of visitor passed into this method.
        /// </summary>
        /// <param name="typeLib">Type library object model</param>
        /// <param name="driver">Driver object model</param>
        /// <returns>ClassesNode.htm file content</returns>
        public string GetClassesNodeFileContent(IviComTypeLibrary typeLib, DriverBase driver)
        {
            // This is the same as calling the overload below with design set to false.
            return GetClassesNodeFileContent(typeLib, driver, false);
        }

        /// <summary>
        /// Generates the content for the ClassesNode.htm file based on the type of visitor passed into this method.
        /// </summary>
        /// <param name="typeLib">Type library object model</param>
        /// <param name="driver">Driver object model</param>
        /// <param name="design">If true then content will be appended for IDE, if false then content will be written to file</param>
        /// <returns>ClassesNode.htm file content</returns>
        public string GetClassesNodeFileContent(IviComTypeLibrary typeLib, DriverBase driver, bool design)
        {
            // Check arguments
            if (typeLib == null)
                throw new ArgumentNullException(nameof(typeLib));
            if (driver == null)
                throw new ArgumentNullException(nameof(driver));

            // Replace tags
            StringBuilder sb = new StringBuilder(Template.IviComNamespaceClassesNodeFileContent);
            // The node pages skip the namespace summary and the other two lists. Their templates
            // should not contain those tags, because the tags would stay in the output unreplaced.
            ReplaceHeader(driver, sb, design);
            ReplaceFooter(driver, sb);
            ReplaceCustomFields(driver, typeLib.CustomFields, sb, Template.IviComNamespaceFileContentCustomFieldsTag);
            sb.Replace(Template.NamespaceTag, typeLib.Namespace);
            sb.Replace(Template.IviComNamespaceFileContentClassesTag, GetClassesString(typeLib));

            // Return content
            return sb.ToString();
        }

        /// <summary>
        /// Generates the content for the InterfacesNode.htm file based on the type of visitor passed into this method.
        /// </summary>
        /// <param name="typeLib">Type library object model</param>
        /// <param name="driver">Driver object model</param>
        /// <returns>InterfacesNode.htm file content</returns>
        public string GetInterfacesNodeFileContent(IviComTypeLibrary typeLib, DriverBase driver)
        {
            // This is the same as calling the overload below with design set to false.
            return GetInterfacesNodeFileContent(typeLib, driver, false);
        }

        /// <summary>
        /// Generates the content for the InterfacesNode.htm file based on the type of visitor passed into this method.
        /// </summary>
        /// <param name="typeLib">Type library object model</param>
        /// <param name="driver">Driver object model</param>
        /// <param name="design">If true then content will be appended for IDE, if false then content will be written to file</param>
        /// <returns>InterfacesNode.htm file content</returns>
        public string GetInterfacesNodeFileContent(IviComTypeLibrary typeLib, DriverBase driver, bool design)
        {
            // Check arguments
            if (typeLib == null)
                throw new ArgumentNullException(nameof(typeLib));
            if (driver == null)
                throw new ArgumentNullException(nameof(driver));

            // Replace tags
            StringBuilder sb = new StringBuilder(Template.IviComNamespaceInterfacesNodeFileContent);
            ReplaceHeader(driver, sb, design);
            ReplaceFooter(driver, sb);
            ReplaceCustomFields(driver, typeLib.CustomFields, sb, Template.IviComNamespaceFileContentCustomFieldsTag);
            sb.Replace(Template.NamespaceTag, typeLib.Namespace);
            sb.Replace(Template.IviComNamespaceFileContentInterfacesTag, GetInterfacesString(typeLib));

            // Return content
            return sb.ToString();
        }

        /// <summary>
        /// Generates the content for the EnumsNode.htm file based on the type of visitor passed into this method.
        /// </summary>
        /// <param name="typeLib">Type library object model</param>
        /// <param name="driver">Driver object model</param>
        /// <returns>EnumsNode.htm file content</returns>
        public string GetEnumsNodeFileContent(IviComTypeLibrary typeLib, DriverBase driver)
        {
            // This is the same as calling the overload below with design set to false.
            return GetEnumsNodeFileContent(typeLib, driver, false);
        }

        /// <summary>
        /// Generates the content for the EnumsNode.htm file based on the type of visitor passed into this method.
        /// </summary>
        /// <param name="typeLib">Type library object model</param>
        /// <param name="driver">Driver object model</param>
        /// <param name="design">If true then content will be appended for IDE, if false then content will be written to file</param>
        /// <returns>EnumsNode.htm file content</returns>
        public string GetEnumsNodeFileContent(IviComTypeLibrary typeLib, DriverBase driver, bool design)
        {
            // Check arguments
            if (typeLib == null)
                throw new ArgumentNullException(nameof(typeLib));
            if (driver == null)
                throw new ArgumentNullException(nameof(driver));

            // Replace tags
            StringBuilder sb = new StringBuilder(Template.IviComNamespaceEnumsNodeFileContent);
            ReplaceHeader(driver, sb, design);
            ReplaceFooter(driver, sb);
            ReplaceCustomFields(driver, typeLib.CustomFields, sb, Template.IviComNamespaceFileContentCustomFieldsTag);
            sb.Replace(Template.NamespaceTag, typeLib.Namespace);
            sb.Replace(Template.IviComNamespaceFileContentEnumsTag, GetEnumsString(typeLib));

            // Return content
            return sb.ToString();
        }

        #endregion

        #region Private Methods

        // Returns the class content for the namespace file
        private string GetClassesString(IviComTypeLibrary typeLib)
        {
            // This returns an empty string when the library has no classes, and the caller then
            // drops the whole section.
            StringBuilder sb = new StringBuilder();
            string classesString = GetClassesListString(typeLib);
            // Any one entry makes the list non-empty, because AppendLine always adds a line break
            // even when the row template yields an empty string. The Length test is therefore true
            // when at least one class exists, not when a row has visible text.
            if (classesString.Length > 0)
            {
                // The section wrapper is used only when there is at least one row, and its list
                // tag is filled after the append. Replacing on an empty builder would do nothing,
                // so the wrapper must be appended first.
                sb.Append(Template.IviComNamespaceClasses);
                sb.Replace(Template.IviComNamespaceClassesListTag, classesString);
            }
            return sb.ToString();
        }

        // Returns the interface content for the namespace file
        private string GetInterfacesString(IviComTypeLibrary typeLib)
        {
            StringBuilder sb = new StringBuilder();
            string interfacesString = GetInterfacesListString(typeLib);
            if (interfacesString.Length > 0)
            {
                sb.Append(Template.IviComNamespaceInterfaces);
                sb.Replace(Template.IviComNamespaceInterfacesListTag, interfacesString);
            }
            return sb.ToString();
        }

        // Returns the enum content for the namespace file
        private string GetEnumsString(IviComTypeLibrary typeLib)
        {
            StringBuilder sb = new StringBuilder();
            string enumsString = GetEnumsListString(typeLib);
            if (enumsString.Length > 0)
            {
                sb.Append(Template.IviComNamespaceEnums);
                sb.Replace(Template.IviComNamespaceEnumsListTag, enumsString);
            }
            return sb.ToString();
        }

        // Returns the classes listing for the namespace file
        private string GetClassesListString(IviComTypeLibrary typeLib)
        {
            StringBuilder sb = new StringBuilder();
            // Rows are sorted by Name so the page order is stable whatever order the type library
            // model holds. OrderBy uses the current culture's default string comparison and keeps
            // items with equal names in their original order.
            var classes = typeLib.Classes.OrderBy(item => item.Name);
            foreach (IviComClass ivicomClass in classes)
                sb.AppendLine(GetClassString(ivicomClass));
            return sb.ToString();
        }

        // Returns the interfaces listing for the namespace file
        private string GetInterfacesListString(IviComTypeLibrary typeLib)
        {
            StringBuilder sb = new StringBuilder();
            var interfaces = typeLib.Interfaces.OrderBy(item => item.Name);
            foreach (IviComInterface ivicomInterface in interfaces)
                sb.AppendLine(GetInterfaceString(ivicomInterface));
            return sb.ToString();
        }

        // Returns the enums listing for the namespace file
        private string GetEnumsListString(IviComTypeLibrary typeLib)
        {
            StringBuilder sb = new StringBuilder();
            // Enums come from GetAllEnums(true) rather than a plain collection like Classes and
            // Interfaces. The set listed can therefore differ from a direct enum collection, and
            // the enums page shares this same source.
            var enums = typeLib.GetAllEnums(true).OrderBy(item => item.Name);
            foreach (IviComEnum ivicomEnum in enums)
                sb.AppendLine(GetEnumString(ivicomEnum));
            return sb.ToString();
        }

        // Returns the class row content for the namespace file
        private string GetClassString(IviComClass ivicomClass)
        {
            StringBuilder sb = new StringBuilder(Template.IviComNamespaceClass);
            sb.Replace(Template.IviComClassNameTag, ivicomClass.Name);
            // The summary is converted with TextToHtmlAttribute before it goes into the row
            // template. The class name on the line above is inserted as it stands.
            sb.Replace(Template.IviComClassSummaryTag, TextUtility.TextToHtmlAttribute(ivicomClass.HelpSummary));
            sb.Replace(Template.IviComClassLinkTag, GetLink(ivicomClass));
            return sb.ToString();
        }

        // Returns the interface row content for the namespace file
        private string GetInterfaceString(IviComInterface ivicomInterface)
        {
            StringBuilder sb = new StringBuilder(Template.IviComNamespaceInterface);
            sb.Replace(Template.IviComInterfaceNameTag, ivicomInterface.Name);
            sb.Replace(Template.IviComInterfaceSummaryTag, TextUtility.TextToHtmlAttribute(ivicomInterface.HelpSummary));
            sb.Replace(Template.IviComInterfaceLinkTag, GetLink(ivicomInterface));
            return sb.ToString();
        }

        // Returns the enum row content for the namespace file
        private string GetEnumString(IviComEnum ivicomEnum)
        {
            // Each row is built from a new copy of the row template, so tags replaced for one enum
            // do not affect the next.
            StringBuilder sb = new StringBuilder(Template.IviComNamespaceEnum);
            sb.Replace(Template.IviComEnumNameTag, ivicomEnum.Name);
            sb.Replace(Template.IviComEnumSummaryTag, TextUtility.TextToHtmlAttribute(ivicomEnum.HelpSummary));
            // The link is inserted after the name and summary. If a name or summary contains the
            // link tag text, that text is also replaced by the link.
            sb.Replace(Template.IviComEnumLinkTag, GetLink(ivicomEnum));
            return sb.ToString();
        }

        #endregion
    }
}

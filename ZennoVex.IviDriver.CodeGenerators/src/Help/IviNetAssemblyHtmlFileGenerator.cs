/*
 * Builds HTML help pages for an IviNetAssembly by filling placeholder tokens in template strings
 * with assembly data. Each public page method checks its arguments, stores the driver in
 * CurrentDriver, applies the header, footer and custom fields, and then inserts section HTML from
 * the Get*Section helpers. Each section helper takes item HTML from a Get*Items method. That
 * method drops types that IsNclType matches against the driver's type cache, sorts the rest, and
 * fills one per-item template for each type. A section's wrapper is emitted only when at least one
 * item remains. CurrentDriver is instance state written by every public call and read by the
 * filter, so calls on one instance must not overlap.
 */
using System;
using ZennoVex.IviDriver.CodeGenerators;
using System.Text;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.Utility;
using System.Linq;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Page generator for one assembly: one full overview page plus one node page per type kind,
    /// all drawn from the same section builders.
    /// </summary>
    public class IviNetAssemblyHtmlFileGenerator : IviNetDriverHtmlTemplatizedGenerator
    {
        /// <summary>
        /// Written at the start of every public page method and read only by IsNclType. While it is
        /// null, as before the first call, no type is filtered out.
        /// </summary>
        private DriverBase CurrentDriver { get; set; }
        
        /// <summary>
        /// The template goes to the base class, and the Template member used throughout this class
        /// supplies every page, section and item template string.
        /// </summary>
        public IviNetAssemblyHtmlFileGenerator(IviNetDriverHtmlTemplate template) : base(template)
        {
        }

        /// <summary>
        /// Shorthand for the non-design page; it passes false for design.
        /// </summary>
        public string GetFileContent(IviNetAssembly asm, DriverBase driver)
        {
            return GetFileContent(asm, driver, false);
        }

        /// <summary>
        /// Builds the full assembly page with every section. The design flag reaches only the
        /// header and the summary's design tags.
        /// </summary>
        public string GetFileContent(IviNetAssembly asm, DriverBase driver, bool design)
        {
            // Both checks run before CurrentDriver is assigned, so a null argument throws
            // ArgumentNullException and leaves the instance unchanged.
            if (asm == null)
            {
                throw new ArgumentNullException("asm");
            }
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }
            // This must come before the section calls below, because their type filter reads
            // CurrentDriver. Otherwise the sections would be filtered against the previous call's
            // driver, or not at all.
            this.CurrentDriver = driver;
            StringBuilder stringBuilder = new StringBuilder(Template.IviNetAssemblyFileContent);
            // The header receives the design flag but the footer does not.
            this.ReplaceHeader(driver, stringBuilder, design);
            this.ReplaceFooter(driver, stringBuilder);
            // Custom fields are applied under the "IviNetAssemblyExtra" name. Every node page
            // below uses the same name, so they all share one set of assembly custom fields.
            this.ReplaceCustomFields(asm.CustomFields, stringBuilder, "IviNetAssemblyExtra");
            // StringBuilder.Replace replaces every occurrence of the token. The namespace is
            // inserted without HTML encoding, and a null namespace simply removes the token.
            stringBuilder.Replace("@#DefaultNamespace#@", asm.DefaultNamespace);
            // The summary is first converted with TextToHtmlAttribute and then wrapped by
            // ReplaceDesignTags under "IviNetSummary". Only this full page fills
            // @#AssemblySummary#@; the node pages never do.
            stringBuilder.Replace("@#AssemblySummary#@", this.ReplaceDesignTags(TextUtility.TextToHtmlAttribute(asm.HelpSummary), "IviNetSummary", design));
            // Each section string is empty when its kind has no listed types. In that case the
            // token is replaced by nothing and no heading or table appears for that kind.
            stringBuilder.Replace("@#Classes#@", this.GetClassesSection(asm));
            stringBuilder.Replace("@#Exceptions#@", this.GetExceptionsSection(asm));
            stringBuilder.Replace("@#Interfaces#@", this.GetInterfacesSection(asm));
            stringBuilder.Replace("@#Enums#@", this.GetEnumsSection(asm));
            stringBuilder.Replace("@#Delegates#@", this.GetDelegatesSection(asm));
            stringBuilder.Replace("@#Structs#@", this.GetStructsSection(asm));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Non-design shorthand for the classes-only node page.
        /// </summary>
        public string GetClassesNodeFileContent(IviNetAssembly asm, DriverBase driver)
        {
            return GetClassesNodeFileContent(asm, driver, false);
        }
        
        /// <summary>
        /// Same steps as GetFileContent but with the classes node template and only the class
        /// section. No summary is filled in.
        /// </summary>
        public string GetClassesNodeFileContent(IviNetAssembly asm, DriverBase driver, bool design)
        {
            if (asm == null)
            {
                throw new ArgumentNullException("asm");
            }
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }
            // Set before GetClassesSection runs so that types from the driver's type cache are
            // left out of the list.
            this.CurrentDriver = driver;
            StringBuilder stringBuilder = new StringBuilder(Template.IviNetAssemblyClassesNodeFileContent);
            this.ReplaceHeader(driver, stringBuilder, design);
            this.ReplaceFooter(driver, stringBuilder);
            this.ReplaceCustomFields(asm.CustomFields, stringBuilder, "IviNetAssemblyExtra");
            stringBuilder.Replace("@#DefaultNamespace#@", asm.DefaultNamespace);
            stringBuilder.Replace("@#Classes#@", this.GetClassesSection(asm));
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Non-design shorthand for the exceptions node page.
        /// </summary>
        public string GetExceptionsNodeFileContent(IviNetAssembly asm, DriverBase driver)
        {
            return GetExceptionsNodeFileContent(asm, driver, false);
        }
        
        /// <summary>
        /// Builds the exceptions node page from its own template and the exception section.
        /// </summary>
        public string GetExceptionsNodeFileContent(IviNetAssembly asm, DriverBase driver, bool design)
        {
            if (asm == null)
            {
                throw new ArgumentNullException("asm");
            }
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }
            this.CurrentDriver = driver;
            StringBuilder stringBuilder = new StringBuilder(Template.IviNetAssemblyExceptionsNodeFileContent);
            this.ReplaceHeader(driver, stringBuilder, design);
            this.ReplaceFooter(driver, stringBuilder);
            this.ReplaceCustomFields(asm.CustomFields, stringBuilder, "IviNetAssemblyExtra");
            stringBuilder.Replace("@#DefaultNamespace#@", asm.DefaultNamespace);
            // The exception list is placed into the @#Classes#@ token of the exceptions node
            // template, not an @#Exceptions#@ token. The exceptions node template has to use that
            // token name.
            stringBuilder.Replace("@#Classes#@", this.GetExceptionsSection(asm));
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Non-design shorthand for the interfaces node page.
        /// </summary>
        public string GetInterfacesNodeFileContent(IviNetAssembly asm, DriverBase driver)
        {
            return GetInterfacesNodeFileContent(asm, driver, false);
        }

        /// <summary>
        /// Builds the interfaces node page, with only the interface section filled.
        /// </summary>
        public string GetInterfacesNodeFileContent(IviNetAssembly asm, DriverBase driver, bool design)
        {
            if (asm == null)
            {
                throw new ArgumentNullException("asm");
            }
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }
            this.CurrentDriver = driver;
            StringBuilder stringBuilder = new StringBuilder(Template.IviNetAssemblyInterfacesNodeFileContent);
            this.ReplaceHeader(driver, stringBuilder, design);
            this.ReplaceFooter(driver, stringBuilder);
            this.ReplaceCustomFields(asm.CustomFields, stringBuilder, "IviNetAssemblyExtra");
            stringBuilder.Replace("@#DefaultNamespace#@", asm.DefaultNamespace);
            stringBuilder.Replace("@#Interfaces#@", this.GetInterfacesSection(asm));
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Non-design shorthand for the enums node page.
        /// </summary>
        public string GetEnumsNodeFileContent(IviNetAssembly asm, DriverBase driver)
        {
            return GetEnumsNodeFileContent(asm, driver, false);
        }

        /// <summary>
        /// Builds the enums node page, with only the enum section filled.
        /// </summary>
        public string GetEnumsNodeFileContent(IviNetAssembly asm, DriverBase driver, bool design)
        {
            if (asm == null)
            {
                throw new ArgumentNullException("asm");
            }
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }
            this.CurrentDriver = driver;
            StringBuilder stringBuilder = new StringBuilder(Template.IviNetAssemblyEnumsNodeFileContent);
            this.ReplaceHeader(driver, stringBuilder, design);
            this.ReplaceFooter(driver, stringBuilder);
            this.ReplaceCustomFields(asm.CustomFields, stringBuilder, "IviNetAssemblyExtra");
            stringBuilder.Replace("@#DefaultNamespace#@", asm.DefaultNamespace);
            stringBuilder.Replace("@#Enums#@", this.GetEnumsSection(asm));
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Non-design shorthand for the structs node page.
        /// </summary>
        public string GetStructsNodeFileContent(IviNetAssembly asm, DriverBase driver)
        {
            return GetStructsNodeFileContent(asm, driver, false);
        }

        /// <summary>
        /// Builds the structs node page, with only the struct section filled.
        /// </summary>
        public string GetStructsNodeFileContent(IviNetAssembly asm, DriverBase driver, bool design)
        {
            if (asm == null)
            {
                throw new ArgumentNullException("asm");
            }
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }
            this.CurrentDriver = driver;
            StringBuilder stringBuilder = new StringBuilder(Template.IviNetAssemblyStructsNodeFileContent);
            this.ReplaceHeader(driver, stringBuilder, design);
            this.ReplaceFooter(driver, stringBuilder);
            this.ReplaceCustomFields(asm.CustomFields, stringBuilder, "IviNetAssemblyExtra");
            stringBuilder.Replace("@#DefaultNamespace#@", asm.DefaultNamespace);
            stringBuilder.Replace("@#Structs#@", this.GetStructsSection(asm));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Non-design shorthand for the delegates node page.
        /// </summary>
        public string GetDelegatesNodeFileContent(IviNetAssembly asm, DriverBase driver)
        {
            return GetDelegatesNodeFileContent(asm, driver, false);
        }
        
        /// <summary>
        /// Builds the delegates node page, with only the delegate section filled.
        /// </summary>
        public string GetDelegatesNodeFileContent(IviNetAssembly asm, DriverBase driver, bool design)
        {
            if (asm == null)
            {
                throw new ArgumentNullException("asm");
            }
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }
            this.CurrentDriver = driver;
            StringBuilder stringBuilder = new StringBuilder(Template.IviNetAssemblyDelegatesNodeFileContent);
            this.ReplaceHeader(driver, stringBuilder, design);
            this.ReplaceFooter(driver, stringBuilder);
            this.ReplaceCustomFields(asm.CustomFields, stringBuilder, "IviNetAssemblyExtra");
            stringBuilder.Replace("@#DefaultNamespace#@", asm.DefaultNamespace);
            stringBuilder.Replace("@#Delegates#@", this.GetDelegatesSection(asm));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Wraps the class item rows in the classes section template. If the filter leaves no
        /// class, it returns "" instead of an empty wrapper.
        /// </summary>
        private string GetClassesSection(IviNetAssembly asm)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string text = this.GetClassItems(asm);
            // Every item is added with AppendLine, so one surviving class already makes the length
            // greater than zero. For example, three classes that are all in the cache give "" and
            // no section at all.
            if (text.Length > 0)
            {
                stringBuilder.Append(Template.IviNetAssemblyClasses);
                // The item list replaces the double-at token @@#Symbol#@@ inside the section
                // template. This happens before the section is inserted into the page.
                stringBuilder.Replace("@@#Symbol#@@", text);
            }
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Exceptions use the same @@#Symbol#@@ token as classes, but their own wrapper template.
        /// </summary>
        private string GetExceptionsSection(IviNetAssembly asm)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string text = this.GetExceptionItems(asm);
            if (text.Length > 0)
            {
                stringBuilder.Append(Template.IviNetAssemblyExceptions);
                stringBuilder.Replace("@@#Symbol#@@", text);
            }
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// From here on, each kind has its own list token (@@#InterfaceSymbol#@@, @@#EnumSymbol#@@
        /// and so on) in its section template.
        /// </summary>
        private string GetInterfacesSection(IviNetAssembly asm)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string text = this.GetInterfaceItems(asm);
            if (text.Length > 0)
            {
                stringBuilder.Append(Template.IviNetAssemblyInterfaces);
                stringBuilder.Replace("@@#InterfaceSymbol#@@", text);
            }
            return stringBuilder.ToString();
        }
        
        private string GetEnumsSection(IviNetAssembly asm)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string text = this.GetEnumItems(asm);
            if (text.Length > 0)
            {
                stringBuilder.Append(Template.IviNetAssemblyEnums);
                stringBuilder.Replace("@@#EnumSymbol#@@", text);
            }
            return stringBuilder.ToString();
        }
        
        private string GetStructsSection(IviNetAssembly asm)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string text = this.GetStructItems(asm);
            if (text.Length > 0)
            {
                stringBuilder.Append(Template.IviNetAssemblyStructs);
                stringBuilder.Replace("@@#StructSymbol#@@", text);
            }
            return stringBuilder.ToString();
        }
        
        private string GetDelegatesSection(IviNetAssembly asm)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string text = this.GetDelegateItems(asm);
            if (text.Length > 0)
            {
                stringBuilder.Append(Template.IviNetAssemblyDelegates);
                stringBuilder.Replace("@@#DelegateSymbol#@@", text);
            }
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Lists classes that the filter keeps, sorted by NameWithGenericArguments. Sorting uses
        /// the default string comparer, so the order is culture-sensitive. Each row ends with a
        /// line break.
        /// </summary>
        private string GetClassItems(IviNetAssembly asm)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (IviNetClass current in from type in asm.Classes
            where this.IsNotNclType(type)
            orderby type.NameWithGenericArguments
            select type)
            {
                // The row template is passed in, so GetClassItem can serve both classes and
                // exceptions.
                stringBuilder.AppendLine(this.GetClassItem(current, Template.IviNetAssemblyClass));
            }
            return stringBuilder.ToString();
        }

        private string GetExceptionItems(IviNetAssembly asm)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (IviNetException current in from type in asm.Exceptions
                where this.IsNotNclType(type)
                orderby type.NameWithGenericArguments
                select type)
            {
                // Exceptions reuse GetClassItem with the exception row template, and each
                // IviNetException is accepted as an IviNetClass. That means exception rows fill
                // the same @#Name#@, @#Summary#@ and @#Link#@ tokens as class rows.
                stringBuilder.AppendLine(this.GetClassItem(current, Template.IviNetAssemblyException));
            }
            return stringBuilder.ToString();
        }
        
        private string GetInterfaceItems(IviNetAssembly asm)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Interfaces are sorted by NameWithGenericArguments, like classes and exceptions.
            foreach (IviNetInterface current in from type in asm.Interfaces
            where this.IsNotNclType(type)
            orderby type.NameWithGenericArguments
            select type)
            {
                stringBuilder.AppendLine(this.GetInterfaceItem(current));
            }
            return stringBuilder.ToString();
        }
        
        private string GetEnumItems(IviNetAssembly asm)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Enums, structs and delegates are sorted by NamespaceQualifiedName instead. Types in
            // different namespaces are therefore grouped by namespace first.
            foreach (IviNetEnum current in from type in asm.Enums
            where this.IsNotNclType(type)
            orderby type.NamespaceQualifiedName
            select type)
            {
                stringBuilder.AppendLine(this.GetEnumItem(current));
            }
            return stringBuilder.ToString();
        }
        
        private string GetStructItems(IviNetAssembly asm)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (IviNetStruct current in from type in asm.Structs
            where this.IsNotNclType(type)
            orderby type.NamespaceQualifiedName
            select type)
            {
                stringBuilder.AppendLine(this.GetStructItem(current));
            }
            return stringBuilder.ToString();
        }
        
        private string GetDelegateItems(IviNetAssembly asm)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (IviNetDelegate current in from type in asm.Delegates
            where this.IsNotNclType(type)
            orderby type.NamespaceQualifiedName
            select type)
            {
                stringBuilder.AppendLine(this.GetDelegateItem(current));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Fills one row from the template text it is given. The summary is HTML-attribute encoded,
        /// while the name comes from the PageContent name formatter and the link from GetLink.
        /// </summary>
        private string GetClassItem(IviNetClass cls, string text)
        {
            var stringBuilder = new StringBuilder(text);
            stringBuilder.Replace("@#Name#@", IviNetDriverNameFormatters.PageContent.GetName(cls));
            stringBuilder.Replace("@#Summary#@", TextUtility.TextToHtmlAttribute(cls.HelpSummary));
            stringBuilder.Replace("@#Link#@", this.GetLink(cls));
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Fills the interface row template using interface-specific token names.
        /// </summary>
        private string GetInterfaceItem(IviNetInterface intf)
        {
            var stringBuilder = new StringBuilder(Template.IviNetAssemblyInterface);
            stringBuilder.Replace("@#InterfaceName#@", IviNetDriverNameFormatters.PageContent.GetName(intf));
            stringBuilder.Replace("@#InterfaceSummary#@", TextUtility.TextToHtmlAttribute(intf.HelpSummary));
            stringBuilder.Replace("@#InterfaceLink#@", this.GetLink(intf));
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Fills the enum row template using enum-specific tokens.
        /// </summary>
        private string GetEnumItem(IviNetEnum enm)
        {
            var stringBuilder = new StringBuilder(Template.IviNetAssemblyEnum);
            stringBuilder.Replace("@#EnumName#@", IviNetDriverNameFormatters.PageContent.GetName(enm));
            stringBuilder.Replace("@#EnumSummary#@", TextUtility.TextToHtmlAttribute(enm.HelpSummary));
            stringBuilder.Replace("@#EnumLink#@", this.GetLink(enm));
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Fills the struct row template using struct-specific tokens.
        /// </summary>
        private string GetStructItem(IviNetStruct strct)
        {
            var stringBuilder = new StringBuilder(Template.IviNetAssemblyStruct);
            stringBuilder.Replace("@#StructName#@", IviNetDriverNameFormatters.PageContent.GetName(strct));
            stringBuilder.Replace("@#StructSummary#@", TextUtility.TextToHtmlAttribute(strct.HelpSummary));
            stringBuilder.Replace("@#StructLink#@", this.GetLink(strct));
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Fills the delegate row template using delegate-specific tokens.
        /// </summary>
        private string GetDelegateItem(IviNetDelegate del)
        {
            var stringBuilder = new StringBuilder(Template.IviNetAssemblyDelegate);
            stringBuilder.Replace("@#DelegateName#@", IviNetDriverNameFormatters.PageContent.GetName(del));
            stringBuilder.Replace("@#DelegateSummary#@", TextUtility.TextToHtmlAttribute(del.HelpSummary));
            stringBuilder.Replace("@#DelegateLink#@", this.GetLink(del));
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// Returns true only when a driver is set and the type reports itself as an NCL type
        /// against that driver's IviNetTypeCache. With no driver, nothing is treated as NCL.
        /// </summary>
        private bool IsNclType(IviNetType type)
        {
            return this.CurrentDriver != null && type.IsNclType(this.CurrentDriver.IviNetTypeCache);
        }
        
        /// <summary>
        /// Each of these overloads takes one type kind used in the LINQ where clauses and negates
        /// IsNclType for it. Every kind goes through the same cache check.
        /// </summary>
        private bool IsNotNclType(IviNetClass type)
        {
            return !this.IsNclType(type);
        }
        
        private bool IsNotNclType(IviNetException type)
        {
            return !this.IsNclType(type);
        }
        
        private bool IsNotNclType(IviNetInterface type)
        {
            return !this.IsNclType(type);
        }
        
        private bool IsNotNclType(IviNetEnum type)
        {
            return !this.IsNclType(type);
        }
        
        private bool IsNotNclType(IviNetStruct type)
        {
            return !this.IsNclType(type);
        }
        
        /// <summary>
        /// Delegates are filtered by the same rule as the other five kinds. A type that IsNclType
        /// matches is missing from both the full page and its node page.
        /// </summary>
        private bool IsNotNclType(IviNetDelegate type)
        {
            return !this.IsNclType(type);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.IO;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Base class for HTML driver interface generators.
    /// </summary>
    public abstract class IviComDriverHtmlTemplatizedGenerator
    {
        #region Fields
        public const string EditHint = " (edit here) ";
        private readonly IviComDriverHtmlTemplate m_template;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new <see cref="IviComDriverHtmlTemplatizedGenerator" /> object.
        /// </summary>
        /// <param name="template">
        /// The <see cref="IviComDriverHtmlTemplate" /> to use to format the HTML
        /// interface file.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="template" /> is a null value.
        /// </exception>
        protected IviComDriverHtmlTemplatizedGenerator(
            IviComDriverHtmlTemplate template)
        {
            // Every method reads Template, so it may never be null after construction.
            if (template == null) throw new ArgumentNullException("template");
            m_template = template;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The <see cref="IviComDriverHtmlTemplate" /> being used to format
        /// the HTML file.
        /// </summary>
        public IviComDriverHtmlTemplate Template
        {
            get { return m_template; }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Determines if the <paramref name="type" /> should be linked to.
        /// </summary>
        /// <param name="type">
        /// The <see cref="IviComType" />.
        /// </param>
        /// <returns>
        /// <b>true</b> if <paramref name="type" /> should be linked to.
        /// <b>false</b> otherwise.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="type" /> is a null value.
        /// </exception>
        protected bool ShouldLinkType(IviComType type)
        {
            // Only user-defined types from a library that is not imported get links, since
            // imported libraries have no pages of their own here.
            if (type == null) throw new ArgumentNullException("type");
            var ut = type as IviComUserDefinedType;
            return ut != null && !ut.ParentTypeLibrary.IsImported;
        }

        /// <summary>
        /// Gets the name of the HTML anchor for the specified
        /// <see cref="IviComTypeLibrary" />.
        /// </summary>
        /// <param name="typeLib">
        /// The <see cref="IviComTypeLibrary" />.
        /// </param>
        /// <returns>
        /// The name of the HTML anchor for the specified
        /// <see cref="IviComTypeLibrary" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="typeLib" /> is a null value.
        /// </exception>
        protected string GetLink(IviComTypeLibrary typeLib)
        {
            if (typeLib == null) throw new ArgumentNullException("typeLib");
            return typeLib.GetHtmlAnchor();
        }

        /// <summary>
        /// Gets the name of the HTML anchor for the specified
        /// <see cref="IviComClass" />.
        /// </summary>
        /// <param name="cls">
        /// The <see cref="IviComClass" />.
        /// </param>
        /// <returns>
        /// The name of the HTML anchor for the specified
        /// <see cref="IviComClass" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="cls" /> is a null value.
        /// </exception>
        protected string GetLink(IviComClass cls)
        {
            if (cls == null) throw new ArgumentNullException("cls");
            return cls.GetHtmlAnchor();
        }

        /// <summary>
        /// Gets the name of the HTML anchor for the specified
        /// <see cref="IviComInterface" />.
        /// </summary>
        /// <param name="intf">
        /// The <see cref="IviComInterface" />.
        /// </param>
        /// <returns>
        /// The name of the HTML anchor for the specified
        /// <see cref="IviComInterface" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="intf" /> is a null value.
        /// </exception>
        protected string GetLink(IviComInterface intf)
        {
            if (intf == null) throw new ArgumentNullException("intf");
            return intf.GetHtmlAnchor();
        }

        /// <summary>
        /// Gets the name of the HTML anchor for the specified
        /// <see cref="IviComEnum" />.
        /// </summary>
        /// <param name="enm">
        /// The <see cref="IviComEnum" />.
        /// </param>
        /// <returns>
        /// The name of the HTML anchor for the specified
        /// <see cref="IviComEnum" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="enm" /> is a null value.
        /// </exception>
        protected string GetLink(IviComEnum enm)
        {
            if (enm == null) throw new ArgumentNullException("enm");
            return enm.GetHtmlAnchor();
        }

        /// <summary>
        /// Gets the name of the HTML anchor for the specified
        /// <see cref="IviComMethod" />.
        /// </summary>
        /// <param name="meth">
        /// The <see cref="IviComMethod" />.
        /// </param>
        /// <returns>
        /// The name of the HTML anchor for the specified
        /// <see cref="IviComMethod" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="meth" /> is a null value.
        /// </exception>
        protected string GetLink(IviComMethod meth)
        {
            if (meth == null) throw new ArgumentNullException("meth");
            return meth.GetHtmlAnchor();
        }

        /// <summary>
        /// Gets the name of the HTML anchor for the specified
        /// <see cref="IviComProperty" />.
        /// </summary>
        /// <param name="prop">
        /// The <see cref="IviComProperty" />.
        /// </param>
        /// <returns>
        /// The name of the HTML anchor for the specified
        /// <see cref="IviComProperty" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="prop" /> is a null value.
        /// </exception>
        protected string GetLink(IviComProperty prop)
        {
            if (prop == null) throw new ArgumentNullException("prop");
            return prop.GetHtmlAnchor();
        }

        protected string GetLink(IviComType type)
        {
            if (type == null) throw new ArgumentNullException("type");
            return type.GetHtmlAnchor();
        }

        protected string GetLink(IviCFunction func)
        {
            if (func == null) throw new ArgumentNullException("func");
            return func.GetHtmlAnchor();
        }

        protected string GetLink(IviCAttribute attr)
        {
            if (attr == null) throw new ArgumentNullException("attr");
            return attr.GetHtmlAnchor();
        }

        protected string GetLink(IviCBranchNode branch)
        {
            if (branch == null) throw new ArgumentNullException("branch");
            return branch.GetHtmlAnchor();
        }

        protected string GetLink(
            IviCLibrary library,
            IviCLibraryHtmlFileGenerator.PageKind kind)
        {
            if (library == null) throw new ArgumentNullException("library");
            return library.GetHtmlAnchor(kind);
        }

        /// <summary>
        /// In design mode the text is wrapped in the design wrapper, with id as format argument 0
        /// and the text as argument 1. Otherwise the text is returned unchanged.
        /// </summary>
        protected string ReplaceDesignTags(
            string text,
            string id,
            bool design)
        {
            if (text == null) throw new ArgumentNullException("text");
            if (id == null) throw new ArgumentNullException("id");
            return design ?
                String.Format(
                    IviComDriverHtmlTemplate.DesignEmptyWrapper,
                    id,
                    text) :
                text;
        }

        protected void ReplaceHeader(
            DriverBase driver,
            StringBuilder source)
        {
            ReplaceHeader(driver, source, false);
        }

        /// <summary>
        /// Replaces the header placeholders. Project name, title and creator text are always
        /// filled. The four common placeholders receive stylesheet-only or empty content in design
        /// mode and the full script, cookie and language content otherwise.
        /// </summary>
        protected void ReplaceHeader(
            DriverBase driver,
            StringBuilder source,
            bool design)
        {
            if (driver == null) throw new ArgumentNullException("driver");
            if (source == null) throw new ArgumentNullException("source");
            source.Replace(
                IviComDriverHtmlTemplate.ProjectName,
                driver.ProjectName);
            // The title and creator text have their spaces turned into non-breaking spaces so they
            // do not wrap on the page.
            source.Replace(
                IviComDriverHtmlTemplate.HeaderTitlePlaceholder,
                GetHeaderTitle(driver).TextToHtmlNonBreakingSpace());
            source.Replace(
                IviComDriverHtmlTemplate.CreatedWithZennoVexIviDriverWizard,
                Template.CreatedWithNimbus.TextToHtmlNonBreakingSpace());
            if (design)
            {
                // Clear real replacements from source
                source.Replace(
                    IviComDriverHtmlTemplate.CommonStyleSheetCssPlaceholder,
                    Template.CommonStyleSheetCss);
                source.Replace(
                    IviComDriverHtmlTemplate.CommonObjectCookiePlaceholder,
                    String.Empty);
                source.Replace(
                    IviComDriverHtmlTemplate.CommonDevLangsDropdownPlaceholder,
                    String.Empty);
                source.Replace(
                    IviComDriverHtmlTemplate.CommonDevLangsMenuPlaceholder,
                    String.Empty);
            }
            else
            {
                // Keep actual replacements in source
                source.Replace(
                    IviComDriverHtmlTemplate.CommonStyleSheetCssPlaceholder,
                    Template.CommonStyleSheetScript);
                source.Replace(
                    IviComDriverHtmlTemplate.CommonObjectCookiePlaceholder,
                    Template.CommonObjectCookie);
                source.Replace(
                    IviComDriverHtmlTemplate.CommonDevLangsDropdownPlaceholder,
                    Template.CommonDevLangsDropdown);
                source.Replace(
                    IviComDriverHtmlTemplate.CommonDevLangsMenuPlaceholder,
                    Template.CommonDevLangsMenu);
            }
        }

        protected void ReplaceFooter(
            DriverBase driver,
            StringBuilder source)
        {
            if (driver == null) throw new ArgumentNullException("driver");
            if (source == null) throw new ArgumentNullException("source");
            source.Replace(
                IviComDriverHtmlTemplate.FooterPlaceholder,
                GetFooterText(driver));
        }

        /// <summary>
        /// Fills every custom field placeholder of the given field type. A field with a value gets
        /// that value, hyperlinks processed, inside the field template. A field with no value has
        /// its placeholder removed. A field with a value but no field template keeps its
        /// placeholder unchanged.
        /// </summary>
        protected void ReplaceCustomFields(
            DriverBase driver,
            Dictionary<string, string> customFields,
            StringBuilder source,
            string fieldType)
        {
            if (customFields == null)
                throw new ArgumentNullException("customFields");
            if (source == null) throw new ArgumentNullException("source");
            if (fieldType == null) throw new ArgumentNullException("fieldType");
            foreach (string customFieldName in Template
                .GetCustomFieldNames(fieldType))
            {
                // The placeholder text is built from the field type and field name, so the same
                // field name under different field types maps to different placeholders.
                var customFieldNameToReplace = string.Format(
                    IviComDriverHtmlTemplate.CustomFieldFormat,
                    fieldType,
                    customFieldName);
                string customFieldValue;
                if (customFields.TryGetValue(
                    customFieldName,
                    out customFieldValue))
                {
                    var customFieldTemplate = Template
                        .GetCustomFieldTemplate(fieldType, customFieldName);
                    if (customFieldTemplate != null)
                    {
                        // Hyperlinks are converted before the value is placed into the field
                        // template, so only links in the user's value are rewritten, never links
                        // in the template itself.
                        customFieldValue = ProcessHyperlinks(
                            driver,
                            customFieldValue);
                        customFieldTemplate = customFieldTemplate.Replace(
                            IviComDriverHtmlTemplate.CustomFieldValue,
                            customFieldValue);
                        source.Replace(
                            customFieldNameToReplace,
                            customFieldTemplate);
                    }
                }
                else
                {
                    source.Replace(customFieldNameToReplace, String.Empty);
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Rewrites every href in the fragment through ConvertClassicIviToCanonical. Text without
        /// any href is returned as given, so plain text is not reformatted by the HTML parser.
        /// </summary>
        private string ProcessHyperlinks(DriverBase driver, string text)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(text);
            // DescendantsAndSelf also covers a fragment whose root node is itself an anchor.
            var hrefAttrs = doc.DocumentNode.DescendantsAndSelf("a")
                .SelectMany(node => node.Attributes)
                .Where(attr => attr.Name == "href")
                .ToList();
            if (!hrefAttrs.Any()) return text;
            foreach (var hrefAttr in hrefAttrs)
            {
                hrefAttr.Value = ConvertClassicIviToCanonical(
                    driver,
                    hrefAttr.Value);
            }
            var writer = new StringWriter();
            // Empty nodes are written in closed form so the saved fragment keeps valid markup
            // after the round trip.
            doc.OptionWriteEmptyNodes = true;
            doc.Save(writer);
            return writer.ToString();
        }

        private string ConvertClassicIviToCanonical(
            DriverBase driver,
            string hrefAttrValue)
        {
            // The legacy init-code token resolves from the driver base name alone, before any type
            // library lookup, so it works even when no matching interface or function exists.
            if (hrefAttrValue == "@DriverNameInitCode")
            {
                return driver.BaseName + "InitializeWithChannels";
            }

            // Exactly one dot means an Interface.Member reference; zero or two or more dots fall
            // to the unqualified search below. For example "IFoo.Bar" splits into "IFoo" and
            // "Bar", while "A.B.C" is treated as a plain name.
            if (hrefAttrValue.Count(ch => ch == '.') == 1)
            {
                // Dotid
                var parts = hrefAttrValue.Split('.');
                // The driver's own type library is searched first, then every referenced library,
                // so a local interface wins over an imported one with the same name.
                IviComInterface intf = (new[] { driver.IviCom.TypeLib })
                    .Concat(driver.IviCom.TypeLib.GetAllReferencedTypeLibraries())
                    .SelectMany(tl => tl.Interfaces)
                    .FirstOrDefault(i => i.Name == parts[0]);
                if (intf != null)
                {
                    // When the member is found it is either a method or a property; anything else
                    // reaching the cast would throw InvalidCastException.
                    var member = intf.GetAllMembers(false).FirstOrDefault(
                        m => m.Name == parts[1]);
                    // If the interface or member is missing, the value is not returned here but
                    // falls through to the IVI-C lookups below.
                    if (member != null)
                    {
                        var meth = member as IviComMethod;
                        return meth != null
                            ? GetLink(meth)
                            : GetLink((IviComProperty)member);
                    }
                }
            }
            else
            {
                // Inqualified Id
                var typeLibs = (new[] { driver.IviCom.TypeLib })
                    .Concat(driver.IviCom.TypeLib.GetAllReferencedTypeLibraries())
                    .ToList();

                // Lookup order is interface, then class, then enum, so a name shared by several
                // kinds always links to the interface first.
                var intf = typeLibs
                    .SelectMany(tl => tl.Interfaces)
                    .FirstOrDefault(i => i.Name == hrefAttrValue);
                if (intf != null)
                {
                    return GetLink(intf);
                }

                var cls = typeLibs
                    .SelectMany(tl => tl.Classes)
                    .FirstOrDefault(i => i.Name == hrefAttrValue);
                if (cls != null)
                {
                    return GetLink(cls);
                }

                var enm = typeLibs
                    .SelectMany(tl => tl.Enums)
                    .FirstOrDefault(i => i.Name == hrefAttrValue);
                if (enm != null)
                {
                    return GetLink(enm);
                }
            }

            // IVI-C lookups run only for drivers that have an IVI-C library, and only after every
            // COM lookup has failed to match.
            if (driver.IviC != null)
            {
                if (hrefAttrValue == "@DriverNameInitializeWithChannels")
                {
                    return driver.IviC.Library.Prefix +
                           "InitializeWithChannels";
                }

                // Functions are tried before attributes, so a name matching both links to the
                // function.
                var func = driver.IviC.Library.FindFunctionByName(
                    hrefAttrValue,
                    false);
                if (func != null)
                {
                    return GetLink(func);
                }

                var attr = driver.IviC.Library.FindAttributeByName(
                    hrefAttrValue,
                    false);
                if (attr != null)
                {
                    return GetLink(attr);
                }
            }

            // Unresolved values are returned unchanged, which keeps ordinary URLs and unknown
            // references intact.
            return hrefAttrValue;
        }
        #endregion

        /// <summary>
        /// Fills the common index template with the F and K values, replacing every occurrence of
        /// each.
        /// </summary>
        protected string GetIndexValue(string fName, string kName)
        {
            if (fName == null) throw new ArgumentNullException("fName");
            if (kName == null) throw new ArgumentNullException("kName");
            var output = new StringBuilder(Template.CommonIndexValue);
            output.Replace(IviComDriverHtmlTemplate.F, fName);
            output.Replace(IviComDriverHtmlTemplate.K, kName);
            return output.ToString();
        }

        /// <summary>
        /// Turns the qualified name into an anchor by replacing the dot character with the sharp
        /// character. An empty name gives an empty anchor.
        /// </summary>
        protected string GetRepCapAnchorFromDriver(DriverBase driver, RepeatedCapability repCap)
        {
#pragma warning disable 612,618
            return GetRepCapQualifiedNameFromDriver(driver, repCap).Replace(IviComDriverHtmlTemplate.DotCharacter, IviComDriverHtmlTemplate.SharpCharacter);
#pragma warning restore 612,618
        }

        /// <summary>
        /// Returns the name only when the capability belongs to this driver; otherwise an empty
        /// string, never null.
        /// </summary>
        protected string GetRepCapQualifiedNameFromDriver(DriverBase driver, RepeatedCapability repCap)
        {
            if (driver == null) throw new ArgumentNullException("driver");
            if (repCap == null) throw new ArgumentNullException("repCap");
            if (driver.RepeatedCapabilities.Contains(repCap))
            {
                return repCap.Name;
            }

            return string.Empty;
        }

        private string GetHeaderTitle(DriverBase driver)
        {
            var header = new StringBuilder(Template.HeaderTitle);
            header.Replace(IviComDriverHtmlTemplate.DN, driver.ProjectName);
            return header.ToString();
        }

        private string GetFooterText(DriverBase driver)
        {
            var footer = new StringBuilder(Template.Footer);
            footer.Replace(
                IviComDriverHtmlTemplate.EmailText,
                GetEmailText(driver));
            footer.Replace(IviComDriverHtmlTemplate.YRN, driver.Copyright);
            footer.Replace(IviComDriverHtmlTemplate.DV, driver.DriverVendor);
            return footer.ToString();
        }

        /// <summary>
        /// An empty support email gives an empty string, which removes the email line from the
        /// footer.
        /// </summary>
        private string GetEmailText(DriverBase driver)
        {
            var email = new StringBuilder();
            // A null HelpSupportEmail would throw here; callers are expected to supply an empty
            // string instead.
            if (driver.HelpSupportEmail.Length > 0)
            {
                email.Append(Template.FooterEmail);
                email.Replace(
                    IviComDriverHtmlTemplate.Email,
                    driver.HelpSupportEmail);
                email.Replace(IviComDriverHtmlTemplate.DN, driver.ProjectName);
            }
            return email.ToString();
        }
    }
}

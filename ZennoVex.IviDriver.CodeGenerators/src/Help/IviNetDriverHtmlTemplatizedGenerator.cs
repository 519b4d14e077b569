/*
 * Fills the placeholders of an IviNetDriverHtmlTemplate (markers such as "$$$NAME$$$") to build
 * HTML help pages for .NET driver APIs, as a base for concrete page generators. The GetLink
 * overloads map assemblies, types and members to help file names. For a constructed generic type
 * or a member of one, they first switch to the generic type definition, so every instantiation
 * links to the same page. The Replace methods edit a StringBuilder owned by the caller in place,
 * taking their text from the template that is set once in the constructor. Each
 * StringBuilder.Replace swaps every occurrence of its marker, so a marker repeated in a page is
 * filled everywhere at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZennoVex.Utility;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
	/// <summary>
	/// abstract base class of various .Net document generators
	/// </summary>
	public abstract class IviNetDriverHtmlTemplatizedGenerator
	{
	    public const string EditHint = " (edit here) ";

	    /// <summary>
	    /// Set only by the constructor, which rejects null, so every Template lookup below can
	    /// assume a template exists.
	    /// </summary>
	    private IviNetDriverHtmlTemplate m_template;

	    #region Private Methods

	    /// <summary>
	    /// A type counts as imported when it is imported itself or when its generic type definition
	    /// is. So a constructed type built from an imported definition is treated as imported even
	    /// if its type arguments are local.
	    /// </summary>
	    private bool IsImported(IviNetType type)
	    {
	        if (type.IsImported)
	            return true;

	        if ((type.GenericTypeDefinition != null) && (type.GenericTypeDefinition.IsImported))
	            return true;

	        return false;
	    }

	    /// <summary>
	    /// Matches by C# signature text built from type, parameters and generic parameters, so
	    /// overloads with the same name but different parameter lists are told apart. Returns the
	    /// first match, or null when none matches; GetLink then keeps the original method.
	    /// </summary>
	    private IviNetMethod FindCorrepondingMethod(IviNetMethodCollection methods, IviNetMethod reference)
	    {
	        const ZennoVex.IviDriver.ObjectModel.IviNet.FormatOptions signumOptions
                = FormatOptions.AddType
                | FormatOptions.AddParameters
                | FormatOptions.AddGenericParameters;

	        string referenceMethodSignature = reference.GetCSharpSignature(signumOptions);
	        return methods.FirstOrDefault(m => m.GetCSharpSignature(signumOptions) == referenceMethodSignature);
	    }

	    /// <summary>
	    /// Same signature-based matching as for methods, so indexers that differ only in parameters
	    /// resolve to different properties; yields null when nothing matches.
	    /// </summary>
	    private IviNetProperty FindCorrepondingProperty(NamedItemCollection<IviNetProperty> properties, IviNetProperty referenceProperty)
	    {
	        const ZennoVex.IviDriver.ObjectModel.IviNet.FormatOptions signumOptions 
                = FormatOptions.AddType
                | FormatOptions.AddParameters
                | FormatOptions.AddGenericParameters;
	        string referencePropertySignature = referenceProperty.GetCSharpSignature(signumOptions);
	        return properties.FirstOrDefault(p => p.GetCSharpSignature(signumOptions) == referencePropertySignature);
	    }
        
		#endregion

        #region ** constructor

		/// <param name="template"> Html-template for CSharp API documentation </param>
		protected IviNetDriverHtmlTemplatizedGenerator(IviNetDriverHtmlTemplate template)
		{
            if (template == null)
                throw new ArgumentNullException("template");

			m_template = template;
		}

        #endregion

        #region ** properties

		/// <summary>
		/// Html-template for target platform API documentation.
		/// </summary>
		public IviNetDriverHtmlTemplate Template
		{
 			get { return m_template; }
		}
        
        #endregion

        #region ** protected methods

        /// <summary>
        /// Imported assemblies get an empty string instead of a file name, since their pages are
        /// not generated from this driver.
        /// </summary>
        protected string GetLink(ZennoVex.IviDriver.ObjectModel.IviNet.IviNetAssembly asm)
        {
            if (asm == null)
                throw new ArgumentNullException("asm");

            if (asm.IsImported == false)
            {
                return asm.GetSafeHtmlNamespaceAssemblyFilename();
            }
            else
                return String.Empty;
        }
        
        /// <summary>
        /// Array-like or reference types are unwrapped to their root element type before deciding,
        /// so an array of arrays of a local type is linked like the local type itself. Imported
        /// types and generic parameters are never linked.
        /// </summary>
        protected bool ShouldLinkType(IviNetType type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            if (type.HasElementType && type.RootElementType != null)
                type = type.RootElementType;

            return (IsImported(type) == false && !type.IsGenericParameter);
        }

        protected string GetLink(IviNetType type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            // A constructed generic type is redirected to its definition so that all
            // instantiations share one page.
            if ((type.GenericTypeDefinition != null) && (type != type.GenericTypeDefinition))
                type = type.GenericTypeDefinition;

            return type.GetSafeHtmlQualifiedName();
        }

        protected string GetLink(IviNetClass cls)
        {
            if (cls == null)
                throw new ArgumentNullException("cls");

            // Unlike the type, interface and enum overloads, classes link by their small qualified
            // name.
            if ((cls.GenericTypeDefinition != null) && (cls != cls.GenericTypeDefinition))
                cls = cls.GenericTypeDefinition;

            return cls.GetSafeHtmlSmallQualifiedName();
        }

        protected string GetLink(IviNetInterface intf)
        {
            if (intf == null)
                throw new ArgumentNullException("intf");

            if ((intf.GenericTypeDefinition != null) && (intf != intf.GenericTypeDefinition))
                intf = intf.GenericTypeDefinition;

            return intf.GetSafeHtmlQualifiedName();
        }

		protected string GetLink(IviNetEnum enm)
		{
            if (enm == null)
                throw new ArgumentNullException("enm");

            if ((enm.GenericTypeDefinition != null) && (enm != enm.GenericTypeDefinition))
                enm = enm.GenericTypeDefinition;

            return enm.GetSafeHtmlQualifiedName();
        }

        protected string GetLink(IviNetEvent evt)
        {
            if (evt == null)
                throw new ArgumentNullException("evt");

            // Events cannot be overloaded, so the matching event on the generic definition is
            // found by name alone; if none is found the event's own page is used.
            if (evt.ParentType.GenericTypeDefinition != null && evt.ParentType != evt.ParentType.GenericTypeDefinition)
            {
                IviNetEvent refEvt = evt.ParentType.GenericTypeDefinition.Events
                                                   .Where(e => e.Name == evt.Name)
                                                   .FirstOrDefault();
                if (refEvt != null)
                    evt = refEvt;
            }

            return IviNetDriverHelpTopicFilePaths.GetIviNetEventFileName(evt);
		}

        protected string GetLink(IviNetMethod meth, bool isOverloaded)
        {
            if (meth == null)
                throw new ArgumentNullException("meth");

            // The method on the generic definition is found by full signature rather than name,
            // because names alone are ambiguous among overloads.
            if (meth.ParentType.GenericTypeDefinition != null && (meth.ParentType != meth.ParentType.GenericTypeDefinition))
            {
                IviNetMethod refMethod = FindCorrepondingMethod(meth.ParentType.GenericTypeDefinition.Methods, meth);
                if (refMethod != null)
                    meth = refMethod;
            }
 
            // An overloaded method links the page shared by its overloads.
            if (isOverloaded)
                return IviNetDriverHelpTopicFilePaths.GetIviNetOverloadedMethodFileName(meth);
            else
                return IviNetDriverHelpTopicFilePaths.GetIviNetMethodFileName(meth);
		}

		protected string GetLink(IviNetProperty prop)
		{
            if (prop == null)
                throw new ArgumentNullException("prop");

            // Properties of a constructed generic type are resolved to the definition's property
            // by signature; an unmatched property keeps its own file name.
            if (prop.ParentType.GenericTypeDefinition != null && (prop.ParentType != prop.ParentType.GenericTypeDefinition))
            {
                IviNetProperty refProp = FindCorrepondingProperty(prop.ParentType.GenericTypeDefinition.Properties, prop);
                if (refProp != null)
                    prop = refProp;
            }

            return IviNetDriverHelpTopicFilePaths.GetIviNetPropertyFileName(prop);
        }

        /// <summary>
        /// Gives the word used in page text for the declaring type. Structs read as "structure",
        /// and any other kind of parent, such as an enum or delegate, yields an empty string.
        /// </summary>
        protected string GetParentTypeKind(IviNetTypeMember member)
        {
            if (member == null)
                throw new ArgumentNullException("member");

            if (member.ParentType is IviNetClass)
                return "class";

            if (member.ParentType is IviNetStruct)
                return "structure";

            if (member.ParentType is IviNetInterface)
                return "interface";
            
            return String.Empty;
        }

        /// <summary>
        /// In design mode the text is wrapped in ide markers that carry the id. For example, id
        /// "Title" and text "X" give "&lt;!-- ideTitle --&gt;X&lt;!-- /ide --&gt;". Otherwise the
        /// text is returned unchanged.
        /// </summary>
        protected string ReplaceDesignTags(string text, string id, bool design)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            if (id == null)
                throw new ArgumentNullException("id");

            if (design)
                return String.Format("<!-- ide{0} -->{1}<!-- /ide -->", id, text);
            else
                return text;
        }

        protected void ReplaceHeader(DriverBase driver, StringBuilder source)
        {
            ReplaceHeader(driver, source, false);
        }

        /// <summary>
        /// The design flag picks between two header sets. Design mode inlines the CSS and blanks
        /// the cookie, dropdown and onload placeholders. Normal mode inserts the script-based
        /// stylesheet, cookie handling and the language dropdown and menu.
        /// </summary>
        protected void ReplaceHeader(DriverBase driver, StringBuilder source, bool design)
        {
            if (driver == null)
                throw new ArgumentNullException("driver");

            if (source == null)
                throw new ArgumentNullException("source");

            source.Replace("$$$NAME$$$", driver.ProjectName);
            // The version slot receives the template's header title with the project name filled
            // in, and its spaces are made non-breaking so it does not wrap.
            source.Replace("$$$VERSION$$$", ZennoVex.Utility.TextUtility.TextToHtmlNonBreakingSpace(GetDriverVersionString(driver)));
            source.Replace("$$$RELEASE$$$", ZennoVex.Utility.TextUtility.TextToHtmlNonBreakingSpace(Template.CreatedWithNimbus));

            if (design)
            {
                // design mode requires inline style sheets
                source.Replace("$$$STYLESHEET$$$", Template.CommonStyleSheetCss);

                // design mode does not require cookie handling
                source.Replace("$$$COOKIE$$$", String.Empty);

                source.Replace("$$$MOUSEDOWNMOUSEUPFN$$$", String.Empty);
                source.Replace("$$$DOCUMENTONONLOAD$$$", String.Empty);
            }
            else
            {
                source.Replace("$$$STYLESHEET$$$", Template.CommonStyleSheetScript);

                // adds cookie handling
                source.Replace("$$$COOKIE$$$", Template.CommonObjectCookie);

                // adds inner html for the dev languages dropdown
                source.Replace("$$$MOUSEDOWNMOUSEUPFN$$$", Template.CommonDevLangsDropdown);

                source.Replace("$$$DOCUMENTONONLOAD$$$", Template.CommonDevLangsMenu);
            }
        }

        protected void ReplaceFooter(DriverBase driver, StringBuilder source)
        {
            if (driver == null)
                throw new ArgumentNullException("driver");

            if (source == null)
                throw new ArgumentNullException("source");

            source.Replace("$$$FOOTER$$$", GetDriverCopyrightHtmlString(driver));
        }

        /// <summary>
        /// Only field names the template enables for this field type are handled; entries in
        /// customFields that are not enabled are ignored. Each whole marker block, including its
        /// literal "$$$VALUE$$$", is matched. For fieldType "Type" and name "Author" that block is
        /// "&lt;!-- customFieldType:Author --&gt;$$$VALUE$$$&lt;!-- /customField --&gt;".
        /// </summary>
        protected void ReplaceCustomFields(Dictionary<string, string> customFields, StringBuilder source, string fieldType)
        {
            if (customFields == null)
                throw new ArgumentNullException("customFields");

            if (source == null)
                throw new ArgumentNullException("source");

            if (fieldType == null)
                throw new ArgumentNullException("fieldType");

            foreach (string enabledFieldName in Template.GetCustomFieldNames(fieldType))
            {
                string customTag
                    = String.Format("<!-- customField{0}:{1} -->$$$VALUE$$$<!-- /customField -->", fieldType, enabledFieldName);

                string res;
                // Three outcomes: a value plus a field template replaces the block with the filled
                // template. A value without a field template leaves the block as it is. No value
                // removes the block.
                if (customFields.TryGetValue(enabledFieldName, out res))
                {
                    string fld = Template.GetCustomFieldTemplate(fieldType, enabledFieldName);
                    if (fld != null)
                    {
                        fld = fld.Replace("$$$VALUE$$$", res);
                        source.Replace(customTag, fld);
                    }
                }
                else
                {
                    source.Replace(customTag, String.Empty);
                }
            }        
        }
        /// <summary>
        /// Only generic type definitions get a type-parameter section; for any other type the
        /// placeholder is removed.
        /// </summary>
        protected void ReplaceTypeParameters(DriverBase driver, StringBuilder source, IviNetType type)
        {
            if (driver == null)
                throw new ArgumentNullException("driver");

            if (source == null)
                throw new ArgumentNullException("source");

            if (type.IsGenericTypeDefinition)
            {
                // now replace parameters
                StringBuilder sbParams = new StringBuilder();
                // Each generic argument gets its own copy of the per-parameter template, filled
                // with its name and help summary. The copies are joined with line breaks and then
                // placed into the descriptions template.
                foreach (IviNetType typePar in type.GenericArguments)
                {
                    StringBuilder sbParam = new StringBuilder(GetTypeParameterDescriptionTemplate(type));
                    sbParam.Replace("$$$PARAMNAME$$$", typePar.Name);
                    sbParam.Replace("$$$PARAMINFO$$$", typePar.HelpSummary);
                    sbParams.AppendLine(sbParam.ToString());
                }

                StringBuilder sb = new StringBuilder(GetTypeParameterDescriptionsTemplate(type));
                sb.Replace("$$$PARAMDESCRIPTIONS$$$", sbParams.ToString());
                source.Replace("$$$TYPEPARAMETERS$$$", sb.ToString());
            }
            else
            {
                source.Replace("$$$TYPEPARAMETERS$$$", String.Empty);
            }
        }

        /// <summary>
        /// Type parameters are documented only for classes, structs, interfaces and delegates. Any
        /// other kind, such as a generic enum definition, raises ArgumentException that names the
        /// model type.
        /// </summary>
        private string GetTypeParameterDescriptionsTemplate(IviNetType type)
        {
            if (type is IviNetClass || type is IviNetStruct || type is IviNetInterface || type is IviNetDelegate)
                return Template.CommonTypeParameterDescriptions;

            throw new ArgumentException(string.Format("Type reference cannot occur in a {0} definition", type.GetType().Name), "type");
        }

        private string GetTypeParameterDescriptionTemplate(IviNetType type)
        {
            if (type is IviNetClass || type is IviNetStruct || type is IviNetInterface || type is IviNetDelegate)
                return Template.CommonTypeParameterDescription;

            throw new ArgumentException(string.Format("Type reference cannot occur in a {0} definition", type.GetType().Name), "type");
        }

        /// <summary>
        /// Fills the template's index entry, putting fName into the name slot and kName into the
        /// key slot.
        /// </summary>
        protected string GetIndexValue(String fName, String kName)
        {
            if (fName == null)
                throw new ArgumentNullException("fName");

            if (kName == null)
                throw new ArgumentNullException("kName");

            StringBuilder sb = new StringBuilder(Template.CommonIndexValue);
            sb.Replace("$$$NAME$$$", fName);
            sb.Replace("$$$KEY$$$", kName);
            return sb.ToString();
        }

        /// <summary>
        /// Removes every dot from the qualified name to form an anchor, so "A.B" would become "AB".
        /// A repeated capability that the driver does not contain gives an empty anchor.
        /// </summary>
        protected String GetRepCapAnchorFromDriver(DriverBase driver, RepeatedCapability repCap)
        {
            return GetRepCapQualifiedNameFromDriver(driver, repCap).Replace(".", "");
        }
        
        protected String GetRepCapQualifiedNameFromDriver(DriverBase driver, RepeatedCapability repCap)
        {
            if (driver == null)
                throw new ArgumentNullException("driver");

            if (repCap == null)
                throw new ArgumentNullException("repCap");

            // Only capabilities in the driver's own collection yield a name; any other yields an
            // empty string.
            if (driver.RepeatedCapabilities.Contains(repCap))
                return repCap.Name;
            else
                return String.Empty;
        }             

		#endregion

        #region ** private methods

        private string GetDriverVersionString(DriverBase driver)
        {
            // The header title template receives the project name; ReplaceHeader then makes its
            // spaces non-breaking.
            StringBuilder sb = new StringBuilder(Template.HeaderTitle);
            sb.Replace("$$$PROJECTNAME$$$", driver.ProjectName);

            return sb.ToString();
        }

        private string GetDriverCopyrightHtmlString(DriverBase driver)
        {
            StringBuilder sb = new StringBuilder(Template.Footer);
            sb.Replace("$$$FOOTEREMAIL$$$", GetDriverSupportEmailString(driver));
            sb.Replace("$$$COPYRIGHT$$$", driver.Copyright);
            sb.Replace("$$$COMPANY$$$", driver.DriverVendor);
            return sb.ToString();
        }

        private string GetDriverSupportEmailString(DriverBase driver)
        {
            StringBuilder temp = new StringBuilder();
            // An empty support address adds no e-mail block, so the footer's e-mail slot becomes
            // an empty string.
            if (driver.HelpSupportEmail.Length > 0)
            {
                temp.Append(Template.FooterEmail);
                temp.Replace("$$$HELPSUPPORTEMAIL$$$", driver.HelpSupportEmail);
                temp.Replace("$$$PROJECTNAME$$$", driver.ProjectName);
            }

            return temp.ToString();
        }

        #endregion
    }
}

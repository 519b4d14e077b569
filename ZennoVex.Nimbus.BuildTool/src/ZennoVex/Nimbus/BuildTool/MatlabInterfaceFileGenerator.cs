/*
 * Builds the text of a MATLAB class file for one IVI-COM interface by filling placeholder tokens
 * in text taken from MatlabInterfaceFileTemplate. GetFileContent starts from the whole-file text
 * and replaces each token with a section built by a private helper. Each helper takes a smaller
 * piece of template text, fills its own tokens and returns a string, so data flows down through
 * parameters and comes back up as strings; the class holds no fields and no state is shared
 * between calls. Parameterless properties become property definitions and are also listed by
 * access kind, while properties with parameters become methods next to the interface's own
 * methods. The order of replacements matters, because text inserted by one Replace is only
 * searched by the Replace calls that come after it.
 */
using System;
using System.Text;

using ZennoVex.Utility;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.IviComDriver.ObjectModel;
using ZennoVex.Nimbus.BuildTool.Matlab;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Has no fields, so one instance can build files for any number of interfaces; every helper
    /// works only on the object model passed into it.
    /// </summary>
    public class MatlabInterfaceFileGenerator
    {
        /// <summary>
        /// Returns the complete file text for intf as seen from cls. The driver and cls arguments
        /// are passed down to helpers but are not read in any shown method; matlabNamespace only
        /// reaches reference-property declarations, interface-reference getters and rep-cap indexer
        /// read calls. Empty strings pass the checks below; only null is rejected.
        /// </summary>
        public string GetFileContent(Driver driver, IviComClass cls, IviComInterface intf, string matlabNamespace, string matlabClassName)
        {
            // Validierung der Parameter
            if(driver == null)
            {
                // The checks run before any template work, so a missing argument fails at once
                // with ArgumentNullException naming the parameter instead of failing later inside
                // a helper.
                throw new ArgumentNullException("driver");
            }
            if(cls == null)
            {
                throw new ArgumentNullException("cls");
            }
            if(intf == null)
            {
                throw new ArgumentNullException("intf");
            }
            if(matlabNamespace == null)
            {
                throw new ArgumentNullException("matlabNamespace");
            }
            if(matlabClassName == null)
            {
                throw new ArgumentNullException("matlabClassName");
            }

            // The whole-file text is copied into a StringBuilder, and each StringBuilder.Replace
            // below swaps every occurrence of its token in the text as it stands at that moment.
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetInterfaceFileTemplate());

            // The class-name tokens are replaced before the sections are inserted, so a class-name
            // token inside any section added by a later Replace would stay in the output; inserted
            // sections have to fill their own tokens.
            result.Replace(StringDecoder.Decode("ᒎᒶᓊᓝᓕᓊᓋᒬᓕᓊᓜᓜᒷᓊᓖᓎᒎ"), matlabClassName);
            // String.ToUpper() follows current-culture casing rules; for example "myScope" becomes
            // "MYSCOPE".
            result.Replace(StringDecoder.Decode("ᒎᒶᓊᓝᓕᓊᓋᒬᓕᓊᓜᓜᒷᓊᓖᓎᒾᓙᓙᓎᓛᒎ"), matlabClassName.ToUpper());
            // intf.HelpSummary must not be null, because GetInterfaceDescription reads its Length;
            // an empty summary gets the default description.
            result.Replace(StringDecoder.Decode("ᒎᒶᓊᓝᓕᓊᓋᒬᓕᓊᓜᓜᒼᓞᓖᓖᓊᓛᓢᒎ"), GetInterfaceDescription(intf.HelpSummary));

            // Picks between the collection and the plain constructor text according to
            // intf.IsIviComCollectionInterface.
            result.Replace(StringDecoder.Decode("ᒎᒶᓊᓝᓕᓊᓋᒷᓊᓖᓎᓜᓙᓊᓌᓎᒺᓞᓊᓕᓒᓏᓒᓎᓍᒫᓊᓜᓎᒬᓕᓊᓜᓜᒷᓊᓖᓎᒎ"), GetClassInterfaceConstructor(intf));
            // Both the declarations and the list are built from the same
            // IsInterfaceReferenceProperty filter, so the two sections always name the same
            // properties in the same order.
            result.Replace(StringDecoder.Decode("ᒎᒬᓘᓗᓜᓝᓛᓞᓌᓝᓘᓛᒲᓗᓒᓝᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜᒎ"), GetInterfaceReferenceProperties(driver, cls, intf, matlabNamespace));
            result.Replace(StringDecoder.Decode("ᒎᒭᓎᓜᓝᓛᓞᓌᓝᓘᓛᒭᓎᓕᓎᓝᓎᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜᒎ"), GetInterfaceReferencePropertyList(intf));

            // These three lists split the parameterless properties by Access into ReadWrite,
            // ReadOnly and WriteOnly; a parameterless property with any other Access value appears
            // in none of them.
            result.Replace(StringDecoder.Decode("ᒎᒻᓎᓊᓍᓀᓛᓒᓝᓎᒹᓛᓘᓙᓎᓛᓝᓢᒭᓎᓌᓕᓊᓛᓊᓝᓒᓘᓗᓜᒎ"), GetConfigurablePropertyList(intf));
            result.Replace(StringDecoder.Decode("ᒎᒻᓎᓊᓍᒸᓗᓕᓢᒹᓛᓘᓙᓎᓛᓝᓢᒭᓎᓌᓕᓊᓛᓊᓝᓒᓘᓗᓜᒎ"), GetStatusPropertyList(intf));
            result.Replace(StringDecoder.Decode("ᒎᓀᓛᓒᓝᓎᒸᓗᓕᓢᒹᓛᓘᓙᓎᓛᓝᓢᒭᓎᓌᓕᓊᓛᓊᓝᓒᓘᓗᓜᒎ"), GetCommandPropertyList(intf));

            // Only parameterless properties become property definitions. Properties with
            // parameters fail HasNoParameters and are emitted by GetMethodDefinitions instead, so
            // each property ends up in exactly one of the two sections.
            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒭᓎᓏᓒᓗᓒᓝᓒᓘᓗᓜᒎ"), GetPropertyDefinitions(driver, cls, intf, matlabNamespace));
            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒭᓎᓏᓒᓗᓒᓝᓒᓘᓗᓜᒎ"), GetMethodDefinitions(driver, cls, intf, matlabNamespace));

            return result.ToString();
        }

        /// <summary>
        /// Returns the full text of one of the two constructor templates; no tokens are filled
        /// here, so any tokens in that text must be handled by later replacements or not exist.
        /// </summary>
        private string GetClassInterfaceConstructor(IviComInterface intf)
        {
            StringBuilder result = new StringBuilder();

            if(intf.IsIviComCollectionInterface)
            {
                result.Append(MatlabInterfaceFileTemplate.GetCollectionInterfaceConstructorTemplate());
            }
            else
            {
                result.Append(MatlabInterfaceFileTemplate.GetInterfaceConstructorTemplate());
            }

            return result.ToString();
        }

        /// <summary>
        /// Returns an empty string when no property is ReadWrite and parameterless, which removes
        /// the whole configurable section from the file. Otherwise it returns the list template
        /// with its items token filled.
        /// </summary>
        private string GetConfigurablePropertyList(IviComInterface intf)
        {
            StringBuilder result = new StringBuilder();
            IviComProperty[] ivicomProperties = intf.GetAllProperties(true, new Predicate<IviComProperty>(IsConfigurable));

            if(ivicomProperties.Length > 0)
            {
                result.Append(MatlabInterfaceFileTemplate.GetConfigurablePropertyListTemplate());
                // The same items token string is also used in the status and command lists. Each
                // list fills it inside its own new builder before the result is inserted, so the
                // three lists cannot fill each other's items.
                result.Replace(StringDecoder.Decode("ᒎᒭᓎᓌᓕᓊᓛᓊᓝᓒᓘᓗᓜᒎ"), GetConfigurablePropertyItems(ivicomProperties));
            }

            return result.ToString();
        }

        private string GetStatusPropertyList(IviComInterface intf)
        {
            StringBuilder result = new StringBuilder();
            // Same shape as the configurable list but filtered by IsStatus (ReadOnly, no
            // parameters).
            IviComProperty[] ivicomProperties = intf.GetAllProperties(true, new Predicate<IviComProperty>(IsStatus));

            if(ivicomProperties.Length > 0)
            {
                result.Append(MatlabInterfaceFileTemplate.GetStatusPropertyListTemplate());
                result.Replace(StringDecoder.Decode("ᒎᒭᓎᓌᓕᓊᓛᓊᓝᓒᓘᓗᓜᒎ"), GetStatusPropertyItems(ivicomProperties));
            }

            return result.ToString();
        }

        private string GetCommandPropertyList(IviComInterface intf)
        {
            StringBuilder result = new StringBuilder();
            // Same shape again, filtered by IsCommand (WriteOnly, no parameters).
            IviComProperty[] ivicomProperties = intf.GetAllProperties(true, new Predicate<IviComProperty>(IsCommand));

            if(ivicomProperties.Length > 0)
            {
                result.Append(MatlabInterfaceFileTemplate.GetCommandPropertyListTemplate());
                result.Replace(StringDecoder.Decode("ᒎᒭᓎᓌᓕᓊᓛᓊᓝᓒᓘᓗᓜᒎ"), GetCommandPropertyItems(ivicomProperties));
            }

            return result.ToString();
        }

        /// <summary>
        /// Joins one item per property with AppendLine, in the order GetAllProperties returned
        /// them, so the result ends with a line break. It would return an empty string for an empty
        /// array, but the caller only calls it when the array is non-empty.
        /// </summary>
        private string GetConfigurablePropertyItems(IviComProperty[] ivicomProperties)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComProperty ivicomProperty in ivicomProperties)
            {
                result.AppendLine(GetConfigurablePropertyItem(ivicomProperty));
            }

            return result.ToString();
        }

        private string GetStatusPropertyItems(IviComProperty[] ivicomProperties)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComProperty ivicomProperty in ivicomProperties)
            {
                result.AppendLine(GetStatusPropertyItem(ivicomProperty));
            }

            return result.ToString();
        }

        private string GetCommandPropertyItems(IviComProperty[] ivicomProperties)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComProperty ivicomProperty in ivicomProperties)
            {
                result.AppendLine(GetCommandPropertyItem(ivicomProperty));
            }

            return result.ToString();
        }

        /// <summary>
        /// Fills the item text with the plain name, the name in upper case and the converted help
        /// summary; HelpSummary must not be null.
        /// </summary>
        private string GetConfigurablePropertyItem(IviComProperty ivicomProperty)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetConfigurablePropertyItemTemplate());

            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒎ"), ivicomProperty.Name);
            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒾᓙᓙᓎᓛᒎ"), ivicomProperty.Name.ToUpper());
            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒼᓞᓖᓖᓊᓛᓢᒎ"), GetInterfaceDescription(ivicomProperty.HelpSummary));

            return result.ToString();
        }

        /// <summary>
        /// Identical to the configurable item except for the template it starts from.
        /// </summary>
        private string GetStatusPropertyItem(IviComProperty ivicomProperty)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetStatusPropertyItemTemplate());

            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒎ"), ivicomProperty.Name);
            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒾᓙᓙᓎᓛᒎ"), ivicomProperty.Name.ToUpper());
            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒼᓞᓖᓖᓊᓛᓢᒎ"), GetInterfaceDescription(ivicomProperty.HelpSummary));

            return result.ToString();
        }

        /// <summary>
        /// Identical to the configurable item except for the template it starts from.
        /// </summary>
        private string GetCommandPropertyItem(IviComProperty ivicomProperty)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetCommandPropertyItemTemplate());

            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒎ"), ivicomProperty.Name);
            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒾᓙᓙᓎᓛᒎ"), ivicomProperty.Name.ToUpper());
            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒼᓞᓖᓖᓊᓛᓢᒎ"), GetInterfaceDescription(ivicomProperty.HelpSummary));

            return result.ToString();
        }

        /// <summary>
        /// Returns an empty string when the interface has no parameterless properties, so the
        /// definitions token is erased; otherwise the section text with its list filled in.
        /// </summary>
        private string GetPropertyDefinitions(Driver driver, IviComClass cls, IviComInterface intf, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder();
            IviComProperty[] ivicomProperties = intf.GetAllProperties(true, new Predicate<IviComProperty>(HasNoParameters));

            if(ivicomProperties.Length > 0)
            {
                result.Append(MatlabInterfaceFileTemplate.GetPropertyDefinitionsSectionTemplate());
                result.Replace(StringDecoder.Decode("ᒎᒭᓎᓏᓒᓗᓒᓝᓒᓘᓗᓜᒎ"), GetPropertyDefinitionList(driver, cls, intf, ivicomProperties, matlabNamespace));
            }

            return result.ToString();
        }

        /// <summary>
        /// Writes one definition per property, each followed by a line break by AppendLine.
        /// </summary>
        private string GetPropertyDefinitionList(Driver driver, IviComClass cls, IviComInterface intf, IviComProperty[] ivicomProperties, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComProperty ivicomProperty in ivicomProperties)
            {
                result.AppendLine(GetPropertyDefinition(driver, cls, intf, ivicomProperty, matlabNamespace));
            }

            return result.ToString();
        }

        /// <summary>
        /// Only the name token in the definition text itself is replaced here. The getter and
        /// setter are appended afterwards, already filled by their own builders, so this Replace
        /// never reaches them. A property that is both readable and writable gets the getter and
        /// then the setter; one that is neither gets only the definition text.
        /// </summary>
        private string GetPropertyDefinition(Driver driver, IviComClass cls, IviComInterface intf, IviComProperty ivicomProperty, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetPropertyDefinitionTemplate());

            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒎ"), ivicomProperty.Name);

            // IsReadable and IsWritable are checked separately, so these flags, not Access, decide
            // which accessors appear.
            if(ivicomProperty.IsReadable)
            {
                result.Append(GetPropertyGetter(driver, cls, intf, ivicomProperty, matlabNamespace));
            }
            if(ivicomProperty.IsWritable)
            {
                result.Append(GetPropertySetter(driver, cls, intf, ivicomProperty));
            }

            return result.ToString();
        }

        /// <summary>
        /// Interface-reference properties use their own getter text, which also carries a namespace
        /// token; that token is replaced right away while only that variant is in the builder. Both
        /// variants then get the plain name and the MATLAB-side name from GetMatlabPropertyName.
        /// </summary>
        private string GetPropertyGetter(Driver driver, IviComClass cls, IviComInterface intf, IviComProperty ivicomProperty, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder();

            if(ivicomProperty.IsInterfaceReferenceProperty)
            {
                result.Append(MatlabInterfaceFileTemplate.GetInterfaceReferencePropertyGetterTemplate());
                result.Replace(StringDecoder.Decode("ᒎᒶᓊᓝᓕᓊᓋᒷᓊᓖᓎᓜᓙᓊᓌᓎᒎ"), matlabNamespace);
            }
            else
            {
                result.Append(MatlabInterfaceFileTemplate.GetPropertyGetterTemplate());
            }

            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒎ"), ivicomProperty.Name);
            result.Replace(StringDecoder.Decode("ᒎᒶᓊᓝᓕᓊᓋᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒎ"), GetMatlabPropertyName(ivicomProperty));

            return result.ToString();
        }

        /// <summary>
        /// The argument check uses the decoded value name as the parameter and ivicomProperty.Name
        /// as the display name, while GetNewValueCheck displays GetMatlabPropertyName instead; the
        /// two differ only when that method adds its suffix.
        /// </summary>
        private string GetPropertySetter(Driver driver, IviComClass cls, IviComInterface intf, IviComProperty ivicomProperty)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetPropertySetterTemplate());

            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒎ"), ivicomProperty.Name);
            result.Replace(StringDecoder.Decode("ᒎᒶᓊᓝᓕᓊᓋᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒎ"), GetMatlabPropertyName(ivicomProperty));
            // GetArgumentCheck returns an empty string for types it doesn't handle, so the check
            // token is then simply erased.
            result.Replace(StringDecoder.Decode("ᒎᒬᓑᓎᓌᓔᒪᓛᓐᒎ"), GetArgumentCheck(ivicomProperty.Type, ivicomProperty.IsArray, StringDecoder.Decode("ᓗᓎᓠᒿᓊᓕᓞᓎ"), ivicomProperty.Name));

            return result.ToString();
        }

        /// <summary>
        /// The section is written if the interface has any method or any property with parameters,
        /// and is an empty string when it has neither.
        /// </summary>
        private string GetMethodDefinitions(Driver driver, IviComClass cls, IviComInterface intf, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder();
            // All methods are read up front so the emptiness test can consider methods and
            // parameterized properties together.
            IviComMethod[] ivicomMethods = intf.GetAllMethods(true);
            IviComProperty[] ivicomProperties = intf.GetAllProperties(true, new Predicate<IviComProperty>(HasParameters));

            if(ivicomMethods.Length > 0 || ivicomProperties.Length > 0)
            {
                result.Append(MatlabInterfaceFileTemplate.GetMethodDefinitionsSectionTemplate());
                result.Replace(StringDecoder.Decode("ᒎᒭᓎᓏᓒᓗᓒᓝᓒᓘᓗᓜᒎ"), GetMethodDefinitionList(driver, cls, intf, ivicomMethods, ivicomProperties, matlabNamespace));
            }

            return result.ToString();
        }

        /// <summary>
        /// Methods come first, in the order GetAllMethods returned them, followed by the
        /// parameterized properties. Entries are joined with Append, not AppendLine, so any line
        /// breaks have to come from the method template itself.
        /// </summary>
        private string GetMethodDefinitionList(Driver driver, IviComClass cls, IviComInterface intf, IviComMethod[] ivicomMethods, IviComProperty[] ivicomProperties, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComMethod ivicomMethod in ivicomMethods)
            {
                result.Append(GetMethodDefinition(driver, cls, intf, ivicomMethod, matlabNamespace));
            }

            foreach(IviComProperty ivicomProperty in ivicomProperties)
            {
                // The switch has no default branch, so a parameterized property whose Access is
                // none of these three values produces no method.
                switch(ivicomProperty.Access)
                {
                case PropertyAccess.ReadWrite:
                    result.Append(GetReadWritePropertyMethod(driver, cls, intf, ivicomProperty, matlabNamespace));
                    break;

                case PropertyAccess.WriteOnly:
                    result.Append(GetWritePropertyMethod(driver, cls, intf, ivicomProperty, matlabNamespace));
                    break;

                case PropertyAccess.ReadOnly:
                    result.Append(GetReadPropertyMethod(driver, cls, intf, ivicomProperty, matlabNamespace));
                    break;
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Turns a parameterized read-write property into a method using the general method
        /// template. The two count tokens get Parameters.Count + 1 and Parameters.Count + 2; for
        /// example a property with two parameters gives 3 and 4. The input list holds the
        /// parameters plus the value name, and the output token gets a fixed decoded text.
        /// </summary>
        private string GetReadWritePropertyMethod(Driver driver, IviComClass cls, IviComInterface intf, IviComProperty ivicomProperty, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetMethodDefinitionTemplate());

            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒷᓊᓖᓎᒎ"), ivicomProperty.Name);
            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒷᓊᓖᓎᒾᓙᓙᓎᓛᒎ"), ivicomProperty.Name.ToUpper());
            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒼᓞᓖᓖᓊᓛᓢᒎ"), GetInterfaceDescription(ivicomProperty.HelpSummary));

            // Parameters.Count includes every parameter regardless of direction, which matches
            // GetPropertyInputArguments, since that also lists all of them.
            result.Replace(StringDecoder.Decode("ᒎᒶᓒᓗᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᒬᓘᓞᓗᓝᒹᓕᓞᓜᒸᓗᓎᒎ"), (ivicomProperty.Parameters.Count + 1).ToString());
            result.Replace(StringDecoder.Decode("ᒎᒶᓊᓡᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᒬᓘᓞᓗᓝᒹᓕᓞᓜᒸᓗᓎᒎ"), (ivicomProperty.Parameters.Count + 2).ToString());

            result.Replace(StringDecoder.Decode("ᒎᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), GetPropertyInputArguments(ivicomProperty));
            result.Replace(StringDecoder.Decode("ᒎᒸᓞᓝᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), StringDecoder.Decode("ᓟᓊᓕᒉᒦᒉ"));
            result.Replace(StringDecoder.Decode("ᒎᒬᓑᓎᓌᓔᒪᓛᓐᓜᒎ"), GetPropertyArgumentChecks(ivicomProperty));

            // All eight array and connection tokens are erased. Property methods never get those
            // blocks, whereas GetMethodDefinition decides them per method.
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒯᓕᓊᓐᒼᓝᓘᓛᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒮᓗᓊᓋᓕᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒻᓎᓜᓝᓘᓛᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒻᓎᓜᓝᓘᓛᓎᒸᓗᒮᓡᓌᓎᓙᓝᓒᓘᓗᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒯᓕᓊᓐᒼᓝᓘᓛᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒮᓗᓊᓋᓕᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒻᓎᓜᓝᓘᓛᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒻᓎᓜᓝᓘᓛᓎᒸᓗᒮᓡᓌᓎᓙᓝᓒᓘᓗᒎ"), string.Empty);

            // The call text is inserted last, so the Replace calls above never see it. Its own
            // tokens, including the input-count token that the Replace above filled only in the
            // outer text, are filled inside GetReadWritePropertyCall.
            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒬᓊᓕᓕᒎ"), GetReadWritePropertyCall(driver, cls, intf, ivicomProperty, matlabNamespace));

            return result.ToString();
        }

        /// <summary>
        /// Read-only variant: both count tokens get Parameters.Count + 1, because
        /// GetPropertyInputArguments adds no value name for ReadOnly. For example, one index
        /// parameter gives 2 and 2.
        /// </summary>
        private string GetReadPropertyMethod(Driver driver, IviComClass cls, IviComInterface intf, IviComProperty ivicomProperty, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetMethodDefinitionTemplate());

            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒷᓊᓖᓎᒎ"), ivicomProperty.Name);
            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒷᓊᓖᓎᒾᓙᓙᓎᓛᒎ"), ivicomProperty.Name.ToUpper());
            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒼᓞᓖᓖᓊᓛᓢᒎ"), GetInterfaceDescription(ivicomProperty.HelpSummary));

            result.Replace(StringDecoder.Decode("ᒎᒶᓒᓗᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᒬᓘᓞᓗᓝᒹᓕᓞᓜᒸᓗᓎᒎ"), (ivicomProperty.Parameters.Count + 1).ToString());
            result.Replace(StringDecoder.Decode("ᒎᒶᓊᓡᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᒬᓘᓞᓗᓝᒹᓕᓞᓜᒸᓗᓎᒎ"), (ivicomProperty.Parameters.Count + 1).ToString());

            result.Replace(StringDecoder.Decode("ᒎᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), GetPropertyInputArguments(ivicomProperty));
            result.Replace(StringDecoder.Decode("ᒎᒸᓞᓝᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), StringDecoder.Decode("ᓟᓊᓕᒉᒦᒉ"));
            result.Replace(StringDecoder.Decode("ᒎᒬᓑᓎᓌᓔᒪᓛᓐᓜᒎ"), GetPropertyArgumentChecks(ivicomProperty));

            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒯᓕᓊᓐᒼᓝᓘᓛᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒮᓗᓊᓋᓕᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒻᓎᓜᓝᓘᓛᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒻᓎᓜᓝᓘᓛᓎᒸᓗᒮᓡᓌᓎᓙᓝᓒᓘᓗᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒯᓕᓊᓐᒼᓝᓘᓛᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒮᓗᓊᓋᓕᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒻᓎᓜᓝᓘᓛᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒻᓎᓜᓝᓘᓛᓎᒸᓗᒮᓡᓌᓎᓙᓝᓒᓘᓗᒎ"), string.Empty);

            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒬᓊᓕᓕᒎ"), GetReadPropertyCall(driver, cls, intf, ivicomProperty, matlabNamespace));

            return result.ToString();
        }

        /// <summary>
        /// Write-only variant: both count tokens get Parameters.Count + 2, one more than the
        /// read-only count because the value name is added to the inputs. For example, one
        /// parameter gives 3 and 3. The output token is erased because nothing is returned.
        /// </summary>
        private string GetWritePropertyMethod(Driver driver, IviComClass cls, IviComInterface intf, IviComProperty ivicomProperty, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetMethodDefinitionTemplate());

            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒷᓊᓖᓎᒎ"), ivicomProperty.Name);
            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒷᓊᓖᓎᒾᓙᓙᓎᓛᒎ"), ivicomProperty.Name.ToUpper());
            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒼᓞᓖᓖᓊᓛᓢᒎ"), GetInterfaceDescription(ivicomProperty.HelpSummary));

            result.Replace(StringDecoder.Decode("ᒎᒶᓒᓗᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᒬᓘᓞᓗᓝᒹᓕᓞᓜᒸᓗᓎᒎ"), (ivicomProperty.Parameters.Count + 2).ToString());
            result.Replace(StringDecoder.Decode("ᒎᒶᓊᓡᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᒬᓘᓞᓗᓝᒹᓕᓞᓜᒸᓗᓎᒎ"), (ivicomProperty.Parameters.Count + 2).ToString());

            result.Replace(StringDecoder.Decode("ᒎᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), GetPropertyInputArguments(ivicomProperty));
            result.Replace(StringDecoder.Decode("ᒎᒸᓞᓝᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒬᓑᓎᓌᓔᒪᓛᓐᓜᒎ"), GetPropertyArgumentChecks(ivicomProperty));

            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒯᓕᓊᓐᒼᓝᓘᓛᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒮᓗᓊᓋᓕᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒻᓎᓜᓝᓘᓛᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒻᓎᓜᓝᓘᓛᓎᒸᓗᒮᓡᓌᓎᓙᓝᓒᓘᓗᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒯᓕᓊᓐᒼᓝᓘᓛᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒮᓗᓊᓋᓕᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒻᓎᓜᓝᓘᓛᓎᒎ"), string.Empty);
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒻᓎᓜᓝᓘᓛᓎᒸᓗᒮᓡᓌᓎᓙᓝᓒᓘᓗᒎ"), string.Empty);

            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒬᓊᓕᓕᒎ"), GetWritePropertyCall(driver, cls, intf, ivicomProperty, matlabNamespace));

            return result.ToString();
        }

        /// <summary>
        /// Builds one method from an IviComMethod. Both count tokens get GetInputParameterCount +
        /// 1; for example parameters (In a, Out b, InOut c) have two inputs and give 3 for both.
        /// Outputs are written unbracketed unless GetOutputArguments finds a reason to bracket
        /// them.
        /// </summary>
        private string GetMethodDefinition(Driver driver, IviComClass cls, IviComInterface intf, IviComMethod ivicomMethod, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetMethodDefinitionTemplate());

            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒷᓊᓖᓎᒎ"), ivicomMethod.Name);
            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒷᓊᓖᓎᒾᓙᓙᓎᓛᒎ"), ivicomMethod.Name.ToUpper());
            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒼᓞᓖᓖᓊᓛᓢᒎ"), GetInterfaceDescription(ivicomMethod.HelpSummary));

            result.Replace(StringDecoder.Decode("ᒎᒶᓒᓗᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᒬᓘᓞᓗᓝᒹᓕᓞᓜᒸᓗᓎᒎ"), (GetInputParameterCount(ivicomMethod) + 1).ToString());
            result.Replace(StringDecoder.Decode("ᒎᒶᓊᓡᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᒬᓘᓞᓗᓝᒹᓕᓞᓜᒸᓗᓎᒎ"), (GetInputParameterCount(ivicomMethod) + 1).ToString());

            result.Replace(StringDecoder.Decode("ᒎᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), GetMethodInputArguments(ivicomMethod));
            // alwaysBracketed is false here, while GetMethodCall passes true for the same method,
            // so the definition and call sides can differ in bracketing.
            result.Replace(StringDecoder.Decode("ᒎᒸᓞᓝᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), GetOutputArguments(ivicomMethod, false));
            result.Replace(StringDecoder.Decode("ᒎᒬᓑᓎᓌᓔᒪᓛᓐᓜᒎ"), GetMethodArgumentChecks(ivicomMethod));

            // Array blocks depend on IsExtrinsicMethod and connection blocks on
            // IsConnectionMethod. Every connection method has an array parameter and is therefore
            // also extrinsic, so connection blocks never appear without array blocks. Each kind
            // has a normal restore and an on-exception restore, chosen by the bool argument.
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒯᓕᓊᓐᒼᓝᓘᓛᓎᒎ"), GetArrayMethodText(ivicomMethod));
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒮᓗᓊᓋᓕᓎᒎ"), GetArrayMethodEnableText(ivicomMethod));
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒻᓎᓜᓝᓘᓛᓎᒎ"), GetArrayMethodRestoreText(ivicomMethod, false));
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒼᓒᓗᓐᓕᓎᒭᓒᓖᒻᓎᓜᓝᓘᓛᓎᒸᓗᒮᓡᓌᓎᓙᓝᓒᓘᓗᒎ"), GetArrayMethodRestoreText(ivicomMethod, true));
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒯᓕᓊᓐᒼᓝᓘᓛᓎᒎ"), GetConnectionMethodText(ivicomMethod));
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒮᓗᓊᓋᓕᓎᒎ"), GetConnectionMethodEnableText(ivicomMethod));
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒻᓎᓜᓝᓘᓛᓎᒎ"), GetConnectionMethodRestoreText(ivicomMethod, false));
            result.Replace(StringDecoder.Decode("ᒎᒼᓊᓏᓎᒪᓛᓛᓊᓢᒫᓢᒻᓎᓏᒻᓎᓜᓝᓘᓛᓎᒸᓗᒮᓡᓌᓎᓙᓝᓒᓘᓗᒎ"), GetConnectionMethodRestoreText(ivicomMethod, true));

            // Inserted last, as with the property methods, so the call's tokens are filled inside
            // GetMethodCall and are never touched by the Replace calls above.
            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒬᓊᓕᓕᒎ"), GetMethodCall(driver, cls, intf, ivicomMethod, matlabNamespace));

            return result.ToString();
        }

        /// <summary>
        /// Fills the call text with the method name, the typed call arguments and the bracketed
        /// outputs; driver, cls, intf and matlabNamespace are accepted but not read.
        /// </summary>
        private string GetMethodCall(Driver driver, IviComClass cls, IviComInterface intf, IviComMethod ivicomMethod, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetMethodCallTemplate());

            result.Replace(StringDecoder.Decode("ᒎᒶᓎᓝᓑᓘᓍᒷᓊᓖᓎᒎ"), ivicomMethod.Name);
            result.Replace(StringDecoder.Decode("ᒎᒬᓊᓕᓕᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), GetMethodCallArguments(ivicomMethod));
            result.Replace(StringDecoder.Decode("ᒎᒬᓊᓕᓕᒸᓞᓝᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), GetOutputArguments(ivicomMethod, true));

            return result.ToString();
        }

        /// <summary>
        /// Combines a new-value check, getter arguments, setter arguments and an input count of
        /// Parameters.Count + 1 in one call text. That count token has to be filled here because
        /// this text is inserted after the outer count replacement.
        /// </summary>
        private string GetReadWritePropertyCall(Driver driver, IviComClass cls, IviComInterface intf, IviComProperty ivicomProperty, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetReadWritePropertyCallTemplate());

            // GetNewValueCheck returns text only when Access isn't ReadOnly; on this read-write
            // path it always does.
            result.Replace(StringDecoder.Decode("ᒎᒬᓑᓎᓌᓔᒹᓛᓘᓙᓎᓛᓝᓢᒿᓊᓕᓞᓎᒪᓛᓐᒎ"), GetNewValueCheck(ivicomProperty));
            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒎ"), ivicomProperty.Name);
            result.Replace(StringDecoder.Decode("ᒎᒰᓎᓝᓝᓎᓛᒬᓊᓕᓕᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), GetPropertyGetterCallArguments(ivicomProperty));
            result.Replace(StringDecoder.Decode("ᒎᒼᓎᓝᓝᓎᓛᒬᓊᓕᓕᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), GetPropertySetterCallArguments(ivicomProperty));
            result.Replace(StringDecoder.Decode("ᒎᒶᓒᓗᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᒬᓘᓞᓗᓝᒹᓕᓞᓜᒸᓗᓎᒎ"), (ivicomProperty.Parameters.Count + 1).ToString());

            return result.ToString();
        }

        /// <summary>
        /// Rep-cap indexer properties use a separate call text that also needs the namespace; every
        /// other kind uses the plain read call. The name and getter arguments are filled for both
        /// variants after the choice.
        /// </summary>
        private string GetReadPropertyCall(Driver driver, IviComClass cls, IviComInterface intf, IviComProperty ivicomProperty, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder();

            if(ivicomProperty.Kind == AttributeKind.RepCapIndexer)
            {
                result.Append(MatlabInterfaceFileTemplate.GetRepCapIndexerReadPropertyCallTemplate());
                result.Replace(StringDecoder.Decode("ᒎᒶᓊᓝᓕᓊᓋᒷᓊᓖᓎᓜᓙᓊᓌᓎᒎ"), matlabNamespace);
            }
            else
            {
                result.Append(MatlabInterfaceFileTemplate.GetReadPropertyCallTemplate());
            }

            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒎ"), ivicomProperty.Name);
            result.Replace(StringDecoder.Decode("ᒎᒰᓎᓝᓝᓎᓛᒬᓊᓕᓕᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), GetPropertyGetterCallArguments(ivicomProperty));

            return result.ToString();
        }

        /// <summary>
        /// Fills the write call with the property name and the setter arguments, which always end
        /// with the value name.
        /// </summary>
        private string GetWritePropertyCall(Driver driver, IviComClass cls, IviComInterface intf, IviComProperty ivicomProperty, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetWritePropertyCallTemplate());

            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒎ"), ivicomProperty.Name);
            result.Replace(StringDecoder.Decode("ᒎᒼᓎᓝᓝᓎᓛᒬᓊᓕᓕᒲᓗᓙᓞᓝᒹᓊᓛᓊᓖᓎᓝᓎᓛᓜᒎ"), GetPropertySetterCallArguments(ivicomProperty));

            return result.ToString();
        }

        /// <summary>
        /// Returns the array-method text only for extrinsic methods; otherwise an empty string,
        /// which erases the token. The three array helpers use the same test, so their blocks
        /// appear together or not at all.
        /// </summary>
        private string GetArrayMethodText(IviComMethod ivicomMethod)
        {
            StringBuilder result = new StringBuilder();

            if(IsExtrinsicMethod(ivicomMethod))
            {
                result.Append(MatlabInterfaceFileTemplate.GetArrayMethodTemplate());
            }

            return result.ToString();
        }

        private string GetArrayMethodEnableText(IviComMethod ivicomMethod)
        {
            StringBuilder result = new StringBuilder();

            if(IsExtrinsicMethod(ivicomMethod))
            {
                result.Append(MatlabInterfaceFileTemplate.GetArrayMethodEnableTemplate());
            }

            return result.ToString();
        }

        /// <summary>
        /// onException picks the restore text for the exception path over the one for the normal
        /// path; both are empty for non-extrinsic methods.
        /// </summary>
        private string GetArrayMethodRestoreText(IviComMethod ivicomMethod, bool onException)
        {
            StringBuilder result = new StringBuilder();

            if(IsExtrinsicMethod(ivicomMethod))
            {
                if(onException)
                {
                    result.Append(MatlabInterfaceFileTemplate.GetArrayMethodRestoreOnExceptionTemplate());
                }
                else
                {
                    result.Append(MatlabInterfaceFileTemplate.GetArrayMethodRestoreTemplate());
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Same pattern as the array helpers, gated by IsConnectionMethod.
        /// </summary>
        private string GetConnectionMethodText(IviComMethod ivicomMethod)
        {
            StringBuilder result = new StringBuilder();

            if(IsConnectionMethod(ivicomMethod))
            {
                result.Append(MatlabInterfaceFileTemplate.GetConnectionMethodTemplate());
            }

            return result.ToString();
        }

        private string GetConnectionMethodEnableText(IviComMethod ivicomMethod)
        {
            StringBuilder result = new StringBuilder();

            if(IsConnectionMethod(ivicomMethod))
            {
                result.Append(MatlabInterfaceFileTemplate.GetConnectionMethodEnableTemplate());
            }

            return result.ToString();
        }

        /// <summary>
        /// onException chooses between the two connection restore texts; both are empty when the
        /// method has no array InOut parameter.
        /// </summary>
        private string GetConnectionMethodRestoreText(IviComMethod ivicomMethod, bool onException)
        {
            StringBuilder result = new StringBuilder();

            if(IsConnectionMethod(ivicomMethod))
            {
                if(onException)
                {
                    result.Append(MatlabInterfaceFileTemplate.GetConnectionMethodRestoreOnExceptionTemplate());
                }
                else
                {
                    result.Append(MatlabInterfaceFileTemplate.GetConnectionMethodRestoreTemplate());
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Counts every parameter whose direction isn't Out, so In and InOut both count. This
        /// matches the filter in GetMethodInputArguments, which keeps the count equal to the number
        /// of listed inputs; for example (In, Out, InOut) gives 2.
        /// </summary>
        private int GetInputParameterCount(IviComMethod ivicomMethod)
        {
            int count = 0;

            foreach(IviComParameter ivicomParameter in ivicomMethod.Parameters)
            {
                if(ivicomParameter.Direction != ParameterDirection.Out)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Builds the output side of a method signature or call. Every non-In parameter (Out and
        /// InOut) adds a decoded prefix plus its name and a ','. A non-Void return adds one more
        /// decoded entry after them. With no such parameters and a Void return, the result stays
        /// empty and the output token is erased.
        /// </summary>
        private string GetOutputArguments(IviComMethod ivicomMethod, bool alwaysBracketed)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComParameter ivicomParameter in ivicomMethod.Parameters)
            {
                if(ivicomParameter.Direction != ParameterDirection.In)
                {
                    result.Append(StringDecoder.Decode("ᓛᓎᓝᓞᓛᓗ") + ivicomParameter.Name);
                    result.Append(',');
                }
            }

            // The return entry comes after all parameter entries, so its position in the output
            // list is always last.
            if(ivicomMethod.ReturnValueType != IviComPrimitiveType.Void)
            {
                result.Append(StringDecoder.Decode("ᓟᓊᓕ"));
            }

            if(result.Length > 0)
            {
                // With a Void return, the last character is the ',' appended after the final
                // output parameter, and it is removed here. With a non-Void return, the returned
                // entry ends the text instead.
                if(result[result.Length - 1] == ',')
                {
                    result.Remove(result.Length - 1, 1);
                }

                // Brackets are added when the text contains the decoded marker or when the caller
                // forces them, as GetMethodCall does; the definition side passes false.
                if(result.ToString().Contains(StringDecoder.Decode("ᒕ")) || alwaysBracketed)
                {
                    result.Insert(0, '[');
                    result.Append(']');
                }

                // The trailing decoded text is added only to a non-empty list, so a method without
                // outputs gets nothing at all before its name.
                result.Append(StringDecoder.Decode("ᒉᒦᒉ"));
            }

            return result.ToString();
        }

        /// <summary>
        /// Only In and InOut parameters are checked, in parameter order. Out parameters get no
        /// check, since callers never supply them.
        /// </summary>
        private string GetMethodArgumentChecks(IviComMethod ivicomMethod)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComParameter ivicomParameter in ivicomMethod.Parameters)
            {
                if(ivicomParameter.Direction == ParameterDirection.In || ivicomParameter.Direction == ParameterDirection.InOut)
                {
                    result.Append(GetArgumentCheck(ivicomParameter.Type, ivicomParameter.IsArray, ivicomParameter.Name, ivicomParameter.Name));
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Only parameters with direction In are checked here. Call arguments elsewhere also pass
        /// InOut parameters, but those get no check on this path.
        /// </summary>
        private string GetPropertyArgumentChecks(IviComProperty ivicomProperty)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComParameter ivicomParameter in ivicomProperty.Parameters)
            {
                if(ivicomParameter.Direction == ParameterDirection.In)
                {
                    result.Append(GetArgumentCheck(ivicomParameter.Type, ivicomParameter.IsArray, ivicomParameter.Name, ivicomParameter.Name));
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Returns a check for the value argument unless the property is ReadOnly, showing the
        /// MATLAB-side property name in the displayed text.
        /// </summary>
        private string GetNewValueCheck(IviComProperty ivicomProperty)
        {
            StringBuilder result = new StringBuilder();

            if(ivicomProperty.Access != PropertyAccess.ReadOnly)
            {
                result.Append(GetArgumentCheck(ivicomProperty.Type, ivicomProperty.IsArray, StringDecoder.Decode("ᓗᓎᓠᒿᓊᓕᓞᓎ"), GetMatlabPropertyName(ivicomProperty)));
            }

            return result.ToString();
        }

        /// <summary>
        /// Chooses the check text by the array flag first, then by comparing the type with Boolean,
        /// Double, Int16, Int32 and String. Any other type, scalar or array, adds nothing, so the
        /// two Replace calls act on an empty builder and the result is an empty string.
        /// </summary>
        private string GetArgumentCheck(IviComType ivicomType, bool isArray, string parameterName, string displayName)
        {
            StringBuilder result = new StringBuilder();

            if(isArray)
            {
                if(ivicomType == IviComPrimitiveType.Boolean)
                {
                    result.Append(MatlabInterfaceFileTemplate.GetBooleanArrayArgumentCheckTemplate());
                }
                else if(ivicomType == IviComPrimitiveType.Double)
                {
                    result.Append(MatlabInterfaceFileTemplate.GetDoubleArrayArgumentCheckTemplate());
                }
                else if(ivicomType == IviComPrimitiveType.Int16)
                {
                    result.Append(MatlabInterfaceFileTemplate.GetInt16ArrayArgumentCheckTemplate());
                }
                else if(ivicomType == IviComPrimitiveType.Int32)
                {
                    result.Append(MatlabInterfaceFileTemplate.GetInt32ArrayArgumentCheckTemplate());
                }
                else if(ivicomType == IviComPrimitiveType.String)
                {
                    result.Append(MatlabInterfaceFileTemplate.GetStringArrayArgumentCheckTemplate());
                }
            }
            else if(ivicomType == IviComPrimitiveType.Boolean)
            {
                result.Append(MatlabInterfaceFileTemplate.GetBooleanArgumentCheckTemplate());
            }
            else if(ivicomType == IviComPrimitiveType.Double)
            {
                result.Append(MatlabInterfaceFileTemplate.GetDoubleArgumentCheckTemplate());
            }
            else if(ivicomType == IviComPrimitiveType.Int16)
            {
                result.Append(MatlabInterfaceFileTemplate.GetInt16ArgumentCheckTemplate());
            }
            else if(ivicomType == IviComPrimitiveType.Int32)
            {
                result.Append(MatlabInterfaceFileTemplate.GetInt32ArgumentCheckTemplate());
            }
            else if(ivicomType == IviComPrimitiveType.String)
            {
                result.Append(MatlabInterfaceFileTemplate.GetStringArgumentCheckTemplate());
            }

            // The parameter and display names are filled after the choice, so every check text can
            // use both tokens; they differ for property values, where the parameter is the decoded
            // value name and the display is the property name.
            result.Replace(StringDecoder.Decode("ᒎᒹᓊᓛᓊᓖᒷᓊᓖᓎᒎ"), parameterName);
            result.Replace(StringDecoder.Decode("ᒎᒹᓊᓛᓊᓖᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎᒎ"), displayName);

            return result.ToString();
        }

        /// <summary>
        /// Lists every property parameter regardless of direction, each preceded by the decoded
        /// separator, then adds the value name unless Access is ReadOnly. For example, a ReadWrite
        /// property with two parameters yields three names; a ReadOnly one with two yields two.
        /// </summary>
        private string GetPropertyInputArguments(IviComProperty ivicomProperty)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComParameter ivicomParameter in ivicomProperty.Parameters)
            {
                result.Append(StringDecoder.Decode("ᒕ"));
                result.Append(ivicomParameter.Name);
            }

            if(ivicomProperty.Access != PropertyAccess.ReadOnly)
            {
                result.Append(StringDecoder.Decode("ᒕ"));
                result.Append(StringDecoder.Decode("ᓗᓎᓠᒿᓊᓕᓞᓎ"));
            }

            return result.ToString();
        }

        /// <summary>
        /// Like the property version, but skips Out parameters, which matches
        /// GetInputParameterCount.
        /// </summary>
        private string GetMethodInputArguments(IviComMethod ivicomMethod)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComParameter ivicomParameter in ivicomMethod.Parameters)
            {
                if(ivicomParameter.Direction != ParameterDirection.Out)
                {
                    result.Append(StringDecoder.Decode("ᒕ"));
                    result.Append(ivicomParameter.Name);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Builds the argument list for a method call. In and InOut parameters are passed by name,
        /// formatted with their MATLAB type. Out parameters get a placeholder value instead: string
        /// arrays and other arrays use two different formats, Boolean uses a fixed decoded literal,
        /// and any other scalar uses a format with the type name alone.
        /// </summary>
        private string GetMethodCallArguments(IviComMethod ivicomMethod)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComParameter ivicomParameter in ivicomMethod.Parameters)
            {
                if(ivicomParameter.Direction == ParameterDirection.In || ivicomParameter.Direction == ParameterDirection.InOut)
                {
                    // GetMatlabTypeName returns an empty string for interfaces and unknown types,
                    // so the format then gets an empty first argument.
                    result.Append(string.Format(StringDecoder.Decode("ᓤᒙᓦᒑᓤᒚᓦᒒ"), GetMatlabTypeName(ivicomParameter.Type, ivicomParameter.IsArray), ivicomParameter.Name));
                }
                else if(ivicomParameter.IsArray)
                {
                    if(ivicomParameter.Type == IviComPrimitiveType.String)
                    {
                        result.Append(string.Format(StringDecoder.Decode("ᓤᒙᓦᒑᓄᒐᒐᒤᒐᒐᓆᒒ"), GetMatlabTypeName(ivicomParameter.Type, ivicomParameter.IsArray)));
                    }
                    else
                    {
                        result.Append(string.Format(StringDecoder.Decode("ᓤᒙᓦᒑᓄᒙᒤᒙᓆᒒ"), GetMatlabTypeName(ivicomParameter.Type, ivicomParameter.IsArray)));
                    }
                }
                else if(ivicomParameter.Type == IviComPrimitiveType.Boolean)
                {
                    result.Append(StringDecoder.Decode("ᓏᓊᓕᓜᓎ"));
                }
                else
                {
                    result.Append(string.Format(StringDecoder.Decode("ᓤᒙᓦᒑᒙᒒ"), GetMatlabTypeName(ivicomParameter.Type, ivicomParameter.IsArray)));
                }

                // A decoded token follows every argument, including the last; the Trim below deals
                // with the trailing one.
                result.Append(StringDecoder.Decode("ᒕ"));
            }

            // Trim strips ',' characters from both ends of the joined text and nothing else.
            return result.ToString().Trim(new char[] { ',' });
        }

        /// <summary>
        /// Maps an IVI-COM type to a MATLAB type name. Enum types are tested first and get one
        /// fixed name whatever their underlying type; interface types get an empty string. Other
        /// types are matched by Name against fixed decoded names, and an unmatched name also yields
        /// an empty string.
        /// </summary>
        private string GetMatlabTypeName(IviComType ivicomType, bool isArray)
        {
            if(ivicomType is IviComEnum)
            {
                return StringDecoder.Decode("ᓒᓗᓝᒜᒛ");
            }
            if(ivicomType is IviComInterface)
            {
                return string.Empty;
            }

            // From here on only the type's Name decides, so two distinct types with the same Name
            // map alike.
            string typeName = ivicomType.Name;

            if(typeName == StringDecoder.Decode("ᒫᓘᓘᓕᓎᓊᓗ"))
            {
                return StringDecoder.Decode("ᓕᓘᓐᓒᓌᓊᓕ");
            }
            if(typeName == StringDecoder.Decode("ᒫᓢᓝᓎ"))
            {
                return StringDecoder.Decode("ᓞᓒᓗᓝᒡ");
            }
            if(typeName == StringDecoder.Decode("ᒭᓘᓞᓋᓕᓎ"))
            {
                return StringDecoder.Decode("ᓍᓘᓞᓋᓕᓎ");
            }
            if(typeName == StringDecoder.Decode("ᒲᓗᓝᒚᒟ"))
            {
                return StringDecoder.Decode("ᓒᓗᓝᒚᒟ");
            }
            if(typeName == StringDecoder.Decode("ᒲᓗᓝᒜᒛ"))
            {
                return StringDecoder.Decode("ᓒᓗᓝᒜᒛ");
            }
            if(typeName == StringDecoder.Decode("ᒲᓗᓝᒟᒝ"))
            {
                return StringDecoder.Decode("ᓒᓗᓝᒟᒝ");
            }
            if(typeName == StringDecoder.Decode("ᒼᓒᓗᓐᓕᓎ"))
            {
                return StringDecoder.Decode("ᓜᓒᓗᓐᓕᓎ");
            }
            // String is the only type where isArray changes the result; for every other name the
            // flag is ignored.
            if(typeName == StringDecoder.Decode("ᒼᓝᓛᓒᓗᓐ"))
            {
                if(!isArray)
                {
                    return StringDecoder.Decode("ᓌᓑᓊᓛ");
                }
                return StringDecoder.Decode("ᓌᓎᓕᓕᓜᓝᓛ");
            }

            return string.Empty;
        }

        /// <summary>
        /// Same branches as GetMethodCallArguments, applied to a property's parameters for getter
        /// calls, with the same trailing Trim of ','.
        /// </summary>
        private string GetPropertyGetterCallArguments(IviComProperty ivicomProperty)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComParameter ivicomParameter in ivicomProperty.Parameters)
            {
                if(ivicomParameter.Direction == ParameterDirection.In || ivicomParameter.Direction == ParameterDirection.InOut)
                {
                    result.Append(string.Format(StringDecoder.Decode("ᓤᒙᓦᒑᓤᒚᓦᒒ"), GetMatlabTypeName(ivicomParameter.Type, ivicomParameter.IsArray), ivicomParameter.Name));
                }
                else if(ivicomParameter.IsArray)
                {
                    if(ivicomParameter.Type == IviComPrimitiveType.String)
                    {
                        result.Append(string.Format(StringDecoder.Decode("ᓤᒙᓦᒑᓄᒐᒐᒤᒐᒐᓆᒒ"), GetMatlabTypeName(ivicomParameter.Type, ivicomParameter.IsArray)));
                    }
                    else
                    {
                        result.Append(string.Format(StringDecoder.Decode("ᓤᒙᓦᒑᓄᒙᒤᒙᓆᒒ"), GetMatlabTypeName(ivicomParameter.Type, ivicomParameter.IsArray)));
                    }
                }
                else if(ivicomParameter.Type == IviComPrimitiveType.Boolean)
                {
                    result.Append(StringDecoder.Decode("ᓏᓊᓕᓜᓎ"));
                }
                else
                {
                    result.Append(string.Format(StringDecoder.Decode("ᓤᒙᓦᒑᒙᒒ"), GetMatlabTypeName(ivicomParameter.Type, ivicomParameter.IsArray)));
                }

                result.Append(StringDecoder.Decode("ᒕ"));
            }

            return result.ToString().Trim(new char[] { ',' });
        }

        /// <summary>
        /// Same per-parameter branches as the getter version, but without the Trim. The decoded
        /// value name is appended after the last separator, so the final argument is always the
        /// value; with zero parameters the result is the value name alone.
        /// </summary>
        private string GetPropertySetterCallArguments(IviComProperty ivicomProperty)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComParameter ivicomParameter in ivicomProperty.Parameters)
            {
                if(ivicomParameter.Direction == ParameterDirection.In || ivicomParameter.Direction == ParameterDirection.InOut)
                {
                    result.Append(string.Format(StringDecoder.Decode("ᓤᒙᓦᒑᓤᒚᓦᒒ"), GetMatlabTypeName(ivicomParameter.Type, ivicomParameter.IsArray), ivicomParameter.Name));
                }
                else if(ivicomParameter.IsArray)
                {
                    if(ivicomParameter.Type == IviComPrimitiveType.String)
                    {
                        result.Append(string.Format(StringDecoder.Decode("ᓤᒙᓦᒑᓄᒐᒐᒤᒐᒐᓆᒒ"), GetMatlabTypeName(ivicomParameter.Type, ivicomParameter.IsArray)));
                    }
                    else
                    {
                        result.Append(string.Format(StringDecoder.Decode("ᓤᒙᓦᒑᓄᒙᒤᒙᓆᒒ"), GetMatlabTypeName(ivicomParameter.Type, ivicomParameter.IsArray)));
                    }
                }
                else if(ivicomParameter.Type == IviComPrimitiveType.Boolean)
                {
                    result.Append(StringDecoder.Decode("ᓏᓊᓕᓜᓎ"));
                }
                else
                {
                    result.Append(string.Format(StringDecoder.Decode("ᓤᒙᓦᒑᒙᒒ"), GetMatlabTypeName(ivicomParameter.Type, ivicomParameter.IsArray)));
                }

                result.Append(StringDecoder.Decode("ᒕ"));
            }

            result.Append(StringDecoder.Decode("ᓗᓎᓠᒿᓊᓕᓞᓎ"));

            return result.ToString();
        }

        /// <summary>
        /// Returns the header followed by one declaration per interface-reference property, or an
        /// empty string when there are none, which drops the header too.
        /// </summary>
        private string GetInterfaceReferenceProperties(Driver driver, IviComClass cls, IviComInterface intf, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder();
            IviComProperty[] ivicomReferenceProperties = intf.GetAllProperties(true, new Predicate<IviComProperty>(IsInterfaceReferenceProperty));

            if(ivicomReferenceProperties.Length > 0)
            {
                result.Append(MatlabInterfaceFileTemplate.GetInterfaceReferencePropertiesHeaderTemplate());
                result.Append(GetInterfaceReferencePropertyDeclarations(driver, cls, intf, ivicomReferenceProperties, matlabNamespace));
            }

            return result.ToString();
        }

        /// <summary>
        /// Declarations are joined with Append, so any separation between them must come from the
        /// declaration text.
        /// </summary>
        private string GetInterfaceReferencePropertyDeclarations(Driver driver, IviComClass cls, IviComInterface intf, IviComProperty[] ivicomReferenceProperties, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComProperty ivicomReferenceProperty in ivicomReferenceProperties)
            {
                result.Append(GetInterfaceReferencePropertyDeclaration(driver, cls, intf, ivicomReferenceProperty, matlabNamespace));
            }

            return result.ToString();
        }

        /// <summary>
        /// Fills one declaration with the namespace and the plain property name. The plain name is
        /// used here, whereas getters use GetMatlabPropertyName, which may add a suffix for the
        /// same property.
        /// </summary>
        private string GetInterfaceReferencePropertyDeclaration(Driver driver, IviComClass cls, IviComInterface intf, IviComProperty ivicomReferenceProperty, string matlabNamespace)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetInterfaceReferencePropertyDeclarationTemplate());

            result.Replace(StringDecoder.Decode("ᒎᒶᓊᓝᓕᓊᓋᒷᓊᓖᓎᓜᓙᓊᓌᓎᒎ"), matlabNamespace);
            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒎ"), ivicomReferenceProperty.Name);

            return result.ToString();
        }

        /// <summary>
        /// Unlike GetInterfaceReferenceProperties it has no header and no emptiness check; with no
        /// reference properties the loop adds nothing and the list token is erased.
        /// </summary>
        private string GetInterfaceReferencePropertyList(IviComInterface intf)
        {
            StringBuilder result = new StringBuilder();

            foreach(IviComProperty ivicomReferenceProperty in intf.GetAllProperties(true, new Predicate<IviComProperty>(IsInterfaceReferenceProperty)))
            {
                result.Append(GetInterfaceReferencePropertyListItem(ivicomReferenceProperty));
            }

            return result.ToString();
        }

        /// <summary>
        /// Fills one list item with the plain property name only.
        /// </summary>
        private string GetInterfaceReferencePropertyListItem(IviComProperty ivicomReferenceProperty)
        {
            StringBuilder result = new StringBuilder(MatlabInterfaceFileTemplate.GetInterfaceReferencePropertyListItemTemplate());

            result.Replace(StringDecoder.Decode("ᒎᒹᓛᓘᓙᓎᓛᓝᓢᒷᓊᓖᓎᒎ"), ivicomReferenceProperty.Name);

            return result.ToString();
        }

        /// <summary>
        /// A non-empty summary is converted by TextUtility.TextToMatlabHelpString; an empty one
        /// gets the shared default description. helpSummary must not be null, since its Length is
        /// read first.
        /// </summary>
        private string GetInterfaceDescription(string helpSummary)
        {
            if(helpSummary.Length != 0)
            {
                return TextUtility.TextToMatlabHelpString(helpSummary);
            }

            return MatlabInterfaceFileTemplate.GetDefaultDescription();
        }

        /// <summary>
        /// HasParameters and HasNoParameters are exact complements, which is what guarantees every
        /// property lands in either the property section or the method section.
        /// </summary>
        private static bool HasParameters(IviComProperty ivicomProperty)
        {
            return (ivicomProperty.Parameters.Count > 0);
        }

        private static bool HasNoParameters(IviComProperty ivicomProperty)
        {
            return (false == HasParameters(ivicomProperty));
        }

        /// <summary>
        /// IsConfigurable, IsStatus and IsCommand each need no parameters plus one Access value, so
        /// no property satisfies more than one of them.
        /// </summary>
        private static bool IsConfigurable(IviComProperty ivicomProperty)
        {
            return ((ivicomProperty.Access == PropertyAccess.ReadWrite) && (HasNoParameters(ivicomProperty)));
        }

        private static bool IsStatus(IviComProperty ivicomProperty)
        {
            return ((ivicomProperty.Access == PropertyAccess.ReadOnly) && (HasNoParameters(ivicomProperty)));
        }

        private static bool IsCommand(IviComProperty ivicomProperty)
        {
            return ((ivicomProperty.Access == PropertyAccess.WriteOnly) && (HasNoParameters(ivicomProperty)));
        }

        /// <summary>
        /// Wraps the property flag so it can be passed as a Predicate to GetAllProperties.
        /// </summary>
        private static bool IsInterfaceReferenceProperty(IviComProperty ivicomProperty)
        {
            return ivicomProperty.IsInterfaceReferenceProperty;
        }

        /// <summary>
        /// A method counts as extrinsic when its return value is an array or any parameter is an
        /// array, whatever the direction. The loop stops at the first array parameter.
        /// </summary>
        private static bool IsExtrinsicMethod(IviComMethod ivicomMethod)
        {
            bool extrinsicMethod = ivicomMethod.ReturnValueIsArray;

            if(false == extrinsicMethod)
            {
                foreach(IviComParameter ivicomParameter in ivicomMethod.Parameters)
                {
                    if(ivicomParameter.IsArray)
                    {
                        extrinsicMethod = true;
                        break;
                    }
                }
            }

            return extrinsicMethod;
        }

        /// <summary>
        /// True only when some parameter is both an array and InOut; any such method also passes
        /// IsExtrinsicMethod.
        /// </summary>
        private static bool IsConnectionMethod(IviComMethod ivicomMethod)
        {
            foreach(IviComParameter ivicomParameter in ivicomMethod.Parameters)
            {
                if(ivicomParameter.IsArray && (ivicomParameter.Direction == ParameterDirection.InOut))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the name used on the MATLAB side. ParentType must be an IviComInterface, or the
        /// cast throws InvalidCastException. If any interface-reference property found for the
        /// parent interface in its type library has the same name, a decoded suffix is appended;
        /// otherwise the plain name is returned. The lookup runs again on every call.
        /// </summary>
        private static string GetMatlabPropertyName(IviComProperty ivicomReferenceProperty)
        {
            IviComInterface parentInterface = (IviComInterface)ivicomReferenceProperty.ParentType;
            IviComProperty[] ivicomInterfaceReferenceProperties = parentInterface.ParentTypeLibrary.FindInterfaceReferenceProperties(parentInterface, false);

            foreach(IviComProperty ivicomInterfaceReferenceProperty in ivicomInterfaceReferenceProperties)
            {
                // Only names are compared, so any property whose name equals a reference
                // property's name gets the suffix, including the reference property itself.
                if(ivicomInterfaceReferenceProperty.Name == ivicomReferenceProperty.Name)
                {
                    return ivicomReferenceProperty.Name + StringDecoder.Decode("ᓈᓙᓛᓘᓙ");
                }
            }

            return ivicomReferenceProperty.Name;
        }
    }
}

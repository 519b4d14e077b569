namespace ZennoVex.Nimbus.BuildTool.Matlab {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class MatlabInterfaceFileTemplate {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MatlabInterfaceFileTemplate() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZennoVex.Nimbus.BuildTool.Matlab.MatlabInterfaceFileTemplate", typeof(MatlabInterfaceFileTemplate).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Gets the culture used for all resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static void SetCulture(global::System.Globalization.CultureInfo culture) {
            resourceCulture = culture;
        }
        
        internal static string GetInterfaceConstructorTemplate() {
            return ResourceManager.GetString("fwrite_h", resourceCulture);
        }
        
        internal static string GetCollectionInterfaceConstructorTemplate() {
            return ResourceManager.GetString("fwrite_m", resourceCulture);
        }
        
        internal static string GetBooleanArgumentCheckTemplate() {
            return ResourceManager.GetString("fwriteFindFieldInList_h", resourceCulture);
        }
        
        internal static string GetDoubleArgumentCheckTemplate() {
            return ResourceManager.GetString("fwriteFindFieldInList_m", resourceCulture);
        }
        
        internal static string GetInt16ArgumentCheckTemplate() {
            return ResourceManager.GetString("fwriteIVIFile_h", resourceCulture);
        }
        
        internal static string GetInt32ArgumentCheckTemplate() {
            return ResourceManager.GetString("fwriteIVIFile_m", resourceCulture);
        }
        
        internal static string GetStringArgumentCheckTemplate() {
            return ResourceManager.GetString("fwriteList_h", resourceCulture);
        }
        
        internal static string GetBooleanArrayArgumentCheckTemplate() {
            return ResourceManager.GetString("fwriteList_m", resourceCulture);
        }
        
        internal static string GetDoubleArrayArgumentCheckTemplate() {
            return ResourceManager.GetString("fwriteStrArray_h", resourceCulture);
        }
        
        internal static string GetInt16ArrayArgumentCheckTemplate() {
            return ResourceManager.GetString("fwriteSimpleVar_h", resourceCulture);
        }
        
        internal static string GetInt32ArrayArgumentCheckTemplate() {
            return ResourceManager.GetString("fwriteSimpleVar_m", resourceCulture);
        }
        
        internal static string GetStringArrayArgumentCheckTemplate() {
            return ResourceManager.GetString("fwriteStruct_h", resourceCulture);
        }
        
        internal static string GetInterfaceReferencePropertiesHeaderTemplate() {
            return ResourceManager.GetString("fwriteStruct_m", resourceCulture);
        }
        
        internal static string GetInterfaceReferencePropertyDeclarationTemplate() {
            return ResourceManager.GetString("fwriteStructHead_h", resourceCulture);
        }
        
        internal static string GetInterfaceReferencePropertyListItemTemplate() {
            return ResourceManager.GetString("fwriteStructHead_m", resourceCulture);
        }
        
        internal static string GetInterfaceFileTemplate() {
            return ResourceManager.GetString("fwriteStructHeadSimple_h", resourceCulture);
        }
        
        internal static string GetMethodDefinitionTemplate() {
            return ResourceManager.GetString("fwriteStructHeadSimple_m", resourceCulture);
        }
        
        internal static string GetMethodCallTemplate() {
            return ResourceManager.GetString("fwriteSubStruct_h", resourceCulture);
        }
        
        internal static string GetMethodDefinitionsSectionTemplate() {
            return ResourceManager.GetString("fwriteSubStruct_m", resourceCulture);
        }
        
        internal static string GetConnectionMethodEnableTemplate() {
            return ResourceManager.GetString("fwriteSubStructHead_h", resourceCulture);
        }
        
        internal static string GetConnectionMethodTemplate() {
            return ResourceManager.GetString("fwriteSubStructHead_m", resourceCulture);
        }
        
        internal static string GetConnectionMethodRestoreTemplate() {
            return ResourceManager.GetString("MatlabSessionDriverSingleton_h", resourceCulture);
        }
        
        internal static string GetConnectionMethodRestoreOnExceptionTemplate() {
            return ResourceManager.GetString("MatlabSessionDriverSingleton_m", resourceCulture);
        }
        
        internal static string GetArrayMethodEnableTemplate() {
            return ResourceManager.GetString("MATLAB_Initialize_matlab", resourceCulture);
        }
        
        internal static string GetArrayMethodTemplate() {
            return ResourceManager.GetString("MatlabObject_RangeChangedCallback_matlab", resourceCulture);
        }
        
        internal static string GetArrayMethodRestoreTemplate() {
            return ResourceManager.GetString("matlabConstruction_m", resourceCulture);
        }
        
        internal static string GetArrayMethodRestoreOnExceptionTemplate() {
            return ResourceManager.GetString("SDCallback_DDEExecuteScript", resourceCulture);
        }
        
        internal static string GetPropertyDefinitionTemplate() {
            return ResourceManager.GetString("SDCallback_DDEPokeTopics", resourceCulture);
        }
        
        internal static string GetPropertyGetterTemplate() {
            return ResourceManager.GetString("SDCallback_MFunction", resourceCulture);
        }
        
        internal static string GetInterfaceReferencePropertyGetterTemplate() {
            return ResourceManager.GetString("SDCallback_MFunctionParameters", resourceCulture);
        }
        
        internal static string GetPropertyDefinitionsSectionTemplate() {
            return ResourceManager.GetString("ResourceText30", resourceCulture);
        }
        
        internal static string GetPropertySetterTemplate() {
            return ResourceManager.GetString("ResourceText31", resourceCulture);
        }
        
        internal static string GetReadPropertyCallTemplate() {
            return ResourceManager.GetString("ResourceText32", resourceCulture);
        }
        
        internal static string GetStatusPropertyItemTemplate() {
            return ResourceManager.GetString("ResourceText33", resourceCulture);
        }
        
        internal static string GetStatusPropertyListTemplate() {
            return ResourceManager.GetString("ResourceText34", resourceCulture);
        }
        
        internal static string GetReadWritePropertyCallTemplate() {
            return ResourceManager.GetString("ResourceText35", resourceCulture);
        }
        
        internal static string GetConfigurablePropertyItemTemplate() {
            return ResourceManager.GetString("ResourceText36", resourceCulture);
        }
        
        internal static string GetConfigurablePropertyListTemplate() {
            return ResourceManager.GetString("ResourceText37", resourceCulture);
        }
        
        internal static string GetRepCapIndexerReadPropertyCallTemplate() {
            return ResourceManager.GetString("ResourceText38", resourceCulture);
        }
        
        internal static string GetDefaultDescription() {
            return ResourceManager.GetString("ResourceText39", resourceCulture);
        }
        
        internal static string GetWritePropertyCallTemplate() {
            return ResourceManager.GetString("ResourceText40", resourceCulture);
        }
        
        internal static string GetCommandPropertyItemTemplate() {
            return ResourceManager.GetString("ResourceText41", resourceCulture);
        }
        
        internal static string GetCommandPropertyListTemplate() {
            return ResourceManager.GetString("ResourceText42", resourceCulture);
        }
    }
}

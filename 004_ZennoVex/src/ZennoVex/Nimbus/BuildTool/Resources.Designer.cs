namespace ZennoVex.Nimbus.BuildTool {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZennoVex.Nimbus.BuildTool.Resources", typeof(Resources).Assembly);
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
        
        internal static string GetStringA() {
            return ResourceManager.GetString("StringA", resourceCulture);
        }
        
        internal static string GetStringB() {
            return ResourceManager.GetString("StringB", resourceCulture);
        }
        
        internal static string GetStringC() {
            return ResourceManager.GetString("StringC", resourceCulture);
        }
        
        internal static string GetStringD() {
            return ResourceManager.GetString("StringD", resourceCulture);
        }
        
        internal static string GetStringE() {
            return ResourceManager.GetString("StringE", resourceCulture);
        }
        
        internal static string GetStringF() {
            return ResourceManager.GetString("StringF", resourceCulture);
        }
        
        internal static string GetStringG() {
            return ResourceManager.GetString("StringG", resourceCulture);
        }
        
        internal static string GetStringH() {
            return ResourceManager.GetString("StringH", resourceCulture);
        }
        
        internal static string GetStringI() {
            return ResourceManager.GetString("StringI", resourceCulture);
        }
        
        internal static string GetStringJ() {
            return ResourceManager.GetString("StringJ", resourceCulture);
        }
        
        internal static string GetStringK() {
            return ResourceManager.GetString("StringK", resourceCulture);
        }
        
        internal static string GetStringL() {
            return ResourceManager.GetString("StringL", resourceCulture);
        }
        
        internal static string GetStringM() {
            return ResourceManager.GetString("StringM", resourceCulture);
        }
        
        internal static string ExecutionElapsedTime {
            get {
                return ResourceManager.GetString("ExecutionElapsedTime", resourceCulture);
            }
        }
        
        internal static string ImportPropertyGroup_ProjectDoesNotExist {
            get {
                return ResourceManager.GetString("ImportPropertyGroup_ProjectDoesNotExist", resourceCulture);
            }
        }
    }
}

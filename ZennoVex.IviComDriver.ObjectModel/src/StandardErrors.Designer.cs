namespace ZennoVex.IviComDriver.ObjectModel {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class StandardErrors {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StandardErrors() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒲᓟᓒᒬᓘᓖᒭᓛᓒᓟᓎᓛᒗᒸᓋᓓᓎᓌᓝᒶᓘᓍᓎᓕᒗᒼᓝᓊᓗᓍᓊᓛᓍᒮᓛᓛᓘᓛᓜ"), typeof(StandardErrors).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
        
        /// <summary>
        ///   Gets the culture used for all resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo GetCulture() {
            return resourceCulture;
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static void SetCulture(global::System.Globalization.CultureInfo value) {
            resourceCulture = value;
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GetMessageText() {
            return GetResourceManager().GetString(StringDecoder.Decode("ᒲᓘᒰᓎᓗᓎᓛᓊᓕ"), resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GetMessageDetail() {
            return GetResourceManager().GetString(StringDecoder.Decode("ᒲᓘᒰᓎᓗᓎᓛᓊᓕᒱᓎᓕᓙᒼᓞᓖᓖᓊᓛᓢ"), resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GetMessageCaption() {
            return GetResourceManager().GetString(StringDecoder.Decode("ᒲᓘᒰᓎᓗᓎᓛᓊᓕᒶᓎᓜᓜᓊᓐᓎ"), resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GetHelpText() {
            return GetResourceManager().GetString(StringDecoder.Decode("ᒲᓘᒽᓒᓖᓎᓘᓞᓝ"), resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GetHelpDetail() {
            return GetResourceManager().GetString(StringDecoder.Decode("ᒲᓘᒽᓒᓖᓎᓘᓞᓝᒱᓎᓕᓙᒼᓞᓖᓖᓊᓛᓢ"), resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GetHelpCaption() {
            return GetResourceManager().GetString(StringDecoder.Decode("ᒲᓘᒽᓒᓖᓎᓘᓞᓝᒶᓎᓜᓜᓊᓐᓎ"), resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GetWarningText() {
            return GetResourceManager().GetString(StringDecoder.Decode("ᒶᓘᓍᓎᓕᒷᓘᓝᒼᓞᓙᓙᓘᓛᓝᓎᓍ"), resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GetWarningDetail() {
            return GetResourceManager().GetString(StringDecoder.Decode("ᒶᓘᓍᓎᓕᒷᓘᓝᒼᓞᓙᓙᓘᓛᓝᓎᓍᒱᓎᓕᓙᒼᓞᓖᓖᓊᓛᓢ"), resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GetWarningCaption() {
            return GetResourceManager().GetString(StringDecoder.Decode("ᒶᓘᓍᓎᓕᒷᓘᓝᒼᓞᓙᓙᓘᓛᓝᓎᓍᒶᓎᓜᓜᓊᓐᓎ"), resourceCulture);
        }
    }
}

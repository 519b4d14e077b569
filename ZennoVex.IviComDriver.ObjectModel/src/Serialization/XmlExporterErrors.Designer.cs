namespace ZennoVex.IviComDriver.ObjectModel.Serialization {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class XmlExporterErrors {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal XmlExporterErrors() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringDecoder.Decode("ᒶᓒᓗᓍᓀᓘᓛᓔᓜᒗᒲᓟᓒᒬᓘᓖᒭᓛᓒᓟᓎᓛᒗᒸᓋᓓᓎᓌᓝᒶᓘᓍᓎᓕᒗᒼᓎᓛᓒᓊᓕᓒᓣᓊᓝᓒᓘᓗᒗᓁᓖᓕᒮᓡᓙᓘᓛᓝᓎᓛᒮᓛᓛᓘᓛᓜ"), typeof(XmlExporterErrors).Assembly);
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
        internal static string GetErrorText() {
            return GetResourceManager().GetString(StringDecoder.Decode("ᒾᓗᓔᓗᓘᓠᓗᒼᓝᓊᓝᓎᒬᓊᓌᓑᓎᒲᓗᓟᓊᓕᓒᓍᓊᓝᓘᓛᒽᓢᓙᓎ"), resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GetErrorDetail() {
            return GetResourceManager().GetString(StringDecoder.Decode("ᒾᓗᓜᓞᓙᓙᓘᓛᓝᓎᓍᒻᓊᓗᓐᓎᒬᓑᓎᓌᓔᒭᓊᓝᓊᒽᓢᓙᓎ"), resourceCulture);
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string GetErrorCaption() {
            return GetResourceManager().GetString(StringDecoder.Decode("ᒾᓗᓜᓞᓙᓙᓘᓛᓝᓎᓍᒼᓒᓖᓞᓕᓊᓝᓒᓘᓗᒭᓊᓝᓊᒽᓢᓙᓎ"), resourceCulture);
        }
    }
}

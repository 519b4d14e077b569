namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// The placeholders of the table of contents root page, and the texts the boilerplate pages add.
    /// </summary>
    public partial class IviNetDriverHtmlTemplate
    {
        /// <summary>
        /// Placeholder &lt;!--TocRootLeafId--&gt; of the table of contents root page.
        /// </summary>
        public const string LeafId = "<!--TocRootLeafId-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootInstallationIviCFilesString--&gt; of the table of contents root page.
        /// </summary>
        public const string InstallationIviCFilesString = "<!--TocRootInstallationIviCFilesString-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootDefaultIviCPrefixString--&gt; of the table of contents root page.
        /// </summary>
        public const string DefaultIviCPrefixString = "<!--TocRootDefaultIviCPrefixString-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootUpperCaseIviCPrefix--&gt; of the table of contents root page.
        /// </summary>
        public const string UpperCaseIviCPrefix = "<!--TocRootUpperCaseIviCPrefix-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootLowerCaseIviCPrefix--&gt; of the table of contents root page.
        /// </summary>
        public const string LowerCaseIviCPrefix = "<!--TocRootLowerCaseIviCPrefix-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootCopyright--&gt; of the table of contents root page.
        /// </summary>
        public const string Copyright = "<!--TocRootCopyright-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootProjectName--&gt; of the table of contents root page.
        /// </summary>
        public const string ProjectName = "<!--TocRootProjectName-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootOverwriteModeString--&gt; of the table of contents root page.
        /// </summary>
        public const string OverwriteModeString = "<!--TocRootOverwriteModeString-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootAssemblyName--&gt; of the table of contents root page.
        /// </summary>
        public const string AssemblyName = "<!--TocRootAssemblyName-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootRootNamespace--&gt; of the table of contents root page.
        /// </summary>
        public const string RootNamespace = "<!--TocRootRootNamespace-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootDriverVendorString--&gt; of the table of contents root page.
        /// </summary>
        public const string DriverVendorString = "<!--TocRootDriverVendorString-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootDriverDescription--&gt; of the table of contents root page.
        /// </summary>
        public const string DriverDescription = "<!--TocRootDriverDescription-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootSoftwareModuleName--&gt; of the table of contents root page.
        /// </summary>
        public const string SoftwareModuleName = "<!--TocRootSoftwareModuleName-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootDefaultInstrumentModel--&gt; of the table of contents root page.
        /// </summary>
        public const string DefaultInstrumentModel = "<!--TocRootDefaultInstrumentModel-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootSoftwareModuleMajorMinor--&gt; of the table of contents root page.
        /// </summary>
        public const string SoftwareModuleMajorMinor = "<!--TocRootSoftwareModuleMajorMinor-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootSoftwareModuleMajorMinorBuild--&gt; of the table of contents root page.
        /// </summary>
        public const string SoftwareModuleMajorMinorBuild = "<!--TocRootSoftwareModuleMajorMinorBuild-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootSoftwareModuleMajorMinorBuildRevision--&gt; of the table of contents root page.
        /// </summary>
        public const string SoftwareModuleMajorMinorBuildRevision = "<!--TocRootSoftwareModuleMajorMinorBuildRevision-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootSoftwareModuleMajor--&gt; of the table of contents root page.
        /// </summary>
        public const string SoftwareModuleMajor = "<!--TocRootSoftwareModuleMajor-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootSoftwareModuleMinor--&gt; of the table of contents root page.
        /// </summary>
        public const string SoftwareModuleMinor = "<!--TocRootSoftwareModuleMinor-->";

        /// <summary>
        /// Placeholder &lt;!--TocRootSupportedConfiguration--&gt; of the table of contents root page.
        /// </summary>
        public const string SupportedConfiguration = "<!--TocRootSupportedConfiguration-->";

        /// <summary>
        /// Gets the compliance text of a driver that complies with no instrument class.
        /// </summary>
        public string ComplianceNameCustomSpecificCustom
        {
            get { return GetTextResource("ComplianceNameCustomSpecificCustom"); }
        }
    }
}

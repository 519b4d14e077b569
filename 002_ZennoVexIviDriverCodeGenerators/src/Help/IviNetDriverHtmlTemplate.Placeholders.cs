namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// The placeholders of the table of contents root page, and the texts the boilerplate pages add.
    /// </summary>
    public partial class IviNetDriverHtmlTemplate
    {
        /// <summary>
        /// Placeholder $$$LEAF_ID$$$ of the table of contents root page.
        /// </summary>
        public const string LeafId = "$$$LEAF_ID$$$";

        /// <summary>
        /// Placeholder $$$INSTALLATION_IVI_CFILES_STRING$$$ of the table of contents root page.
        /// </summary>
        public const string InstallationIviCFilesString = "$$$INSTALLATION_IVI_CFILES_STRING$$$";

        /// <summary>
        /// Placeholder $$$DEFAULT_IVI_CPREFIX_STRING$$$ of the table of contents root page.
        /// </summary>
        public const string DefaultIviCPrefixString = "$$$DEFAULT_IVI_CPREFIX_STRING$$$";

        /// <summary>
        /// Placeholder $$$UPPER_CASE_IVI_CPREFIX$$$ of the table of contents root page.
        /// </summary>
        public const string UpperCaseIviCPrefix = "$$$UPPER_CASE_IVI_CPREFIX$$$";

        /// <summary>
        /// Placeholder $$$LOWER_CASE_IVI_CPREFIX$$$ of the table of contents root page.
        /// </summary>
        public const string LowerCaseIviCPrefix = "$$$LOWER_CASE_IVI_CPREFIX$$$";

        /// <summary>
        /// Placeholder $$$COPYRIGHT$$$ of the table of contents root page.
        /// </summary>
        public const string Copyright = "$$$COPYRIGHT$$$";

        /// <summary>
        /// Placeholder $$$PROJECT_NAME$$$ of the table of contents root page.
        /// </summary>
        public const string ProjectName = "$$$PROJECT_NAME$$$";

        /// <summary>
        /// Placeholder $$$OVERWRITE_MODE_STRING$$$ of the table of contents root page.
        /// </summary>
        public const string OverwriteModeString = "$$$OVERWRITE_MODE_STRING$$$";

        /// <summary>
        /// Placeholder $$$ASSEMBLY_NAME$$$ of the table of contents root page.
        /// </summary>
        public const string AssemblyName = "$$$ASSEMBLY_NAME$$$";

        /// <summary>
        /// Placeholder $$$ROOT_NAMESPACE$$$ of the table of contents root page.
        /// </summary>
        public const string RootNamespace = "$$$ROOT_NAMESPACE$$$";

        /// <summary>
        /// Placeholder $$$DRIVER_VENDOR_STRING$$$ of the table of contents root page.
        /// </summary>
        public const string DriverVendorString = "$$$DRIVER_VENDOR_STRING$$$";

        /// <summary>
        /// Placeholder $$$DRIVER_DESCRIPTION$$$ of the table of contents root page.
        /// </summary>
        public const string DriverDescription = "$$$DRIVER_DESCRIPTION$$$";

        /// <summary>
        /// Placeholder $$$SOFTWARE_MODULE_NAME$$$ of the table of contents root page.
        /// </summary>
        public const string SoftwareModuleName = "$$$SOFTWARE_MODULE_NAME$$$";

        /// <summary>
        /// Placeholder $$$DEFAULT_INSTRUMENT_MODEL$$$ of the table of contents root page.
        /// </summary>
        public const string DefaultInstrumentModel = "$$$DEFAULT_INSTRUMENT_MODEL$$$";

        /// <summary>
        /// Placeholder $$$SOFTWARE_MODULE_MAJOR_MINOR$$$ of the table of contents root page.
        /// </summary>
        public const string SoftwareModuleMajorMinor = "$$$SOFTWARE_MODULE_MAJOR_MINOR$$$";

        /// <summary>
        /// Placeholder $$$SOFTWARE_MODULE_MAJOR_MINOR_BUILD$$$ of the table of contents root page.
        /// </summary>
        public const string SoftwareModuleMajorMinorBuild = "$$$SOFTWARE_MODULE_MAJOR_MINOR_BUILD$$$";

        /// <summary>
        /// Placeholder $$$SOFTWARE_MODULE_MAJOR_MINOR_BUILD_REVISION$$$ of the table of contents root page.
        /// </summary>
        public const string SoftwareModuleMajorMinorBuildRevision = "$$$SOFTWARE_MODULE_MAJOR_MINOR_BUILD_REVISION$$$";

        /// <summary>
        /// Placeholder $$$SOFTWARE_MODULE_MAJOR$$$ of the table of contents root page.
        /// </summary>
        public const string SoftwareModuleMajor = "$$$SOFTWARE_MODULE_MAJOR$$$";

        /// <summary>
        /// Placeholder $$$SOFTWARE_MODULE_MINOR$$$ of the table of contents root page.
        /// </summary>
        public const string SoftwareModuleMinor = "$$$SOFTWARE_MODULE_MINOR$$$";

        /// <summary>
        /// Placeholder $$$SUPPORTED_CONFIGURATION$$$ of the table of contents root page.
        /// </summary>
        public const string SupportedConfiguration = "$$$SUPPORTED_CONFIGURATION$$$";

        /// <summary>
        /// Gets the compliance text of a driver that complies with no instrument class.
        /// </summary>
        public string ComplianceNameCustomSpecificCustom
        {
            get { return GetTextResource("ComplianceNameCustomSpecificCustom"); }
        }
    }
}

/*
 * Holds the fully qualified names of the driver framework types that both type-resolution classes
 * look for. Every name is built by prefixing NimbusZennoVexNamespace, so each already passes the
 * namespace check in their lookups and is used unchanged. The nested CacheClass keeps the
 * reflection-style '+' separator, which the CLR lookup matches directly and the CCI lookup turns
 * into a dot.
 */
namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// A class with the full names of the driver framework types.
    /// </summary>
    class NimbusDriverTypeNames
    {
        /// <summary>
        /// Static field initializers run in textual order, so this must stay first. If it were
        /// moved below the others it would still be null when they concatenate, and a null string
        /// concatenates as empty, giving ".IDriverNode" instead of "ZennoVex.Nimbus.IDriverNode".
        /// </summary>
        internal static readonly string NimbusZennoVexNamespace = "ZennoVex.Nimbus";
        internal static readonly string IDriverNodeInterface = NimbusZennoVexNamespace + ".IDriverNode";
        internal static readonly string DriverNodeBaseClass = NimbusZennoVexNamespace + ".DriverNode";
        internal static readonly string DriverBaseClass = NimbusZennoVexNamespace + ".Driver";
        /// <summary>
        /// The '+' marks Cache as nested inside Driver, in the Type.FullName form
        /// "ZennoVex.Nimbus.Driver+Cache".
        /// </summary>
        internal static readonly string CacheClass = NimbusZennoVexNamespace + ".Driver+Cache";
        internal static readonly string CoercionStyle = NimbusZennoVexNamespace + ".CoercionStyle";
        internal static readonly string CompilerModifiedAttributeClass = NimbusZennoVexNamespace + ".NimbusCompilerModifiedAttribute";
        /// <summary>
        /// Both resolution classes use this base type to decide which types are framework
        /// attributes before looking up the attribute names.
        /// </summary>
        internal static readonly string NimbusAttributeBaseClass = NimbusZennoVexNamespace + ".NimbusAttribute";
        /// <summary>
        /// Every field whose name ends in Attribute is looked up only among types assignable to
        /// NimbusAttributeBaseClass. A type with one of these names that is not assignable to that
        /// base is therefore never found.
        /// </summary>
        internal static readonly string DriverMemberAttribute = NimbusZennoVexNamespace + ".DriverMemberAttribute";
        internal static readonly string DriverPropertyAttribute = NimbusZennoVexNamespace + ".DriverPropertyAttribute";
        internal static readonly string DriverMethodAttribute = NimbusZennoVexNamespace + ".DriverMethodAttribute";
        internal static readonly string DriverEventAttribute = NimbusZennoVexNamespace + ".DriverEventAttribute";
        internal static readonly string RangeCheckMinMaxAttribute = NimbusZennoVexNamespace + ".RangeCheckMinMaxAttribute";
        internal static readonly string RangeCheckDiscreteAttribute = NimbusZennoVexNamespace + ".RangeCheckDiscreteAttribute";
        internal static readonly string RangeCheckStringAttribute = NimbusZennoVexNamespace + ".RangeCheckStringAttribute";
        internal static readonly string NullAllowedAttribute = NimbusZennoVexNamespace + ".NullAllowedAttribute";
        internal static readonly string NotSupportedAttribute = NimbusZennoVexNamespace + ".NotSupportedAttribute";
        internal static readonly string CacheAttribute = NimbusZennoVexNamespace + ".CacheAttribute";
        internal static readonly string InstrumentModelsAttribute = NimbusZennoVexNamespace + ".InstrumentModelsAttribute";
        internal static readonly string InstrumentFamiliesAttribute = NimbusZennoVexNamespace + ".InstrumentFamiliesAttribute";
        internal static readonly string ErrorServiceClass = NimbusZennoVexNamespace + ".ErrorService";
        internal static readonly string SessionInfoClass = NimbusZennoVexNamespace + ".SessionInfo";
        internal static readonly string InitOptionsClass = NimbusZennoVexNamespace + ".InitOptions";
        internal static readonly string NimbusCodeWeaverAttributeClass = NimbusZennoVexNamespace + ".NimbusCodeWeaverAttribute";
        internal static readonly string NimbusSerialNumberAttribute = NimbusZennoVexNamespace + ".NimbusSerialNumberAttribute";
        /// <summary>
        /// Like the other names ending in Class, this one is searched among all assembly types
        /// rather than the attribute subset.
        /// </summary>
        internal static readonly string RepCapBaseClass = NimbusZennoVexNamespace + ".RepCap";
        internal static readonly string PhysicalNamesAttribute = NimbusZennoVexNamespace + ".PhysicalNamesAttribute";
        internal static readonly string RepeatedCapabilityAttribute = NimbusZennoVexNamespace + ".RepeatedCapabilityAttribute";
        internal static readonly string HardwareAssetAttribute = NimbusZennoVexNamespace + ".HardwareAssetAttribute";
        internal static readonly string DriverSessionAttribute = NimbusZennoVexNamespace + ".DriverSessionAttribute";
        internal static readonly string LogicalNameAttribute = NimbusZennoVexNamespace + ".LogicalNameAttribute";
        internal static readonly string ConfigurableInitialSettingAttribute = NimbusZennoVexNamespace + ".ConfigurableInitialSettingAttribute";
        internal static readonly string SupportedInstrumentClassAttribute = NimbusZennoVexNamespace + ".SupportedInstrumentClassAttribute";
        internal static readonly string SimulationAttribute = NimbusZennoVexNamespace + ".SimulationAttribute";
        internal static readonly string InvalidateCacheEntriesAttribute = NimbusZennoVexNamespace + ".InvalidateCacheEntriesAttribute";
    }
}

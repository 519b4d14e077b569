// Stand-in for the ZennoVex.Nimbus driver runtime: only the members the build tool's DriverInfo,
// DriverInstrumentModels and ConfigStoreXmlFileGenerator read by reflection (by these property
// names), and that the runtime itself uses for simulation.
using System;

namespace ZennoVex.Nimbus
{
    /// <summary>
    /// Marks the class whose non-public string constants are the driver's instrument model names.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class InstrumentModelsAttribute : NimbusAttribute
    {
        public InstrumentModelsAttribute(string defaultModelForSimulation)
        {
            this.DefaultModelForSimulation = defaultModelForSimulation;
        }

        public string DefaultModelForSimulation { get; private set; }
    }

    /// <summary>
    /// Marks the class whose non-public string constants are the driver's instrument family
    /// names; a model belongs to a family when its name starts with the family name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class InstrumentFamiliesAttribute : NimbusAttribute
    {
    }

    /// <summary>
    /// On the driver class: a repeated capability and its physical names (comma separated, a
    /// range written as "CH1-CH4").
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class RepeatedCapabilityAttribute : NimbusAttribute
    {
        public RepeatedCapabilityAttribute(string repCapName, string physicalNames)
        {
            this.RepCapName = repCapName;
            this.PhysicalNames = physicalNames;
        }

        public string RepCapName { get; private set; }

        public string PhysicalNames { get; private set; }

        public bool UseQualifiedNames { get; set; }
    }

    /// <summary>
    /// On a repeated capability node class: its physical names (comma separated, a range written
    /// as "CH1-CH4").
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class PhysicalNamesAttribute : NimbusAttribute
    {
        public PhysicalNamesAttribute(string physicalNames)
        {
            this.PhysicalNames = physicalNames;
        }

        public string PhysicalNames { get; private set; }

        public bool UseQualifiedNames { get; set; }
    }

    /// <summary>
    /// An instrument class API the driver publishes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class SupportedInstrumentClassAttribute : NimbusAttribute
    {
        public SupportedInstrumentClassAttribute(string instrumentClassName, int majorVersion, int minorVersion)
        {
            this.InstrumentClassName = instrumentClassName;
            this.MajorVersion = majorVersion;
            this.MinorVersion = minorVersion;
        }

        public string InstrumentClassName { get; private set; }

        public int MajorVersion { get; private set; }

        public int MinorVersion { get; private set; }
    }

    /// <summary>
    /// A hardware asset the configuration store lists for the driver.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class HardwareAssetAttribute : NimbusAttribute
    {
        public HardwareAssetAttribute(string name, string resourceDescriptor)
        {
            this.Name = name;
            this.ResourceDescriptor = resourceDescriptor;
        }

        public string Name { get; private set; }

        public string ResourceDescriptor { get; private set; }
    }

    /// <summary>
    /// A driver session the configuration store lists for the driver, optionally on a hardware
    /// asset named by a HardwareAssetAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class DriverSessionAttribute : NimbusAttribute
    {
        public DriverSessionAttribute(string sessionName)
        {
            this.SessionName = sessionName;
            this.HardwareAsset = string.Empty;
            this.DriverSetup = string.Empty;
        }

        public string SessionName { get; private set; }

        public string HardwareAsset { get; set; }

        public string DriverSetup { get; set; }

        public bool Cache { get; set; }

        public bool RangeCheck { get; set; }

        public bool RecordCoercions { get; set; }

        public bool InterchangeCheck { get; set; }

        public bool QueryInstrumentStatus { get; set; }

        public bool Simulate { get; set; }
    }

    /// <summary>
    /// A logical name the configuration store maps to a driver session.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class LogicalNameAttribute : NimbusAttribute
    {
        public LogicalNameAttribute(string logicalName, string driverSession)
        {
            this.LogicalName = logicalName;
            this.DriverSession = driverSession;
        }

        public string LogicalName { get; private set; }

        public string DriverSession { get; private set; }
    }

    /// <summary>
    /// A configurable initial setting of the driver's software module; Value is an integer,
    /// real, string or boolean constant.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ConfigurableInitialSettingAttribute : NimbusAttribute
    {
        public ConfigurableInitialSettingAttribute(string keyName, object value)
        {
            this.KeyName = keyName;
            this.Value = value;
            this.UsedInSession = UsedInSession.Optional;
            this.HelpFilePath = string.Empty;
            this.Description = string.Empty;
        }

        public string KeyName { get; private set; }

        public object Value { get; private set; }

        public UsedInSession UsedInSession { get; set; }

        public string HelpFilePath { get; set; }

        public int HelpContextId { get; set; }

        public string Description { get; set; }
    }
}

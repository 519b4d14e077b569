// Stand-in for the ZennoVex.Nimbus driver runtime: only the members the weaver reads.
// The weaver reads these attributes by reflection (DynamicPropertyAccessor) under the property
// names used here, and finds each type by its full name among the types deriving from
// NimbusAttribute.
using System;

namespace ZennoVex.Nimbus
{
    /// <summary>
    /// Base of the attributes the build tool looks for.
    /// </summary>
    public abstract class NimbusAttribute : Attribute
    {
    }

    /// <summary>
    /// Opts a member in to weaving; SuppressAll = true leaves it untouched.
    /// </summary>
    public abstract class NimbusCodeWeaverAttribute : NimbusAttribute
    {
        public bool SuppressAll { get; set; }
    }

    /// <summary>
    /// Marks a driver member: it is woven with a session lock, a disposed check and instrument
    /// error polling unless switched off here.
    /// </summary>
    public abstract class DriverMemberAttribute : NimbusCodeWeaverAttribute
    {
        protected DriverMemberAttribute()
        {
            this.Lock = true;
        }

        public bool Lock { get; set; }

        /// <summary>
        /// 0 waits without limit.
        /// </summary>
        public uint LockTimeoutMilliseconds { get; set; }

        public bool SuppressObjectDisposedCheck { get; set; }

        public bool SuppressPollInstrumentErrors { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property, Inherited = false)]
    public sealed class DriverPropertyAttribute : DriverMemberAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public sealed class DriverMethodAttribute : DriverMemberAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Event, Inherited = false)]
    public sealed class DriverEventAttribute : DriverMemberAttribute
    {
    }

    /// <summary>
    /// The property's value is kept in the session cache when caching is enabled.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false)]
    public sealed class CacheAttribute : NimbusAttribute
    {
    }

    /// <summary>
    /// Running the member clears the cached values of the named properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class InvalidateCacheEntriesAttribute : NimbusAttribute
    {
        public InvalidateCacheEntriesAttribute(params string[] keys)
        {
            this.Keys = keys ?? new string[0];
        }

        public string[] Keys { get; private set; }
    }

    /// <summary>
    /// Base of the attributes that may apply to some instrument models or families only; an empty
    /// Models list applies to all.
    /// </summary>
    public abstract class ModelSpecificAttribute : NimbusAttribute
    {
        private string[] models = new string[0];

        public string[] Models
        {
            get { return this.models; }
            set { this.models = value ?? new string[0]; }
        }
    }

    /// <summary>
    /// A value set on the property must lie between Min and Max (inclusive unless switched off).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    public sealed class RangeCheckMinMaxAttribute : ModelSpecificAttribute
    {
        public RangeCheckMinMaxAttribute(double min, double max)
        {
            this.Min = min;
            this.Max = max;
            this.MinInclusive = true;
            this.MaxInclusive = true;
        }

        public double Min { get; private set; }

        public double Max { get; private set; }

        public bool MinInclusive { get; set; }

        public bool MaxInclusive { get; set; }
    }

    /// <summary>
    /// A value set on the property must be one of the allowed values, after coercion if asked.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    public sealed class RangeCheckDiscreteAttribute : ModelSpecificAttribute
    {
        public RangeCheckDiscreteAttribute(params double[] allowedValues)
        {
            this.AllowedValues = allowedValues ?? new double[0];
        }

        public double[] AllowedValues { get; private set; }

        public CoercionStyle CoercionStyle { get; set; }
    }

    /// <summary>
    /// A string set on the property must be one of the allowed strings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    public sealed class RangeCheckStringAttribute : ModelSpecificAttribute
    {
        public RangeCheckStringAttribute(params string[] allowedValues)
        {
            this.AllowedValues = allowedValues ?? new string[0];
        }

        public string[] AllowedValues { get; private set; }
    }

    /// <summary>
    /// How the property behaves when the session simulates; Default is the text of the value a
    /// simulated getter returns.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    public sealed class SimulationAttribute : ModelSpecificAttribute
    {
        public SimulationAttribute(SimulationMode mode, string defaultValue)
        {
            this.Mode = mode;
            this.Default = defaultValue;
        }

        public SimulationMode Mode { get; private set; }

        public string Default { get; set; }
    }

    /// <summary>
    /// A reference argument of a driver property or method may be null; on a property or method it
    /// covers all of its parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Parameter, Inherited = false)]
    public sealed class NullAllowedAttribute : NimbusAttribute
    {
    }

    /// <summary>
    /// The member is not supported by the listed models or families, or by any model when none
    /// is listed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Event, AllowMultiple = true, Inherited = false)]
    public sealed class NotSupportedAttribute : NimbusAttribute
    {
        public NotSupportedAttribute(params string[] unsupportedModelsAndFamilies)
        {
            this.UnsupportedModelsAndFamilies = unsupportedModelsAndFamilies ?? new string[0];
        }

        public string[] UnsupportedModelsAndFamilies { get; private set; }
    }

    /// <summary>
    /// Stamped by the weaver on the assembly (with the build tool version) and on every woven
    /// member; an assembly carrying it is not woven again.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Method, Inherited = false)]
    public sealed class NimbusCompilerModifiedAttribute : Attribute
    {
        public NimbusCompilerModifiedAttribute()
        {
        }

        public NimbusCompilerModifiedAttribute(string buildToolVersion)
        {
        }
    }

    /// <summary>
    /// Stamped by the weaver on the assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public sealed class NimbusSerialNumberAttribute : NimbusAttribute
    {
        public NimbusSerialNumberAttribute(string serialNumber)
        {
        }
    }
}

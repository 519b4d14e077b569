/*
 * Resolves the same set of driver framework types from a loaded reflection Assembly, keeps each as
 * a System.Type property, and offers IsAssignableFrom-based checks against them. The constructor
 * loads the assembly's types once and matches each name from NimbusDriverTypeNames against
 * Type.FullName. For each name it stores the first match, or null when nothing matches. FullName
 * already writes nested types with '+', so the names are used as they are, with no separator
 * conversion. Attribute types are searched only among types assignable to NimbusAttribute, so that
 * property has to be set before the filtered lookups run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// A class which represents the types in the ZennoVex.Nimbus driver framework via CLR Type objects.
    /// </summary>
    class CLRNimbusDriverTypes
    {
        /// <summary>
        /// Properties are assigned only here; an unmatched name leaves its property null.
        /// </summary>
        internal CLRNimbusDriverTypes( Assembly driverAssembly )
        {
            // Assembly.GetTypes throws ReflectionTypeLoadException when a type in the assembly
            // cannot be loaded, so construction fails as a whole in that case. The array is built
            // once and reused by every lookup below.
            Type[] assemblyTypes = driverAssembly.GetTypes();

            IDriverNodeInterface = FindDriverAssemblyTypeByName( assemblyTypes, NimbusDriverTypeNames.IDriverNodeInterface );
            DriverNodeBaseClass = FindDriverAssemblyTypeByName( assemblyTypes, NimbusDriverTypeNames.DriverNodeBaseClass );
            DriverBaseClass = FindDriverAssemblyTypeByName( assemblyTypes, NimbusDriverTypeNames.DriverBaseClass );
            // The name "ZennoVex.Nimbus.Driver+Cache" is exactly how Type.FullName spells the
            // nested type, so it matches without the conversion the CCI variant needs.
            CacheClass = FindDriverAssemblyTypeByName( assemblyTypes, NimbusDriverTypeNames.CacheClass );
            CoercionStyle = FindDriverAssemblyTypeByName( assemblyTypes, NimbusDriverTypeNames.CoercionStyle );
            CompilerModifiedAttribute = FindDriverAssemblyTypeByName( assemblyTypes, NimbusDriverTypeNames.CompilerModifiedAttributeClass );
            // Must be assigned before the filtered attribute lookups below, because
            // IsNimbusAttribute calls a method on it each time that query runs.
            NimbusAttribute = FindDriverAssemblyTypeByName( assemblyTypes, NimbusDriverTypeNames.NimbusAttributeBaseClass );
            ErrorServiceClass = FindDriverAssemblyTypeByName( assemblyTypes, NimbusDriverTypeNames.ErrorServiceClass );
            SessionInfoClass = FindDriverAssemblyTypeByName( assemblyTypes, NimbusDriverTypeNames.SessionInfoClass );
            InitOptionsClass = FindDriverAssemblyTypeByName( assemblyTypes, NimbusDriverTypeNames.InitOptionsClass );
            NimbusCodeWeaverAttributeClass = FindDriverAssemblyTypeByName( assemblyTypes, NimbusDriverTypeNames.NimbusCodeWeaverAttributeClass );
            RepCapBaseClass = FindDriverAssemblyTypeByName( assemblyTypes, NimbusDriverTypeNames.RepCapBaseClass );

            // Deferred query: each lookup below runs IsNimbusAttribute over the array again. If
            // NimbusAttribute was not found it is null, and the first lookup then throws
            // NullReferenceException when the filter calls IsAssignableFrom on it.
            IEnumerable<Type> nimbusAttributes = from t in assemblyTypes where IsNimbusAttribute( t ) select t;
            DriverMemberAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.DriverMemberAttribute );
            DriverPropertyAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.DriverPropertyAttribute );
            DriverMethodAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.DriverMethodAttribute );
            DriverEventAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.DriverEventAttribute );
            RangeCheckMinMaxAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.RangeCheckMinMaxAttribute );
            RangeCheckDiscreteAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.RangeCheckDiscreteAttribute );
            RangeCheckStringAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.RangeCheckStringAttribute );
            NullAllowedAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.NullAllowedAttribute );
            NotSupportedAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.NotSupportedAttribute );
            CacheAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.CacheAttribute );
            InstrumentModelsAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.InstrumentModelsAttribute );
            InstrumentFamiliesAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.InstrumentFamiliesAttribute );
            NimbusSerialNumberAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.NimbusSerialNumberAttribute );
            PhysicalNamesAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.PhysicalNamesAttribute );
            RepeatedCapabilityAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.RepeatedCapabilityAttribute );
            HardwareAssetAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.HardwareAssetAttribute );
            DriverSessionAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.DriverSessionAttribute );
            LogicalNameAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.LogicalNameAttribute );
            ConfigurableInitialSettingAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.ConfigurableInitialSettingAttribute );
            SupportedInstrumentClassAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.SupportedInstrumentClassAttribute );
            SimulationAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.SimulationAttribute );
            InvalidateCacheEntriesAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.InvalidateCacheEntriesAttribute );
        }

        /// <summary>
        /// IsAssignableFrom is called on the base type: it returns true when t is NimbusAttribute
        /// itself or derives from it, and false when t is null.
        /// </summary>
        internal bool IsNimbusAttribute( Type t )
        {
            return NimbusAttribute.IsAssignableFrom( t );
        }

        /// <summary>
        /// True for the DriverNode base type itself and for any type assignable to it.
        /// </summary>
        internal bool IsNimbusDriverNode( Type t )
        {
            return DriverNodeBaseClass.IsAssignableFrom( t );
        }

        /// <summary>
        /// Same pattern for the driver base type.
        /// </summary>
        internal bool IsNimbusDriver( Type t )
        {
            return DriverBaseClass.IsAssignableFrom( t );
        }

        /// <summary>
        /// FullName is compared with string equality, which is ordinal and case-sensitive.
        /// FirstOrDefault gives the first match in array order, or null when none matches.
        /// </summary>
        private Type FindDriverAssemblyTypeByName( IEnumerable<Type> types, string typeName )
        {
            // The prefix check is a plain StartsWith, so a bare name such as "Driver" becomes
            // "ZennoVex.Nimbus.Driver", while a name already carrying the namespace is left as is.
            if ( !typeName.StartsWith( NimbusDriverTypeNames.NimbusZennoVexNamespace ) )
            {
                typeName = NimbusDriverTypeNames.NimbusZennoVexNamespace + "." + typeName;
            }
            return ( from t in types where t.FullName == typeName select t ).FirstOrDefault();
        }

        /// <summary>
        /// Each property holds the resolved type, or null when the assembly has no type with the
        /// matching full name.
        /// </summary>
        internal Type IDriverNodeInterface { get; private set; }
        internal Type DriverNodeBaseClass { get; private set; }
        internal Type DriverBaseClass { get; private set; }
        internal Type CacheClass { get; private set; }
        internal Type CoercionStyle { get; private set; }
        internal Type CompilerModifiedAttribute { get; private set; }
        internal Type NimbusAttribute { get; private set; }
        internal Type DriverMemberAttribute { get; private set; }
        internal Type DriverPropertyAttribute { get; private set; }
        internal Type DriverMethodAttribute { get; private set; }
        internal Type DriverEventAttribute { get; private set; }
        internal Type RangeCheckMinMaxAttribute { get; private set; }
        internal Type RangeCheckDiscreteAttribute { get; private set; }
        internal Type RangeCheckStringAttribute { get; private set; }
        internal Type NullAllowedAttribute { get; private set; }
        internal Type NotSupportedAttribute { get; private set; }
        internal Type CacheAttribute { get; private set; }
        internal Type InstrumentModelsAttribute { get; private set; }
        internal Type InstrumentFamiliesAttribute { get; private set; }
        internal Type ErrorServiceClass { get; private set; }
        internal Type SessionInfoClass { get; private set; }
        internal Type InitOptionsClass { get; private set; }
        internal Type NimbusCodeWeaverAttributeClass { get; private set; }
        internal Type NimbusSerialNumberAttribute { get; private set; }
        internal Type RepCapBaseClass { get; private set; }
        internal Type PhysicalNamesAttribute { get; private set; }
        internal Type RepeatedCapabilityAttribute { get; private set; }
        internal Type HardwareAssetAttribute { get; private set; }
        internal Type DriverSessionAttribute { get; private set; }
        internal Type LogicalNameAttribute { get; private set; }
        internal Type ConfigurableInitialSettingAttribute { get; private set; }
        internal Type SupportedInstrumentClassAttribute { get; private set; }
        internal Type SimulationAttribute { get; private set; }
        internal Type InvalidateCacheEntriesAttribute { get; private set; }
    }
}

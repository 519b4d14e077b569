/*
 * Resolves the driver framework's well-known types inside a driver assembly read through CCI
 * metadata, keeps each as an ITypeDefinition property, and offers assignment-compatibility checks
 * against them. The constructor takes the assembly's type list once and matches each name from
 * NimbusDriverTypeNames after turning nested-type '+' separators into dots. For each name it
 * stores the first match, or null when nothing matches. Attribute types are searched only among
 * types that pass IsNimbusAttribute, so NimbusAttribute has to be assigned before that filtered
 * sequence is searched. The predicate methods compare a candidate type against these stored
 * definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Cci;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// A class which represents the types in the ZennoVex.Nimbus driver framework via CCI ITypeDefinition objects.
    /// </summary>
    class CCINimbusDriverTypes
    {
        /// <summary>
        /// Every property is assigned here and only here, since the setters are private; a name
        /// with no match in the assembly leaves its property null rather than throwing.
        /// </summary>
        internal CCINimbusDriverTypes( IAssembly driverAssembly )
        {
            // This sequence is enumerated again by every lookup below, each scanning from the
            // start until it finds a match.
            IEnumerable<INamedTypeDefinition> assemblyTypes = driverAssembly.GetAllTypes();

            // These framework classes and interfaces are searched among all assembly types, not
            // the attribute subset.
            IDriverNodeInterface = FindDriverAssemblyTypeByName( assemblyTypes, ToCciTypeName( NimbusDriverTypeNames.IDriverNodeInterface ) );
            DriverNodeBaseClass = FindDriverAssemblyTypeByName( assemblyTypes, ToCciTypeName( NimbusDriverTypeNames.DriverNodeBaseClass ) );
            DriverBaseClass = FindDriverAssemblyTypeByName( assemblyTypes, ToCciTypeName( NimbusDriverTypeNames.DriverBaseClass ) );
            // Nested name "ZennoVex.Nimbus.Driver+Cache" becomes "ZennoVex.Nimbus.Driver.Cache"
            // here to match TypeHelper.GetTypeName.
            CacheClass = FindDriverAssemblyTypeByName( assemblyTypes, ToCciTypeName( NimbusDriverTypeNames.CacheClass ) );
            CoercionStyle = FindDriverAssemblyTypeByName( assemblyTypes, ToCciTypeName( NimbusDriverTypeNames.CoercionStyle ) );
            CompilerModifiedAttribute = FindDriverAssemblyTypeByName( assemblyTypes, ToCciTypeName( NimbusDriverTypeNames.CompilerModifiedAttributeClass ) );
            // Must stay ahead of the filtered attribute lookups further down, because
            // IsNimbusAttribute reads this property whenever that query is enumerated.
            NimbusAttribute = FindDriverAssemblyTypeByName( assemblyTypes, ToCciTypeName( NimbusDriverTypeNames.NimbusAttributeBaseClass ) );
            ErrorServiceClass = FindDriverAssemblyTypeByName( assemblyTypes, ToCciTypeName( NimbusDriverTypeNames.ErrorServiceClass ) );
            SessionInfoClass = FindDriverAssemblyTypeByName( assemblyTypes, ToCciTypeName( NimbusDriverTypeNames.SessionInfoClass ) );
            InitOptionsClass = FindDriverAssemblyTypeByName( assemblyTypes, ToCciTypeName( NimbusDriverTypeNames.InitOptionsClass ) );
            NimbusCodeWeaverAttributeClass = FindDriverAssemblyTypeByName( assemblyTypes, ToCciTypeName( NimbusDriverTypeNames.NimbusCodeWeaverAttributeClass ) );
            RepCapBaseClass = FindDriverAssemblyTypeByName( assemblyTypes, ToCciTypeName( NimbusDriverTypeNames.RepCapBaseClass ) );

            // The query is deferred, so IsNimbusAttribute runs again for the types on every lookup
            // that follows, by which time NimbusAttribute is already set. Searching only this
            // subset means a non-attribute type that happens to share one of these names is never
            // returned.
            IEnumerable<INamedTypeDefinition> nimbusAttributes = from t in assemblyTypes where IsNimbusAttribute( t ) select t;
            DriverMemberAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.DriverMemberAttribute ) );
            DriverPropertyAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.DriverPropertyAttribute ) );
            DriverMethodAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.DriverMethodAttribute ) );
            DriverEventAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.DriverEventAttribute ) );
            RangeCheckMinMaxAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.RangeCheckMinMaxAttribute ) );
            RangeCheckDiscreteAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.RangeCheckDiscreteAttribute ) );
            RangeCheckStringAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.RangeCheckStringAttribute ) );
            NullAllowedAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.NullAllowedAttribute ) );
            NotSupportedAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.NotSupportedAttribute ) );
            CacheAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.CacheAttribute ) );
            InstrumentModelsAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.InstrumentModelsAttribute ) );
            InstrumentFamiliesAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, NimbusDriverTypeNames.InstrumentFamiliesAttribute );
            NimbusSerialNumberAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.NimbusSerialNumberAttribute ) );
            PhysicalNamesAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.PhysicalNamesAttribute ) );
            RepeatedCapabilityAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.RepeatedCapabilityAttribute ) );
            HardwareAssetAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.HardwareAssetAttribute ) );
            DriverSessionAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.DriverSessionAttribute ) );
            LogicalNameAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.LogicalNameAttribute ) );
            ConfigurableInitialSettingAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.ConfigurableInitialSettingAttribute ) );
            SupportedInstrumentClassAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.SupportedInstrumentClassAttribute ) );
            SimulationAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.SimulationAttribute ) );
            InvalidateCacheEntriesAttribute = FindDriverAssemblyTypeByName( nimbusAttributes, ToCciTypeName( NimbusDriverTypeNames.InvalidateCacheEntriesAttribute ) );
        }

        // CCI uses a dot ('.') instead of a plus sign ('+') as a separator for nested types.
        // Here we convert what we hard-code in NimbusDriverTypeNames to be compatible with CCI's type names.
        private static string ToCciTypeName( string typeName )
        {
            // Example: "ZennoVex.Nimbus.Driver+Cache" becomes "ZennoVex.Nimbus.Driver.Cache";
            // names without '+' are returned unchanged.
            return typeName.Replace( '+', '.' );
        }

        /// <summary>
        /// True when t is assignment compatible with the framework's attribute base type, which
        /// covers that type itself and anything derived from it.
        /// </summary>
        internal bool IsNimbusAttribute( ITypeDefinition t )
        {
            return TypeHelper.TypesAreAssignmentCompatible( t, NimbusAttribute, false );
        }

        internal bool ImplementsIDriverNode( ITypeDefinition t )
        {
            // We need to be a bit careful not to get confused by AsyncCallback as AsyncCallback inherits from System.Delegate. Exclude interface types explicitly
            return !t.IsInterface && TypeHelper.TypesAreAssignmentCompatible( t, IDriverNodeInterface, false );
        }

        /// <summary>
        /// Plain assignment compatibility with the DriverNode base type; unlike
        /// ImplementsIDriverNode, interface types are not filtered out here.
        /// </summary>
        internal bool IsNimbusDriverNodeClass( ITypeDefinition t )
        {
            return TypeHelper.TypesAreAssignmentCompatible( t, DriverNodeBaseClass, false );
        }

        /// <summary>
        /// Same check against the driver base type, so the base type itself also yields true.
        /// </summary>
        internal bool IsNimbusDriver( ITypeDefinition t )
        {
            return TypeHelper.TypesAreAssignmentCompatible( t, DriverBaseClass, false );
        }

        /// <summary>
        /// Names are compared with TypeHelper.GetTypeName output, so callers pass names already in
        /// CCI dot form. FirstOrDefault returns the first match in enumeration order, or null when
        /// none matches.
        /// </summary>
        private ITypeDefinition FindDriverAssemblyTypeByName( IEnumerable<ITypeDefinition> types, string typeName )
        {
            // Every name in NimbusDriverTypeNames already begins with the namespace, so this
            // branch is skipped for the constructor's calls; a bare name such as "SessionInfo"
            // would become "ZennoVex.Nimbus.SessionInfo". The test is a plain prefix, so a name
            // such as "ZennoVex.NimbusX.Foo" is also left unchanged.
            if ( !typeName.StartsWith( NimbusDriverTypeNames.NimbusZennoVexNamespace ) )
            {
                typeName = NimbusDriverTypeNames.NimbusZennoVexNamespace + "." + typeName;
            }
            return ( from t in types where TypeHelper.GetTypeName( t ) == typeName select t ).FirstOrDefault();
        }

        /// <summary>
        /// Each property holds the resolved definition, or null when the assembly has no type with
        /// the matching name.
        /// </summary>
        internal ITypeDefinition IDriverNodeInterface { get; private set; }
        internal ITypeDefinition DriverNodeBaseClass { get; private set; }
        internal ITypeDefinition DriverBaseClass { get; private set; }
        internal ITypeDefinition CacheClass { get; private set; }
        internal ITypeDefinition CoercionStyle { get; private set; }
        internal ITypeDefinition CompilerModifiedAttribute { get; private set; }
        internal ITypeDefinition NimbusAttribute { get; private set; }
        internal ITypeDefinition DriverMemberAttribute { get; private set; }
        internal ITypeDefinition DriverPropertyAttribute { get; private set; }
        internal ITypeDefinition DriverMethodAttribute { get; private set; }
        internal ITypeDefinition DriverEventAttribute { get; private set; }
        internal ITypeDefinition RangeCheckMinMaxAttribute { get; private set; }
        internal ITypeDefinition RangeCheckDiscreteAttribute { get; private set; }
        internal ITypeDefinition RangeCheckStringAttribute { get; private set; }
        internal ITypeDefinition NullAllowedAttribute { get; private set; }
        internal ITypeDefinition NotSupportedAttribute { get; private set; }
        internal ITypeDefinition CacheAttribute { get; private set; }
        internal ITypeDefinition InstrumentModelsAttribute { get; private set; }
        internal ITypeDefinition InstrumentFamiliesAttribute { get; private set; }
        internal ITypeDefinition ErrorServiceClass { get; private set; }
        internal ITypeDefinition SessionInfoClass { get; private set; }
        internal ITypeDefinition InitOptionsClass { get; private set; }
        internal ITypeDefinition NimbusCodeWeaverAttributeClass { get; private set; }
        internal ITypeDefinition NimbusSerialNumberAttribute { get; private set; }
        internal ITypeDefinition RepCapBaseClass { get; private set; }
        internal ITypeDefinition PhysicalNamesAttribute { get; private set; }
        internal ITypeDefinition RepeatedCapabilityAttribute { get; private set; }
        internal ITypeDefinition HardwareAssetAttribute { get; private set; }
        internal ITypeDefinition DriverSessionAttribute { get; private set; }
        internal ITypeDefinition LogicalNameAttribute { get; private set; }
        internal ITypeDefinition ConfigurableInitialSettingAttribute { get; private set; }
        internal ITypeDefinition SupportedInstrumentClassAttribute { get; private set; }
        internal ITypeDefinition SimulationAttribute { get; private set; }
        internal ITypeDefinition InvalidateCacheEntriesAttribute { get; private set; }
    }
}

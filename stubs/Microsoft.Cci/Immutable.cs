// Stand-in for CCI (Microsoft.Cci.Immutable): only the members this project calls. Core-library type references,
// managed pointer types and vectors, over Mono.Cecil types.
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Cecil;

namespace Microsoft.Cci.Immutable
{
    public class PlatformType : IPlatformType
    {
        private readonly MetadataReaderHost host;
        private readonly Dictionary<string, INamespaceTypeReference> references = new Dictionary<string, INamespaceTypeReference>();

        public PlatformType(IMetadataHost host)
        {
            this.host = (MetadataReaderHost)host;
        }

        protected IAssemblyReference CoreAssemblyRef { get { return this.host.CoreAssembly; } }

        public INamespaceTypeReference CreateReference(IAssemblyReference assemblyReference, params string[] names)
        {
            return this.CreateReference(assemblyReference, false, 0, default(PrimitiveTypeCode), names);
        }

        public INamespaceTypeReference CreateReference(IAssemblyReference assemblyReference, bool isValueType, params string[] names)
        {
            return this.CreateReference(assemblyReference, isValueType, 0, default(PrimitiveTypeCode), names);
        }

        public INamespaceTypeReference CreateReference(IAssemblyReference assemblyReference, PrimitiveTypeCode typeCode, params string[] names)
        {
            return this.CreateReference(assemblyReference, false, 0, typeCode, names);
        }

        public INamespaceTypeReference CreateReference(IAssemblyReference assemblyReference, ushort genericParameterCount, params string[] names)
        {
            return this.CreateReference(assemblyReference, false, genericParameterCount, default(PrimitiveTypeCode), names);
        }

        /// <summary>
        /// names are the namespace parts followed by the type name. The type is looked up in the given assembly
        /// (following type forwarders); one that is not there stays an unresolved reference.
        /// </summary>
        public INamespaceTypeReference CreateReference(IAssemblyReference assemblyReference, bool isValueType, ushort genericParameterCount,
            PrimitiveTypeCode typeCode, params string[] names)
        {
            string ns = string.Join(".", names.Take(names.Length - 1));
            string name = names[names.Length - 1] + (genericParameterCount > 0 ? "`" + genericParameterCount : string.Empty);
            MutableCodeModel.Assembly assembly = (assemblyReference as MutableCodeModel.Assembly)
                ?? (assemblyReference.ResolvedUnit as MutableCodeModel.Assembly);
            string key = (assembly == null ? assemblyReference.Name.Value : assembly.Definition.FullName) + "|" + ns + "." + name;
            INamespaceTypeReference result;
            if (this.references.TryGetValue(key, out result))
            {
                return result;
            }
            TypeDefinition definition = null;
            if (assembly != null)
            {
                ModuleDefinition module = assembly.Definition.MainModule;
                definition = module.GetType(ns, name);
                if (definition == null)
                {
                    ExportedType forwarded = module.ExportedTypes.FirstOrDefault(t => t.Namespace == ns && t.Name == name);
                    definition = forwarded == null ? null : forwarded.Resolve();
                }
            }
            if (definition != null)
            {
                result = this.host.WrapDefinition(definition);
            }
            else
            {
                ModuleDefinition module = assembly == null ? null : assembly.Definition.MainModule;
                TypeReference reference = new TypeReference(ns, name, module, module == null ? null : module.Assembly.Name, isValueType);
                result = (INamespaceTypeReference)this.host.Wrap(reference);
            }
            this.references.Add(key, result);
            return result;
        }

        private INamespaceTypeReference System(string name) { return this.CreateReference(this.CoreAssemblyRef, "System", name); }

        public INamespaceTypeReference SystemArray { get { return this.System("Array"); } }
        public INamespaceTypeReference SystemBoolean { get { return this.System("Boolean"); } }
        public INamespaceTypeReference SystemChar { get { return this.System("Char"); } }
        public INamespaceTypeReference SystemDateTime { get { return this.System("DateTime"); } }
        public INamespaceTypeReference SystemDecimal { get { return this.System("Decimal"); } }
        public INamespaceTypeReference SystemEnum { get { return this.System("Enum"); } }
        public INamespaceTypeReference SystemFloat32 { get { return this.System("Single"); } }
        public INamespaceTypeReference SystemFloat64 { get { return this.System("Double"); } }
        public INamespaceTypeReference SystemInt8 { get { return this.System("SByte"); } }
        public INamespaceTypeReference SystemInt16 { get { return this.System("Int16"); } }
        public INamespaceTypeReference SystemInt32 { get { return this.System("Int32"); } }
        public INamespaceTypeReference SystemInt64 { get { return this.System("Int64"); } }
        public INamespaceTypeReference SystemUInt8 { get { return this.System("Byte"); } }
        public INamespaceTypeReference SystemUInt16 { get { return this.System("UInt16"); } }
        public INamespaceTypeReference SystemUInt32 { get { return this.System("UInt32"); } }
        public INamespaceTypeReference SystemUInt64 { get { return this.System("UInt64"); } }
        public INamespaceTypeReference SystemObject { get { return this.System("Object"); } }
        public INamespaceTypeReference SystemString { get { return this.System("String"); } }
        public INamespaceTypeReference SystemType { get { return this.System("Type"); } }
    }

    /// <summary>Shared members of the two constructed types below: they are their own definitions and have no members.</summary>
    public abstract class ConstructedType : ICecilType
    {
        private readonly TypeReference cecilType;

        internal ConstructedType(TypeReference cecilType) { this.cecilType = cecilType; }

        TypeReference ICecilType.CecilType { get { return this.cecilType; } }
        public IEnumerable<ILocation> Locations { get { return Enumerable<ILocation>.Empty; } }
        public IEnumerable<ICustomAttribute> Attributes { get { return Enumerable<ICustomAttribute>.Empty; } }
        public uint InternedKey { get { return Cecil.KeyOf(this.cecilType); } }
        public bool IsEnum { get { return false; } }
        public IEnumerable<ITypeReference> Interfaces { get { return Enumerable<ITypeReference>.Empty; } }
        public IEnumerable<IEventDefinition> Events { get { return Enumerable<IEventDefinition>.Empty; } }
        public IEnumerable<IPropertyDefinition> Properties { get { return Enumerable<IPropertyDefinition>.Empty; } }
        public bool IsInterface { get { return false; } }
        public bool IsGeneric { get { return false; } }
        public ushort GenericParameterCount { get { return 0; } }
        public IEnumerable<ITypeDefinitionMember> GetMembersNamed(IName name, bool ignoreCase) { return Enumerable<ITypeDefinitionMember>.Empty; }
        public override string ToString() { return TypeHelper.GetTypeName((ITypeReference)this); }
    }

    public class ManagedPointerType : ConstructedType, IManagedPointerType
    {
        internal ManagedPointerType(ITypeReference targetType, ByReferenceType cecilType) : base(cecilType) { this.TargetType = targetType; }

        public static ManagedPointerType GetManagedPointerType(ITypeReference targetType, IInternFactory internFactory)
        {
            return new ManagedPointerType(targetType, new ByReferenceType(Cecil.TypeOf(targetType)));
        }

        public ITypeReference TargetType { get; private set; }
        public ITypeDefinition ResolvedType { get { return this; } }
        public bool IsValueType { get { return false; } }
        public bool IsReferenceType { get { return false; } }
    }

    /// <summary>A single-dimension, zero-based array type.</summary>
    public class Vector : ConstructedType, IArrayType
    {
        internal Vector(ITypeReference elementType, ArrayType cecilType) : base(cecilType) { this.ElementType = elementType; }

        public static Vector GetVector(ITypeReference elementType, IInternFactory internFactory)
        {
            return new Vector(elementType, new ArrayType(Cecil.TypeOf(elementType)));
        }

        public ITypeReference ElementType { get; private set; }
        public ITypeDefinition ResolvedType { get { return this; } }
        public bool IsValueType { get { return false; } }
        public bool IsReferenceType { get { return true; } }
    }
}

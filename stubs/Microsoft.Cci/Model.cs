// Stand-in for CCI (Microsoft.Cci): only the members this project calls. Read-side wrappers over Mono.Cecil
// metadata: types, method and field references, parameters, unit references, source locations and the dummies.
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Cecil;
using Microsoft.Cci.MutableCodeModel;

namespace Microsoft.Cci
{
    /// <summary>Anything that stands for a Cecil type reference.</summary>
    internal interface ICecilType
    {
        TypeReference CecilType { get; }
    }

    internal static class Cecil
    {
        internal static TypeReference TypeOf(ITypeReference type)
        {
            ICecilType cecilType = type as ICecilType;
            if (cecilType == null)
            {
                throw new ArgumentException("Not a type read by this host: " + type);
            }
            return cecilType.CecilType;
        }

        internal static MethodReference MethodOf(IMethodReference method)
        {
            MutableCodeModel.MethodDefinition definition = method as MutableCodeModel.MethodDefinition;
            if (definition != null)
            {
                return definition.Definition;
            }
            MethodReferenceWrapper reference = method as MethodReferenceWrapper;
            if (reference != null)
            {
                return reference.Reference;
            }
            throw new ArgumentException("Not a method read by this host: " + method);
        }

        internal static uint KeyOf(TypeReference type)
        {
            return InternFactory.KeyFor("T:" + type.FullName);
        }
    }

    /// <summary>
    /// A type. Over a TypeDefinition it is the definition itself; over any other reference it is a reference whose
    /// ResolvedType is the definition's wrapper (or, for a generic instance, the instance seen with its type's members).
    /// </summary>
    internal sealed class TypeWrapper : INamespaceTypeDefinition, ICecilType
    {
        private readonly MetadataReaderHost host;
        private INamespaceTypeDefinition resolved;

        internal TypeWrapper(MetadataReaderHost host, TypeReference reference, TypeDefinition definition)
        {
            this.host = host;
            this.Reference = reference;
            this.Definition = definition;
        }

        internal TypeReference Reference { get; private set; }
        internal TypeDefinition Definition { get; private set; }
        internal MetadataReaderHost Host { get { return this.host; } }
        public TypeReference CecilType { get { return this.Reference; } }

        private bool IsDefinitionView
        {
            get { return this.Definition != null || !(this.Reference.GetType() == typeof(TypeReference) || this.Reference is GenericInstanceType); }
        }

        public INamespaceTypeDefinition ResolvedType
        {
            get
            {
                if (this.IsDefinitionView)
                {
                    return this;
                }
                if (this.resolved == null)
                {
                    TypeDefinition definition = this.Reference.Resolve();
                    GenericInstanceType instance = this.Reference as GenericInstanceType;
                    if (definition == null)
                    {
                        // Unresolvable: the reference stands for itself, with no members.
                        this.resolved = new TypeWrapper(this.host, this.Reference, null);
                    }
                    else
                    {
                        this.resolved = instance != null ? this.host.WrapInstance(instance, definition) : this.host.WrapDefinition(definition);
                    }
                }
                return this.resolved;
            }
        }

        ITypeDefinition ITypeReference.ResolvedType { get { return this.ResolvedType; } }
        public uint InternedKey { get { return Cecil.KeyOf(this.Reference); } }
        public bool IsEnum { get { TypeDefinition d = this.Definition ?? this.Reference.Resolve(); return d != null && d.IsEnum; } }
        public bool IsValueType { get { TypeDefinition d = this.Definition ?? this.Reference.Resolve();
            return d != null ? d.IsValueType : this.Reference.IsValueType; } }
        public IName Name { get { return this.host.NameFor(this.Reference.Name); } }
        public IEnumerable<ILocation> Locations { get { return Enumerable<ILocation>.Empty; } }

        public IEnumerable<ICustomAttribute> Attributes
        {
            get { return this.Definition == null ? Enumerable<ICustomAttribute>.Empty
                : this.Definition.CustomAttributes.Select(a => (ICustomAttribute)this.host.Wrap(a)).ToList(); }
        }

        public IEnumerable<ITypeReference> Interfaces
        {
            get { return this.Definition == null ? Enumerable<ITypeReference>.Empty
                : this.Definition.Interfaces.Select(i => this.host.Wrap(i.InterfaceType)).ToList(); }
        }

        public IEnumerable<IEventDefinition> Events
        {
            get { return this.Definition == null ? Enumerable<IEventDefinition>.Empty
                : this.Definition.Events.Select(e => (IEventDefinition)this.host.Wrap(e)).ToList(); }
        }

        public IEnumerable<IPropertyDefinition> Properties
        {
            get { return this.Definition == null ? Enumerable<IPropertyDefinition>.Empty
                : this.Definition.Properties.Select(p => (IPropertyDefinition)this.host.Wrap(p)).ToList(); }
        }

        internal IEnumerable<MutableCodeModel.MethodDefinition> Methods
        {
            get { return this.Definition == null ? Enumerable<MutableCodeModel.MethodDefinition>.Empty
                : this.Definition.Methods.Select(m => this.host.Wrap(m)).ToList(); }
        }

        internal IEnumerable<TypeWrapper> NestedTypes
        {
            get { return this.Definition == null ? Enumerable<TypeWrapper>.Empty
                : this.Definition.NestedTypes.Select(t => this.host.WrapDefinition(t)).ToList(); }
        }

        internal ITypeReference BaseType
        {
            get { return this.Definition == null ? null : this.host.Wrap(this.Definition.BaseType); }
        }

        public bool IsInterface { get { return this.Definition != null && this.Definition.IsInterface; } }
        public bool IsGeneric { get { return this.Reference is TypeDefinition && this.Definition.HasGenericParameters; } }
        public bool IsReferenceType { get { return !this.IsValueType && !this.Reference.IsGenericParameter; } }
        public ushort GenericParameterCount { get { return (ushort)(this.Definition == null ? 0 : this.Definition.GenericParameters.Count); } }

        public IEnumerable<ITypeDefinitionMember> GetMembersNamed(IName name, bool ignoreCase)
        {
            if (this.Definition == null)
            {
                yield break;
            }
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            foreach (Mono.Cecil.MethodDefinition method in this.Definition.Methods.Where(m => string.Equals(m.Name, name.Value, comparison)).ToList())
            {
                yield return this.host.Wrap(method);
            }
            foreach (Mono.Cecil.PropertyDefinition property in this.Definition.Properties.Where(p => string.Equals(p.Name, name.Value, comparison)).ToList())
            {
                yield return this.host.Wrap(property);
            }
            foreach (Mono.Cecil.EventDefinition @event in this.Definition.Events.Where(e => string.Equals(e.Name, name.Value, comparison)).ToList())
            {
                yield return this.host.Wrap(@event);
            }
            foreach (FieldDefinition field in this.Definition.Fields.Where(f => string.Equals(f.Name, name.Value, comparison)).ToList())
            {
                yield return (ITypeDefinitionMember)this.host.Wrap(field);
            }
        }

        public override string ToString() { return TypeHelper.GetTypeName(this); }
    }

    internal sealed class MethodReferenceWrapper : IMethodReference
    {
        private readonly MetadataReaderHost host;

        internal MethodReferenceWrapper(MetadataReaderHost host, MethodReference reference)
        {
            this.host = host;
            this.Reference = reference;
        }

        internal MethodReference Reference { get; private set; }

        public IMethodDefinition ResolvedMethod
        {
            get
            {
                Mono.Cecil.MethodDefinition definition = this.Reference.Resolve();
                return definition == null ? Dummy.Method : this.host.Wrap(definition);
            }
        }

        public uint InternedKey { get { return InternFactory.KeyFor("M:" + this.Reference.FullName); } }
        public ushort ParameterCount { get { return (ushort)this.Reference.Parameters.Count; } }
        public bool IsGeneric { get { return this.Reference.HasGenericParameters || this.Reference is GenericInstanceMethod; } }
        public ushort GenericParameterCount { get { return (ushort)this.Reference.GenericParameters.Count; } }
        public ITypeReference Type { get { return this.host.Wrap(this.Reference.ReturnType); } }
        public IName Name { get { return this.host.NameFor(this.Reference.Name); } }
        public IEnumerable<ICustomAttribute> Attributes { get { return Enumerable<ICustomAttribute>.Empty; } }
        public IEnumerable<ILocation> Locations { get { return Enumerable<ILocation>.Empty; } }
        public override string ToString() { return this.Reference.FullName; }
    }

    internal sealed class FieldWrapper : IFieldReference, ITypeDefinitionMember
    {
        private readonly MetadataReaderHost host;

        internal FieldWrapper(MetadataReaderHost host, FieldReference reference)
        {
            this.host = host;
            this.Reference = reference;
        }

        internal FieldReference Reference { get; private set; }
        public IName Name { get { return this.host.NameFor(this.Reference.Name); } }
        public ITypeDefinition ContainingTypeDefinition { get { return this.host.Wrap(this.Reference.DeclaringType).ResolvedType; } }

        public IEnumerable<ICustomAttribute> Attributes
        {
            get
            {
                FieldDefinition definition = this.Reference as FieldDefinition;
                return definition == null ? Enumerable<ICustomAttribute>.Empty
                    : definition.CustomAttributes.Select(a => (ICustomAttribute)this.host.Wrap(a)).ToList();
            }
        }

        public IEnumerable<ILocation> Locations { get { return Enumerable<ILocation>.Empty; } }
        public override string ToString() { return this.Reference.FullName; }
    }

    /// <summary>A parameter; a by-ref parameter has its element type as Type and IsByReference set.</summary>
    internal sealed class ParameterWrapper : IParameterDefinition
    {
        private readonly MetadataReaderHost host;

        internal ParameterWrapper(MetadataReaderHost host, ParameterDefinition parameter)
        {
            this.host = host;
            this.Parameter = parameter;
        }

        internal ParameterDefinition Parameter { get; private set; }

        private TypeReference UnmodifiedType
        {
            get
            {
                TypeReference type = this.Parameter.ParameterType;
                while (type is IModifierType)
                {
                    type = ((IModifierType)type).ElementType;
                }
                return type;
            }
        }

        public ITypeReference Type
        {
            get
            {
                TypeReference type = this.UnmodifiedType;
                return this.host.Wrap(type is ByReferenceType ? ((ByReferenceType)type).ElementType : type);
            }
        }

        public bool IsByReference { get { return this.UnmodifiedType is ByReferenceType; } }
        public bool IsModified { get { return this.Parameter.ParameterType is IModifierType; } }
        public bool IsOut { get { return this.Parameter.IsOut; } }
        public IName Name { get { return this.host.NameFor(this.Parameter.Name ?? string.Empty); } }
        public IEnumerable<ICustomAttribute> Attributes { get { return this.Parameter.CustomAttributes
            .Select(a => (ICustomAttribute)this.host.Wrap(a)).ToList(); } }
        public IEnumerable<ILocation> Locations { get { return Enumerable<ILocation>.Empty; } }
    }

    internal sealed class AssemblyReferenceWrapper : IAssemblyReference
    {
        private readonly MetadataReaderHost host;
        private readonly AssemblyNameReference reference;

        internal AssemblyReferenceWrapper(MetadataReaderHost host, AssemblyNameReference reference)
        {
            this.host = host;
            this.reference = reference;
        }

        public IName Name { get { return this.host.NameFor(this.reference.Name); } }
        public IUnit ResolvedUnit { get { return this.host.ResolveUnit(this.reference); } }
    }

    internal sealed class CallSiteWrapper : ISignature
    {
        internal CallSiteWrapper(MetadataReaderHost host, CallSite callSite) { this.CallSite = callSite; this.Type = host.Wrap(callSite.ReturnType); }
        internal CallSite CallSite { get; private set; }
        public ITypeReference Type { get; private set; }
    }

    /// <summary>The place of an operation that has no sequence point: its IL offset only.</summary>
    internal sealed class ILLocation : ILocation
    {
        internal ILLocation(uint offset) { this.Offset = offset; }
        internal uint Offset { get; private set; }
    }

    internal sealed class SourceDocument : ISourceDocument
    {
        internal SourceDocument(Mono.Cecil.Cil.Document document) { this.Document = document; }
        internal Mono.Cecil.Cil.Document Document { get; private set; }
        public string Location { get { return this.Document == null ? string.Empty : this.Document.Url; } }
    }

    /// <summary>A sequence point read from the symbols.</summary>
    internal sealed class PrimarySourceLocation : IPrimarySourceLocation
    {
        internal PrimarySourceLocation(Mono.Cecil.Cil.SequencePoint sequencePoint)
        {
            this.SequencePoint = sequencePoint;
            this.Document = new SourceDocument(sequencePoint == null ? null : sequencePoint.Document);
        }

        internal Mono.Cecil.Cil.SequencePoint SequencePoint { get; private set; }
        public ISourceDocument Document { get; private set; }
        public int StartLine { get { return this.SequencePoint == null ? 0 : this.SequencePoint.StartLine; } }
        public int StartColumn { get { return this.SequencePoint == null ? 0 : this.SequencePoint.StartColumn; } }
        public int EndLine { get { return this.SequencePoint == null ? 0 : this.SequencePoint.EndLine; } }
        public int EndColumn { get { return this.SequencePoint == null ? 0 : this.SequencePoint.EndColumn; } }
    }

    public static class SourceDummy
    {
        private static readonly IPrimarySourceLocation primarySourceLocation = new PrimarySourceLocation(null);
        public static IPrimarySourceLocation PrimarySourceLocation { get { return primarySourceLocation; } }
    }

    public static class Enumerable<T>
    {
        private static readonly T[] empty = new T[0];
        public static IEnumerable<T> Empty { get { return empty; } }
    }

    public static class Dummy
    {
        private static readonly IMethodDefinition method = new DummyMethod();
        private static readonly IAssembly assembly = new DummyAssembly();
        public static IMethodDefinition Method { get { return method; } }
        public static IAssembly Assembly { get { return assembly; } }

        private sealed class DummyName : IName
        {
            public string Value { get { return string.Empty; } }
            public int UniqueKey { get { return 0; } }
        }

        private sealed class DummyMethod : IMethodDefinition
        {
            public IMethodDefinition ResolvedMethod { get { return this; } }
            public uint InternedKey { get { return 0; } }
            public ushort ParameterCount { get { return 0; } }
            public bool IsGeneric { get { return false; } }
            public ushort GenericParameterCount { get { return 0; } }
            public ITypeReference Type { get { return null; } }
            public IName Name { get { return new DummyName(); } }
            public IEnumerable<ICustomAttribute> Attributes { get { return Enumerable<ICustomAttribute>.Empty; } }
            public IEnumerable<ILocation> Locations { get { return Enumerable<ILocation>.Empty; } }
            public ITypeDefinition ContainingTypeDefinition { get { return null; } }
            public bool IsAbstract { get { return false; } }
            public bool IsStatic { get { return false; } }
            public bool IsConstructor { get { return false; } }
            public bool IsStaticConstructor { get { return false; } }
            public ITypeDefinition Container { get { return null; } }
            public IEnumerable<IParameterDefinition> Parameters { get { return Enumerable<IParameterDefinition>.Empty; } }
        }

        private sealed class DummyAssembly : IAssembly
        {
            public IEnumerable<ICustomAttribute> AssemblyAttributes { get { return Enumerable<ICustomAttribute>.Empty; } }
            public IEnumerable<INamedTypeDefinition> GetAllTypes() { return Enumerable<INamedTypeDefinition>.Empty; }
            public string Location { get { return string.Empty; } }
            public IEnumerable<IUnitReference> UnitReferences { get { return Enumerable<IUnitReference>.Empty; } }
            public IName Name { get { return new DummyName(); } }
            public IUnit ResolvedUnit { get { return this; } }
            public IEnumerable<ICustomAttribute> Attributes { get { return Enumerable<ICustomAttribute>.Empty; } }
            public IEnumerable<ILocation> Locations { get { return Enumerable<ILocation>.Empty; } }
        }
    }
}

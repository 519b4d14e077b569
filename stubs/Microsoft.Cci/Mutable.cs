// Stand-in for CCI (Microsoft.Cci.MutableCodeModel, Microsoft.Cci.MutableContracts): only the members this project
// calls. The mutable model is the Cecil module itself: members are wrappers kept one per Cecil object, method bodies
// are read into Operation lists with CCI's operand conventions, and added attributes are written back by PeWriter.
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Cecil.Cil;

namespace Microsoft.Cci.MutableContracts
{
    // The project names this namespace only in a using directive. A namespace is seen from another assembly
    // only through a type in it, so it holds this one type and nothing the project uses.
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Cci.MutableCodeModel
{
    public class Operation : IOperation
    {
        public Operation() { }
        public ILocation Location { get; set; }
        public uint Offset { get; set; }
        public OperationCode OperationCode { get; set; }
        public object Value { get; set; }

        /// <summary>Overwrites this object with the other operation, so references to this object stay valid.</summary>
        public void Copy(IOperation operation, IInternFactory internFactory)
        {
            this.Location = operation.Location;
            this.Offset = operation.Offset;
            this.OperationCode = operation.OperationCode;
            this.Value = operation.Value;
        }
    }

    internal sealed class OperationExceptionInformation : IOperationExceptionInformation
    {
        public HandlerKind HandlerKind { get; set; }
        public ITypeReference ExceptionType { get; set; }
        public uint TryStartOffset { get; set; }
        public uint TryEndOffset { get; set; }
        public uint FilterDecisionStartOffset { get; set; }
        public uint HandlerStartOffset { get; set; }
        public uint HandlerEndOffset { get; set; }
    }

    public class MethodBody : IMethodBody
    {
        public IMethodDefinition MethodDefinition { get; set; }
        public List<IOperation> Operations { get; set; }
        IEnumerable<IOperation> IMethodBody.Operations { get { return this.Operations; } }
        public IEnumerable<IOperationExceptionInformation> OperationExceptionInformation { get; set; }
        public bool LocalsAreZeroed { get; set; }
        public uint MaxStack { get; set; }
        public List<ILocalDefinition> LocalVariables { get; set; }
        IEnumerable<ILocalDefinition> IMethodBody.LocalVariables { get { return this.LocalVariables; } }

        /// <summary>
        /// Reads a Cecil body: branch targets become uint offsets (uint[] for switch), locals and parameters the
        /// wrappers of this body's variables and parameters (null for the short forms), constants keep their boxed
        /// width, members and types their wrappers; each operation's Location is its sequence point, if any.
        /// </summary>
        internal static MethodBody Read(MetadataReaderHost host, MethodDefinition method)
        {
            Mono.Cecil.Cil.MethodBody body = method.Definition.Body;
            Dictionary<int, SequencePoint> sequencePoints = new Dictionary<int, SequencePoint>();
            if (method.Definition.DebugInformation.HasSequencePoints)
            {
                foreach (SequencePoint sequencePoint in method.Definition.DebugInformation.SequencePoints)
                {
                    sequencePoints[sequencePoint.Offset] = sequencePoint;
                }
            }
            List<IOperation> operations = new List<IOperation>();
            foreach (Instruction instruction in body.Instructions)
            {
                SequencePoint sequencePoint;
                operations.Add(new Operation
                {
                    OperationCode = OperationCodes.Of(instruction.OpCode),
                    Offset = (uint)instruction.Offset,
                    Value = ValueOf(host, instruction),
                    Location = sequencePoints.TryGetValue(instruction.Offset, out sequencePoint)
                        ? (ILocation)new PrimarySourceLocation(sequencePoint)
                        : new ILLocation((uint)instruction.Offset)
                });
            }
            uint codeSize = (uint)body.CodeSize;
            return new MethodBody
            {
                MethodDefinition = method,
                Operations = operations,
                LocalVariables = body.Variables.Select(v => (ILocalDefinition)host.Wrap(v)).ToList(),
                LocalsAreZeroed = body.InitLocals,
                MaxStack = (uint)body.MaxStackSize,
                OperationExceptionInformation = body.ExceptionHandlers.Select(h => (IOperationExceptionInformation)new OperationExceptionInformation
                {
                    HandlerKind = h.HandlerType == ExceptionHandlerType.Catch ? HandlerKind.Catch
                        : h.HandlerType == ExceptionHandlerType.Filter ? HandlerKind.Filter
                        : h.HandlerType == ExceptionHandlerType.Finally ? HandlerKind.Finally : HandlerKind.Fault,
                    ExceptionType = host.Wrap(h.CatchType),
                    TryStartOffset = OffsetOf(h.TryStart, codeSize),
                    TryEndOffset = OffsetOf(h.TryEnd, codeSize),
                    HandlerStartOffset = OffsetOf(h.HandlerStart, codeSize),
                    HandlerEndOffset = OffsetOf(h.HandlerEnd, codeSize),
                    FilterDecisionStartOffset = h.FilterStart == null ? 0 : OffsetOf(h.FilterStart, codeSize)
                }).ToList()
            };
        }

        private static uint OffsetOf(Instruction instruction, uint codeSize)
        {
            return instruction == null ? codeSize : (uint)instruction.Offset;
        }

        private static object ValueOf(MetadataReaderHost host, Instruction instruction)
        {
            object operand = instruction.Operand;
            if (operand == null)
            {
                return null;
            }
            Instruction target = operand as Instruction;
            if (target != null)
            {
                return (uint)target.Offset;
            }
            Instruction[] targets = operand as Instruction[];
            if (targets != null)
            {
                return targets.Select(t => (uint)t.Offset).ToArray();
            }
            VariableDefinition variable = operand as VariableDefinition;
            if (variable != null)
            {
                return host.Wrap(variable);
            }
            Mono.Cecil.ParameterDefinition parameter = operand as Mono.Cecil.ParameterDefinition;
            if (parameter != null)
            {
                return host.Wrap(parameter);
            }
            Mono.Cecil.TypeReference type = operand as Mono.Cecil.TypeReference;
            if (type != null)
            {
                return host.Wrap(type);
            }
            Mono.Cecil.MethodReference methodReference = operand as Mono.Cecil.MethodReference;
            if (methodReference != null)
            {
                return host.Wrap(methodReference);
            }
            Mono.Cecil.FieldReference field = operand as Mono.Cecil.FieldReference;
            if (field != null)
            {
                return host.Wrap(field);
            }
            Mono.Cecil.CallSite callSite = operand as Mono.Cecil.CallSite;
            if (callSite != null)
            {
                return new CallSiteWrapper(host, callSite);
            }
            // sbyte, byte, int, long, float, double and string stay as read.
            return operand;
        }
    }

    public class LocalDefinition : ILocalDefinition
    {
        public LocalDefinition() { }
        public ITypeReference Type { get; set; }
        internal VariableDefinition Variable { get; set; }
        internal string DebugName { get; set; }
        internal ConstantDebugInformation Constant { get; set; }
    }

    public abstract class TypeDefinitionMember : ITypeDefinitionMember
    {
        private List<ICustomAttribute> attributes;

        internal TypeDefinitionMember(MetadataReaderHost host, Mono.Cecil.IMemberDefinition member)
        {
            this.Host = host;
            this.Member = member;
            this.Name = host.NameFor(member.Name);
        }

        internal MetadataReaderHost Host { get; private set; }
        internal Mono.Cecil.IMemberDefinition Member { get; private set; }
        public ITypeDefinition ContainingTypeDefinition { get { return this.Host.WrapDefinition(this.Member.DeclaringType); } }

        public List<ICustomAttribute> Attributes
        {
            get { return this.attributes ?? (this.attributes = this.Member.CustomAttributes.Select(a => (ICustomAttribute)this.Host.Wrap(a)).ToList()); }
            set { this.attributes = value; }
        }

        IEnumerable<ICustomAttribute> IReference.Attributes { get { return this.Attributes; } }
        public IName Name { get; set; }
        public List<ILocation> Locations { get; set; }
        IEnumerable<ILocation> IObjectWithLocations.Locations { get { return this.Locations; } }

        /// <summary>Attributes added to the list since it was read, to be written into the module.</summary>
        internal IEnumerable<CustomAttribute> AddedAttributes
        {
            get { return this.attributes == null ? Enumerable<CustomAttribute>.Empty
                : this.attributes.OfType<CustomAttribute>().Where(a => a.Attribute == null).ToList(); }
        }

        public override string ToString() { return MemberHelper.GetMemberSignature(this, NameFormattingOptions.None); }
    }

    public class PropertyDefinition : TypeDefinitionMember, IPropertyDefinition
    {
        internal PropertyDefinition(MetadataReaderHost host, Mono.Cecil.PropertyDefinition property) : base(host, property)
        {
            this.Getter = host.Wrap(property.GetMethod);
            this.Setter = host.Wrap(property.SetMethod);
            this.Type = host.Wrap(property.PropertyType);
            this.Parameters = property.Parameters.Select(p => (IParameterDefinition)host.Wrap(p)).ToList();
            this.Locations = new List<ILocation>();
        }

        public IMethodReference Getter { get; set; }
        public IMethodReference Setter { get; set; }
        public ITypeReference Type { get; set; }
        public List<IParameterDefinition> Parameters { get; set; }
        IEnumerable<IParameterDefinition> IPropertyDefinition.Parameters { get { return this.Parameters; } }
    }

    public class EventDefinition : TypeDefinitionMember, IEventDefinition
    {
        internal EventDefinition(MetadataReaderHost host, Mono.Cecil.EventDefinition @event) : base(host, @event)
        {
            this.Adder = host.Wrap(@event.AddMethod);
            this.Remover = host.Wrap(@event.RemoveMethod);
            this.Locations = new List<ILocation>();
        }

        public IMethodReference Adder { get; set; }
        public IMethodReference Remover { get; set; }
    }

    public class MethodDefinition : TypeDefinitionMember, IMethodDefinition
    {
        internal MethodDefinition(MetadataReaderHost host, Mono.Cecil.MethodDefinition method) : base(host, method)
        {
            this.Definition = method;
            this.Locations = new List<ILocation>();
            if (method.HasBody && method.DebugInformation.HasSequencePoints)
            {
                this.Locations.Add(new PrimarySourceLocation(method.DebugInformation.SequencePoints[0]));
            }
        }

        internal Mono.Cecil.MethodDefinition Definition { get; private set; }
        public IMethodDefinition ResolvedMethod { get { return this; } }
        public uint InternedKey { get { return InternFactory.KeyFor("M:" + this.Definition.FullName); } }
        public ushort ParameterCount { get { return (ushort)this.Definition.Parameters.Count; } }
        public bool IsGeneric { get { return this.Definition.HasGenericParameters; } }
        public ushort GenericParameterCount { get { return (ushort)this.Definition.GenericParameters.Count; } }
        public ITypeReference Type { get { return this.Host.Wrap(this.Definition.ReturnType); } }
        public bool IsAbstract { get { return this.Definition.IsAbstract; } }
        public bool IsStatic { get { return this.Definition.IsStatic; } }
        public bool IsConstructor { get { return this.Definition.IsConstructor && !this.Definition.IsStatic; } }
        public bool IsStaticConstructor { get { return this.Definition.IsConstructor && this.Definition.IsStatic; } }
        public ITypeDefinition Container { get { return this.ContainingTypeDefinition; } }
        public IEnumerable<IParameterDefinition> Parameters { get { return this.Definition.Parameters
            .Select(p => (IParameterDefinition)this.Host.Wrap(p)).ToList(); } }
    }

    public class CustomAttribute : ICustomAttribute
    {
        private readonly MetadataReaderHost host;

        public CustomAttribute() { }

        internal CustomAttribute(MetadataReaderHost host, Mono.Cecil.CustomAttribute attribute)
        {
            this.host = host;
            this.Attribute = attribute;
            this.Constructor = host.Wrap(attribute.Constructor);
        }

        /// <summary>The Cecil attribute this was read from; null for an attribute added by the caller.</summary>
        internal Mono.Cecil.CustomAttribute Attribute { get; private set; }
        public IMethodReference Constructor { get; set; }
        public List<IMetadataExpression> Arguments { get; set; }

        public ITypeReference Type
        {
            get
            {
                if (this.Attribute != null)
                {
                    return this.host.Wrap(this.Attribute.AttributeType);
                }
                ITypeDefinitionMember member = this.Constructor as ITypeDefinitionMember;
                return member == null ? null : member.ContainingTypeDefinition;
            }
        }
    }

    public class MetadataConstant : IMetadataExpression
    {
        public MetadataConstant() { }
        public ITypeReference Type { get; set; }
        public object Value { get; set; }
    }

    public class Assembly : IAssembly, IAssemblyReference
    {
        private readonly MetadataReaderHost host;
        private List<ICustomAttribute> assemblyAttributes;

        internal Assembly(MetadataReaderHost host, Mono.Cecil.AssemblyDefinition definition, string location)
        {
            this.host = host;
            this.Definition = definition;
            this.Location = location;
        }

        internal Mono.Cecil.AssemblyDefinition Definition { get; private set; }
        internal MetadataReaderHost Host { get { return this.host; } }

        public List<ICustomAttribute> AssemblyAttributes
        {
            get { return this.assemblyAttributes
                ?? (this.assemblyAttributes = this.Definition.CustomAttributes.Select(a => (ICustomAttribute)this.host.Wrap(a)).ToList()); }
        }

        IEnumerable<ICustomAttribute> IAssembly.AssemblyAttributes { get { return this.AssemblyAttributes; } }

        internal IEnumerable<CustomAttribute> AddedAttributes
        {
            get { return this.assemblyAttributes == null ? Enumerable<CustomAttribute>.Empty
                : this.assemblyAttributes.OfType<CustomAttribute>().Where(a => a.Attribute == null).ToList(); }
        }

        public IName Name { get { return this.host.NameFor(this.Definition.Name.Name); } }
        public IUnit ResolvedUnit { get { return this; } }
        public string Location { get; private set; }

        public IEnumerable<IUnitReference> UnitReferences
        {
            get { return this.Definition.MainModule.AssemblyReferences.Select(r => (IUnitReference)new AssemblyReferenceWrapper(this.host, r)).ToList(); }
        }

        public IEnumerable<ICustomAttribute> Attributes { get { return this.AssemblyAttributes; } }
        public IEnumerable<ILocation> Locations { get { return Enumerable<ILocation>.Empty; } }

        /// <summary>Every type of the module, nested types right after the type that holds them.</summary>
        public IEnumerable<INamedTypeDefinition> GetAllTypes()
        {
            List<INamedTypeDefinition> types = new List<INamedTypeDefinition>();
            Stack<Mono.Cecil.TypeDefinition> pending = new Stack<Mono.Cecil.TypeDefinition>(this.Definition.MainModule.Types.Reverse());
            while (pending.Count > 0)
            {
                Mono.Cecil.TypeDefinition type = pending.Pop();
                types.Add(this.host.WrapDefinition(type));
                foreach (Mono.Cecil.TypeDefinition nested in type.NestedTypes.Reverse())
                {
                    pending.Push(nested);
                }
            }
            return types;
        }

        public override string ToString() { return this.Definition.FullName; }
    }

    /// <summary>
    /// The model read by the host is already mutable (Cecil), so the copy is the assembly's mutable model itself.
    /// </summary>
    public class MetadataDeepCopier
    {
        public MetadataDeepCopier(IMetadataHost host) { }

        public Assembly Copy(IAssembly assembly)
        {
            Assembly mutable = assembly as Assembly;
            if (mutable == null)
            {
                throw new ArgumentException("Not an assembly read by a host: " + assembly);
            }
            return mutable;
        }
    }

    /// <summary>
    /// Walks an assembly depth first: each namespace type through Rewrite(INamespaceTypeDefinition), inside it every
    /// member through RewriteChildren and every method body through Rewrite(IMethodBody); a body returned as an
    /// ILGeneratorMethodBody replaces the method's IL.
    /// </summary>
    public class MetadataRewriter
    {
        protected IMetadataHost host;
        private Mono.Cecil.ModuleDefinition module;
        private readonly HashSet<Assembly> entered = new HashSet<Assembly>();

        public MetadataRewriter(IMetadataHost host, bool copyAndRewriteImmutableReferences = false)
        {
            this.host = host;
        }

        private MetadataReaderHost Host { get { return (MetadataReaderHost)this.host; } }

        /// <summary>
        /// Rewrites the assembly once: its types, then the assembly itself as the unit its own module refers to,
        /// through the virtual Rewrite(IAssembly). An assembly already entered is returned as it is, so an override
        /// reached that way sees the rewritten assembly and its base call ends there.
        /// </summary>
        public virtual IAssembly Rewrite(IAssembly assembly)
        {
            Assembly mutable = (Assembly)assembly;
            if (!this.entered.Add(mutable))
            {
                return mutable;
            }
            this.module = mutable.Definition.MainModule;
            foreach (Mono.Cecil.TypeDefinition type in this.module.Types.ToList())
            {
                this.Rewrite((INamespaceTypeDefinition)this.Host.WrapDefinition(type));
            }
            return this.Rewrite(mutable);
        }

        public virtual INamespaceTypeDefinition Rewrite(INamespaceTypeDefinition namespaceTypeDefinition)
        {
            this.RewriteMembers((TypeWrapper)namespaceTypeDefinition);
            return namespaceTypeDefinition;
        }

        private void RewriteMembers(TypeWrapper type)
        {
            foreach (EventDefinition @event in type.Events.Cast<EventDefinition>())
            {
                this.RewriteChildren(@event);
            }
            foreach (MethodDefinition method in type.Methods)
            {
                this.RewriteChildren(method);
                if (method.Definition.HasBody)
                {
                    IMethodBody result = this.Rewrite(MethodBody.Read(this.Host, method));
                    ILGeneratorMethodBody generated = result as ILGeneratorMethodBody;
                    if (generated != null)
                    {
                        generated.WriteTo(method.Definition);
                    }
                }
            }
            foreach (TypeWrapper nested in type.NestedTypes)
            {
                this.RewriteMembers(nested);
            }
            foreach (PropertyDefinition property in type.Properties.Cast<PropertyDefinition>())
            {
                this.RewriteChildren(property);
            }
        }

        public virtual IMethodBody Rewrite(IMethodBody methodBody)
        {
            return methodBody;
        }

        /// <summary>Maps a field reference into the module being rewritten.</summary>
        public virtual IFieldReference Rewrite(IFieldReference fieldReference)
        {
            FieldWrapper field = (FieldWrapper)fieldReference;
            return this.module == null ? fieldReference : this.Host.Wrap(this.module.ImportReference(field.Reference));
        }

        /// <summary>Maps a method reference into the module being rewritten.</summary>
        public virtual IMethodReference Rewrite(IMethodReference methodReference)
        {
            return this.module == null ? methodReference : this.Host.Wrap(this.module.ImportReference(Cecil.MethodOf(methodReference)));
        }

        /// <summary>Maps a type reference into the module being rewritten.</summary>
        public virtual ITypeReference Rewrite(ITypeReference typeReference)
        {
            if (this.module == null || typeReference is Immutable.ConstructedType)
            {
                return typeReference;
            }
            return this.Host.Wrap(this.module.ImportReference(Cecil.TypeOf(typeReference)));
        }

        public virtual void RewriteChildren(TypeDefinitionMember typeDefinitionMember)
        {
        }
    }
}

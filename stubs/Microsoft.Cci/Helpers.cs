// Stand-in for CCI (Microsoft.Cci): only the members this project calls. Type and member helpers (names, equivalence,
// assignability, method lookup, overrides), attribute and unit lookups, and the metadata traverser.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mono.Cecil;

namespace Microsoft.Cci
{
    public static class TypeHelper
    {
        /// <summary>The method of the type with this name and exactly these parameter types, or Dummy.Method.</summary>
        public static IMethodDefinition GetMethod(this ITypeDefinition declaringType, IName methodName, params ITypeReference[] parameterTypes)
        {
            foreach (IMethodDefinition method in declaringType.GetMembersNamed(methodName, false).OfType<IMethodDefinition>())
            {
                Mono.Cecil.MethodDefinition definition = ((MutableCodeModel.MethodDefinition)method).Definition;
                if (definition.Parameters.Count != parameterTypes.Length)
                {
                    continue;
                }
                bool match = true;
                for (int i = 0; i < parameterTypes.Length && match; i++)
                {
                    match = Cecil.KeyOf(definition.Parameters[i].ParameterType) == parameterTypes[i].InternedKey;
                }
                if (match)
                {
                    return method;
                }
            }
            return Dummy.Method;
        }

        public static bool TypesAreEquivalent(ITypeReference type1, ITypeReference type2)
        {
            return TypesAreEquivalent(type1, type2, false);
        }

        /// <summary>Structural: same full name, same generic arguments, same array and by-ref shape.</summary>
        public static bool TypesAreEquivalent(ITypeReference type1, ITypeReference type2, bool resolveTypes)
        {
            if (type1 == null || type2 == null)
            {
                return type1 == type2;
            }
            return type1 == type2 || type1.InternedKey == type2.InternedKey;
        }

        /// <summary>True when the source is the target, derives from it or implements it.</summary>
        public static bool TypesAreAssignmentCompatible(ITypeDefinition sourceType, ITypeDefinition targetType, bool treatIntPtrAsInt)
        {
            if (sourceType == null || targetType == null)
            {
                return false;
            }
            HashSet<uint> seen = new HashSet<uint>();
            Stack<ITypeReference> pending = new Stack<ITypeReference>();
            pending.Push(sourceType);
            while (pending.Count > 0)
            {
                ITypeReference current = pending.Pop();
                if (!seen.Add(current.InternedKey))
                {
                    continue;
                }
                if (current.InternedKey == targetType.InternedKey)
                {
                    return true;
                }
                TypeWrapper definition = current.ResolvedType as TypeWrapper;
                if (definition == null)
                {
                    continue;
                }
                if (definition.BaseType != null)
                {
                    pending.Push(definition.BaseType);
                }
                foreach (ITypeReference implemented in definition.Interfaces)
                {
                    pending.Push(implemented);
                }
            }
            return false;
        }

        public static string GetTypeName(ITypeReference type)
        {
            return GetTypeName(type, NameFormattingOptions.None);
        }

        /// <summary>
        /// Ns.Outer.Inner (Ns.Outer+Inner in reflection style); generic definitions carry no arity, instances their
        /// arguments as &lt;A, B&gt;; arrays end in [], by-ref types in &amp;.
        /// </summary>
        public static string GetTypeName(ITypeReference type, NameFormattingOptions formattingOptions)
        {
            if (type == null)
            {
                return string.Empty;
            }
            return NameOf(Cecil.TypeOf(type), formattingOptions);
        }

        internal static string NameOf(TypeReference type, NameFormattingOptions options)
        {
            ArrayType array = type as ArrayType;
            if (array != null)
            {
                return NameOf(array.ElementType, options) + "[" + new string(',', array.Rank - 1) + "]";
            }
            ByReferenceType byReference = type as ByReferenceType;
            if (byReference != null)
            {
                return NameOf(byReference.ElementType, options) + "&";
            }
            PointerType pointer = type as PointerType;
            if (pointer != null)
            {
                return NameOf(pointer.ElementType, options) + "*";
            }
            IModifierType modified = type as IModifierType;
            if (modified != null)
            {
                return NameOf(modified.ElementType, options);
            }
            GenericInstanceType instance = type as GenericInstanceType;
            if (instance != null)
            {
                return NameOf(instance.ElementType, options) + "<" + string.Join(", ", instance.GenericArguments.Select(a => NameOf(a, options))) + ">";
            }
            if (type.IsGenericParameter)
            {
                return type.Name;
            }
            string name = type.Name;
            int arity = name.IndexOf('`');
            if (arity >= 0)
            {
                name = name.Substring(0, arity);
            }
            if (type.DeclaringType != null)
            {
                bool reflectionStyle = (options & NameFormattingOptions.UseReflectionStyleForNestedTypeNames) != 0;
                return NameOf(type.DeclaringType, options) + (reflectionStyle ? "+" : ".") + name;
            }
            return string.IsNullOrEmpty(type.Namespace) ? name : type.Namespace + "." + name;
        }

        public static IUnit GetDefiningUnit(ITypeDefinition typeDefinition)
        {
            TypeWrapper type = typeDefinition as TypeWrapper;
            if (type == null || type.Definition == null)
            {
                return Dummy.Assembly;
            }
            return type.Host.Wrap(type.Definition.Module.Assembly, null);
        }
    }

    public static class MemberHelper
    {
        /// <summary>Containing type, name and, for methods, the parameter types: Ns.Type.Method(System.Int32).</summary>
        public static string GetMemberSignature(this ITypeMemberReference member, NameFormattingOptions formattingOptions)
        {
            StringBuilder signature = new StringBuilder();
            ITypeDefinitionMember definitionMember = member as ITypeDefinitionMember;
            if (definitionMember != null && definitionMember.ContainingTypeDefinition != null)
            {
                signature.Append(TypeHelper.GetTypeName(definitionMember.ContainingTypeDefinition, formattingOptions)).Append('.');
            }
            signature.Append(member.Name.Value);
            IMethodReference method = member as IMethodReference;
            if (method != null && method != Dummy.Method)
            {
                IEnumerable<TypeReference> parameters = Cecil.MethodOf(method).Parameters.Select(p => p.ParameterType);
                signature.Append('(').Append(string.Join(", ", parameters.Select(p => TypeHelper.NameOf(p, formattingOptions)))).Append(')');
            }
            return signature.ToString();
        }

        public static IEnumerable<IMethodReference> GetExplicitlyOverriddenMethods(IMethodDefinition method)
        {
            MutableCodeModel.MethodDefinition definition = (MutableCodeModel.MethodDefinition)method;
            return definition.Definition.Overrides.Select(o => definition.Host.Wrap(o)).ToList();
        }

        /// <summary>
        /// The interface methods (of every interface the containing type implements, directly or through its bases
        /// and other interfaces) that this public instance method implements by name and signature.
        /// </summary>
        public static IEnumerable<IMethodDefinition> GetImplicitlyImplementedInterfaceMethods(IMethodDefinition method)
        {
            MutableCodeModel.MethodDefinition definition = (MutableCodeModel.MethodDefinition)method;
            Mono.Cecil.MethodDefinition cecilMethod = definition.Definition;
            List<IMethodDefinition> result = new List<IMethodDefinition>();
            if (!cecilMethod.IsPublic || cecilMethod.IsStatic)
            {
                return result;
            }
            string signature = SignatureOf(cecilMethod);
            HashSet<string> seen = new HashSet<string>();
            for (TypeDefinition type = cecilMethod.DeclaringType; type != null; type = type.BaseType == null ? null : type.BaseType.Resolve())
            {
                Stack<TypeReference> interfaces = new Stack<TypeReference>(type.Interfaces.Select(i => i.InterfaceType));
                while (interfaces.Count > 0)
                {
                    TypeReference current = interfaces.Pop();
                    TypeDefinition interfaceType = current.Resolve();
                    if (interfaceType == null || !seen.Add(interfaceType.FullName))
                    {
                        continue;
                    }
                    foreach (Mono.Cecil.MethodDefinition candidate in interfaceType.Methods)
                    {
                        if (candidate.Name == cecilMethod.Name && SignatureOf(candidate) == signature)
                        {
                            result.Add(definition.Host.Wrap(candidate));
                        }
                    }
                    foreach (InterfaceImplementation inherited in interfaceType.Interfaces)
                    {
                        interfaces.Push(inherited.InterfaceType);
                    }
                }
            }
            return result;
        }

        private static string SignatureOf(Mono.Cecil.MethodDefinition method)
        {
            return method.ReturnType.FullName + "(" + string.Join(",", method.Parameters.Select(p => p.ParameterType.FullName)) + ")";
        }
    }

    public static class AttributeHelper
    {
        /// <summary>True when one of the attributes is of exactly the given type.</summary>
        public static bool Contains(this IEnumerable<ICustomAttribute> attributes, ITypeReference attributeType)
        {
            if (attributes == null || attributeType == null)
            {
                return false;
            }
            return attributes.Any(a => a.Type != null && a.Type.InternedKey == attributeType.InternedKey);
        }
    }

    public static class UnitHelper
    {
        /// <summary>The type of the unit with the dotted name (nested types separated by '.'), or null.</summary>
        public static INamedTypeDefinition FindType(INameTable nameTable, IUnit unit, string typeName)
        {
            IModule module = unit as IModule;
            return module == null ? null : module.GetAllTypes().FirstOrDefault(t => TypeHelper.GetTypeName(t) == typeName);
        }
    }

    public class MetadataVisitor
    {
        public MetadataVisitor() { }
    }

    /// <summary>
    /// Visits each namespace type of an assembly through TraverseChildren(INamespaceTypeDefinition); the base
    /// visits its events, methods, nested types and properties through their hooks. Method bodies are not entered.
    /// </summary>
    public class MetadataTraverser
    {
        public MetadataVisitor PreorderVisitor { get; set; }
        public bool TraverseIntoMethodBodies { get; set; }

        public void Traverse(IAssembly assembly)
        {
            MutableCodeModel.Assembly mutable = (MutableCodeModel.Assembly)assembly;
            foreach (TypeDefinition type in mutable.Definition.MainModule.Types.ToList())
            {
                this.TraverseChildren(mutable.Host.WrapDefinition(type));
            }
        }

        public virtual void TraverseChildren(INamespaceTypeDefinition namespaceTypeDefinition)
        {
            this.TraverseMembers((TypeWrapper)namespaceTypeDefinition);
        }

        private void TraverseMembers(TypeWrapper type)
        {
            foreach (IEventDefinition @event in type.Events)
            {
                this.TraverseChildren(@event);
            }
            foreach (IMethodDefinition method in type.Methods)
            {
                this.TraverseChildren(method);
            }
            foreach (TypeWrapper nested in type.NestedTypes)
            {
                this.TraverseMembers(nested);
            }
            foreach (IPropertyDefinition property in type.Properties)
            {
                this.TraverseChildren(property);
            }
        }

        public virtual void TraverseChildren(IMethodDefinition method) { }
        public virtual void TraverseChildren(IPropertyDefinition propertyDefinition) { }
        public virtual void TraverseChildren(IEventDefinition eventDefinition) { }
    }
}

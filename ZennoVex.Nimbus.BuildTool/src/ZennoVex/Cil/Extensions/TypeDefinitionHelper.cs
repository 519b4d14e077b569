/*
 * Bridges CCI metadata types and runtime reflection types. GetMethod picks an overload by name and
 * exact parameter types. GetCLRType resolves a CCI type to a runtime Type by name, first through
 * Type.GetType and then by loading its defining assembly. IsEquivalentTo compares a CCI type with
 * a reflection type by rebuilding the reflection name in CCI's format through
 * GetCciFormatTypeName. That function and AddGenericArguments call each other once for every
 * generic argument.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Cci;
using Microsoft.Cci.MutableContracts;
using System.Reflection;
using Microsoft.Cci.Immutable;
using System.Linq;

namespace ZennoVex.Cil.Extensions
{
    internal static class TypeDefinitionHelper
    {
        internal static IMethodDefinition GetMethod(ITypeDefinition declaringType, IName methodName, params ITypeReference[] parameterTypes)
        {
            return GetMethod(declaringType.GetMembersNamed(methodName, false), methodName, parameterTypes);
        }

        internal static IMethodDefinition GetMethod(
            IEnumerable<ITypeDefinitionMember> members,
            IName methodName,
            params ITypeReference[] parameterTypes)
        {
            foreach (ITypeDefinitionMember member in members)
            {
                IMethodDefinition candidate = member as IMethodDefinition;
                // Skips members that are not methods, have another name (compared by interned key)
                // or have a different parameter count, so the indexing into parameterTypes below
                // stays in range.
                if (candidate == null || candidate.Name.UniqueKey != methodName.UniqueKey
                    || candidate.ParameterCount != parameterTypes.Length)
                {
                    continue;
                }

                bool match = true;
                int i = 0;
                foreach (IParameterDefinition parameter in candidate.Parameters)
                {
                    ITypeReference targetParameterType = parameterTypes[i++];
                    // A ref parameter matches only a requested ManagedPointerType whose target is
                    // equivalent, e.g. Foo(ref int) is found by passing a managed pointer to
                    // Int32. A plain requested type matches only a parameter that is not by-ref,
                    // not out and has no custom modifiers.
                    if (parameter.IsByReference && targetParameterType is ManagedPointerType)
                    {
                        ManagedPointerType parameterRef = (ManagedPointerType)targetParameterType;
                        if (TypeHelper.TypesAreEquivalent(parameter.Type, parameterRef.TargetType, false))
                        {
                            continue;
                        }
                        match = false;
                        break;
                    }
                    else if (!TypeHelper.TypesAreEquivalent(parameter.Type, targetParameterType, false))
                    {
                        match = false;
                        break;
                    }
                    else if (parameter.IsByReference || parameter.IsOut || parameter.IsModified)
                    {
                        match = false;
                        break;
                    }
                }
                if (match)
                {
                    return candidate;
                }
            }

            // Returns Dummy.Method, not null, when nothing matches, so callers must compare
            // against that sentinel.
            return Dummy.Method;
        }

        internal static Type GetCLRType(this ITypeDefinition typeDef)
        {
            return GetCLRType(typeDef, NameFormattingOptions.None);
        }

        internal static Type GetCLRType(this ITypeDefinition typeDef, NameFormattingOptions formattingOptions)
        {
            return GetCLRType(typeDef, false, formattingOptions);
        }

        internal static Type GetCLRType(this ITypeDefinition typeDef, bool byReference,
            NameFormattingOptions formattingOptions)
        {
            var typeName = TypeHelper.GetTypeName(typeDef, formattingOptions);
            if (byReference)
            {
                // Reflection names by-ref types with a trailing ampersand, e.g. "System.Int32&".
                typeName += "&";
            }
            // Without an assembly qualifier, Type.GetType searches only the calling assembly and
            // the core library.
            Type type = Type.GetType(typeName);
            if (type == null)
            {
                // Ok, the type is not present in the MSCorLib-like assemblies.
                try
                {
                    // Loads the assembly that defines the type from its file location. Any
                    // exception here, including a failed cast when the defining unit is not an
                    // assembly, leaves the result null.
                    var assembly = (IAssembly) TypeHelper.GetDefiningUnit(typeDef.ResolvedType);
                    var loadedAssembly = Assembly.LoadFrom(assembly.Location);
                    type = loadedAssembly.GetType(typeName);
                }
                catch
                {
                    // For some reason we were not able to load the assembly containing the type.
                }
            }
            return type;
        }

        internal static string GetCLRTypeName(this ITypeDefinition typeDef)
        {
            string result = TypeHelper.GetTypeName(typeDef.ResolvedType, NameFormattingOptions.UseReflectionStyleForNestedTypeNames);
            if (typeDef.ResolvedType.IsGeneric)
            {
                // Appends the reflection arity suffix, e.g. a generic type with two parameters
                // becomes "Name`2".
                result = string.Format("{0}`{1}", result, typeDef.ResolvedType.GenericParameterCount);
            }

            return result;
        }

        internal static bool IsEquivalentTo(this ITypeDefinition cciType, Type clrType)
        {
            string cciTypeName = TypeHelper.GetTypeName(cciType);
            string clrTypeName = GetCciFormatTypeName(clrType);
            // Names are compared first; array-ness and, for arrays, the element types are checked
            // only when the names agree.
            bool match = (cciTypeName == clrTypeName);
            if (match)
            {
                // The types correspond, but the kind (array or non-array) may not
                // match
                bool clrIsArray = clrType.IsArray;
                IArrayType cciArray = cciType as IArrayType;
                bool cciIsArray = cciArray != null;
                match = (clrIsArray == cciIsArray);
                if (match)
                {
                    // The "IsArray" flags match, check the element types if it's an
                    // array
                    if (clrIsArray)
                    {
                        // Compares the element types, so a nested array is matched one level at
                        // a time.
                        match = IsEquivalentTo(cciArray.ElementType.ResolvedType, clrType.GetElementType());
                    }
                }
            }
            return match;
        }

        internal static System.Type GetRootElementType(System.Type type)
        {
            // The type must have an element type (array, pointer or by-ref). Otherwise
            // GetElementType returns null. The loop unwraps all levels, e.g. Int32[][] gives
            // Int32[] and then Int32.
            System.Type elementType = type.GetElementType();
            while (elementType.HasElementType)
            {
                elementType = elementType.GetElementType();
            }
            return elementType;
        }

        internal static bool IsGenericParameter(System.Type type)
        {
            // Also true for types built on a type parameter, such as T[] or T&.
            return type.IsGenericParameter
                || (type.HasElementType && GetRootElementType(type).IsGenericParameter);
        }

        internal static string GetCciFormatTypeName(System.Type type)
        {
            StringBuilder result = new StringBuilder();
            // Type parameters are written bare, e.g. "T", without a namespace.
            if (!IsGenericParameter(type))
            {
                result.Append(type.Namespace);
                result.Append('.');
            }

            string typeName = type.Name;
            // The trailing "&" and one trailing "[]" are stripped so that the arity marker can be
            // found, and are appended again after the generic arguments. For List<int>[] the name
            // "List`1[]" becomes "System.Collections.Generic.List<System.Int32>[]".
            bool isManagedPointer = typeName.EndsWith("&");
            if (isManagedPointer)
            {
                typeName = typeName.Remove(typeName.Length - 1, 1);
            }
                       
            bool isArray = typeName.EndsWith("[]");
            if (isArray)
            {
                // Unfortunately, "IsArray" returns false when multi-dimensional arrays
                // are involved
                typeName = typeName.Remove(typeName.Length - 2, 2);
            }

            // Drops the reflection arity marker, e.g. "List`1" becomes "List".
            int index = typeName.IndexOf('`');
            if (index != -1)
            {
                typeName = typeName.Substring(0, index);
            }
            result.Append(typeName);
            if (index != -1)
            {
                if (type.IsGenericType)
                {
                    AddGenericArguments(result, type);
                }
                else if (type.HasElementType)
                {
                    // For an array or by-ref of a generic type, the arguments come from the
                    // innermost element type, because the array type itself is not generic.
                    System.Type rootElementType = TypeDefinitionHelper.GetRootElementType(type);
                    if (rootElementType.IsGenericType)
                    {
                        AddGenericArguments(result, rootElementType);
                    }
                }
            }
            if (isArray)
            {
                result.Append("[]");
            }
            if (isManagedPointer)
            {
                result.Append("&");
            }

            return result.ToString();
        }

        static void AddGenericArguments(StringBuilder builder, System.Type type)
        {
            // Each argument is formatted recursively and separated by ", ". For an open definition
            // such as List<T> the arguments are the bare type parameters, giving
            // "System.Collections.Generic.List<T>".
            System.Type[] genericArguments = type.GetGenericArguments();
            if (genericArguments.Length == 0)
            {
                return;
            }

            builder.Append('<');
            for (int i = 0; i < genericArguments.Length; i++)
            {
                if (i > 0)
                {
                    builder.Append(", ");
                }
                builder.Append(GetCciFormatTypeName(genericArguments[i]));
            }
            builder.Append('>');
        }
    }
}

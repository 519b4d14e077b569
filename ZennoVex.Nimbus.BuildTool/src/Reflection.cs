/*
 * Translates between CCI metadata types and CLR runtime types. FindMethod and FindMatchingMethod
 * locate a metadata method by name and exact parameter types. The ToRuntimeType family loads a CLR
 * Type from a metadata type name, falling back to the file of the defining assembly. MatchesType
 * and MatchesParameter compare the two worlds by building a metadata-style name with
 * GetFullTypeName, then checking array-ness and element types recursively, with byref and out
 * flags checked for parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Cci;
using Microsoft.Cci.Immutable;
using System.Reflection;

static class TypeExtensions
{
    /// <summary>
    /// Get the method on thisInstance with the same name and same number of parameters.
    /// </summary>
    /// <param name="testedForTypes">A list of all the types that you wish to check this instance against to see if they match.</param>
    public static IMethodDefinition FindMethod(ITypeDefinition thisInstance, IName methodName, params ITypeReference[] testedForTypes)
    {
        // False requests a case-sensitive name lookup.
        return FindMatchingMethod(thisInstance.GetMembersNamed(methodName, false), methodName, testedForTypes);
    }

    /// <summary>
    /// Members are filtered to methods with the same name key and parameter count, then parameters
    /// are compared one by one. The first method in member order that passes is returned.
    /// </summary>
    public static IMethodDefinition FindMatchingMethod(IEnumerable<ITypeDefinitionMember> thisInstanceMembers, IName methodName, params ITypeReference[] testedForTypes)
    {
        foreach (ITypeDefinitionMember member in thisInstanceMembers)
        {
            IMethodDefinition method = member as IMethodDefinition;

            if (method == null) continue;
            if (method.Name.UniqueKey != methodName.UniqueKey) continue;
            if (method.ParameterCount != testedForTypes.Length) continue;

            bool matches = true;
            int i = 0;

            foreach (IParameterDefinition parameter in method.Parameters)
            {
                ITypeReference testedForType = testedForTypes[i++];

                // A byref parameter is selected by passing a ManagedPointerType whose target
                // matches the parameter type, for example int& for a ref int parameter.
                if (parameter.IsByReference && testedForType is ManagedPointerType)
                {
                    ManagedPointerType pointerType = (ManagedPointerType) testedForType;

                    if (TypeHelper.TypesAreEquivalent(parameter.Type, pointerType.TargetType, false))
                    {
                        continue; // byref match
                    }

                    matches = false;
                    break;
                }

                if (!TypeHelper.TypesAreEquivalent(parameter.Type, testedForType, false))
                {
                    matches = false;
                    break;
                }

                // A byref, out or modified parameter whose type passed the plain comparison is
                // still rejected. Passing int therefore never selects a ref int overload; only the
                // managed-pointer form above does.
                if (parameter.IsByReference || parameter.IsOut || parameter.IsModified)
                {
                    matches = false;
                    break;
                }
            }

            if (matches)
                return method;
        }

        // On no match the result is Dummy.Method, not null, so callers must compare against Dummy.
        return Dummy.Method;
    }

    public static Type ToRuntimeType(this ITypeDefinition serializableTypeDef)
    {
        return serializableTypeDef.ToRuntimeTypeWithOptions(NameFormattingOptions.None);
    }

    public static Type ToRuntimeTypeWithOptions(this ITypeDefinition serializableTypeDef, NameFormattingOptions options)
    {
        return serializableTypeDef.ToRuntimeTypeByRef(false, options);
    }

    /// <summary>
    /// The name gets an &amp; suffix for byref before the lookup. Type.GetType with a name that is
    /// not assembly-qualified searches only the calling assembly and mscorlib, so on a miss the
    /// assembly file that defines the type is loaded from its location. Any exception in that
    /// fallback is swallowed and the result stays null.
    /// </summary>
    public static Type ToRuntimeTypeByRef(this ITypeDefinition serializableTypeDef, bool byReference, NameFormattingOptions options)
    {
        string typeName = TypeHelper.GetTypeName(serializableTypeDef, options);

        if (byReference)
            typeName += "&";

        Type clrType = Type.GetType(typeName);

        if (clrType == null)
        {
            try
            {
                IAssembly assemblyDef = (IAssembly)TypeHelper.GetDefiningUnit(serializableTypeDef.ResolvedType);
                Assembly assembly = Assembly.LoadFrom(assemblyDef.Location);
                clrType = assembly.GetType(typeName);
            }
            catch { }
        }

        return clrType;
    }

    /// <summary>
    /// Nested types use reflection-style names, and generic types get a backtick and their arity.
    /// For example, a two-parameter Dictionary yields the name followed by `2.
    /// </summary>
    public static string GetReflectionName(this ITypeDefinition serializableTypeDef)
    {
        string typeName = TypeHelper.GetTypeName(serializableTypeDef.ResolvedType, NameFormattingOptions.UseReflectionStyleForNestedTypeNames);

        if (serializableTypeDef.ResolvedType.IsGeneric)
            typeName = string.Format("{0}`{1}", typeName, serializableTypeDef.ResolvedType.GenericParameterCount);

        return typeName;
    }

    /// <summary>
    /// Names are compared first; for arrays the reflection element type is then matched
    /// recursively against the metadata element type.
    /// </summary>
    public static bool MatchesType(this ITypeDefinition definition, Type type)
    {
        string mdlTypeName = TypeHelper.GetTypeName(definition);

        string reflectionTypeName = GetFullTypeName(type);

        bool namesMatch = mdlTypeName == reflectionTypeName;
        if (namesMatch)
        {
            bool typeIsArray = type.IsArray;
            bool definitionIsArray = definition as IArrayType != null;

            namesMatch = typeIsArray == definitionIsArray;

            if (namesMatch)
            {
                // The recursion handles jagged arrays: for int[][], the element int[] is compared,
                // then int.
                if (typeIsArray)
                    namesMatch = ((IArrayType) definition).ElementType.ResolvedType.MatchesType(type.GetElementType());
            }
        }

        return namesMatch;
    }

    /// <summary>
    /// Every element layer is stripped, so int[][]&amp; yields Int32. The callers pass only types
    /// that have an element type.
    /// </summary>
    public static Type GetInnermostElementType(Type type)
    {
        Type elementType = type.GetElementType();

        while (elementType.HasElementType) // This is for pointers, arrays, and byrefs.
            elementType = elementType.GetElementType();

        return elementType;
    }

    /// <summary>
    /// True for T and also for T[], T&amp;, T* and similar wrappers around a generic parameter.
    /// </summary>
    public static bool IsGenericParameterOrElement(Type type)
    {
        return type.IsGenericParameter || (type.HasElementType && TypeExtensions.GetInnermostElementType(type).IsGenericParameter);
    }

    /// <summary>
    /// Converts the type name from the reflection style that includes `1, for example, to the metadata model type name that doesn't have `1.
    /// </summary>
    public static string GetFullTypeName(Type type)
    {
        StringBuilder typeNameBuilder = new StringBuilder();

        if (!IsGenericParameterOrElement(type)) // the namespaces is missing from generic entries.
        {
            typeNameBuilder.Append(type.Namespace);
            typeNameBuilder.Append('.');
        }

        string simpleName = type.Name;

        // A byref array such as Int32[]& ends in &, so that suffix comes off before the check for
        // [].
        bool hasAsteriskPostfix = simpleName.EndsWith("&");
        if (hasAsteriskPostfix) // If the name is array and byRef then the & shows at the end. Need to take it off before checking for the array braces.
            simpleName = simpleName.Remove(simpleName.Length - 1, 1);

        bool hasArrayBracePostfix = simpleName.EndsWith("[]");
        if (hasArrayBracePostfix)
            simpleName = simpleName.Remove(simpleName.Length - 2, 2);

        // The arity suffix such as `1 is cut off here and replaced by angle-bracket arguments
        // below.
        int simpleNameStartOfGenericPart = simpleName.IndexOf('`');
        if (simpleNameStartOfGenericPart != -1) // point to the backtick position.
            simpleName = simpleName.Substring(0, simpleNameStartOfGenericPart);

        typeNameBuilder.Append(simpleName);

        // Worked example: for List<string>[], Name is List`1[], the type itself is not generic but
        // its element is. The result is System.Collections.Generic.List<System.String>[].
        if (simpleNameStartOfGenericPart != -1)
        {
            if (type.IsGenericType)
            {
                AppendGenericParameters(typeNameBuilder, type);
            }
            else if (type.HasElementType)
            {
                Type elementType = TypeExtensions.GetInnermostElementType(type);

                if (elementType.IsGenericType)
                    AppendGenericParameters(typeNameBuilder, elementType); // E.g. List<string>[]
            }
        }

        if (hasArrayBracePostfix)
            typeNameBuilder.Append("[]");

        if (hasAsteriskPostfix)
            typeNameBuilder.Append("&");

        return typeNameBuilder.ToString();
    }

    /// <summary>
    /// Each argument is rendered recursively through GetFullTypeName and joined with a comma and
    /// space. For example, Dictionary&lt;string, int&gt; gets &lt;System.String, System.Int32&gt;.
    /// With no arguments, nothing is appended.
    /// </summary>
    static void AppendGenericParameters(StringBuilder typeNameBuilder, Type type)
    {
        Type[] genericParameterTypes = type.GetGenericArguments();

        if (genericParameterTypes.Length == 0)
            return;

        typeNameBuilder.Append('<');

        for (int i = 0; i < genericParameterTypes.Length; i++)
        {
            if (i > 0)
                typeNameBuilder.Append(", "); // the comma must have following space for matching comparison.

            typeNameBuilder.Append(GetFullTypeName(genericParameterTypes[i]));
        }

        typeNameBuilder.Append('>');
    }
}

static class ParameterExtensions
{
    /// <summary>
    /// Names are compared first, with &amp; on both sides for byref. The byref and out flags must
    /// then agree.
    /// </summary>
    public static bool MatchesParameter(this IParameterDefinition parameterDef, ParameterInfo parameterInfo)
    {
        string mdlTypeName = parameterDef.GetSignatureTypeName();

        string reflectionTypeName = TypeExtensions.GetFullTypeName(parameterInfo.ParameterType);

        bool namesMatch = mdlTypeName == reflectionTypeName;

        if (namesMatch)
        {
            namesMatch = parameterInfo.ParameterType.IsByRef == parameterDef.IsByReference &&
                         parameterInfo.IsOut == parameterDef.IsOut;
        }

        // Byref parameters skip the array check. Others must agree on array-ness and, for arrays,
        // on element type through MatchesType.
        if (namesMatch && (!parameterDef.IsByReference))
        {
            bool typeIsArray = parameterInfo.ParameterType.IsArray;
            IArrayType definitionAsArrayType = parameterDef.Type.ResolvedType as IArrayType;
            bool definitionIsArray = definitionAsArrayType != null;

            namesMatch = typeIsArray == definitionIsArray;

            if (namesMatch)
            {
                if (typeIsArray)
                    namesMatch = definitionAsArrayType.ElementType.ResolvedType.MatchesType(parameterInfo.ParameterType.GetElementType());
            }
        }

        return namesMatch;
    }

    /// <summary>
    /// The &amp; mirrors the suffix that reflection puts on ByRef parameter type names, so the two
    /// strings can be compared directly.
    /// </summary>
    public static string GetSignatureTypeName(this IParameterDefinition parameterDef)
    {
        StringBuilder name = new StringBuilder(TypeHelper.GetTypeName(parameterDef.Type.ResolvedType));

        if (parameterDef.IsByReference)
            name.Append('&');

        return name.ToString();
    }
}

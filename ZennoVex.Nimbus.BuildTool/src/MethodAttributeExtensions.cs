using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Microsoft.Cci;

/// <summary>
///   Implements extensions for <see cref="IMethodDefinition"/>.
/// </summary>
internal static class MethodAttributeExtensions
{
  /// <summary>
  /// The amount of flags to look for when using reflection to find a method.
  /// </summary>
  private static readonly BindingFlags MethodBindingFlags = BindingFlags.Public | BindingFlags.NonPublic
                                                            | BindingFlags.Instance;
  
  /// <summary>
  ///   Returns the attribute for the definition with the specified type from the CLR.
  /// </summary>
  /// <param name="methodDef">The method definition.</param>
  /// <param name="containingCLRType">The type of the definition's container within the CLR.</param>
  /// <param name="clrAttributeType">The CLR type of the attribute to retrieve.</param>
  /// <returns>The attribute for the definition with the specified type; or <c>null</c>, if no such attribute exists.</returns>
  internal static Attribute GetMethodAttribute(this IMethodDefinition methodDef, Type containingCLRType, Type clrAttributeType)
  {
    return methodDef.FindMethodAttribute(containingCLRType, clrAttributeType, false);
  }

  /// <summary>
  ///   Returns the attribute for the definition with the specified type from the CLR.
  /// </summary>
  /// <param name="methodDef">The method definition.</param>
  /// <param name="containingCLRType">The type of the definition's container within the CLR.</param>
  /// <param name="clrAttributeType">The CLR type of the attribute to retrieve.</param>
  /// <param name="inherit">If true, specifies to also search the ancestors of the specified member for attributes.</param>
  /// <returns>The attribute for the definition with the specified type; or <c>null</c>, if no such attribute exists.</returns>
  internal static Attribute FindMethodAttribute(this IMethodDefinition methodDef, Type containingCLRType, Type clrAttributeType, bool inherit)
  {
    return methodDef.EnumerateMethodAttributes(containingCLRType, clrAttributeType, inherit).FirstOrDefault();
  }

  /// <summary>
  ///   Returns the attributes for the definition with the specified type from the CLR.
  /// </summary>
  /// <param name="methodDef">The method definition.</param>
  /// <param name="containingCLRType">The type of the definition's container within the CLR.</param>
  /// <param name="clrAttributeType">The CLR type of the attributes to retrieve.</param>
  /// <returns>An enumeration of the attributes for the definition with the specified type.</returns>
  internal static IEnumerable<Attribute> GetMethodAttributes(this IMethodDefinition methodDef, Type containingCLRType, Type clrAttributeType)
  {
    return methodDef.EnumerateMethodAttributes(containingCLRType, clrAttributeType, false);
  }

  /// <summary>
  ///   Returns the attributes for the definition with the specified type from the CLR.
  /// </summary>
  /// <param name="methodDef">The method definition.</param>
  /// <param name="containingCLRType">The type of the definition's container within the CLR.</param>
  /// <param name="clrAttributeType">The CLR type of the attributes to retrieve.</param>
  /// <param name="inherit">If true, specifies to also search the ancestors of the specified member for attributes.</param>
  /// <returns>An enumeration of the attributes for the definition with the specified type.</returns>
  internal static IEnumerable<Attribute> EnumerateMethodAttributes(this IMethodDefinition methodDef, Type containingCLRType, Type clrAttributeType, bool inherit)
  {
    // A method not found through reflection yields an empty sequence rather than an exception.
    var method = methodDef.FindClrMethod(containingCLRType);
    if (method != null)
    {
      object[] attributes = method.GetCustomAttributes(clrAttributeType, inherit);
      foreach (object current in attributes)
      {
        var attribute = (Attribute) current;
        yield return attribute;
      }
    }
  }

  /// <summary>
  /// Returns the related CLR method definition.
  /// </summary>
  /// <param name="methodDef">The method definition.</param>
  /// <param name="containingCLRType">The containing CLR type.</param>
  /// <returns>The method retrieved through reflection; or null if no such method exists.</returns>
  internal static MethodInfo FindClrMethod(this IMethodDefinition methodDef, Type containingCLRType)
  {
    // Cannot use GetMethod, since it does the wrong resolving if methods are overloaded.
    MethodInfo methodInfo = containingCLRType
      .GetMethods(MethodBindingFlags)
        .Where(m =>
                 {
                   // Candidates must agree on name, genericity, generic parameter count and
                   // parameter count before parameters are compared one by one.
                   var methodTypeParams = m.GetGenericArguments();
                   var methodParams = m.GetParameters();

                   if ((m.Name == methodDef.Name.Value) &&
                       (m.IsGenericMethod == methodDef.IsGeneric) &&
                       (methodTypeParams.Length == methodDef.GenericParameterCount) &&
                       (methodParams.Length == methodDef.ParameterCount))
                   {
                     // Parameters are compared by position, so the order of the definition's
                     // parameters has to match the CLR signature order.
                     var methodDefParams = methodDef.Parameters.ToList();
                     for (int i = 0; i < methodParams.Length; i++)
                     {
                       // One mismatched parameter rejects the whole candidate; the first method
                       // that matches on all checks wins.
                       if (ParameterExtensions.MatchesParameter(methodDefParams[i], methodParams[i]) == false)
                       {
                         return false;
                       }
                     }

                     return true;
                   }
                   else
                   {
                     return false;
                   }
                 })
        .FirstOrDefault();

    return methodInfo;
  }

  /// <summary>
  ///   Determines if <paramref name="methodDef"/> overrides <paramref name="methodDefBase"/>.
  /// </summary>
  /// <param name="methodDef">
  ///   The overriding method definition.
  /// </param>
  /// <param name="methodDefBase">
  ///   The overridden method definition.
  /// </param>
  /// <returns>
  ///   <c>true</c>, if <paramref name="methodDef"/> overrides <paramref name="methodDefBase"/>, <c>false</c> otherwise.
  /// </returns>
  internal static bool ExplicitlyOverrides(this IMethodDefinition methodDef, IMethodDefinition methodDefBase)
  {
    // Methods are compared by interned key, not by reference, because different reference objects
    // can resolve to the same method.
    uint baseKey = methodDefBase.ResolvedMethod.InternedKey;

    // Only explicit overrides from the method implementation list count; an ordinary virtual
    // override that has no such entry returns false.
    foreach (IMethodReference reference in MemberHelper.GetExplicitlyOverriddenMethods(methodDef))
    {
      if (reference.ResolvedMethod.InternedKey == baseKey)
      {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  ///   Determines if <paramref name="methodDef"/> implicitly implements <paramref name="interfaceMethod"/>.
  /// </summary>
  /// <param name="methodDef">
  ///   The implementing method definition.
  /// </param>
  /// <param name="interfaceMethod">
  ///   The implemented method definition.
  /// </param>
  /// <returns>
  ///   <c>true</c>, if <paramref name="methodDef"/> implicitly implements <paramref name="interfaceMethod"/>, <c>false</c> otherwise.
  /// </returns>
  internal static bool ImplicitlyImplements(this IMethodDefinition methodDef, IMethodDefinition interfaceMethod)
  {
    uint interfaceKey = interfaceMethod.ResolvedMethod.InternedKey;
    
    // Candidates come from implicit interface matching only, so explicit implementations are not
    // seen here.
    foreach (IMethodDefinition candidateInterfaceMethod in MemberHelper.GetImplicitlyImplementedInterfaceMethods(methodDef))
    {
      if (candidateInterfaceMethod.ResolvedMethod.InternedKey == interfaceKey)
      {
        return true;
      }
    }

    return false;
  }
}

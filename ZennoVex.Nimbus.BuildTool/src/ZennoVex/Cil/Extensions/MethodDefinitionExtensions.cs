/*
 * Finds the reflection MethodInfo that matches a CCI method definition on a given CLR type, and
 * reads custom attributes from that match. A candidate must agree on name, genericness, generic
 * parameter count, parameter count and each parameter's equivalence. The attribute lookups build
 * on GetCLRMethod and give null or an empty sequence when it finds nothing. The two interface
 * checks compare the interned keys of resolved methods against the explicitly overridden or
 * implicitly implemented methods that CCI's MemberHelper reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Cci;

namespace ZennoVex.Cil.Extensions {
   internal static class MethodDefinitionExtensions {
      /// <summary>
      /// Only instance methods, public and non-public, are searched, so a static CCI method never
      /// finds a CLR match.
      /// </summary>
      private static readonly BindingFlags BINDING_FLAGS = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

      internal static Attribute GetCLRAttribute(
         this IMethodDefinition methodDef,
         Type containingCLRType,
         Type clrAttributeType
      ) {
         // Defaults inherit to false, so attributes declared on overridden base methods are not
         // included.
         return methodDef.GetCLRAttribute(containingCLRType, clrAttributeType, false);
      }

      internal static Attribute GetCLRAttribute(
         this IMethodDefinition methodDef,
         Type containingCLRType,
         Type clrAttributeType,
         bool inherit
      ) {
         // Returns null when the method has no CLR match or carries no attribute of the requested
         // type.
         return methodDef.GetCLRAttributes(containingCLRType, clrAttributeType, inherit).FirstOrDefault();
      }

      internal static IEnumerable<Attribute> GetCLRAttributes(
         this IMethodDefinition methodDef,
         Type containingCLRType,
         Type clrAttributeType
      ) {
         return methodDef.GetCLRAttributes(containingCLRType, clrAttributeType, false);
      }

      internal static IEnumerable<Attribute> GetCLRAttributes(
         this IMethodDefinition methodDef,
         Type containingCLRType,
         Type clrAttributeType,
         bool inherit
      ) {
         // This is an iterator, so the reflection lookup runs only when the sequence is
         // enumerated; with no CLR match the sequence is empty.
         MethodInfo clrMethod = methodDef.GetCLRMethod(containingCLRType);
         if (clrMethod != null) {
            foreach (Object attribute in clrMethod.GetCustomAttributes(clrAttributeType, inherit)) {
               yield return (Attribute) attribute;
            }
         }
      }

      internal static MethodInfo GetCLRMethod(
         this IMethodDefinition methodDef,
         Type containingCLRType
      ) {
         // Of the candidates that pass the filter, the first in GetMethods order is returned; the
         // result is null when none pass.
         IEnumerable<MethodInfo> matchingCLRMethods = containingCLRType
         .GetMethods(BINDING_FLAGS)
         .Where(
            m => {
               Type[] arguments = m.GetGenericArguments();
               ParameterInfo[] parameters = m.GetParameters();
               if (
                  m.Name == methodDef.Name.Value &&
                  m.IsGenericMethod == methodDef.IsGeneric &&
                  arguments.Length == methodDef.GenericParameterCount &&
                  parameters.Length == methodDef.ParameterCount
               ) {
                  // Positions line up one to one because the two parameter counts were already
                  // checked as equal.
                  List<IParameterDefinition> parameterList = methodDef.Parameters.ToList();
                  for (int i = 0; i < parameters.Length; i++) {
                     if (! parameterList[i].IsEquivalentTo(parameters[i])) {
                        return false;
                     }
                  }
                  return true;
               }
               return false;
            }
         );
         return matchingCLRMethods.FirstOrDefault();
      }

      internal static bool IsExplicitInterfaceImplementionOf(
         this IMethodDefinition methodDef,
         IMethodDefinition interfaceMethodDef
      ) {
         // Interned keys identify the same resolved method even when it is reached through
         // different reference objects.
         uint interfaceMethodKey = interfaceMethodDef.ResolvedMethod.InternedKey;
         // Explicit overrides are the methods this definition names directly as the ones it
         // implements.
         foreach(IMethodReference implementedMethodRef in MemberHelper.GetExplicitlyOverriddenMethods(methodDef)) {
            if(implementedMethodRef.ResolvedMethod.InternedKey == interfaceMethodKey) { return true; }
         }
         return false;
      }

      internal static bool IsImplicitInterfaceImplementionOf(
         this IMethodDefinition methodDef,
         IMethodDefinition interfaceMethodDef
      ) {
         uint interfaceMethodKey = interfaceMethodDef.ResolvedMethod.InternedKey;
         // Implicit implementations are interface methods satisfied by this method's name and
         // signature alone.
         foreach (IMethodDefinition implementedMethodDef in MemberHelper.GetImplicitlyImplementedInterfaceMethods(methodDef)) {
            if (implementedMethodDef.ResolvedMethod.InternedKey == interfaceMethodKey) { return true; }
         }
         return false;
      }
   }
}

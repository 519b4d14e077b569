/*
 * Decides whether a CCI parameter matches a reflection parameter. Both type names are rendered in
 * CCI's naming format and compared as strings. The check then requires matching by-ref and out
 * flags. For parameters that are not by-ref, it also requires both to be arrays or both
 * non-arrays, and array element types must be equivalent. GetMethodDefinitionExtensions' overload
 * matching relies on this per-parameter test.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Cci;

namespace ZennoVex.Cil.Extensions {
   internal static class ParameterDefinitionExtensions {
      internal static bool IsEquivalentTo(this IParameterDefinition cciParamDef, ParameterInfo clrParamInfo) {
         string cciTypeName = cciParamDef.GetCciFormatTypeName();
         string clrTypeName = TypeDefinitionHelper.GetCciFormatTypeName(clrParamInfo.ParameterType);
         bool result = (cciTypeName == clrTypeName);
         // The flag checks run only after the names agree; a name mismatch already fails the
         // match.
         if (result) {
            result =
               (clrParamInfo.ParameterType.IsByRef == cciParamDef.IsByReference) &&
               (clrParamInfo.IsOut == cciParamDef.IsOut);
         }

         // By-ref parameters skip the array test, so their equivalence rests on name and flags
         // alone.
         if (result && ! cciParamDef.IsByReference) {
            // check the rank
            bool isClrArray = clrParamInfo.ParameterType.IsArray;
            IArrayType cciArrayType = cciParamDef.Type.ResolvedType as IArrayType;
            bool isCciArray = cciArrayType != null;
            // An array on one side and a non-array on the other fail here regardless of name.
            result = (isClrArray == isCciArray);

            if (result) {
               if (isClrArray) {
                  // Compares the CCI element type with the reflection element type, so a jagged
                  // array's element is itself an array.
                  result = TypeDefinitionHelper.IsEquivalentTo(cciArrayType.ElementType.ResolvedType, clrParamInfo.ParameterType.GetElementType());
               }
            }
         }

         return result;
      }

      internal static string GetCciFormatTypeName(this IParameterDefinition cciParamDef) {
         StringBuilder typeName = new StringBuilder(TypeHelper.GetTypeName(cciParamDef.Type.ResolvedType));
         // By-ref types get a trailing '&', so the CCI-side name carries the by-ref marker in its
         // text.
         if (cciParamDef.IsByReference) { typeName.Append('&'); }

         return typeName.ToString();
      }
   }
}

/*
 * Makes the type-reference factories of CCI's PlatformType callable from outside the class. Each
 * GetType overload builds a namespace type reference rooted in the core assembly reference from
 * the given name parts. The overloads can also set value-typeness, generic parameter count or
 * primitive type code.
 */
using Microsoft.Cci;
using Microsoft.Cci.Immutable;

namespace ZennoVex.Cil.Extensions {
   internal sealed class MscorlibTypeLoader : PlatformType {
      public MscorlibTypeLoader(IMetadataHost host)
      : base(host) {
      }

      public INamespaceTypeReference GetType(params string[] names) {
         return this.CreateReference(base.CoreAssemblyRef, names);
      }

      public INamespaceTypeReference GetType(bool isValueType, params string[] names) {
         return this.CreateReference(base.CoreAssemblyRef, isValueType, names);
      }

      public INamespaceTypeReference GetType(PrimitiveTypeCode typeCode, params string[] names) {
         return this.CreateReference(base.CoreAssemblyRef, typeCode, names);
      }

      public INamespaceTypeReference GetType(ushort genericParameterCount, params string[] names) {
         return this.CreateReference(base.CoreAssemblyRef, genericParameterCount, names);
      }

      /// <summary>
      /// Sets every attribute of the reference at once, for types that are value types, generic and
      /// primitive in any combination.
      /// </summary>
      public INamespaceTypeReference GetType(bool isValueType, ushort genericParameterCount, PrimitiveTypeCode typeCode, params string[] names) {
         return this.CreateReference(base.CoreAssemblyRef, isValueType, genericParameterCount, typeCode, names);
      }
   }
}

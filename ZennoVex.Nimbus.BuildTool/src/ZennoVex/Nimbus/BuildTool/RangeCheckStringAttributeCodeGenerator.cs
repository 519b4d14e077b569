/*
 * Sets up the discrete range-check generator for string members. It reports System.String as the
 * only supported type, reads the attribute's AllowedValues as strings sorted ascending, and
 * returns each one unchanged as the constant to emit. Its operation lookups go through a map that
 * adds a string entry (Ldstr, Stelem_Ref) to the numeric opcode table.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Cci;

namespace ZennoVex.Nimbus.BuildTool
{
    internal sealed class RangeCheckStringAttributeCodeGenerator : RangeCheckDiscreteAttributeCodeGenerator
    {
        private TypeSpecificOperationMapWithString TypeSpecificOperationMapWithString { get; set; }

        internal RangeCheckStringAttributeCodeGenerator(ICodeGeneratorHost codeGeneratorHost)
            : base(codeGeneratorHost)
        {
            // Built once per generator. The map constructor resolves every numeric type plus
            // System.String from the host's core-library loader.
            TypeSpecificOperationMapWithString = new TypeSpecificOperationMapWithString(codeGeneratorHost);
        }

        protected sealed override ITypeDefinition CciAttributeType
        {
            get { return CodeGeneratorHost.CciDriverTypes.RangeCheckStringAttribute; }
        }

        protected sealed override System.Type ClrAttributeType
        {
            get { return CodeGeneratorHost.ClrDriverTypes.RangeCheckStringAttribute; }
        }

        protected sealed override TypeSpecificOperations GetTypeSpecificOperations(ITypeDefinition typeDef)
        {
            return TypeSpecificOperationMapWithString.GetOperations(typeDef);
        }

        protected sealed override System.Enum GetCoercionStyleFromAttribute(
            DynamicPropertyAccessor attrProperties)
        {
            return null;
        }

        protected sealed override bool IsSupportedType(ITypeDefinition typeDef)
        {
            // The types are compared by InternedKey, so any System.String definition with the same
            // key matches. Numeric types are rejected here even though the map also holds them.
            return typeDef.InternedKey == CodeGeneratorHost.MsCorLib.SystemString.InternedKey;
        }

        protected sealed override bool AllowedValuesAreNumeric
        {
            get { return false; }
        }

        protected sealed override IList GetAllowedValues(DynamicPropertyAccessor attrProperties)
        {
            // The values are sorted with the default string comparer and duplicates are kept. For
            // example, {"b","a","c"} gives ["a","b","c"], so index 0 in GetAllowedValueConstant is
            // "a".
            return
                (from n in attrProperties.Get<IEnumerable<string>>("AllowedValues")
                 orderby n
                 select n).ToList();
        }

        protected sealed override object GetAllowedValueConstant(IList allowedValues, int index,
                                                          TypeSpecificOperations typeSpecificOpcodes)
        {
            return (string)allowedValues[index];
        }
    }
}

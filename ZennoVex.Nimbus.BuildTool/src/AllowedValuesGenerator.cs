/*
 * Restricts string members to a fixed list of values by supplying the string-specific pieces that
 * CoercionCodeGenerator asks for. These pieces are the attribute types to match, the opcode row
 * for the member's type, and the allowed values, which are read from the attribute and sorted. No
 * coercion style is read from the attribute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Cci;

sealed class AllowedValuesGenerator : CoercionCodeGenerator
{
    private StringOpCodeTable OpCodes { get; set; }

    #region ctor

    internal AllowedValuesGenerator( ICodeGeneratorHost codeGeneratorHost )
        : base( codeGeneratorHost )
    {
        this.OpCodes = new StringOpCodeTable( codeGeneratorHost );
    }

    #endregion ctor

    #region overrides

    protected sealed override ITypeDefinition CciAttributeType
    {
        get { return this.CodeGeneratorHost.CciDriverTypes.StringListConstraintAttribute; }
    }

    protected sealed override Type ClrAttributeType
    {
        get { return this.CodeGeneratorHost.ClrDriverTypes.StringListConstraintAttribute; }
    }

    protected sealed override OpCodeRow GetTypeSpecificOperations( ITypeDefinition typeDef )
    {
        return this.OpCodes.FindOpCodeRow( typeDef );
    }

    protected sealed override Enum GetCoercionStyleFromAttribute( AttributeReader attrProperties )
    {
        return null;
    }

    protected sealed override bool IsSupportedType( ITypeDefinition typeDef )
    {
        // Compares interned keys, so a member passes only when its resolved type is the core
        // library's System.String itself, not a type that merely shares its name.
        return typeDef.InternedKey == this.CodeGeneratorHost.MsCorLib.SystemString.InternedKey;
    }

    protected sealed override bool AllowedValuesAreNumeric
    {
        get { return false; }
    }

    protected sealed override IList GetAllowedValues( AttributeReader attrProperties )
    {
        IEnumerable<string> rawAllowedValues = attrProperties.GetValue<IEnumerable<string>>( "AllowedValues" );
        // Sorted with the default string ordering, so the order written in the attribute does not
        // matter; for example, {"b", "a"} becomes {"a", "b"}.
        return rawAllowedValues.OrderBy( value => value ).ToList();
    }

    protected sealed override object GetAllowedValueConstant( IList allowedValues, int index, OpCodeRow typeSpecificOpcodes )
    {
        return ( string ) allowedValues[index];
    }

    #endregion overrides
}

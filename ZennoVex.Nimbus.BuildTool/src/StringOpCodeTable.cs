/*
 * Extends the numeric table with a string row using Ldstr and Stelem_Ref, and adds string to the
 * numeric type list so IsNumericType accepts it; that row sets no branch opcodes and no converter.
 */
using Microsoft.Cci;

/// <summary>
/// An operation code table that also covers strings.
/// </summary>
internal class StringOpCodeTable : OpCodeTable
{
    internal StringOpCodeTable(ICodeGeneratorHost codeGeneratorHost)
        : base(codeGeneratorHost)
    {
        GetNumericTypes().Add(codeGeneratorHost.MsCorLib.SystemString.ResolvedType);

        OpCodeRow stringRow = new OpCodeRow();
        stringRow.SetLoadConstantOpCode(OperationCode.Ldstr);
        stringRow.SetStoreElementOpCode(OperationCode.Stelem_Ref);
        GetOpCodeRows().Add(codeGeneratorHost.MsCorLib.SystemString.ResolvedType, stringRow);
    }
}

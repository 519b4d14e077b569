/*
 * Builds, per instance, a dictionary from each numeric core type to an OpCodeRow, plus a list of
 * those types for membership tests. The constructor resolves ten types through the host's MsCorLib
 * and adds one row each through AddNumericRow, which gives every row the same branch opcodes, so
 * rows differ only in load, store and converter. FindOpCodeRow looks up by the type object as a
 * dictionary key, while IsNumericType compares interned keys. The static helpers build a new table
 * on every call.
 */
using System.Collections.Generic;
using Microsoft.Cci;

/// <summary>
/// Maps the numeric core types to the IL operation codes used to emit
/// constants, array stores and comparisons for them.
/// </summary>
internal class OpCodeTable
{
    /// <summary>
    /// Lookups here use the dictionary's default equality for ITypeDefinition keys.
    /// </summary>
    private Dictionary<ITypeDefinition, OpCodeRow> opCodeRows;
    /// <summary>
    /// Kept apart from the row keys; StringOpCodeTable appends string here, so IsNumericType
    /// answers true for string in that subclass.
    /// </summary>
    private List<ITypeDefinition> numericTypes;

    /// <summary>
    /// Protected internal so StringOpCodeTable can add its row after this constructor has filled
    /// the dictionary.
    /// </summary>
    protected internal Dictionary<ITypeDefinition, OpCodeRow> GetOpCodeRows()
    {
        return opCodeRows;
    }

    protected internal void SetOpCodeRows(Dictionary<ITypeDefinition, OpCodeRow> rows)
    {
        opCodeRows = rows;
    }

    internal List<ITypeDefinition> GetNumericTypes()
    {
        return numericTypes;
    }

    private void SetNumericTypes(List<ITypeDefinition> types)
    {
        numericTypes = types;
    }

    internal OpCodeTable(ICodeGeneratorHost codeGeneratorHost)
    {
        CoreTypes coreTypes = codeGeneratorHost.MsCorLib;

        SetNumericTypes(new List<ITypeDefinition>
        {
            coreTypes.SystemInt8.ResolvedType,
            coreTypes.SystemUInt8.ResolvedType,
            coreTypes.SystemInt16.ResolvedType,
            coreTypes.SystemUInt16.ResolvedType,
            coreTypes.SystemInt32.ResolvedType,
            coreTypes.SystemUInt32.ResolvedType,
            coreTypes.SystemInt64.ResolvedType,
            coreTypes.SystemUInt64.ResolvedType,
            coreTypes.SystemFloat32.ResolvedType,
            coreTypes.SystemFloat64.ResolvedType
        });
        // Must exist before the AddNumericRow calls below, which add to it.
        SetOpCodeRows(new Dictionary<ITypeDefinition, OpCodeRow>());

        AddNumericRow(coreTypes.SystemFloat32.ResolvedType, OperationCode.Ldc_R4, OperationCode.Stelem_R4,
            value =>
            {
                // Narrows by rounding, so 0.1 yields the nearest float value, boxed as float.
                try { return (float)value; }
                catch { return null; }
            });
        // Doubles pass through unchanged, so this converter never returns null.
        AddNumericRow(coreTypes.SystemFloat64.ResolvedType, OperationCode.Ldc_R8, OperationCode.Stelem_R8,
            value => value);
        // Checked narrowing throws on out-of-range values and the catch turns that into null; e.g.
        // 200.0 gives null, while -5.7 truncates to -5 and is widened to int because Ldc_I4 loads
        // a 32-bit constant.
        AddNumericRow(coreTypes.SystemInt8.ResolvedType, OperationCode.Ldc_I4, OperationCode.Stelem_I1,
            value =>
            {
                try { return (int)checked((sbyte)value); }
                catch { return null; }
            });
        // Byte shares Stelem_I1 with sbyte since array stores go by element size; 255.0 becomes
        // int 255, 256.0 gives null.
        AddNumericRow(coreTypes.SystemUInt8.ResolvedType, OperationCode.Ldc_I4, OperationCode.Stelem_I1,
            value =>
            {
                try { return (int)checked((byte)value); }
                catch { return null; }
            });
        AddNumericRow(coreTypes.SystemInt16.ResolvedType, OperationCode.Ldc_I4, OperationCode.Stelem_I2,
            value =>
            {
                try { return (int)checked((short)value); }
                catch { return null; }
            });
        // Boxed as int; 2147483648.0 is out of range and gives null.
        AddNumericRow(coreTypes.SystemInt32.ResolvedType, OperationCode.Ldc_I4, OperationCode.Stelem_I4,
            value =>
            {
                try { return checked((int)value); }
                catch { return null; }
            });
        AddNumericRow(coreTypes.SystemInt64.ResolvedType, OperationCode.Ldc_I8, OperationCode.Stelem_I8,
            value =>
            {
                try { return checked((long)value); }
                catch { return null; }
            });
        AddNumericRow(coreTypes.SystemUInt16.ResolvedType, OperationCode.Ldc_I4, OperationCode.Stelem_I2,
            value =>
            {
                try { return (int)checked((ushort)value); }
                catch { return null; }
            });
        // Range-checked as uint, then reinterpreted as int so Ldc_I4 can carry it; e.g.
        // 4294967295.0 becomes -1, whose bits equal uint.MaxValue. Negative input gives null.
        AddNumericRow(coreTypes.SystemUInt32.ResolvedType, OperationCode.Ldc_I4, OperationCode.Stelem_I4,
            value =>
            {
                try { return unchecked((int)checked((uint)value)); }
                catch { return null; }
            });
        // Same reinterpretation into long for Ldc_I8; 9223372036854775808.0 becomes long.MinValue.
        AddNumericRow(coreTypes.SystemUInt64.ResolvedType, OperationCode.Ldc_I8, OperationCode.Stelem_I8,
            value =>
            {
                try { return unchecked((long)checked((ulong)value)); }
                catch { return null; }
            });
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if the type already has a row, so each type may be
    /// added only once.
    /// </summary>
    private void AddNumericRow(ITypeDefinition type, OperationCode loadConstant, OperationCode storeElement, ConstantConverter converter)
    {
        OpCodeRow row = new OpCodeRow();
        row.SetLoadConstantOpCode(loadConstant);
        row.SetStoreElementOpCode(storeElement);
        row.SetBranchLessThanOpCode(OperationCode.Blt);
        row.SetBranchLessOrEqualOpCode(OperationCode.Ble);
        row.SetBranchLessThanUnOpCode(OperationCode.Blt_Un);
        row.SetBranchLessOrEqualUnOpCode(OperationCode.Ble_Un);
        row.SetBranchGreaterThanOpCode(OperationCode.Bgt);
        row.SetBranchGreaterOrEqualOpCode(OperationCode.Bge);
        row.SetBranchGreaterThanUnOpCode(OperationCode.Bgt_Un);
        row.SetBranchGreaterOrEqualUnOpCode(OperationCode.Bge_Un);
        row.SetConverter(converter);
        GetOpCodeRows().Add(type, row);
    }

    /// <summary>
    /// Returns null for types without a row, such as bool or any non-core type; string has a row
    /// only in StringOpCodeTable.
    /// </summary>
    internal OpCodeRow FindOpCodeRow(ITypeDefinition type)
    {
        if (GetOpCodeRows().ContainsKey(type))
        {
            return GetOpCodeRows()[type];
        }
        return null;
    }

    /// <summary>
    /// Linear scan matching on InternedKey rather than on object identity.
    /// </summary>
    internal bool IsNumericType(ITypeDefinition type)
    {
        uint internedKey = type.InternedKey;
        foreach (ITypeDefinition numericType in GetNumericTypes())
        {
            if (internedKey == numericType.InternedKey)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Resolves all types and rebuilds every row on each call; to look up many types, reuse one
    /// instance.
    /// </summary>
    internal static OpCodeRow FindOpCodeRowFor(ICodeGeneratorHost codeGeneratorHost, ITypeDefinition type)
    {
        OpCodeTable table = new OpCodeTable(codeGeneratorHost);
        return table.FindOpCodeRow(type);
    }

    /// <summary>
    /// Also builds a whole new table per call.
    /// </summary>
    internal static bool IsNumericTypeFor(ICodeGeneratorHost codeGeneratorHost, ITypeDefinition type)
    {
        OpCodeTable table = new OpCodeTable(codeGeneratorHost);
        return table.IsNumericType(type);
    }
}

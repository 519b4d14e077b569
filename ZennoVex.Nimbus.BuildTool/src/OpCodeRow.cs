/*
 * Holds, for one type, the IL opcodes a generator uses to load a constant, store an array element
 * and branch on four signed and four unsigned comparisons, plus the converter that turns a double
 * constant into that type's value. Each field is reached through a plain get/set pair with no
 * checks. A new row has every opcode at the enum's default value and a null converter, so a caller
 * must set every field it later reads.
 */
using Microsoft.Cci;

/// <summary>
/// The IL operation codes used for a single type, together with the
/// converter for constant values of that type.
/// </summary>
internal class OpCodeRow
{
    /// <summary>
    /// OpCodeTable sets Ldc_I4 for integers up to 32 bits, Ldc_I8 for 64-bit ones and Ldc_R4 or
    /// Ldc_R8 for floats; StringOpCodeTable sets Ldstr.
    /// </summary>
    private OperationCode loadConstantOpCode;
    private OperationCode storeElementOpCode;
    private OperationCode branchLessThanOpCode;
    private OperationCode branchLessOrEqualOpCode;
    /// <summary>
    /// The Un fields hold the unsigned or unordered branch forms; OpCodeTable fills both sets for
    /// every numeric row and leaves the choice to the caller.
    /// </summary>
    private OperationCode branchLessThanUnOpCode;
    private OperationCode branchLessOrEqualUnOpCode;
    private OperationCode branchGreaterThanOpCode;
    private OperationCode branchGreaterOrEqualOpCode;
    private OperationCode branchGreaterThanUnOpCode;
    private OperationCode branchGreaterOrEqualUnOpCode;
    /// <summary>
    /// Numeric converters return null when a double does not fit the type; the string row leaves
    /// this null.
    /// </summary>
    private ConstantConverter converter;

    internal OperationCode GetLoadConstantOpCode()
    {
        return loadConstantOpCode;
    }

    internal void SetLoadConstantOpCode(OperationCode value)
    {
        loadConstantOpCode = value;
    }

    internal OperationCode GetStoreElementOpCode()
    {
        return storeElementOpCode;
    }

    internal void SetStoreElementOpCode(OperationCode value)
    {
        storeElementOpCode = value;
    }

    internal OperationCode GetBranchLessThanOpCode()
    {
        return branchLessThanOpCode;
    }

    internal void SetBranchLessThanOpCode(OperationCode value)
    {
        branchLessThanOpCode = value;
    }

    internal OperationCode GetBranchLessOrEqualOpCode()
    {
        return branchLessOrEqualOpCode;
    }

    internal void SetBranchLessOrEqualOpCode(OperationCode value)
    {
        branchLessOrEqualOpCode = value;
    }

    internal OperationCode GetBranchLessThanUnOpCode()
    {
        return branchLessThanUnOpCode;
    }

    internal void SetBranchLessThanUnOpCode(OperationCode value)
    {
        branchLessThanUnOpCode = value;
    }

    internal OperationCode GetBranchLessOrEqualUnOpCode()
    {
        return branchLessOrEqualUnOpCode;
    }

    internal void SetBranchLessOrEqualUnOpCode(OperationCode value)
    {
        branchLessOrEqualUnOpCode = value;
    }

    internal OperationCode GetBranchGreaterThanOpCode()
    {
        return branchGreaterThanOpCode;
    }

    internal void SetBranchGreaterThanOpCode(OperationCode value)
    {
        branchGreaterThanOpCode = value;
    }

    internal OperationCode GetBranchGreaterOrEqualOpCode()
    {
        return branchGreaterOrEqualOpCode;
    }

    internal void SetBranchGreaterOrEqualOpCode(OperationCode value)
    {
        branchGreaterOrEqualOpCode = value;
    }

    internal OperationCode GetBranchGreaterThanUnOpCode()
    {
        return branchGreaterThanUnOpCode;
    }

    internal void SetBranchGreaterThanUnOpCode(OperationCode value)
    {
        branchGreaterThanUnOpCode = value;
    }

    internal OperationCode GetBranchGreaterOrEqualUnOpCode()
    {
        return branchGreaterOrEqualUnOpCode;
    }

    internal void SetBranchGreaterOrEqualUnOpCode(OperationCode value)
    {
        branchGreaterOrEqualUnOpCode = value;
    }

    /// <summary>
    /// May return null, as for the string row, so check before invoking.
    /// </summary>
    internal ConstantConverter GetConverter()
    {
        return converter;
    }

    internal void SetConverter(ConstantConverter value)
    {
        converter = value;
    }

    public OpCodeRow()
    {
    }
}

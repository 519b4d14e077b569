/*
 * Classifies CCI IL operation codes and computes how many bytes each occupies when encoded, so
 * callers can sum instruction sizes into offsets. IsBranch is a membership test over a fixed set
 * of control-transfer codes. GetEncodedSize adds an opcode width of one or two bytes to an operand
 * width chosen per opcode. For Switch, the caller must supply the target count.
 */
using Microsoft.Cci;

static class OperationCodeExtensions
{
    /// <summary>
    /// Besides conditional and unconditional branches, the set includes Break, Jmp, Leave and
    /// Switch. Codes outside the list, such as Ret or Throw, give false.
    /// </summary>
    public static bool IsBranch(this OperationCode operation)
    {
        return
            operation == OperationCode.Beq ||
            operation == OperationCode.Beq_S ||
            operation == OperationCode.Bge ||
            operation == OperationCode.Bge_S ||
            operation == OperationCode.Bge_Un ||
            operation == OperationCode.Bge_Un_S ||
            operation == OperationCode.Bgt ||
            operation == OperationCode.Bgt_S ||
            operation == OperationCode.Bgt_Un ||
            operation == OperationCode.Bgt_Un_S ||
            operation == OperationCode.Ble ||
            operation == OperationCode.Ble_S ||
            operation == OperationCode.Ble_Un ||
            operation == OperationCode.Ble_Un_S ||
            operation == OperationCode.Blt ||
            operation == OperationCode.Blt_S ||
            operation == OperationCode.Blt_Un ||
            operation == OperationCode.Blt_Un_S ||
            operation == OperationCode.Bne_Un ||
            operation == OperationCode.Bne_Un_S ||
            operation == OperationCode.Br ||
            operation == OperationCode.Br_S ||
            operation == OperationCode.Break ||
            operation == OperationCode.Brfalse ||
            operation == OperationCode.Brfalse_S ||
            operation == OperationCode.Brtrue ||
            operation == OperationCode.Brtrue_S ||
            operation == OperationCode.Jmp ||
            operation == OperationCode.Leave ||
            operation == OperationCode.Leave_S ||
            operation == OperationCode.Switch;
    }

    /// <summary>
    /// The int argument is read only for Switch, where it is the number of jump targets. Every
    /// other opcode ignores it.
    /// </summary>
    public static uint GetEncodedSize(this OperationCode operationCode, int localVariableOnlyMakesSenseForSwitchOpCommand)
    {
        bool hasStructure = false;
        int size = 0;

        switch (operationCode)
        {
            // These array pseudo-operations take a flat 5 bytes, the width of a one-byte opcode
            // plus a four-byte token, and skip the per-opcode sizing below.
            case OperationCode.Array_Create:
            case OperationCode.Array_Create_WithLowerBound:
            case OperationCode.Array_Get:
            case OperationCode.Array_Set:
            case OperationCode.Array_Addr:
                hasStructure = true;
                size += 5;
                break;
        }

        if (!hasStructure)
        {
            // In ECMA-335, Arglist is the first 0xFE-prefixed two-byte opcode. This comparison
            // therefore depends on the enum listing codes in encoding order, with one-byte codes
            // before Arglist.
            if (operationCode < OperationCode.Arglist)
            {
                size++;
            }
            else
            {
                size += 2;
            }

            // Codes with no operand fall to default and add nothing. For example, Add is 1 byte
            // and Ceq is 2.
            switch (operationCode)
            {
                default:
                    break;

                // These are long-form argument and local indices. For example, Ldloc is 2 + 2 = 4
                // bytes.
                case OperationCode.Ldarg:
                case OperationCode.Ldarga:
                case OperationCode.Ldloc:
                case OperationCode.Ldloca:
                case OperationCode.Starg:
                case OperationCode.Stloc:
                    size += 2;					// += uint16
                    break;

                // These codes take one unsigned byte, including the No_ and Unaligned_ prefixes.
                // For example, Ldloc_S is 1 + 1 = 2 and Unaligned_ is 2 + 1 = 3.
                case OperationCode.No_:
                case OperationCode.Unaligned_:
                case OperationCode.Ldarg_S:
                case OperationCode.Ldarga_S:
                case OperationCode.Starg_S:
                case OperationCode.Ldloc_S:
                case OperationCode.Ldloca_S:
                case OperationCode.Stloc_S:
                    size += 1;							// += uint8
                    break;

                // Short branches carry a signed one-byte displacement, and Ldc_I4_S carries a
                // one-byte literal. For example, Br_S is 2 bytes.
                case OperationCode.Ldc_I4_S:
                case OperationCode.Br_S:
                case OperationCode.Brfalse_S:
                case OperationCode.Brtrue_S:
                case OperationCode.Beq_S:
                case OperationCode.Bge_S:
                case OperationCode.Bgt_S:
                case OperationCode.Ble_S:
                case OperationCode.Blt_S:
                case OperationCode.Bne_Un_S:
                case OperationCode.Bge_Un_S:
                case OperationCode.Bgt_Un_S:
                case OperationCode.Ble_Un_S:
                case OperationCode.Blt_Un_S:
                case OperationCode.Leave_S:
                    size += 1;							// += int8
                    break;

                // Ldc_I8 is 1 + 8 = 9 bytes.
                case OperationCode.Ldc_I8:
                    size += 8;					// += int64
                    break;

                // These carry a four-byte metadata token or, for Ldc_I4, an int32 literal. For
                // example, Call is 1 + 4 = 5, while Constrained_ and Sizeof are 2 + 4 = 6.
                case OperationCode.Ldc_I4:
                case OperationCode.Call:
                case OperationCode.Jmp:
                case OperationCode.Calli:
                case OperationCode.Ldftn:
                case OperationCode.Ldvirtftn:
                case OperationCode.Callvirt:
                case OperationCode.Cpobj:
                case OperationCode.Ldobj:
                case OperationCode.Ldstr:
                case OperationCode.Newobj:
                case OperationCode.Castclass:
                case OperationCode.Isinst:
                case OperationCode.Unbox:
                case OperationCode.Ldfld:
                case OperationCode.Ldflda:
                case OperationCode.Stfld:
                case OperationCode.Ldsfld:
                case OperationCode.Ldsflda:
                case OperationCode.Stsfld:
                case OperationCode.Stobj:
                case OperationCode.Box:
                case OperationCode.Newarr:
                case OperationCode.Ldelema:
                case OperationCode.Ldelem:
                case OperationCode.Stelem:
                case OperationCode.Unbox_Any:
                case OperationCode.Refanyval:
                case OperationCode.Mkrefany:
                case OperationCode.Ldtoken:
                case OperationCode.Initobj:
                case OperationCode.Constrained_:
                case OperationCode.Sizeof:
                    size += 4;					// += uint32
                    break;

                // These carry four-byte operands: long branch displacements and the value for
                // Ldc_R4. For example, Br is 1 + 4 = 5.
                case OperationCode.Br:
                case OperationCode.Brfalse:
                case OperationCode.Brtrue:
                case OperationCode.Beq:
                case OperationCode.Bge:
                case OperationCode.Bgt:
                case OperationCode.Ble:
                case OperationCode.Blt:
                case OperationCode.Bne_Un:
                case OperationCode.Bge_Un:
                case OperationCode.Bgt_Un:
                case OperationCode.Ble_Un:
                case OperationCode.Blt_Un:
                case OperationCode.Ldc_R4:
                case OperationCode.Leave:
                    size += 4;                          // += int32
                    break;

                // Ldc_R8 is 1 + 8 = 9 bytes.
                case OperationCode.Ldc_R8:
                    size += 8;					// += float64
                    break;

                // Switch has a count followed by one int32 per target. With 3 targets it takes 1 +
                // 4 + 12 = 17 bytes.
                case OperationCode.Switch:
                    size += 4 + (4 * localVariableOnlyMakesSenseForSwitchOpCommand);		// += ArgCount * int32
                    break;
            }
        }

        return (uint)size;
    }
}

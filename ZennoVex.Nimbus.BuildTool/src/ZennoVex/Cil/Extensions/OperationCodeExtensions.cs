/*
 * Classifies CIL operation codes and computes the encoded byte size of a single instruction,
 * counting the opcode plus its inline operand. Callers that lay out method bodies use Size to work
 * out instruction offsets.
 */
using Microsoft.Cci;
using System.Reflection.Emit;

namespace ZennoVex.Cil.Extensions {
   internal static class OperationCodeExtensions {
      internal static bool IsBranch(
         this OperationCode operationCode
      ) {
         // Along with the conditional and unconditional branches, this also returns true for
         // Break, Jmp, Leave and Switch, so callers treat each of these as a control-flow
         // instruction.
         return operationCode == OperationCode.Beq
         || operationCode == OperationCode.Beq_S
         || operationCode == OperationCode.Bge
         || operationCode == OperationCode.Bge_S
         || operationCode == OperationCode.Bge_Un
         || operationCode == OperationCode.Bge_Un_S
         || operationCode == OperationCode.Bgt
         || operationCode == OperationCode.Bgt_S
         || operationCode == OperationCode.Bgt_Un
         || operationCode == OperationCode.Bgt_Un_S
         || operationCode == OperationCode.Ble
         || operationCode == OperationCode.Ble_S
         || operationCode == OperationCode.Ble_Un
         || operationCode == OperationCode.Ble_Un_S
         || operationCode == OperationCode.Blt
         || operationCode == OperationCode.Blt_S
         || operationCode == OperationCode.Blt_Un
         || operationCode == OperationCode.Blt_Un_S
         || operationCode == OperationCode.Bne_Un
         || operationCode == OperationCode.Bne_Un_S
         || operationCode == OperationCode.Br
         || operationCode == OperationCode.Br_S
         || operationCode == OperationCode.Break
         || operationCode == OperationCode.Brfalse
         || operationCode == OperationCode.Brfalse_S
         || operationCode == OperationCode.Brtrue
         || operationCode == OperationCode.Brtrue_S
         || operationCode == OperationCode.Jmp
         || operationCode == OperationCode.Leave
         || operationCode == OperationCode.Leave_S
         || operationCode == OperationCode.Switch;
      }

      /// <summary>
      /// Returns opcode bytes plus operand bytes. switchSize is read only for Switch, where it is
      /// the number of jump targets. For example, Br_S is 1+1=2 bytes, Ldarg is 2+2=4 and Ldc_R8 is
      /// 1+8=9. Codes not listed in either switch, such as Add, have no operand and take one byte.
      /// </summary>
      internal static uint Size(this OperationCode operationCode, int switchSize) {
         int result = 0;

         bool isArrayOperation = false;
         switch (operationCode) {
            // i
            case OperationCode.Array_Create:
            case OperationCode.Array_Create_WithLowerBound:
            // i
            case OperationCode.Array_Get:
            // i
            case OperationCode.Array_Set:
            // i
            case OperationCode.Array_Addr:
               // Array pseudo-operations are sized at a flat 5 bytes, matching one opcode byte
               // plus a four-byte operand. They bypass the opcode-width test below.
               isArrayOperation = true;
               result += 5;
               break;
         }

         if (! isArrayOperation) {
            unchecked {
               // <code>
               if ((int) operationCode >= 0xfe00) {
                  result += 2;
               } else {
                  result++;
               }
            }

            switch (operationCode) {
               // u1
               case OperationCode.Ldarg_S:
               case OperationCode.Ldarga_S:
               case OperationCode.Starg_S:
               case OperationCode.Ldloc_S:
               case OperationCode.Ldloca_S:
               case OperationCode.Stloc_S:
               // u1
               case OperationCode.Unaligned_:
               // u1
               case OperationCode.No_:
                  // One unsigned byte of index or prefix operand. The prefixes Unaligned_ and No_
                  // are two-byte opcodes, so each comes to 3 bytes.
                  result++;
                  break;
               // i1
               case OperationCode.Ldc_I4_S:
               // i1
               case OperationCode.Br_S:
               // i1
               case OperationCode.Brfalse_S:
               // i1
               case OperationCode.Brtrue_S:
               // i1
               case OperationCode.Beq_S:
               // i1
               case OperationCode.Bge_S:
               // i1
               case OperationCode.Bgt_S:
               // i1
               case OperationCode.Ble_S:
               // i1
               case OperationCode.Blt_S:
               // i1
               case OperationCode.Bne_Un_S:
               // i1
               case OperationCode.Bge_Un_S:
               // i1
               case OperationCode.Bgt_Un_S:
               // i1
               case OperationCode.Ble_Un_S:
               // i1
               case OperationCode.Blt_Un_S:
               // i1
               case OperationCode.Leave_S:
                  // One signed byte, either an immediate value or a branch displacement.
                  result++;
                  break;
               // u2
               case OperationCode.Ldarg:
               case OperationCode.Ldarga:
               case OperationCode.Starg:
               case OperationCode.Ldloc:
               case OperationCode.Ldloca:
               case OperationCode.Stloc:
                  // Ldarg, Ldloc and their relatives are two-byte opcodes with a two-byte index, 4
                  // bytes in total.
                  result += 2;
                  break;

               // i4
               case OperationCode.Ldc_I4:
               // token
               case OperationCode.Jmp:
               // token
               case OperationCode.Ldftn:
               // token
               case OperationCode.Ldvirtftn:
               // token
               case OperationCode.Initobj:
               // token
               case OperationCode.Constrained_:
               // token
               case OperationCode.Sizeof:
               // token
               case OperationCode.Call:
               // token
               case OperationCode.Calli:
               // token
               case OperationCode.Callvirt:
               // token
               case OperationCode.Cpobj:
               // token
               case OperationCode.Ldobj:
               // token
               case OperationCode.Ldstr:
               // token
               case OperationCode.Newobj:
               // token
               case OperationCode.Castclass:
               // token
               case OperationCode.Isinst:
               // token
               case OperationCode.Unbox:
               // token
               case OperationCode.Ldfld:
               // token
               case OperationCode.Ldflda:
               // token
               case OperationCode.Stfld:
               // token
               case OperationCode.Ldsfld:
               // token
               case OperationCode.Ldsflda:
               // token
               case OperationCode.Stsfld:
               // token
               case OperationCode.Stobj:
               // token
               case OperationCode.Box:
               // token
               case OperationCode.Newarr:
               // token
               case OperationCode.Ldelema:
               // token
               case OperationCode.Ldelem:
               // token
               case OperationCode.Stelem:
               // token
               case OperationCode.Unbox_Any:
               // token
               case OperationCode.Refanyval:
               // token
               case OperationCode.Mkrefany:
               // token
               case OperationCode.Ldtoken:
                  // Four-byte metadata token or 32-bit immediate. Ldftn, Ldvirtftn, Initobj,
                  // Constrained_ and Sizeof are two-byte opcodes, so each totals 6 bytes.
                  result += 4;
                  break;

               // i4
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
               // i4
               case OperationCode.Leave:
                  // Long-form branches carry a four-byte signed displacement, 5 bytes in total.
                  result += 4;
                  break;

               // i8
               case OperationCode.Ldc_I8:
                  result += 8;
                  break;

               // r4
               case OperationCode.Ldc_R4:
                  result += 4;
                  break;

               // r8
               case OperationCode.Ldc_R8:
                  result += 8;
                  break;

               // table
               case OperationCode.Switch:
                  // A four-byte target count is followed by one four-byte offset per target. With
                  // 3 targets that is 1 + 4 + 12 = 17 bytes.
                  result += 4 + 4 * switchSize;
                  break;
            }
         }
         return (uint) result;
      }
   }
}

/*
 * Computes an operation's byte offset by summing the Size of every operation before it. If the
 * target is not in the list, the result is the total size of the whole list.
 */
using System;
using Microsoft.Cci;
using System.Collections.Generic;

namespace ZennoVex.Cil.Extensions {
   internal static class OperationListExtensions {
      internal static uint OffsetOf(
         this List<IOperation> operationList,
         IOperation targetOperation
      ) {
         uint offset = 0;
         foreach (IOperation operation in operationList) {
            // Matching is by reference identity, so only the exact operation instance stops the
            // sum.
            if (operation == targetOperation) { break; }

            uint size;
            if (operation.OperationCode == OperationCode.Switch) {
               // A Switch operation's Value is read as an array with one entry per jump target.
               // Its length feeds the size of the jump table.
               size = operation.OperationCode.Size((operation.Value as Array).Length);
            } else {
               size = operation.OperationCode.Size(0);
            }
            offset += size;
         }

         return offset;
      }
   }
}

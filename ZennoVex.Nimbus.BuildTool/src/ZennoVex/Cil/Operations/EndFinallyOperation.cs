/*
 * Read through IOperation it reports Endfinally; typed as the class, its OperationCode still reads
 * Nop.
 */
using Microsoft.Cci;

namespace ZennoVex.Cil.Operations {
   internal class EndFinallyOperation : ExceptionHandlingOperation, IOperation {
      OperationCode IOperation.OperationCode {
         get { return OperationCode.Endfinally; }
      }
   }
}

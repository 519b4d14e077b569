/*
 * Marker for the start of a finally block. It acts as a NopOperation and is recognised by its
 * type.
 */
using Microsoft.Cci;

namespace ZennoVex.Cil.Operations {
   internal class BeginFinallyOperation : ExceptionHandlingOperation {
   }
}

/*
 * Marker for the start of a try block. It acts as a NopOperation and is recognised by its type.
 */
using Microsoft.Cci;

namespace ZennoVex.Cil.Operations {
   internal class BeginTryOperation : ExceptionHandlingOperation {
   }
}

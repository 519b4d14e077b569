/*
 * Abstract base for the try and finally markers, which all inherit Nop behaviour.
 */
using Microsoft.Cci;

namespace ZennoVex.Cil.Operations {
   internal abstract class ExceptionHandlingOperation : NopOperation {
   }
}

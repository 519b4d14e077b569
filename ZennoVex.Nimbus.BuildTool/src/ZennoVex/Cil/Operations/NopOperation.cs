/*
 * Synthetic operation with no operand and a dummy source location. Its offset is uint.MaxValue
 * because it has no real position in a method body.
 */
using Microsoft.Cci;

namespace ZennoVex.Cil.Operations {
   internal class NopOperation : IOperation {
      public ILocation Location {
         get { return SourceDummy.PrimarySourceLocation; }
      }
      public uint Offset {
         get { return uint.MaxValue; }
      }
      public OperationCode OperationCode {
         get { return OperationCode.Nop; }
      }

      public object Value {
         get { return null; }
      }
   }
}

using Microsoft.Cci;

namespace ZennoVex.Cil.Extensions {
   /// <summary>
   /// A branch target held by identity: it points at the operation a branch goes to, so the
   /// target stays right while operations are inserted before it.
   /// </summary>
   internal sealed class Label {
      internal Label(IOperation operation) {
         this.Operation = operation;
      }

      /// <summary>
      /// The operation the branch lands on.
      /// </summary>
      internal IOperation Operation { get; private set; }
   }
}

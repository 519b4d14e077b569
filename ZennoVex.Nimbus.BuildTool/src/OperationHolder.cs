/*
 * Wraps one IOperation in a property set only by the constructor.
 */
using Microsoft.Cci;

internal class OperationHolder
{
  public OperationHolder(IOperation operation)
  {
    this.Operation = operation;
  }

  public IOperation Operation { get; private set; }
}

/*
 * Placeholder IOperation implementations. DummyOperation reports a Nop at offset uint.MaxValue
 * with no value and a dummy source location, and the subclasses inherit that.
 */
using Microsoft.Cci;
using Microsoft.Cci.Immutable;

class DummyOperation : IOperation
{
    public ILocation Location { get { return SourceDummy.PrimarySourceLocation; } }
    public uint Offset { get { return uint.MaxValue; } }
    public OperationCode OperationCode { get { return OperationCode.Nop; } }
    public object Value { get { return null; } }
}

abstract class OperationBase : DummyOperation
{
    protected OperationBase() { } // Don't expose.
}
class DefaultOperation : OperationBase
{
    public DefaultOperation() { }
}
class PlaceholderOperation : OperationBase
{
    public PlaceholderOperation() { }
}
class EndFinallyOperation : OperationBase, IOperation
{
    /// <summary>
    /// Explicit interface implementation: through IOperation this reports Endfinally, but the
    /// public OperationCode inherited from DummyOperation still returns Nop.
    /// </summary>
    OperationCode IOperation.OperationCode { get { return OperationCode.Endfinally; } }
    public EndFinallyOperation() { }
}

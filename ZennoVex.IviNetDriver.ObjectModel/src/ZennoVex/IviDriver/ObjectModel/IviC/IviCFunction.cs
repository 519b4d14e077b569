namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    /// <summary>
    /// This type represents a function of an IVI-C library.
    /// </summary>
    public partial class IviCFunction : IviCNode
    {
    }
}

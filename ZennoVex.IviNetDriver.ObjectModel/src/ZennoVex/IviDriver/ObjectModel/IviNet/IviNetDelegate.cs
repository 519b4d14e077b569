namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// A delegate type; its signature is that of its invoke method.
    /// </summary>
    public partial class IviNetDelegate : IviNetTypeMemberContainer
    {
        /// <summary>
        /// Creates an empty delegate.
        /// </summary>
        internal IviNetDelegate()
        {
        }
    }
}

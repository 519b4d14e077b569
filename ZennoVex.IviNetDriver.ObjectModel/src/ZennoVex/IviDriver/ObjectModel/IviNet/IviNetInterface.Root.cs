namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// An interface type.
    /// </summary>
    public partial class IviNetInterface
    {
        /// <summary>
        /// Gets a value indicating whether this is the root interface of its assembly.
        /// </summary>
        public bool IsRootInterface
        {
            get { return null != this.ParentAssembly && this == this.ParentAssembly.RootInterface; }
        }
    }
}

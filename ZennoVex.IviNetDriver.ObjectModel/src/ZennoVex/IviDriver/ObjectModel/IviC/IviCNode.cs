namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    /// <summary>
    /// This type is the base of the nodes of an IVI-C library tree: branches, functions and
    /// attributes.
    /// </summary>
    public abstract partial class IviCNode
    {
        /// <summary>
        /// Gets or sets the name of the node.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name shown for the node.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets the branch that holds this node; null for the root node and for a node in no tree.
        /// </summary>
        public IviCBranchNode ParentNode { get; internal set; }
    }
}

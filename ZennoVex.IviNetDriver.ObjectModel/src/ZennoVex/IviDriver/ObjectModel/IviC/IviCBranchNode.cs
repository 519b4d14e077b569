namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// This type represents a branch of an IVI-C library tree: it holds sub-branches, functions
    /// and attributes.
    /// </summary>
    public partial class IviCBranchNode : IviCNode
    {
        private readonly ChildCollection<IviCBranchNode> branches;
        private readonly ChildCollection<IviCFunction> functions;
        private readonly ChildCollection<IviCAttribute> attributes;

        /// <summary>
        /// Initializes a new instance of the <see cref="IviCBranchNode"/> class.
        /// </summary>
        public IviCBranchNode()
        {
            this.branches = new ChildCollection<IviCBranchNode>(this);
            this.functions = new ChildCollection<IviCFunction>(this);
            this.attributes = new ChildCollection<IviCAttribute>(this);
        }

        /// <summary>
        /// Gets the sub-branches of this branch.
        /// </summary>
        public ICollection<IviCBranchNode> Branches
        {
            get { return this.branches; }
        }

        /// <summary>
        /// Gets the functions of this branch.
        /// </summary>
        public ICollection<IviCFunction> Functions
        {
            get { return this.functions; }
        }

        /// <summary>
        /// Gets the attributes of this branch.
        /// </summary>
        public ICollection<IviCAttribute> Attributes
        {
            get { return this.attributes; }
        }

        /// <summary>
        /// Returns this branch and every branch below it.
        /// </summary>
        internal IEnumerable<IviCBranchNode> GetSubtree()
        {
            return new[] { this }.Concat(this.branches.SelectMany(b => b.GetSubtree()));
        }

        /// <summary>
        /// Holds the children of a branch and makes the branch their parent while they are in it.
        /// </summary>
        private sealed class ChildCollection<T> : Collection<T> where T : IviCNode
        {
            private readonly IviCBranchNode owner;

            public ChildCollection(IviCBranchNode owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, T item)
            {
                base.InsertItem(index, item);
                item.ParentNode = this.owner;
            }

            protected override void RemoveItem(int index)
            {
                this[index].ParentNode = null;
                base.RemoveItem(index);
            }
        }
    }
}

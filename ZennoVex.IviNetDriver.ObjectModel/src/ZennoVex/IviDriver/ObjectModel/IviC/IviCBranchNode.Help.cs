namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The parts of an IVI-C branch the help pages read.
    /// </summary>
    public partial class IviCBranchNode
    {
        private IviCLibrary ownerLibrary;

        /// <summary>
        /// Gets the library that holds the branch: the library whose root the top branch is.
        /// </summary>
        public override IviCLibrary ParentLibrary
        {
            get { return this.ParentNode == null ? this.ownerLibrary : this.ParentNode.ParentLibrary; }
        }

        internal IviCLibrary OwnerLibrary
        {
            set { this.ownerLibrary = value; }
        }

        /// <summary>
        /// Gets whether the branch or a branch below it holds an attribute; with
        /// <paramref name="skipExcluded"/> excluded attributes do not count.
        /// </summary>
        public bool SubtreeContainsAnyAttributes(bool skipExcluded)
        {
            return this.GetSubtree().SelectMany(b => b.Attributes).Any(a => !skipExcluded || !a.Excluded);
        }

        /// <summary>
        /// Gets whether the branch or a branch below it holds a function; with
        /// <paramref name="skipExcluded"/> excluded functions do not count.
        /// </summary>
        public bool SubtreeContainsAnyFunctions(bool skipExcluded)
        {
            return this.GetSubtree().SelectMany(b => b.Functions).Any(f => !skipExcluded || !f.Excluded);
        }

        /// <summary>
        /// Gets the branches, functions and attributes directly below the branch.
        /// </summary>
        public IEnumerable<IviCNode> GetImmediateChildren()
        {
            return this.branches.Cast<IviCNode>().Concat(this.functions).Concat(this.attributes);
        }
    }
}

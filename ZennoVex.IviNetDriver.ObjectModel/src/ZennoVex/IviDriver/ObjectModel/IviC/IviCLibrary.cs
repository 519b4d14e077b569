namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    using System;
    using System.Linq;

    /// <summary>
    /// This type represents the IVI-C library of a driver: its prefix, code bases and the tree of
    /// its functions and attributes.
    /// </summary>
    public partial class IviCLibrary
    {
        private readonly IviCBranchNode rootNode = new IviCBranchNode();

        /// <summary>
        /// Gets or sets the prefix of the library's names.
        /// </summary>
        public string Prefix { get; set; }

        /// <summary>
        /// Gets the root of the library tree.
        /// </summary>
        public IviCBranchNode RootNode
        {
            get { return this.rootNode; }
        }

        /// <summary>
        /// Gets or sets the first attribute ID of the driver.
        /// </summary>
        public int AttributeIdBase { get; set; }

        /// <summary>
        /// Gets or sets the first error code of the driver.
        /// </summary>
        public uint ErrorCodeBase { get; set; }

        /// <summary>
        /// Gets or sets the first warning code of the driver.
        /// </summary>
        public int WarningCodeBase { get; set; }

        /// <summary>
        /// Returns whether any attribute of the library holds a 64-bit integer.
        /// </summary>
        public bool ContainsAnyInt64Attributes()
        {
            return this.rootNode.GetSubtree().SelectMany(b => b.Attributes).Any(a => a.Type == IviCPrimitiveType.Int64);
        }

        /// <summary>
        /// Finds a function anywhere in the library tree by its name.
        /// </summary>
        /// <param name="name">The name of the function.</param>
        /// <param name="ignoreCase">True to compare the names without regard to case.</param>
        /// <returns>The first function of that name, or null when there is none.</returns>
        public IviCFunction FindFunctionByName(string name, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return this.rootNode.GetSubtree().SelectMany(b => b.Functions).FirstOrDefault(f => string.Equals(f.Name, name, comparison));
        }
    }
}

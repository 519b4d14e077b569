namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    using System.Collections.Generic;

    /// <summary>
    /// The parts of an IVI-C library node the help pages read.
    /// </summary>
    public abstract partial class IviCNode
    {
        private readonly Dictionary<string, string> customFields = new Dictionary<string, string>();

        /// <summary>
        /// Gets or sets the help text of the node.
        /// </summary>
        public string HelpSummary { get; set; }

        /// <summary>
        /// Gets or sets whether the node is left out of the library.
        /// </summary>
        public bool Excluded { get; set; }

        /// <summary>
        /// Gets the user-defined documentation fields of the node, by field name.
        /// </summary>
        public Dictionary<string, string> CustomFields
        {
            get { return this.customFields; }
        }

        /// <summary>
        /// Gets the library that holds the node; null for a node in no library.
        /// </summary>
        public virtual IviCLibrary ParentLibrary
        {
            get { return this.ParentNode == null ? null : this.ParentNode.ParentLibrary; }
        }

        /// <summary>
        /// Gets the name with the library prefix, e.g. "PREFIX_Name".
        /// </summary>
        public virtual string PrefixedName
        {
            get { return (this.ParentLibrary == null || string.IsNullOrEmpty(this.ParentLibrary.Prefix))
                ? this.Name : this.ParentLibrary.Prefix + "_" + this.Name; }
        }

        /// <summary>
        /// Gets the path of the node in the library tree, e.g. "\PREFIX\Branch\Node": the names
        /// shown for the node and its branches, the root branch named by the library prefix.
        /// </summary>
        public string Path
        {
            get
            {
                string name = this.DisplayName ?? this.Name;
                if (this.ParentNode == null && name == null && this.ParentLibrary != null)
                {
                    name = this.ParentLibrary.Prefix;
                }

                return (this.ParentNode == null ? string.Empty : this.ParentNode.Path) + "\\" + name;
            }
        }

        /// <summary>
        /// Gets the anchor of the node on a help page: its prefixed name.
        /// </summary>
        public string GetHtmlAnchor()
        {
            return this.PrefixedName;
        }
    }
}

namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The parts of an IVI-C library the help pages read.
    /// </summary>
    public partial class IviCLibrary
    {
        private readonly List<IviCError> errors = new List<IviCError>();

        private readonly List<IviCWarning> warnings = new List<IviCWarning>();

        /// <summary>
        /// Creates a library with an empty root branch.
        /// </summary>
        public IviCLibrary()
        {
            this.rootNode.OwnerLibrary = this;
        }

        /// <summary>
        /// Gets the error codes of the library.
        /// </summary>
        public ICollection<IviCError> Errors
        {
            get { return this.errors; }
        }

        /// <summary>
        /// Gets the warning codes of the library.
        /// </summary>
        public ICollection<IviCWarning> Warnings
        {
            get { return this.warnings; }
        }

        /// <summary>
        /// Gets every branch of the library, the root first.
        /// </summary>
        public IEnumerable<IviCBranchNode> GetAllBranches()
        {
            return this.rootNode.GetSubtree();
        }

        /// <summary>
        /// Gets every function of the library, branch by branch.
        /// </summary>
        public IEnumerable<IviCFunction> GetAllFunctions()
        {
            return this.rootNode.GetSubtree().SelectMany(b => b.Functions);
        }

        /// <summary>
        /// Gets every attribute of the library, branch by branch.
        /// </summary>
        public IEnumerable<IviCAttribute> GetAllAttributes()
        {
            return this.rootNode.GetSubtree().SelectMany(b => b.Attributes);
        }

        /// <summary>
        /// Finds the attribute with the given name or constant name; null when none matches.
        /// </summary>
        public IviCAttribute FindAttributeByName(string name, bool ignoreCase)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return this.GetAllAttributes().FirstOrDefault(a => string.Equals(a.Name, name, comparison) || string.Equals(a.PrefixedName, name, comparison));
        }

        /// <summary>
        /// Finds the function that reads attributes of the attribute's type, "GetAttribute" with the
        /// type name (e.g. GetAttributeViInt32); null when the library has none.
        /// </summary>
        public IviCFunction FindAttributeGetter(IviCAttribute attribute)
        {
            return this.FindFunctionByName("GetAttribute" + attribute.Type.Name, true);
        }

        /// <summary>
        /// Finds the function that writes attributes of the attribute's type, "SetAttribute" with
        /// the type name (e.g. SetAttributeViInt32); null when the library has none.
        /// </summary>
        public IviCFunction FindAttributeSetter(IviCAttribute attribute)
        {
            return this.FindFunctionByName("SetAttribute" + attribute.Type.Name, true);
        }

        /// <summary>
        /// Gets the anchor of one of the library's pages: the prefix followed by the page kind.
        /// </summary>
        public string GetHtmlAnchor(object pageKind)
        {
            return this.Prefix + "-" + pageKind;
        }
    }
}

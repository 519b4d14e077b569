namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZennoVex.IviDriver.ObjectModel.IviCom;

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
        /// Finds the function that reads attributes of the attribute's type; null when the library
        /// has none.
        /// </summary>
        public IviCFunction FindAttributeGetter(IviCAttribute attribute)
        {
            return this.FindAttributeGetter(attribute.Type);
        }

        /// <summary>
        /// Finds the function that reads attributes of the type, "GetAttribute" with the C name of
        /// the type (e.g. GetAttributeViInt32, enumerations read as ViInt32); null when the library
        /// has none.
        /// </summary>
        public IviCFunction FindAttributeGetter(IviCType type)
        {
            return this.FindFunctionByName("GetAttribute" + IviCPrimitiveType.ValueTypeOf(type).CName, true);
        }

        /// <summary>
        /// Finds the function that writes attributes of the attribute's type, "SetAttribute" with
        /// the C name of the type (e.g. SetAttributeViInt32); null when the library has none.
        /// </summary>
        public IviCFunction FindAttributeSetter(IviCAttribute attribute)
        {
            return this.FindFunctionByName("SetAttribute" + IviCPrimitiveType.ValueTypeOf(attribute.Type).CName, true);
        }

        /// <summary>
        /// Gets whether an attribute or a function parameter of the library has the type.
        /// </summary>
        public bool IsTypeInUse(IviCType type)
        {
            return this.GetAllAttributes().Any(a => a.Type == type) || this.GetAllFunctions().SelectMany(f => f.Parameters).Any(p => p.Type == type);
        }

        /// <summary>
        /// Gets whether a function or attribute of the library stands for a member of an interface
        /// of the specification: for an instrument class, its IVI-COM root interface and the
        /// interfaces its properties return.
        /// </summary>
        public bool IsAnyFunctionOrAttributeFromIviSpecification(IviSpecificationInfo specification)
        {
            IviInstrumentClassInfo instrumentClass = specification as IviInstrumentClassInfo;
            if (instrumentClass == null || instrumentClass.IviComRootInterface == null)
            {
                return false;
            }

            var interfaces = new List<IviComInterface> { instrumentClass.IviComRootInterface };
            InstrumentClassUtility.CollectReturnedInterfaces(instrumentClass.IviComRootInterface, interfaces);
            var names = new HashSet<string>(interfaces.Select(i => i.Name));
            return this.GetAllAttributes().Where(a => a.IviComProperty != null).Any(a => a.IviComProperty.ParentType != null
                && names.Contains(a.IviComProperty.ParentType.Name))
                || this.GetAllFunctions().Where(f => f.IviComMethodOrProperty != null).Any(f => f.IviComMethodOrProperty.ParentType != null
                    && names.Contains(f.IviComMethodOrProperty.ParentType.Name));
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

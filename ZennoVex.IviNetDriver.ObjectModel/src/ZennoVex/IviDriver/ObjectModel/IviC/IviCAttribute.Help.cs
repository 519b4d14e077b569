namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    using System.Linq;
    using ZennoVex.IviDriver.ObjectModel.IviCom;

    /// <summary>
    /// The parts of an IVI-C attribute the help pages read.
    /// </summary>
    public partial class IviCAttribute
    {
        /// <summary>
        /// Gets or sets the IVI-COM property the attribute stands for; null when there is none.
        /// </summary>
        public IviComProperty IviComProperty { get; set; }

        /// <summary>
        /// Gets or sets the repeated capability the attribute belongs to; null when it belongs to none.
        /// </summary>
        public RepeatedCapability AssociatedRepeatedCapability { get; set; }

        /// <summary>
        /// Gets how the attribute may be accessed: as its IVI-COM property, read-write without one.
        /// </summary>
        public PropertyAccess Access
        {
            get { return this.IviComProperty == null ? PropertyAccess.ReadWrite : this.IviComProperty.Access; }
        }

        /// <summary>
        /// Gets whether the attribute can be read.
        /// </summary>
        public bool IsReadable
        {
            get { return this.Access != PropertyAccess.WriteOnly; }
        }

        /// <summary>
        /// Gets whether the attribute can be written.
        /// </summary>
        public bool IsWritable
        {
            get { return this.Access != PropertyAccess.ReadOnly; }
        }

        /// <summary>
        /// Gets the kind of the attribute: as its IVI-COM property, a core attribute without one.
        /// </summary>
        public AttributeKind Kind
        {
            get { return this.IviComProperty == null ? AttributeKind.CoreAttribute : this.IviComProperty.Kind; }
        }

        /// <summary>
        /// Gets the id of the attribute: the library's attribute id base plus the attribute's
        /// one-based position among all attributes of the library.
        /// </summary>
        public int AttributeId
        {
            get
            {
                IviCLibrary library = this.ParentLibrary;
                return library == null ? 0 : library.AttributeIdBase + library.GetAllAttributes().ToList().IndexOf(this) + 1;
            }
        }

        /// <summary>
        /// Gets the attribute constant name, e.g. "PREFIX_ATTR_RANGE".
        /// </summary>
        public override string PrefixedName
        {
            get
            {
                string name = this.Name.ToUpperInvariant();
                IviCLibrary library = this.ParentLibrary;
                return (library == null || string.IsNullOrEmpty(library.Prefix)) ? "ATTR_" + name : library.Prefix.ToUpperInvariant() + "_ATTR_" + name;
            }
        }
    }
}

namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// A type with methods, properties and events: class, interface, struct or delegate.
    /// </summary>
    public partial class IviNetTypeMemberContainer : IviNetType
    {
        /// <summary>
        /// Creates an empty member container.
        /// </summary>
        internal IviNetTypeMemberContainer()
        {
            this.Methods = new IviNetMethodCollection();
            this.Properties = new NamedItemCollection<IviNetProperty>(p => p.Name);
            this.Events = new NamedItemCollection<IviNetEvent>(e => e.Name);
            this.BaseInterfaces = new NamedItemCollection<IviNetInterface>(i => i.Name);
        }

        /// <summary>
        /// Gets the methods of the type.
        /// </summary>
        public IviNetMethodCollection Methods { get; private set; }

        /// <summary>
        /// Gets the properties of the type.
        /// </summary>
        public NamedItemCollection<IviNetProperty> Properties { get; private set; }

        /// <summary>
        /// Gets the events of the type.
        /// </summary>
        internal NamedItemCollection<IviNetEvent> Events { get; private set; }

        /// <summary>
        /// Gets the interfaces the type derives from or implements.
        /// </summary>
        public NamedItemCollection<IviNetInterface> BaseInterfaces { get; private set; }
    }
}

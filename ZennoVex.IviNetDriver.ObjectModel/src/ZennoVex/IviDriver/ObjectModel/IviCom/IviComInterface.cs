namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type represents an IVI-COM interface.
    /// </summary>
    public partial class IviComInterface : IviComUserDefinedType
    {
        private readonly NamedItemCollection<IviComProperty> properties;

        /// <summary>
        /// Gets or sets the interface this interface derives from.
        /// </summary>
        public IviComInterface BaseInterface { get; set; }

        /// <summary>
        /// Gets the properties declared by this interface.
        /// </summary>
        public NamedItemCollection<IviComProperty> Properties
        {
            get { return this.properties; }
        }
    }
}

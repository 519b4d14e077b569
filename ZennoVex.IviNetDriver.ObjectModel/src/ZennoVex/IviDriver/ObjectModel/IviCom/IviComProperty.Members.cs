namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type represents a property of an IVI-COM interface.
    /// </summary>
    public partial class IviComProperty
    {
        /// <summary>
        /// Gets or sets a value indicating whether the property holds an array.
        /// </summary>
        public bool IsArray { get; set; }

        /// <summary>
        /// Gets a value indicating whether the property can be read.
        /// </summary>
        public bool IsReadable
        {
            get { return this.Access != PropertyAccess.WriteOnly; }
        }

        /// <summary>
        /// Gets a value indicating whether the property gives access to another interface of the
        /// driver: it returns an interface and takes no index.
        /// </summary>
        public bool IsInterfaceReferenceProperty
        {
            get { return this.Type is IviComInterface && this.Parameters.Count == 0; }
        }

        /// <summary>
        /// Gets a value indicating whether the property returns one item of a repeated capability:
        /// it returns an interface and is indexed.
        /// </summary>
        public bool IsRepeatedCapabilityItemProperty
        {
            get { return this.Type is IviComInterface && this.Parameters.Count > 0; }
        }

        /// <summary>
        /// Gets the kind of the property: the indexer of a repeated capability or a plain attribute.
        /// </summary>
        public AttributeKind Kind
        {
            get { return this.IsRepeatedCapabilityItemProperty ? AttributeKind.RepCapIndexer : AttributeKind.CoreAttribute; }
        }
    }
}

namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// An enumeration type.
    /// </summary>
    public partial class IviNetEnum : IviNetType
    {
        /// <summary>
        /// Creates an empty enumeration.
        /// </summary>
        internal IviNetEnum()
        {
            this.Members = new NamedItemCollection<IviNetEnumMember>(m => m.Name);
        }

        /// <summary>
        /// Gets the members of the enumeration.
        /// </summary>
        internal NamedItemCollection<IviNetEnumMember> Members { get; private set; }
    }
}

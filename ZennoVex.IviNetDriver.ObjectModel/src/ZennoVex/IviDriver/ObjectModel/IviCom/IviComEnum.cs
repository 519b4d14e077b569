namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type represents an IVI-COM enum.
    /// </summary>
    public partial class IviComEnum : IviComUserDefinedType
    {
        private readonly NamedItemCollection<IviComEnumMember> members;

        /// <summary>
        /// Gets the members of the enum.
        /// </summary>
        public NamedItemCollection<IviComEnumMember> Members
        {
            get { return this.members; }
        }
    }
}

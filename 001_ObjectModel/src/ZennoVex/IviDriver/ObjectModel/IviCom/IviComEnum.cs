namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// This type represents an IVI-COM enum.
    /// </summary>
    public class IviComEnum : IviComType
    {
        private readonly NamedItemCollection<IviComEnumMember> members = new NamedItemCollection<IviComEnumMember>(x => x.Name);

        /// <summary>
        /// Gets the members of the enum.
        /// </summary>
        public NamedItemCollection<IviComEnumMember> Members
        {
            get { return this.members; }
        }
    }
}

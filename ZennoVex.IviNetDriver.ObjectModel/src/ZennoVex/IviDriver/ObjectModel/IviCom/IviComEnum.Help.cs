namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using System;
    using System.Linq;

    /// <summary>
    /// The parts of an IVI-COM enumeration the help pages read.
    /// </summary>
    public partial class IviComEnum
    {
        /// <summary>
        /// Creates an enumeration without members.
        /// </summary>
        public IviComEnum()
        {
            this.members = new EnumMemberCollection(this);
        }

        /// <summary>
        /// Finds the member with the given name; with <paramref name="matchQualifiedName"/> the
        /// namespace-qualified member name matches too. Returns null when no member matches.
        /// </summary>
        public IviComEnumMember FindMemberByName(string name, bool ignoreCase, bool matchQualifiedName)
        {
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return this.members.FirstOrDefault(m => string.Equals(m.Name, name, comparison) ||
                (matchQualifiedName && string.Equals(m.NamespaceQualifiedName, name, comparison)));
        }

        /// <summary>
        /// Gets the names of the members, in their order.
        /// </summary>
        public string[] GetMemberNames()
        {
            return this.members.Select(m => m.Name).ToArray();
        }

        private sealed class EnumMemberCollection : NamedItemCollection<IviComEnumMember>
        {
            private readonly IviComEnum owner;

            internal EnumMemberCollection(IviComEnum owner)
                : base(x => x.Name)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, IviComEnumMember item)
            {
                item.ParentEnum = this.owner;
                base.InsertItem(index, item);
            }
        }
    }
}

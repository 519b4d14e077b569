namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A member of a type: method, property or event.
    /// </summary>
    public abstract partial class IviNetTypeMember
    {
        /// <summary>
        /// Creates a member of the specified type.
        /// </summary>
        internal IviNetTypeMember(string name, IviNetTypeMemberContainer parentType)
        {
            this.Name = name;
            this.ParentType = parentType;
            this.ImplementedInterfaceMembers = new List<IviNetTypeMember>();
        }

        /// <summary>
        /// Gets the name of the member.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the type that declares the member.
        /// </summary>
        internal IviNetTypeMemberContainer ParentType { get; private set; }

        /// <summary>
        /// Gets or sets the help summary of the member.
        /// </summary>
        public string HelpSummary { get; set; }

        /// <summary>
        /// Gets or sets whether the member is static.
        /// </summary>
        internal bool IsStatic { get; set; }

        /// <summary>
        /// Gets the interface members this member implements.
        /// </summary>
        internal IList<IviNetTypeMember> ImplementedInterfaceMembers { get; private set; }

        /// <summary>
        /// Returns the interfaces whose members this member implements.
        /// </summary>
        public IEnumerable<IviNetInterface> GetImplementedInterfaces()
        {
            return this.ImplementedInterfaceMembers.Select(m => m.ParentType).OfType<IviNetInterface>().Distinct();
        }

        /// <summary>
        /// Creates a member of the specified type with the signature and help of this member and adds it there.
        /// </summary>
        internal abstract IviNetTypeMember CreateImplementation(IviNetTypeMemberContainer parentType);
    }
}

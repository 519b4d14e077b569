namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    using System.Collections.Generic;

    /// <summary>
    /// This type represents an enumeration of an IVI-C library: a type whose values are named.
    /// </summary>
    public class IviCEnum : IviCType
    {
        private readonly List<IviCEnumMember> members = new List<IviCEnumMember>();

        /// <summary>
        /// Creates an enumeration with the given name.
        /// </summary>
        public IviCEnum(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Gets the named values of the enumeration.
        /// </summary>
        public ICollection<IviCEnumMember> Members
        {
            get { return this.members; }
        }
    }
}

namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System;
    using System.Linq;

    /// <summary>
    /// Member look-up of an enumeration.
    /// </summary>
    public partial class IviNetEnum
    {
        /// <summary>
        /// Gets the generic definition of a constructed enumeration, null for others.
        /// </summary>
        public new IviNetEnum GenericTypeDefinition
        {
            get { return (IviNetEnum)base.GenericTypeDefinition; }
        }

        /// <summary>
        /// Returns the member of the name, null when there is none.
        /// </summary>
        public IviNetEnumMember FindMemberByName(string name, bool ignoreCase)
        {
            return this.Members.FirstOrDefault(m => string.Equals(m.Name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
        }
    }
}

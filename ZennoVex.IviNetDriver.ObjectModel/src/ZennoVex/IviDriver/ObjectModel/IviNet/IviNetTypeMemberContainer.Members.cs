namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Member look-ups of a class, interface, struct or delegate.
    /// </summary>
    public partial class IviNetTypeMemberContainer
    {
        /// <summary>
        /// Gets the generic definition of a constructed type, null for others.
        /// </summary>
        public new IviNetTypeMemberContainer GenericTypeDefinition
        {
            get { return (IviNetTypeMemberContainer)base.GenericTypeDefinition; }
        }

        /// <summary>
        /// Returns the methods the type declares and, when inherited is true, those of its base classes or base interfaces.
        /// </summary>
        public IEnumerable<IviNetMethod> GetAllMethods(bool inherited)
        {
            return this.GetTypes(inherited).SelectMany(t => t.Methods);
        }

        /// <summary>
        /// Returns the properties the type declares and, when inherited is true, those of its base classes or base interfaces.
        /// </summary>
        public IEnumerable<IviNetProperty> GetAllProperties(bool inherited)
        {
            return this.GetTypes(inherited).SelectMany(t => t.Properties);
        }

        /// <summary>
        /// Returns the events the type declares and, when inherited is true, those of its base classes or base interfaces.
        /// </summary>
        public IEnumerable<IviNetEvent> GetAllEvents(bool inherited)
        {
            return this.GetTypes(inherited).SelectMany(t => t.Events);
        }

        /// <summary>
        /// Returns the methods, properties and events the type declares and, when inherited is true, those it inherits.
        /// </summary>
        public IEnumerable<IviNetTypeMember> GetAllMembers(bool inherited)
        {
            return this.GetAllMethods(inherited).Cast<IviNetTypeMember>().Concat(this.GetAllProperties(inherited)).Concat(this.GetAllEvents(inherited));
        }

        /// <summary>
        /// Returns the type itself and, when inherited is true, its base classes (of a class) or all its base
        /// interfaces (of an interface).
        /// </summary>
        private IEnumerable<IviNetTypeMemberContainer> GetTypes(bool inherited)
        {
            if (!inherited)
            {
                return new[] { this };
            }

            IviNetInterface intf = this as IviNetInterface;
            if (null != intf)
            {
                return IviNetClass.GetInterfaceClosure(intf).Cast<IviNetTypeMemberContainer>().ToList();
            }

            List<IviNetTypeMemberContainer> types = new List<IviNetTypeMemberContainer>();
            for (IviNetTypeMemberContainer type = this; null != type; type = type is IviNetClass ? ((IviNetClass)type).BaseClass : null)
            {
                types.Add(type);
            }

            return types;
        }
    }
}

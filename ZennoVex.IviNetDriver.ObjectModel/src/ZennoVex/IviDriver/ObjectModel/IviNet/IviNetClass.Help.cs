namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System.Linq;

    /// <summary>
    /// Interface implementation look-ups of a class.
    /// </summary>
    public partial class IviNetClass
    {
        /// <summary>
        /// Gets the generic definition of a constructed class, null for others.
        /// </summary>
        public new IviNetClass GenericTypeDefinition
        {
            get { return (IviNetClass)base.GenericTypeDefinition; }
        }

        /// <summary>
        /// Returns the member of the class or of a base class that implements the interface member, null when none does.
        /// </summary>
        public T GetMemberImplementingInterfaceMember<T>(T interfaceMember)
            where T : IviNetTypeMember
        {
            return this.GetAllMembers(true).OfType<T>().FirstOrDefault(m => m.ImplementedInterfaceMembers.Contains(interfaceMember));
        }

        /// <summary>
        /// Returns whether the class is a driver node of the driver: see <see cref="IsDriverNode"/>.
        /// </summary>
        public bool DerivesFromIDriverNode(DriverBase driver)
        {
            IviNetInterface nodeInterface = driver.IviNetTypeCache.NimbusClassLibraryTypes.DriverNodeInterface;
            for (IviNetClass c = this; null != c; c = c.BaseClass)
            {
                if (c.BaseInterfaces.Contains(nodeInterface))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the name of the help page of the class, as for any type.
        /// </summary>
        public string GetSafeHtmlSmallQualifiedName()
        {
            return this.GetSafeHtmlQualifiedName();
        }
    }
}

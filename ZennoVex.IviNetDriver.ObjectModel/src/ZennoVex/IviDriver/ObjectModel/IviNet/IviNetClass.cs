namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A class type.
    /// </summary>
    public partial class IviNetClass : IviNetTypeMemberContainer
    {
        /// <summary>
        /// Creates a class; each name given makes it a generic class with a generic parameter of that name.
        /// </summary>
        public IviNetClass(params string[] genericParameterNames)
        {
            foreach (string name in genericParameterNames)
            {
                this.GenericParameters.Add(new IviNetGenericParameter(name));
            }
        }

        /// <summary>
        /// Gets the name of the class qualified with its namespace and the name (and version, when set) of its assembly.
        /// </summary>
        public string AssemblyQualifiedName
        {
            get
            {
                string name = this.NamespaceQualifiedName + ", " + this.ParentAssembly.Name;
                return null == this.ParentAssembly.Version ? name : name + ", Version=" + this.ParentAssembly.Version;
            }
        }

        /// <summary>
        /// Gets or sets the class this class derives from.
        /// </summary>
        public IviNetClass BaseClass { get; set; }

        /// <summary>
        /// Gets whether the class is a driver node: it derives from a class of the driver class library
        /// that implements the library's driver node interface.
        /// </summary>
        public bool IsDriverNode
        {
            get
            {
                IviNetInterface nodeInterface = this.ParentAssembly.Info.Driver.IviNetTypeCache.NimbusClassLibraryTypes.DriverNodeInterface;
                for (IviNetClass c = this; null != c; c = c.BaseClass)
                {
                    if (c.BaseInterfaces.Contains(nodeInterface))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Makes the class implement the specified interface: the interface is added to the base interfaces
        /// and the class gets a member for each member of the interface and of its base interfaces that it
        /// does not implement yet. Interfaces of the driver class library are left to its base classes.
        /// </summary>
        public void AddImplementedInterface(IviNetInterface implementedInterface, IviNetTypeCache cache)
        {
            if (!this.BaseInterfaces.Contains(implementedInterface))
            {
                this.BaseInterfaces.Add(implementedInterface);
            }

            foreach (IviNetInterface i in GetInterfaceClosure(implementedInterface).Where(i => !i.IsNclType(cache)))
            {
                foreach (IviNetTypeMember member in i.Methods.Cast<IviNetTypeMember>().Concat(i.Properties).Concat(i.Events).ToList())
                {
                    if (!this.GetAllMembers().Any(m => m.ImplementedInterfaceMembers.Contains(member)))
                    {
                        member.CreateImplementation(this).ImplementedInterfaceMembers.Add(member);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the members declared by the class.
        /// </summary>
        internal IEnumerable<IviNetTypeMember> GetAllMembers()
        {
            return this.Methods.Cast<IviNetTypeMember>().Concat(this.Properties).Concat(this.Events);
        }

        /// <summary>
        /// Returns the interface and all interfaces it derives from, each once.
        /// </summary>
        internal static IEnumerable<IviNetInterface> GetInterfaceClosure(IviNetInterface root)
        {
            List<IviNetInterface> closure = new List<IviNetInterface> { root };
            for (int index = 0; index < closure.Count; index++)
            {
                closure.AddRange(closure[index].BaseInterfaces.Where(b => !closure.Contains(b)).Distinct());
            }

            return closure;
        }
    }
}

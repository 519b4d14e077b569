namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Help data and look-ups of an assembly.
    /// </summary>
    public partial class IviNetAssembly
    {
        private readonly Dictionary<string, string> customFields = new Dictionary<string, string>();

        /// <summary>
        /// Gets the user-defined help fields of the assembly.
        /// </summary>
        public Dictionary<string, string> CustomFields
        {
            get { return this.customFields; }
        }

        /// <summary>
        /// Gets or sets the help summary of the assembly.
        /// </summary>
        public string HelpSummary { get; set; }

        /// <summary>
        /// Gets whether this is the assembly of the inherent IVI driver interfaces.
        /// </summary>
        public bool IsIviDriverAssembly
        {
            get { return InherentTypes.AssemblyName == this.Name; }
        }

        /// <summary>
        /// Returns the assemblies this assembly references directly or indirectly, each once.
        /// </summary>
        public IEnumerable<IviNetAssembly> GetAllReferencedAssemblies()
        {
            List<IviNetAssembly> all = new List<IviNetAssembly>(this.ReferencedAssemblies);
            for (int index = 0; index < all.Count; index++)
            {
                all.AddRange(all[index].ReferencedAssemblies.Where(a => a != this && !all.Contains(a)).Distinct());
            }

            return all;
        }

        /// <summary>
        /// Returns the members of the assembly's classes and structs that implement the interface member.
        /// </summary>
        public IEnumerable<T> FindMembersImplementingInterfaceMember<T>(T interfaceMember)
            where T : IviNetTypeMember
        {
            return this.Classes.Cast<IviNetTypeMemberContainer>().Concat(this.Exceptions).Concat(this.Structs)
                .SelectMany(t => t.GetAllMembers(false)).OfType<T>().Where(m => m.ImplementedInterfaceMembers.Contains(interfaceMember)).ToList();
        }

        /// <summary>
        /// Returns the first class or struct of the assembly that implements the interface, null when none does.
        /// </summary>
        public IviNetType FindTypeImplementingInterface(IviNetInterface implementedInterface)
        {
            return this.Classes.Cast<IviNetTypeMemberContainer>().Concat(this.Structs)
                .FirstOrDefault(t => t.BaseInterfaces.Any(b => IviNetClass.GetInterfaceClosure(b).Contains(implementedInterface)));
        }

        /// <summary>
        /// Returns the name of the help page of the assembly's namespace.
        /// </summary>
        public string GetSafeHtmlNamespaceAssemblyFilename()
        {
            return IviNetType.GetSafeHtmlName(this.DefaultNamespace) + ".html";
        }
    }
}

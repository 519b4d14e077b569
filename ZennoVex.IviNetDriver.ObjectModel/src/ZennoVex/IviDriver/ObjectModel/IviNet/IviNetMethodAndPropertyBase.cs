namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System.Linq;

    /// <summary>
    /// A method or property.
    /// </summary>
    public abstract partial class IviNetMethodAndPropertyBase : IviNetTypeMember
    {
        /// <summary>
        /// Creates a method or property of the specified type.
        /// </summary>
        internal IviNetMethodAndPropertyBase(string name, IviNetTypeMemberContainer parentType)
            : base(name, parentType)
        {
            this.Parameters = new NamedItemCollection<IviNetParameter>(p => p.Name);
            this.Simulation = new SimulationInfo();
        }

        /// <summary>
        /// Gets the parameters (of a property: its index parameters).
        /// </summary>
        public NamedItemCollection<IviNetParameter> Parameters { get; private set; }

        /// <summary>
        /// Gets the simulation settings.
        /// </summary>
        public SimulationInfo Simulation { get; private set; }

        /// <summary>
        /// Returns whether the member implements a member of an inherent interface: the inherent driver
        /// interface, an interface it derives from, or an interface in its namespace.
        /// </summary>
        public bool IsImplementingInherentInterface(InherentTypes inherentTypes)
        {
            IviNetInterface driverInterface = inherentTypes.IIviDriver;
            if (null == driverInterface)
            {
                return false;
            }

            return this.GetImplementedInterfaces().Any(i => i.Namespace == driverInterface.Namespace
                || IviNetClass.GetInterfaceClosure(driverInterface).Contains(i));
        }

        /// <summary>
        /// Copies the parameters of this member to the specified member.
        /// </summary>
        internal void CopyParametersTo(IviNetMethodAndPropertyBase target)
        {
            foreach (IviNetParameter p in this.Parameters)
            {
                target.Parameters.Add(new IviNetParameter(p.Name, p.Type, p.Direction, target) { HelpSummary = p.HelpSummary });
            }
        }
    }
}

namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System.Linq;

    /// <summary>
    /// Implementation look-ups of an interface.
    /// </summary>
    public partial class IviNetInterface
    {
        /// <summary>
        /// Gets the generic definition of a constructed interface, null for others.
        /// </summary>
        public new IviNetInterface GenericTypeDefinition
        {
            get { return (IviNetInterface)base.GenericTypeDefinition; }
        }

        /// <summary>
        /// Gets whether a class of the driver's own assembly implements the interface, so that the implementing
        /// members carry the model support and instrument commands.
        /// </summary>
        public bool IsImplementationType
        {
            get
            {
                IviNetAssembly assembly = null == this.ParentAssembly || null == this.ParentAssembly.Info ? null : this.ParentAssembly;
                return null != assembly && assembly.Classes.Any(c => c.BaseInterfaces.Any(b => IviNetClass.GetInterfaceClosure(b).Contains(this)));
            }
        }
    }
}

namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    using System.Linq;

    /// <summary>
    /// This type represents an IVI-COM type library.
    /// </summary>
    public partial class IviComTypeLibrary
    {
        /// <summary>
        /// Gets the driver's root class, the class clients create; null when there is none.
        /// </summary>
        public IviComClass RootClass
        {
            get { return this.classes.FirstOrDefault(c => c.IsRootClass); }
        }

        /// <summary>
        /// Returns the first class that implements the interface with the specified name, or null
        /// when no class of this type library does.
        /// </summary>
        public IviComClass FindClassImplementingInterface(string interfaceName)
        {
            return this.classes.FirstOrDefault(c =>
                (c.DefaultInterface != null && c.DefaultInterface.Name == interfaceName) || c.BaseInterfaces[interfaceName] != null);
        }

        /// <summary>
        /// Returns the interface-reference properties of the interface, including those of its
        /// base interfaces when <paramref name="includeBaseInterfaces"/> is true.
        /// </summary>
        public IviComProperty[] FindInterfaceReferenceProperties(IviComInterface intf, bool includeBaseInterfaces)
        {
            return intf.GetAllProperties(includeBaseInterfaces, p => p.IsInterfaceReferenceProperty);
        }
    }
}

namespace ZennoVex.IviDriver.ObjectModel
{
    using ZennoVex.IviDriver.ObjectModel.IviNet;

    /// <summary>
    /// The inherent IVI interfaces referenced by a driver.
    /// </summary>
    public class InherentTypes
    {
        /// <summary>
        /// Name of the referenced assembly holding the inherent interfaces.
        /// </summary>
        internal const string AssemblyName = "Ivi.Driver";

        /// <summary>
        /// Name of the inherent driver interface.
        /// </summary>
        internal const string DriverInterfaceName = "IIviDriver";

        private readonly DriverBase driver;

        /// <summary>
        /// Creates the look-up for the specified driver.
        /// </summary>
        internal InherentTypes(DriverBase driver)
        {
            this.driver = driver;
        }

        /// <summary>
        /// Gets the inherent driver interface, null while the driver has no inherent capabilities.
        /// </summary>
        public IviNetInterface IIviDriver
        {
            get
            {
                IviNetAssembly assembly = this.driver.IviNet.Assembly.ReferencedAssemblies[AssemblyName];
                return null == assembly ? null : assembly.Interfaces[DriverInterfaceName];
            }
        }
    }
}

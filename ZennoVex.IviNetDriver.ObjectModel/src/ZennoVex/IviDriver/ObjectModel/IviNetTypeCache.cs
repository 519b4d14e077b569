namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// Well-known types of a driver's IVI.NET model, looked up in the model.
    /// </summary>
    public class IviNetTypeCache
    {
        /// <summary>
        /// Creates the cache for the specified driver.
        /// </summary>
        internal IviNetTypeCache(DriverBase driver)
        {
            this.InherentTypes = new InherentTypes(driver);
            this.NimbusClassLibraryTypes = new NimbusClassLibraryTypes(driver);
        }

        /// <summary>
        /// Gets the inherent IVI types.
        /// </summary>
        public InherentTypes InherentTypes { get; private set; }

        /// <summary>
        /// Gets the types of the driver class library.
        /// </summary>
        public NimbusClassLibraryTypes NimbusClassLibraryTypes { get; private set; }
    }
}

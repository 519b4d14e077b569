using Ivi.ConfigServer.Interop;

namespace ZennoVex.IviConfigStoreUtility
{
    /// <summary>
    /// Installs driver configuration into the IVI configuration store.
    /// </summary>
    public static class ConfigStoreUtility
    {
        /// <summary>
        /// Adds the software modules, driver sessions and logical names of the given configuration store file to
        /// the master configuration store, replacing those of the same name, and saves the master store.
        /// </summary>
        public static void InstallConfigurationToDefaultMaster(string configStoreFilePath)
        {
            IviConfigStore configStore = new IviConfigStore();
            configStore.Deserialize(configStoreFilePath);

            IviConfigStore masterStore = new IviConfigStore();
            masterStore.Deserialize(masterStore.MasterLocation);

            // Modules go first, so the sessions refer to the module just installed, and sessions before the
            // logical names that refer to them.
            Install(configStore.SoftwareModules, masterStore.SoftwareModules);
            Install(configStore.DriverSessions, masterStore.DriverSessions);
            Install(configStore.LogicalNames, masterStore.LogicalNames);

            masterStore.Serialize(masterStore.MasterLocation);
        }

        private static void Install(IviComponentCollection components, IviComponentCollection masterComponents)
        {
            foreach (IviComponent component in components)
            {
                masterComponents.Remove(component.Name);
                masterComponents.Add(component);
            }
        }
    }
}

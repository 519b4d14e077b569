namespace ZennoVex.IviDriver.ObjectModel
{
    /// <summary>
    /// The IVI-COM and IVI-C parts of adding capabilities to a driver.
    /// </summary>
    public static partial class InstrumentClassUtility
    {
        static partial void AddIviComInherentCapabilities(DriverBase driver, DriverTypes driverTypes, bool deriveRootInterface)
        {
            if ((driverTypes & DriverTypes.IviComDriver) != 0)
            {
                driver.IviCom.AddInherentCapabilities();
            }
            if ((driverTypes & DriverTypes.IviCWrapperDll) != 0)
            {
                driver.IviC.AddInherentCapabilities();
            }
        }
    }
}

namespace ZennoVex.IviDriver.ObjectModel.IviC
{
    /// <summary>
    /// IVI-C part of a driver object model.
    /// </summary>
    public class IviCInfo
    {
        /// <summary>
        /// Creates the IVI-C part of the specified driver.
        /// </summary>
        public IviCInfo(DriverBase driver)
        {
        }
    }
}

namespace ZennoVex.IviDriver.ObjectModel.IviCom
{
    /// <summary>
    /// IVI-COM part of a driver object model.
    /// </summary>
    public class IviComInfo
    {
        /// <summary>
        /// Creates the IVI-COM part of the specified driver.
        /// </summary>
        public IviComInfo(DriverBase driver)
        {
        }
    }
}

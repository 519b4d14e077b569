namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    using System;

    /// <summary>
    /// IVI.NET part of a driver object model.
    /// </summary>
    public partial class IviNetInfo
    {
        /// <summary>
        /// Creates the IVI.NET part of the specified driver, with an empty driver assembly.
        /// </summary>
        public IviNetInfo(DriverBase driver)
        {
            this.Driver = driver;
            this.Assembly = new IviNetAssembly(this);
        }

        /// <summary>
        /// Gets the driver this part belongs to.
        /// </summary>
        internal DriverBase Driver { get; private set; }

        /// <summary>
        /// Gets the driver's assembly.
        /// </summary>
        public IviNetAssembly Assembly { get; private set; }

        /// <summary>
        /// Gets or sets the description of the driver.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the version of the driver.
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Gets or sets the lowest IVI version the driver requires.
        /// </summary>
        public Version MinimalIviVersion { get; set; }
    }
}

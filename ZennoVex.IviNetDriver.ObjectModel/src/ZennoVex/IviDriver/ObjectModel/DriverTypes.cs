namespace ZennoVex.IviDriver.ObjectModel
{
    using System;

    /// <summary>
    /// Kinds of driver a capability is added for.
    /// </summary>
    [Flags]
    public enum DriverTypes
    {
        /// <summary>
        /// Custom.
        /// </summary>
        Custom = 0,

        /// <summary>
        /// IviComDriver.
        /// </summary>
        IviComDriver = 1,

        /// <summary>
        /// IviCWrapperDll.
        /// </summary>
        IviCWrapperDll = 2
    }
}

namespace ZennoVex.IviDriver
{
    /// <summary>
    /// Help summaries of the members that every new IVI.NET driver gets.
    /// </summary>
    internal static class HelpSummaries
    {
        /// <summary>
        /// Help summary of the driver's root interface.
        /// </summary>
        internal static string IviNetRootInterface
        {
            get { return "The root interface of the driver; it gives access to all of the driver's capabilities."; }
        }

        /// <summary>
        /// Help summary of the driver's main class.
        /// </summary>
        internal static string IviNetMainDriverClass
        {
            get { return "The main class of the driver; creating an instance opens an I/O session to the instrument."; }
        }

        /// <summary>
        /// Help summary of the Dispose method.
        /// </summary>
        internal static string IDisposable_Dispose
        {
            get { return "Closes the I/O session to the instrument and releases the resources the driver holds."; }
        }

        /// <summary>
        /// Help summary of the GetService method.
        /// </summary>
        internal static string IServiceProvder_GetService
        {
            get { return "Gets the service object of the specified type."; }
        }

        /// <summary>
        /// Help summary of the return value of the GetService method.
        /// </summary>
        internal static string IServiceProvder_GetService_retVal
        {
            get { return "The service object of the specified type, or null if the driver offers no such service."; }
        }

        /// <summary>
        /// Help summary of the serviceType parameter of the GetService method.
        /// </summary>
        internal static string IServiceProvder_GetService_serviceType
        {
            get { return "The type of the service object to get."; }
        }
    }
}

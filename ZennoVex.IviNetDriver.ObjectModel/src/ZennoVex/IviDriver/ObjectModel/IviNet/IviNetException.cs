namespace ZennoVex.IviDriver.ObjectModel.IviNet
{
    /// <summary>
    /// An exception class.
    /// </summary>
    public class IviNetException : IviNetClass
    {
        /// <summary>
        /// Creates an empty exception class.
        /// </summary>
        internal IviNetException()
        {
        }
    }
}

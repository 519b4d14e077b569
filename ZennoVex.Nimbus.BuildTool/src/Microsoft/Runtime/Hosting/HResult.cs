namespace Microsoft.Runtime.Hosting
{
    /// <summary>
    /// The HRESULT codes that the buffer retry logic compares with.
    /// </summary>
    internal static class HResult
    {
        /// <summary>
        /// The call succeeded.
        /// </summary>
        public const int S_OK = 0;

        /// <summary>
        /// The buffer passed to the call was too small (HRESULT_FROM_WIN32(ERROR_INSUFFICIENT_BUFFER)).
        /// </summary>
        public const int ERROR_INSUFFICIENT_BUFFER = unchecked((int)0x8007007A);
    }
}

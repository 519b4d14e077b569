namespace ZennoVex.Utility
{
    using System;

    /// <summary>
    /// Text formatting helpers.
    /// </summary>
    public static partial class TextUtility
    {
        /// <summary>
        /// Formats the bytes as hexadecimal digits, two per byte, with no separators.
        /// </summary>
        public static string FormatByteArrayAsText(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", string.Empty);
        }
    }
}

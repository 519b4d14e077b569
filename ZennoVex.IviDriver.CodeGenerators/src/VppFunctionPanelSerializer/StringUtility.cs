using System.Text;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    /// <summary>
    /// String conversions for the single-byte text fields of function panel files.
    /// </summary>
    public static class StringUtility
    {
        /// <summary>
        /// Converts the text to one byte per character (Latin-1, the mapping the loaders read back
        /// with), optionally followed by a terminating null byte.
        /// </summary>
        public static byte[] UnicodeToANSI(string text, bool nullTerminate)
        {
            byte[] bytes = Encoding.GetEncoding(28591).GetBytes(text);
            if (!nullTerminate)
                return bytes;

            byte[] terminated = new byte[bytes.Length + 1];
            bytes.CopyTo(terminated, 0);
            return terminated;
        }
    }
}

namespace ZennoVex.Utility
{
    /// <summary>
    /// Text formatting helpers: the conversions the IDL and function panel generators use.
    /// </summary>
    public static partial class TextUtility
    {
        /// <summary>
        /// Makes the text fit inside a quoted IDL helpstring: backslashes and quotes are escaped
        /// and line breaks become spaces; null gives an empty string.
        /// </summary>
        public static string TextToIdlHelpString(string text)
        {
            if (text == null)
            {
                return string.Empty;
            }

            return text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }

        /// <summary>
        /// Makes the text fit a help comment of a LabWindows/CVI sub file, which is quoted:
        /// double quotes become single quotes and surrounding blanks go; null gives an empty string.
        /// </summary>
        public static string TextToLabWindowsSub(string text)
        {
            if (text == null)
            {
                return string.Empty;
            }

            return text.Replace('"', '\'').Trim();
        }
    }
}

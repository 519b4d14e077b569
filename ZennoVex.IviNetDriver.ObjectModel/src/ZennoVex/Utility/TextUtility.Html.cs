namespace ZennoVex.Utility
{
    using System.Net;

    /// <summary>
    /// HTML helpers of the help generators.
    /// </summary>
    public static partial class TextUtility
    {
        /// <summary>
        /// Returns the text HTML-encoded, so that it can stand in page text and attribute values; empty for null.
        /// </summary>
        public static string TextToHtmlAttribute(this string text)
        {
            return null == text ? string.Empty : WebUtility.HtmlEncode(text);
        }

        /// <summary>
        /// Returns the text with every space made a non-breaking space.
        /// </summary>
        public static string TextToHtmlNonBreakingSpace(this string text)
        {
            return text.Replace(" ", "&nbsp;");
        }
    }
}

namespace ZennoVex.Utility
{
    using System;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Text formatting helpers for the MATLAB wrapper and its installer fragment.
    /// </summary>
    public static partial class TextUtility
    {
        /// <summary>
        /// Indents every non-empty line of the text by two spaces per level.
        /// </summary>
        public static void Indent(StringBuilder text, int level)
        {
            string indent = new string(' ', 2 * level);
            string[] lines = text.ToString().Split('\n');
            text.Clear();
            text.Append(string.Join("\n", lines.Select(l => l.Trim('\r').Length == 0 ? l : indent + l)));
        }

        /// <summary>
        /// Lower-cases the first letter, for example "IviDmm" gives "iviDmm".
        /// </summary>
        public static string PascalCaseToCamelCase(string text)
        {
            return string.IsNullOrEmpty(text) ? text : char.ToLowerInvariant(text[0]) + text.Substring(1);
        }

        /// <summary>
        /// Turns the text into MATLAB help comment text: every further line of it starts a new
        /// comment line.
        /// </summary>
        public static string TextToMatlabHelpString(string text)
        {
            string[] lines = text.Replace("\r\n", "\n").Split('\n').Select(l => l.Trim()).ToArray();
            return string.Join(Environment.NewLine + "% ", lines);
        }
    }
}

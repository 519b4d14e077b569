using System.IO;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    /// This class is quite simple. It just stores a 'help text string'.
    /// </summary>
    /// <remarks>
    /// This is used by FPCtrl.HelpText for the text that users see, and is
    /// used generally as a way to store the text that is associated with an FPCtrl.
    /// </remarks>
    public class FPHelpText {
        protected string m_text;

        /// <summary>
        /// Initializes a new instance of the <see cref="FPHelpText"/> class.
        /// </summary>
        internal FPHelpText() {
            m_text = string.Empty;
        }

        /// <summary>
        /// Creates new FPHelpText with Text set to the specified text.
        /// </summary>
        /// <param name="text"></param>
        public FPHelpText(string text) {
            m_text = text;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text {
            get { return m_text; }
        }

        /// <summary>
        /// Formats the specified help text.
        /// </summary>
        /// <param name="helpText">The help text.</param>
        /// <returns></returns>
        public static string Format(string helpText) {
            // Uses a line length of 80.
            return Format(helpText, 80);
        }

        /// <summary>
        /// Formats the specified help text.
        /// </summary>
        /// <param name="helpText">The help text.</param>
        /// <param name="lineLength">The line length.</param>
        /// <returns></returns>
        public static string Format(string helpText, int lineLength) {
            // need BOTH before and after quotes for string
            if (helpText == null)
                throw new System.ArgumentNullException("helpText");
            // The empty string is returned without quotes, while all other input comes back
            // quoted.
            if (helpText == string.Empty) {
                return string.Empty;
            }
            // grab leading and trailing blanks, remove quotes
            helpText = helpText.Trim().Trim(new char[] { '"' });

            if (helpText.Length <= lineLength) {
                return "\"" + helpText + "\"";
            }

            // Normalizes line breaks so each one counts as a single break character.
            helpText = helpText.Replace(System.Environment.NewLine, "\n");

            string currLine = string.Empty;
            string retVal = string.Empty;

            foreach (char c in helpText) {
                if (c == '\n') {
                    // An explicit line break ends the current quoted line; a lone carriage return
                    // is copied into the line as it stands.
                    retVal += "\"" + currLine + "\"" + System.Environment.NewLine;
                    currLine = string.Empty;
                }
                else if (currLine.Length >= lineLength && System.Char.IsWhiteSpace(c)) {
                    retVal += "\"" + currLine + " \"" + System.Environment.NewLine;
                    currLine = string.Empty;
                }
                else {
                    currLine += c;
                }
            }

            // add any remaining text
            if (currLine != string.Empty) {
                retVal += "\"" + currLine + "\"";
            }
            return retVal;
        }

        /// <summary>
        /// Loads from the specified disk.
        /// </summary>
        /// <param name="stm">The STM.</param>
        /// <returns></returns>
        internal void Load(MemoryStream stm) {
            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            int arrayLen = converter.Int32FromByteArray(stm);

            // skip 4 NULL bytes
            stm.Position += 4;

            // Validated after the 4 padding bytes are skipped, against the bytes that remain.
            if (arrayLen < 0 || arrayLen > stm.Length - stm.Position) {
                throw new FPFormatException("Invalid help text length", arrayLen.ToString());
            }
            byte[] ba = new byte[arrayLen];
            stm.Read(ba, 0, arrayLen);
            char[] ca = new char[arrayLen];
            for (int i = 0; i < ca.Length; i++) {
                ca[i] = System.Convert.ToChar(ba[i]);
            }
            m_text = (new string(ca)).TrimEnd(new char[] { (char)0 });
        }

        /// <summary>
        /// Saves the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        internal void Save(BinaryWriter writer) {
            if (writer == null)
                throw new System.ArgumentNullException("writer");

            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            // The length counts the text, its terminator and one extra zero byte; for example,
            // "Hi" is written as 4.
            writer.Write(converter.Int32ToByteArray(this.Text.Length + 2));
            writer.Write((int)0);
            writer.Write(StringUtility.UnicodeToANSI(Text, true));
            // This extra zero byte is the second of the two counted in the length.
            writer.Write((byte)0);
        }
    }
}

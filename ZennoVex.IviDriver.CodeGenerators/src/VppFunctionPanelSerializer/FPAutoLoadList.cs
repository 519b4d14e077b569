using System.Collections.Specialized;
using System.IO;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    ///
    /// </summary>
    public class FPAutoLoadList {
        protected FunctionPanelFile m_functionPanelFile;
        protected StringCollection m_autoLoadNames;

        /// <summary>
        /// Initializes a new instance of the <see cref="FPAutoLoadList"/> class.
        /// </summary>
        /// <param name="functionPanelFile">The function panel file.</param>
        internal FPAutoLoadList(FunctionPanelFile functionPanelFile) {
            m_functionPanelFile = functionPanelFile;
            m_autoLoadNames = new StringCollection();
        }

        /// <summary>
        /// Gets the function panel file.
        /// </summary>
        /// <value>The function panel file.</value>
        public FunctionPanelFile FunctionPanelFile {
            get { return m_functionPanelFile; }
        }

        /// <summary>
        /// Gets the auto load names.
        /// </summary>
        /// <value>The auto load names.</value>
        public StringCollection AutoLoadNames {
            get { return m_autoLoadNames; }
        }

        /// <summary>
        /// Loads from the specified disk.
        /// </summary>
        /// <param name="stm">The STM.</param>
        internal void Load(MemoryStream stm) {
            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            int numItems = converter.Int32FromByteArray(stm);
            // The count is capped by the bytes left, since every entry takes at least one byte;
            // this stops a corrupt count from looping for a very long time.
            if (numItems < 0 || numItems > stm.Length - stm.Position) {
                throw new FPFormatException("Invalid auto-load item count", numItems.ToString());
            }
            for (int i = 0; i < numItems; i++) {
                AutoLoadName aln = new AutoLoadName();
                aln.Load(stm);
                m_autoLoadNames.Add(aln.Name);
            }
        }

        /// <summary>
        /// Saves the specified disk.
        /// </summary>
        /// <param name="writer">The writer.</param>
        internal void Save(BinaryWriter writer) {
            if (writer == null)
                throw new System.ArgumentNullException("writer");

            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            writer.Write(converter.Int32ToByteArray(AutoLoadNames.Count));
            foreach (string s in this.AutoLoadNames) {
                // Each entry is written as a length that includes the terminating null, then the
                // text; for example, "abc" is written as length 4 followed by 4 bytes.
                writer.Write(converter.Int32ToByteArray(s.Length + 1));
                writer.Write(StringUtility.UnicodeToANSI(s, true));
            }
        }
    }
}

using System.Collections.Specialized;
using System.IO;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer {
    /// <summary>
    /// Holds the label/value pairs of a ring or slide control.
    /// </summary>
    public class FPAssocSet : FPSpecificCtrl {
        protected FPCtrl m_parent;
        protected int m_dfltIndex;
        protected LabelValuePairCollection m_labelValPairs;

        /// <summary>
        /// Initializes a new instance of the <see cref="FPAssocSet"/> class.
        /// </summary>
        /// <param name="parent">The parent control.</param>
        internal FPAssocSet(FPCtrl parent) {
            m_parent = parent;
            m_labelValPairs = new LabelValuePairCollection();
        }

        /// <summary>
        /// Gets or sets the default index.
        /// </summary>
        /// <value>The default index.</value>
        public int DfltIndex {
            get { return m_dfltIndex; }
            set { m_dfltIndex = value; }
        }

        /// <summary>
        /// Gets or sets the label value pairs.
        /// </summary>
        /// <value>The label value pairs.</value>
        public LabelValuePairCollection LabelValuePairs {
            get { return m_labelValPairs; }
            set { m_labelValPairs = value; }
        }

        /// <summary>
        /// Gets the default width.
        /// </summary>
        /// <returns></returns>
        public override int GetDefaultWidth() {
            return 145;
        }

        /// <summary>
        /// Loads from the specified stream.
        /// </summary>
        /// <param name="stm">The STM.</param>
        internal override void Load(MemoryStream stm) {
            // Every integer in this block is big-endian, unlike the BinaryWriter used by Save,
            // which writes little-endian unless routed through the converter.
            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);

            // skip 4 NULL bytes
            stm.Position += 4;

            // Read the fields in file order: 4 zero bytes, default index, pair count, block
            // length, then the strings.
            m_dfltIndex = converter.Int32FromByteArray(stm);

            // number of pairs, derived from the strings below
            converter.Int32FromByteArray(stm);

            int arrayLen = converter.Int32FromByteArray(stm);
            // Rejects a negative length or one longer than the bytes left, so a damaged file fails
            // here rather than allocating a huge array.
            if (arrayLen < 0 || arrayLen > stm.Length - stm.Position) {
                throw new FPFormatException("Invalid label/value block length", arrayLen.ToString());
            }
            byte[] ba = new byte[arrayLen];
            stm.Read(ba, 0, arrayLen);
            char[] ca = new char[arrayLen];
            for (int i = 0; i < ca.Length; i++) {
                // Each byte maps to the char with the same code, so the text is read as Latin-1
                // rather than through a code page.
                ca[i] = System.Convert.ToChar(ba[i]);
            }
            StringCollection strings = new StringCollection();
            int nextStart = 0;
            // The block is a run of null-terminated strings; text after the last null has no
            // terminator and is dropped.
            int nextNullChar = System.Array.IndexOf<char>(ca, (char)0, 0);
            while (0 <= nextNullChar) {
                int stringLen = nextNullChar - nextStart;
                char[] sresult = new char[stringLen];
                System.Array.Copy(ca, nextStart, sresult, 0, stringLen);
                // TrimEnd keeps the text up to the terminator; two adjacent nulls produce an empty
                // string, which still takes a slot in the label/value alternation.
                strings.Add(new string(sresult).TrimEnd(new char[] { (char)0 }));
                nextStart = nextNullChar + 1;
                nextNullChar = System.Array.IndexOf<char>(ca, (char)0, nextStart);
            }

            // strings alternate label, value
            for (int i = 0; i + 1 < strings.Count; i += 2) {
                LabelValuePair pair = new LabelValuePair(strings[i], strings[i + 1]);
                m_labelValPairs.Add(pair);
            }
        }

        /// <summary>
        /// Saves the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        internal override void Save(BinaryWriter writer) {
            if (writer == null)
                throw new System.ArgumentNullException("writer");

            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            // Writing the raw int 0 gives four zero bytes, so byte order does not matter for this
            // field.
            writer.Write((int)0);
            writer.Write(converter.Int32ToByteArray(DfltIndex));
            writer.Write(converter.Int32ToByteArray(LabelValuePairs.Count));

            // placeholder for the size of the string block
            long sizePos = writer.BaseStream.Position;
            // Writes a 4-byte zero slot that is filled in after the strings are written, once
            // their total size is known.
            writer.Write((int)0);
            // The length is used rather than the position, so this assumes the writer is appending
            // at the end of the stream.
            long startLen = writer.BaseStream.Length;
            foreach (LabelValuePair pair in LabelValuePairs.Values) {
                writer.Write(StringUtility.UnicodeToANSI(pair.Label, true));
                writer.Write(StringUtility.UnicodeToANSI(pair.Value, true));
            }

            // go back and write the actual size
            long blockSize = writer.BaseStream.Length - startLen;
            long savedPos = writer.BaseStream.Position;
            // The stream must be seekable so the size slot can be patched; the position is then
            // restored so later writes continue after the strings.
            writer.BaseStream.Position = sizePos;
            writer.Write(converter.Int32ToByteArray((int)blockSize));
            writer.BaseStream.Position = savedPos;
        }
    }
}

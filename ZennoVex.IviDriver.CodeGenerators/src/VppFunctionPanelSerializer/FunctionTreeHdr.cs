using System;
using System.IO;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    /// <summary>
    /// The header at the start of a function panel file: signature, version, names and the
    /// offsets of the sections that follow.
    /// </summary>
    public class FunctionTreeHdr
    {
        protected FunctionPanelFile m_functionPanelFile;
        protected int m_majorVersion;
        protected int m_minorVersion;
        protected string m_name;
        protected string m_instrPrefix;
        protected string m_qualifier;
        protected HelpStyle m_helpStyle;
        protected int m_numNodes;
        protected int m_numUserDataTypes;
        protected int m_treeSaveOffset;
        protected int m_userDataTypeSaveOffset;
        protected int m_winInfoFirstSaveOffset;
        protected int m_winInfoTotNumBytes;
        protected int m_autoLoadListOffset;
        protected long m_headerSaveOffset;

        internal FunctionTreeHdr(FunctionPanelFile functionPanelFile)
        {
            m_functionPanelFile = functionPanelFile;
            m_name = string.Empty;
            m_instrPrefix = string.Empty;
            m_qualifier = string.Empty;
            m_helpStyle = HelpStyle.New;
        }

        public int MajorVersion
        {
            get { return m_majorVersion; }
            set { m_majorVersion = value; }
        }

        public int MinorVersion
        {
            get { return m_minorVersion; }
            set { m_minorVersion = value; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string InstrPrefix
        {
            get { return m_instrPrefix; }
            set { m_instrPrefix = value; }
        }

        public string Qualifier
        {
            get { return m_qualifier; }
            set { m_qualifier = value; }
        }

        public HelpStyle HelpStyle
        {
            get { return m_helpStyle; }
            set { m_helpStyle = value; }
        }

        public int NumNodes
        {
            get { return m_numNodes; }
        }

        public int NumUserDataTypes
        {
            get { return m_numUserDataTypes; }
        }

        public int TreeSaveOffset
        {
            get { return m_treeSaveOffset; }
            set { m_treeSaveOffset = value; }
        }

        public int UserDataTypeSaveOffset
        {
            get { return m_userDataTypeSaveOffset; }
            set { m_userDataTypeSaveOffset = value; }
        }

        public int WinInfoFirstSaveOffset
        {
            get { return m_winInfoFirstSaveOffset; }
            set { m_winInfoFirstSaveOffset = value; }
        }

        public int WinInfoTotNumBytes
        {
            get { return m_winInfoTotNumBytes; }
            set { m_winInfoTotNumBytes = value; }
        }

        /// <summary>
        /// Zero when the file has no auto-load list.
        /// </summary>
        public int AutoLoadListOffset
        {
            get { return m_autoLoadListOffset; }
        }

        // Load from stream; a wrong signature stops the load
        internal void Load(MemoryStream stm)
        {
            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            int magic = converter.Int32FromByteArray(stm);
            if (magic != new FPConstants90().FP_FILE_MAGIC_NUM)
                throw new FPFormatException("Not a function panel file", magic.ToString("X8"));

            m_majorVersion = converter.Int16FromByteArray(stm);
            m_minorVersion = converter.Int16FromByteArray(stm);
            m_numNodes = converter.Int32FromByteArray(stm);
            m_numUserDataTypes = converter.Int32FromByteArray(stm);
            m_treeSaveOffset = converter.Int32FromByteArray(stm);
            m_userDataTypeSaveOffset = converter.Int32FromByteArray(stm);
            m_winInfoFirstSaveOffset = converter.Int32FromByteArray(stm);
            m_winInfoTotNumBytes = converter.Int32FromByteArray(stm);
            m_autoLoadListOffset = converter.Int32FromByteArray(stm);
            m_helpStyle = (HelpStyle)converter.Int16FromByteArray(stm);
            stm.Position += 2;
            m_name = LoadString(stm, converter);
            m_instrPrefix = LoadString(stm, converter);
            m_qualifier = LoadString(stm, converter);
        }

        // Writes the header with the counts known now; FinalSave writes it again with the offsets
        internal void Save(BinaryWriter writer)
        {
            m_headerSaveOffset = writer.BaseStream.Position;
            m_numNodes = (m_functionPanelFile.RootNode == null) ? 0 : m_functionPanelFile.GetAllNodes().Length;
            m_numUserDataTypes = m_functionPanelFile.UserDataTypes.Count;
            Write(writer);
        }

        // Writes the auto-load list at the end, then rewrites the header in place
        internal void FinalSave(BinaryWriter writer)
        {
            m_autoLoadListOffset = 0;
            if (m_functionPanelFile.AutoLoadList.AutoLoadNames.Count > 0)
            {
                m_autoLoadListOffset = (int)writer.BaseStream.Position;
                m_functionPanelFile.AutoLoadList.Save(writer);
            }

            long endPos = writer.BaseStream.Position;
            writer.BaseStream.Position = m_headerSaveOffset;
            Write(writer);
            writer.BaseStream.Position = endPos;
        }

        protected void Write(BinaryWriter writer)
        {
            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            writer.Write(converter.Int32ToByteArray(m_functionPanelFile.Constants.FP_FILE_MAGIC_NUM));
            writer.Write(converter.Int16ToByteArray((short)MajorVersion));
            writer.Write(converter.Int16ToByteArray((short)MinorVersion));
            writer.Write(converter.Int32ToByteArray(NumNodes));
            writer.Write(converter.Int32ToByteArray(NumUserDataTypes));
            writer.Write(converter.Int32ToByteArray(TreeSaveOffset));
            writer.Write(converter.Int32ToByteArray(UserDataTypeSaveOffset));
            writer.Write(converter.Int32ToByteArray(WinInfoFirstSaveOffset));
            writer.Write(converter.Int32ToByteArray(WinInfoTotNumBytes));
            writer.Write(converter.Int32ToByteArray(AutoLoadListOffset));
            writer.Write(converter.Int16ToByteArray((short)HelpStyle));
            writer.Write((short)0);
            WriteString(writer, converter, Name);
            WriteString(writer, converter, InstrPrefix);
            WriteString(writer, converter, Qualifier);
        }

        // A string is its length (with the terminating null) and then its bytes
        private static void WriteString(BinaryWriter writer, ByteArrayConverter converter, string text)
        {
            byte[] bytes = StringUtility.UnicodeToANSI(text, true);
            writer.Write(converter.Int32ToByteArray(bytes.Length));
            writer.Write(bytes);
        }

        private static string LoadString(MemoryStream stm, ByteArrayConverter converter)
        {
            int len = converter.Int32FromByteArray(stm);
            if (len < 0 || len > stm.Length - stm.Position)
                throw new FPFormatException("Invalid function tree header string length", len.ToString());
            byte[] ba = new byte[len];
            stm.Read(ba, 0, len);
            char[] ca = new char[len];
            for (int i = 0; i < ca.Length; i++)
                ca[i] = Convert.ToChar(ba[i]);
            return new string(ca).TrimEnd('\0');
        }
    }
}

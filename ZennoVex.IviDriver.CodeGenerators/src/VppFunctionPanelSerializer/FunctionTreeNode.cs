using System;
using System.Collections.Generic;
using System.IO;

namespace ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer
{
    /// <summary>
    /// A node of the function tree: the root, a class, or a window that holds a function panel.
    /// </summary>
    public class FunctionTreeNode
    {
        protected FunctionPanelFile m_functionPanelFile;
        protected string m_name;
        protected FuntreeNodeType m_type;
        protected int m_level;
        protected string m_helpText;
        protected int m_numFPWinBytes;
        protected FPWin m_window;
        protected List<FunctionTreeNode> m_childNodes;

        internal FunctionTreeNode(FunctionPanelFile functionPanelFile)
        {
            m_functionPanelFile = functionPanelFile;
            m_name = string.Empty;
            m_type = FuntreeNodeType.Root;
            m_helpText = string.Empty;
            m_childNodes = new List<FunctionTreeNode>();
        }

        /// <summary>
        /// Creates a node; a window node gets its window with one empty 5.1 panel.
        /// </summary>
        public FunctionTreeNode(FunctionPanelFile functionPanelFile, string name, FuntreeNodeType type)
            : this(functionPanelFile)
        {
            m_name = name;
            m_type = type;
            if (type == FuntreeNodeType.Window)
            {
                m_window = new FPWin(this);
                m_window.FunctionPanels.Add(new FPPanel51(m_window, string.Empty));
            }
        }

        public FunctionPanelFile FunctionPanelFile
        {
            get { return m_functionPanelFile; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public FuntreeNodeType Type
        {
            get { return m_type; }
        }

        public string HelpText
        {
            get { return m_helpText; }
        }

        public List<FunctionTreeNode> ChildNodes
        {
            get { return m_childNodes; }
        }

        /// <summary>
        /// The node whose ChildNodes hold this node, searched from the file's root; null for the
        /// root and for a node not in the tree.
        /// </summary>
        public FunctionTreeNode ParentNode
        {
            get { return FindParent(m_functionPanelFile.RootNode); }
        }

        /// <summary>
        /// Depth below the root; a node not yet in the tree keeps the level it was loaded with.
        /// </summary>
        public int Level
        {
            get
            {
                FunctionTreeNode parent = ParentNode;
                return (parent == null) ? m_level : parent.Level + 1;
            }
        }

        public string Separator
        {
            get { return FPConstants.FunctionTreeNodeSeparator; }
        }

        /// <summary>
        /// The names from the root down to this node, joined by the separator.
        /// </summary>
        public string FullName
        {
            get
            {
                FunctionTreeNode parent = ParentNode;
                return (parent == null) ? Name : parent.FullName + Separator + Name;
            }
        }

        public FPWin Window
        {
            get { return m_window; }
            set { m_window = value; }
        }

        /// <summary>
        /// The panel of a window node; null for other nodes.
        /// </summary>
        public FPPanel FunctionPanel
        {
            get { return (m_window == null) ? null : m_window.FunctionPanels[0]; }
        }

        public int NumFPWinBytes
        {
            get { return m_numFPWinBytes; }
            set { m_numFPWinBytes = value; }
        }

        private FunctionTreeNode FindParent(FunctionTreeNode node)
        {
            if (node == null)
                return null;
            foreach (FunctionTreeNode child in node.ChildNodes)
            {
                if (child == this)
                    return node;
                FunctionTreeNode parent = FindParent(child);
                if (parent != null)
                    return parent;
            }
            return null;
        }

        // Load from stream: level, type, window byte count, then the name in a fixed field
        internal void Load(MemoryStream stm)
        {
            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            m_level = converter.Int16FromByteArray(stm);
            string s = stm.ReadByte().ToString();
            try
            {
                m_type = (FuntreeNodeType)Enum.Parse(typeof(FuntreeNodeType), s);
            }
            catch
            {
                throw new FPFormatException("Unknown function tree node type", s);
            }
            stm.Position += 1;
            m_numFPWinBytes = converter.Int32FromByteArray(stm);

            int nameLen = m_functionPanelFile.Constants.MAX_FNODE_NAME_LEN + 1;
            byte[] ba = new byte[nameLen];
            stm.Read(ba, 0, nameLen);
            char[] ca = new char[nameLen];
            for (int i = 0; i < ca.Length; i++)
                ca[i] = Convert.ToChar(ba[i]);
            m_name = new string(ca).TrimEnd('\0');
        }

        // Save to stream; a name longer than the field is cut to fit
        internal void Save(BinaryWriter writer)
        {
            ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);
            writer.Write(converter.Int16ToByteArray((short)Level));
            writer.Write((byte)Type);
            writer.Write((byte)0);
            writer.Write(converter.Int32ToByteArray(NumFPWinBytes));

            byte[] field = new byte[m_functionPanelFile.Constants.MAX_FNODE_NAME_LEN + 1];
            byte[] name = StringUtility.UnicodeToANSI(Name, false);
            Array.Copy(name, field, Math.Min(name.Length, field.Length - 1));
            writer.Write(field);
        }
    }
}

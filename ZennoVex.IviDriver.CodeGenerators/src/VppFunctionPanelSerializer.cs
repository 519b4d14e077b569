/*
 * Reads and writes a function panel description held in two files: a binary panel file and a
 * line-based text sub file. The static FunctionPanelSerializer is the entry point: it builds a
 * FunctionPanelFile from a stream or a FunctionPanelSubFile from a reader, then calls their Load,
 * or calls Save to write one back out. The binary load seeks to absolute offsets taken from the
 * tree header, reads the user data types, and rebuilds the node tree from a flat list of levelled
 * records. It then reads one window record per window node, in the order GetAllNodes returns them.
 * Save writes the same sections in that order and stores each section's offset back on the header
 * before the header's FinalSave runs. The sub file load joins continuation lines and then sorts
 * each line into value sets, functions, classes or attributes by its first character.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using ZennoVex.Utility;


namespace ZennoVex.IviDriver.CodeGenerators
{
    #region Function Panel Serializer

    namespace VppFunctionPanelSerializer
    {
        #region FPSubValueSet

        /// <summary>
        /// Named value sets in insertion order, keyed by each set's Name through GetKey, so a set
        /// can be reached either by position or by name.
        /// </summary>
        [Serializable]
        public class FPSubValueSetCollection : OrderedHashtable
        {
            internal FPSubValueSetCollection()
            {
            }

            // Overrides for OrderedHashable
            protected override object GetKey(Object val)
            {
                // The as-cast gives null for anything that is not an FPSubValueSet, so adding such
                // an item fails here with a NullReferenceException instead of being stored under a
                // null key.
                return (val as FPSubValueSet).Name;
            }

            // Typesafe Indexers
            public FPSubValueSet this[int index]
            {
                // Position-based access goes through List, so the index follows insertion order;
                // the string indexer below goes through the name key instead.
                get { return this.List[index] as FPSubValueSet; }
                set { this.List[index] = value; }
            }

            public FPSubValueSet this[string name]
            {
                // A missing name gives null here, because the as-cast turns whatever the base
                // lookup returns into null.
                get { return base[name] as FPSubValueSet; }
                set { base[name] = value; }
            }

            // Typesafe Collection Methods
            public int Add(FPSubValueSet obj)
            {
                // Returns the position at which the set was stored in List.
                return this.List.Add(obj);
            }

            public void Remove(FPSubValueSet obj)
            {
                this.List.Remove(obj);
            }

            public bool Contains(FPSubValueSet obj)
            {
                return this.List.Contains(obj);
            }

            public void Insert(int index, FPSubValueSet obj)
            {
                this.List.Insert(index, obj);
            }
        }
        #endregion

        #region FPSubValueSetConstantValue
        // Individual constant value inside a value set - e.g. "v2" has IVIA_VAL_BOOLEAN
        public class FPSubValueSetConstantValue
        {
            protected string m_name;
            protected string m_value;

            protected string m_helpText;

            // Parent
            protected FPSubValueSet m_parentValueSet;
            

            /// <summary>
            /// A constant keeps a reference to the set that owns it; nothing here adds the constant
            /// to that set's collection.
            /// </summary>
            public FPSubValueSetConstantValue(string name, string val,string helpText, FPSubValueSet parentValueSet)
            {
                m_name = name;
                m_value = val;

                m_helpText = helpText;

                m_parentValueSet = parentValueSet;
            }

            public string Name
            {
                get { return m_name; }
            }

            public string Value
            {
                get { return m_value; }
            }

            public string HelpText
            {
                get { return m_helpText; }
            }

            public FPSubValueSet ParentValueSet
            {
                get { return m_parentValueSet; }
            }

            // Save to string
            public void Save(TextWriter writer)
            {
                if (writer == null)
                    throw new ArgumentNullException("writer");

                // The name and value go on a single tab-indented line, with the help text on the
                // lines below it at a shallower indent.
                writer.WriteLine("			 {0}   {1}", Name, Value);

                // Write help text, if any
                string text = FPHelpText.Format(HelpText);
                // An empty formatted help text writes nothing, so a constant with no help takes up
                // only one line.
                if (text != string.Empty)
                {
                    // Every Environment.NewLine is first turned into a bare \n so the text can be
                    // split on one character. With a "\r\n" newline, "a\r\nb" becomes "a\nb" and
                    // is written as the two lines "a" and "b", with no stray '\r'.
                    text = text.Replace(Environment.NewLine, "\n");
                    foreach (string line in text.Split(new char[] { '\n' }))
                        writer.WriteLine("		  " + line);
                }
            }
        }

        /// <summary>
        /// Same ordered, name-keyed layout as FPSubValueSetCollection, holding the constants of one
        /// value set.
        /// </summary>
        [Serializable]
        public class FPSubValueSetConstantValueCollection : OrderedHashtable
        {
            internal FPSubValueSetConstantValueCollection()
            {
            }

            // Overrides for OrderedHashable
            protected override object GetKey(Object val)
            {
                // The key is the constant's Name, so two constants with the same name in one set
                // collide on that key.
                return (val as FPSubValueSetConstantValue).Name;
            }

            // Typesafe Indexers
            public FPSubValueSetConstantValue this[int index]
            {
                get { return this.List[index] as FPSubValueSetConstantValue; }
                set { this.List[index] = value; }
            }

            public FPSubValueSetConstantValue this[string name]
            {
                get { return base[name] as FPSubValueSetConstantValue; }
                set { base[name] = value; }
            }

            // Typesafe Collection Methods
            public int Add(FPSubValueSetConstantValue obj)
            {
                return this.List.Add(obj);
            }

            public void Remove(FPSubValueSetConstantValue obj)
            {
                this.List.Remove(obj);
            }

            public bool Contains(FPSubValueSetConstantValue obj)
            {
                return this.List.Contains(obj);
            }

            public void Insert(int index, FPSubValueSetConstantValue obj)
            {
                this.List.Insert(index, obj);
            }
        }
        #endregion

        #region FPUserDataType
        /// <summary>
        /// One user-defined data type record from the binary panel file: a type string plus numeric
        /// attributes, read and written as a fixed-size big-endian header followed by the string
        /// bytes.
        /// </summary>
        public class FPUserDataType
        {
            protected FunctionPanelFile m_functionPanelFile;
            protected ushort m_intrinsicType;
            protected ushort m_id;
            protected short m_varNamePos;
            protected short m_dimLenPos;
            protected string m_dataTypeString;

            public FPUserDataType(FunctionPanelFile functionPanelFile)
            {
                m_functionPanelFile = functionPanelFile;
                m_intrinsicType = 0x0000;
                m_id = 0;
                m_varNamePos = 0;
                m_dimLenPos = 0;
                m_dataTypeString = string.Empty;
            }

            /// <summary>
            /// The public properties are int, but the setters cast straight to the 16-bit fields.
            /// In an unchecked context, setting IntrinsicType or Id to 70000 stores 4464 (70000 -
            /// 65536), and setting VarNamePos to 40000 stores -25536.
            /// </summary>
            public int IntrinsicType
            {
                get { return m_intrinsicType; }
                set { m_intrinsicType = (ushort)value; }
            }

            public int Id
            {
                get { return m_id; }
                set { m_id = (ushort)value; }
            }

            public int VarNamePos
            {
                get { return m_varNamePos; }
                set { m_varNamePos = (short)value; }
            }

            public int DimLenPos
            {
                get { return m_dimLenPos; }
                set { m_dimLenPos = (short)value; }
            }

            public string DataTypeString
            {
                get { return m_dataTypeString; }
                set { m_dataTypeString = value; }
            }

            /// <summary>
            /// True only when the type string ends in "[]", after Load has already removed the
            /// substrings shown there.
            /// </summary>
            public bool IsArray
            {
                get { return DataTypeString.EndsWith("[]"); }
            }

            public FunctionPanelFile FunctionPanelFile
            {
                get
                {
                    return m_functionPanelFile;
                }
            }

            // Load from stream
            internal void Load(MemoryStream stm)
            {
                // Skip the first 2 bytes
                stm.Position += 2;

                // Read attributes
                ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);

                // These five 16-bit reads follow the 2 skipped bytes in exactly this order. The
                // length read second decides how many string bytes come after the 12-byte header.
                m_intrinsicType = converter.UInt16FromByteArray(stm);
                short dataTypeStringLength = converter.Int16FromByteArray(stm);
                m_id = converter.UInt16FromByteArray(stm);
                m_varNamePos = converter.Int16FromByteArray(stm);
                m_dimLenPos = converter.Int16FromByteArray(stm);

                // Read data type string
                byte[] dataTypeStringBuff = new Byte[dataTypeStringLength + 1];
                // The buffer is one byte longer than the string. That extra byte stays zero and
                // becomes a trailing NUL char, which the TrimEnd below removes again.
                stm.Read(dataTypeStringBuff, 0, dataTypeStringLength);
                Char[] dataTypeStringChars = new Char[dataTypeStringLength + 1];
                // Each byte becomes the char with the same numeric code, so a byte above 127 maps
                // to the Latin-1 char with that code; no code page is applied.
                for (int i = 0; i < dataTypeStringChars.Length; i++)
                    dataTypeStringChars[i] = Convert.ToChar(dataTypeStringBuff[i]);
                // Only trailing NUL chars are removed. A NUL inside the stored length stays part
                // of the string.
                m_dataTypeString = new string(dataTypeStringChars).TrimEnd(new Char[] { Char.MinValue });

                // Both substrings are removed wherever they occur, so the stored DataTypeString
                // can differ from the bytes on disk, and Save writes this shortened form back.
                m_dataTypeString = m_dataTypeString.Replace("driver_int", string.Empty);
                m_dataTypeString = m_dataTypeString.Replace("driver_ptr", string.Empty);
            }

            // Save to stream
            internal void Save(BinaryWriter stm)
            {
                if (stm == null)
                    throw new ArgumentNullException("stm");

                ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);

                // This zero mirrors the 2 bytes that Load skips. Since the value is zero, its byte
                // order makes no difference.
                stm.Write((UInt16)0);
                stm.Write(converter.UInt16ToByteArray((UInt16)IntrinsicType));
                // The length written is the char count of DataTypeString. Load reads back that
                // many bytes, so this matches as long as UnicodeToANSI gives one byte per char.
                stm.Write(converter.Int16ToByteArray((Int16)DataTypeString.Length));
                stm.Write(converter.UInt16ToByteArray((UInt16)Id));
                stm.Write(converter.Int16ToByteArray((Int16)VarNamePos));
                stm.Write(converter.Int16ToByteArray((Int16)DimLenPos));
                // The string bytes follow the header with no terminator. Load finds their end from
                // the length field alone.
                stm.Write(StringUtility.UnicodeToANSI(DataTypeString, false));
            }
        }

        /// <summary>
        /// User data types keyed by their Id, stored as an int, with a linear scan for lookup by
        /// type string.
        /// </summary>
        [Serializable]
        public class FPUserDataTypeCollection : Hashtable
        {
            internal FPUserDataTypeCollection()
            {
            }

            // Typesafe Indexer
            public FPUserDataType this[int id]
            {
                // Casting the id to object calls the base Hashtable indexer. Without the cast this
                // property would call itself without end.
                get { return this[(object)id] as FPUserDataType; }
                set { this[(object)id] = value; }
            }

            // Typesafe Indexer by Data Type String
            public FPUserDataType this[string dataTypeString]
            {
                get { return LookupByDataTypeString(dataTypeString); }
            }

            // Typesafe Collection Methods
            public void Add(FPUserDataType obj)
            {
                // Uses Hashtable.Add, so a second type with an Id already present throws an
                // ArgumentException rather than replacing the first.
                this.Add(obj.Id, obj);
            }

            public void Remove(int id)
            {
                base.Remove(id);
            }

            public bool Contains(int id)
            {
                return this.ContainsKey(id);
            }

            public bool ContainsKey(int id)
            {
                return base.ContainsKey(id);
            }

            public bool ContainsValue(FPUserDataType obj)
            {
                return base.ContainsValue(obj);
            }

            /// <summary>
            /// Scans every value and returns the first whose DataTypeString matches exactly, or
            /// null if none does. If two types share a string, the winner depends on Hashtable
            /// enumeration order.
            /// </summary>
            public FPUserDataType LookupByDataTypeString(string dataTypeString)
            {
                if (dataTypeString == null)
                    throw new ArgumentNullException("dataTypeString");

                // An empty string is rejected with the same ArgumentNullException as null.
                if (dataTypeString == string.Empty)
                    throw new ArgumentNullException("dataTypeString");

                foreach (FPUserDataType obj in this.Values)
                    if (obj.DataTypeString == dataTypeString)
                        return obj;

                return null;
            }
        }
        #endregion

        #region FPWin
        /// <summary>
        /// Window record of one window node: optional help text plus the function panels shown in
        /// that window, with its binary layout matched by Load and Save.
        /// </summary>
        public class FPWin
        {
            protected FunctionTreeNode m_parentNode;
            protected string m_helpText;
            protected FPPanelCollection m_functionPanels;

            internal FPWin(FunctionTreeNode parentNode)
            {
                m_parentNode = parentNode;
                m_helpText = string.Empty;
                m_functionPanels = new FPPanelCollection();
            }

            public FunctionTreeNode ParentNode
            {
                get { return m_parentNode; }
            }

            public string HelpText
            {
                get { return m_helpText; }
            }

            public FPPanelCollection FunctionPanels
            {
                get { return m_functionPanels; }
            }

            // Load from stream
            internal void Load(MemoryStream stm)
            {
                ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);

                // Read Help Text
                int helpTextPtr = converter.Int32FromByteArray(stm);
                long currentPos = 0;
                // The first four bytes are an absolute stream offset to the help text, and a
                // negative value means there is none. The reader jumps there, loads the text, then
                // returns to the saved position so that the fields after the pointer are read in
                // sequence.
                if (helpTextPtr >= 0)
                {
                    currentPos = stm.Position;
                    stm.Position = helpTextPtr;
                    LoadHelpText(stm);
                    stm.Position = currentPos;
                }

                // Skip extra 4 bytes
                stm.Position += 4;

                // The panel count sits between two skipped gaps: 4 bytes before it and 2 bytes
                // after it.
                short numPanels = converter.Int16FromByteArray(stm);

                // Skip extra 2 bytes
                stm.Position += 2;

                // The panel layout depends on the file's version. Reaching this header through
                // ParentNode needs the node to belong to a FunctionPanelFile whose header is
                // already loaded.
                int majorVersion = ParentNode.FunctionPanelFile.FunctionTreeHdr.MajorVersion;
                int minorVersion = ParentNode.FunctionPanelFile.FunctionTreeHdr.MinorVersion;

                // Read Function panels
                for (int i = 0; i < numPanels; i++)
                {
                    FPPanel panel = null;
                    // Major version 4 uses FPPanel41 and 5 uses FPPanel51. The minor version is
                    // read only for the error message.
                    if (majorVersion == 4)
                    {
                        panel = new FPPanel41(this);
                    }
                    else if (majorVersion == 5)
                    {
                        panel = new FPPanel51(this);
                    }
                    else
                    {
                        // Any other major version ends the whole load with FPFormatException, even
                        // if the panel count is zero.
                        throw new FPFormatException(string.Format("Currently Support only VPP 4.1 version (case04)but {0}-{1} was designated.Therefore The serialization processing was stopped.", majorVersion, minorVersion));
                    }
                    panel.Load(stm);
                    m_functionPanels.Add(panel);
                }
            }

            /// <summary>
            /// Expects the stream to be positioned at the help text record already. Load takes care
            /// of the seek and of restoring the position afterwards.
            /// </summary>
            protected void LoadHelpText(MemoryStream stm)
            {
                // Read text
                FPHelpText helpText = new FPHelpText();
                helpText.Load(stm);
                m_helpText = helpText.Text;
            }

            // Save to stream
            protected internal void Save(BinaryWriter writer)
            {
                if (writer == null)
                    throw new ArgumentNullException("writer");

                ByteArrayConverter converter = new ByteArrayConverter(EndianFormat.BigEndian);

                // A help pointer of -1 is written no matter what HelpText holds, so reloading this
                // record reads no window help text.
                writer.Write(converter.Int32ToByteArray(-1));
                writer.Write((Int16)0);
                writer.Write((Int16)0);
                // Two zero Int16 values fill the 4-byte gap before the count and one fills the
                // 2-byte gap after it, so the layout Load expects is kept.
                writer.Write(converter.Int16ToByteArray((Int16)FunctionPanels.Count));
                writer.Write((Int16)0);

                // Each panel writes itself right after the record header, in the order
                // FunctionPanels.Values enumerates them.
                foreach (FPPanel panel in FunctionPanels.Values)
                    panel.Save(writer);
            }
        }
        #endregion

        #region FunctionPanel File
        /// <summary>
        /// In-memory model of the binary panel file: the tree header, user data types, node tree,
        /// version-specific constants and auto-load list.
        /// </summary>
        public class FunctionPanelFile
        {
            protected FunctionTreeHdr m_functionTreeHdr;
            protected FPUserDataTypeCollection m_userDataTypes;
            protected FunctionTreeNode m_rootNode;
            protected FPConstants m_constants;
            protected FPAutoLoadList m_autoLoadList;

            // Field for parameter code deisgner
            protected internal EventHandler m_serializationWarningEventHandler;

            /// <summary>
            /// Constants and the root node stay null until Load or the public constructor sets
            /// them, so the tree cannot be used before one of them has run.
            /// </summary>
            internal FunctionPanelFile(EventHandler serializationWarningEventHandler)
            {
                m_functionTreeHdr = new FunctionTreeHdr(this);
                m_userDataTypes = new FPUserDataTypeCollection();
                m_constants = null;
                m_autoLoadList = new FPAutoLoadList(this);

                m_rootNode = null;

                m_serializationWarningEventHandler = serializationWarningEventHandler;
            }

            // Constructor for function panel file converter
            public FunctionPanelFile(int majorVersion, int minorVersion, EventHandler serializationWarningEventHandler)
                : this(null)
            {
                // Only the version pairs 4.0, 4.1, 5.1 and 9.0 are accepted here; any other pair
                // throws NotSupportedException.
                if ((majorVersion == 4) && (minorVersion == 0))
                {
                    m_constants = new FPConstants40();
                }
                else if ((majorVersion == 4) && (minorVersion == 1))
                {
                    m_constants = new FPConstants41();
                }
                else if ((majorVersion == 5) && (minorVersion == 1))
                {
                    m_constants = new FPConstants51();
                }
                else if ((majorVersion == 9) && (minorVersion == 0))
                {
                    m_constants = new FPConstants90();
                }
                else
                {
                    throw new NotSupportedException(string.Format("Can't support major version(={0}) and minor version(={1}).", majorVersion, minorVersion));
                }
            }

            public FunctionTreeHdr FunctionTreeHdr
            {
                get { return m_functionTreeHdr; }
            }

            public FPUserDataTypeCollection UserDataTypes
            {
                get { return m_userDataTypes; }
            }

            public FunctionTreeNode RootNode
            {
                get { return m_rootNode; }
                set { m_rootNode = value; }
            }

            public FPConstants Constants
            {
                get { return m_constants; }
                set { m_constants = value; }
            }

            public FPAutoLoadList AutoLoadList
            {
                get { return m_autoLoadList; }
            }

            // Function to return a sorted list of all of the nodes
            public FunctionTreeNode[] GetAllNodes()
            {
                // Builds the list depth first, starting from the root, so every node in the tree
                // is included before the sort.
                ArrayList nodeList = new ArrayList();
                nodeList.Add(RootNode); // Start with the root node
                GetChildNodes(RootNode, nodeList);

                // Store Initialize, Utility nodes if they exist
                FunctionTreeNode init = null, util = null, event_ = null;
                // Looks for three nodes by exact full name: root name + Separator + "Initialize",
                // that path + Separator + "Options", and root name + Separator + "Event". The loop
                // stops early once all three have been found.
                foreach (FunctionTreeNode node in nodeList)
                {
                    if (node.FullName == RootNode.Name + RootNode.Separator + "Initialize")
                    {
                        init = node;
                    }
                    else if (node.FullName == RootNode.Name + RootNode.Separator + "Initialize" + RootNode.Separator + "Options")
                    {
                        util = node;
                    }
                    else if (node.FullName == RootNode.Name + RootNode.Separator + "Event")
                    {
                        event_ = node;
                    }
                    // Any of the three that is never found stays null, which decides which branch
                    // below applies.
                    if (init != null && util != null && event_ != null)
                        break;
                }

                // Remove Initialize/Utility nodes from list so that they can be appened at the end or inserted after class
                if (init != null && util != null && event_ != null)
                {
                    // The nodes are taken out only when Initialize and Event both exist, with or
                    // without Options. In any other combination they are sorted along with the
                    // rest and not moved.
                    nodeList.Remove(init);
                    nodeList.Remove(util);
                    nodeList.Remove(event_);
                }
                else if (init != null && event_ != null)
                {
                    nodeList.Remove(init);
                    nodeList.Remove(event_);
                }

                // Sort them correctly
                nodeList.Sort(new FunctionTreeNodeComparer());

                // Insert Initialize/Utility nodes if they exist
                if (init != null && util != null && event_ != null)
                {
                    // After sorting, Initialize goes to index 1 and Options to index 2, directly
                    // after whatever node sorts first, and Event goes to the end. For a sorted
                    // list [R, A, B] this gives [R, Initialize, Options, A, B, Event].
                    nodeList.Insert(1, init);
                    nodeList.Insert(2, util);
                    nodeList.Add(event_);
                }
                else if (init != null && event_ != null)
                {
                    nodeList.Insert(1, init);
                    nodeList.Add(event_);
                }

                // Convert sorted node list into an array
                return (FunctionTreeNode[])nodeList.ToArray(typeof(FunctionTreeNode));
            }

            // Recursive private function to get all child nodes depth first in the tree
            protected void GetChildNodes(FunctionTreeNode parentNode, ArrayList nodes)
            {
                // Each child is added before its own children, giving pre-order depth-first order.
                foreach (FunctionTreeNode node in parentNode.ChildNodes)
                {
                    nodes.Add(node);
                    GetChildNodes(node, nodes);
                }
            }


            // Function to find a function node based on the function name
            public FunctionTreeNode FindNode(string functionName)
            {
                // Goes through all nodes in GetAllNodes order and returns the first Window node
                // whose panel's FunctionName matches exactly, or null if none does. Each call
                // rebuilds and sorts the full node list.
                FunctionTreeNode retFunctionNode = null;
                FunctionTreeNode[] nodeList = this.GetAllNodes();

                foreach (FunctionTreeNode functionNode in nodeList)
                {
                    // Only Window nodes are checked, because the match is made on the node's
                    // FunctionPanel.
                    if (functionNode.Type == FuntreeNodeType.Window)
                    {
                        if (functionNode.FunctionPanel.FunctionName == functionName)
                        {
                            retFunctionNode = functionNode;
                            break;
                        }
                    }
                }

                return retFunctionNode;
            }

            // Load from stream
            internal void Load(MemoryStream stm)
            {
                // Read header
                m_functionTreeHdr.Load(stm);

                // Create constants
                if ((m_functionTreeHdr.MajorVersion == 4) && (m_functionTreeHdr.MinorVersion == 0))
                {
                    m_constants = new FPConstants40();
                }
                else if ((m_functionTreeHdr.MajorVersion == 4) && (m_functionTreeHdr.MinorVersion == 1))
                {
                    m_constants = new FPConstants41();
                }
                else if ((m_functionTreeHdr.MajorVersion == 5) && (m_functionTreeHdr.MinorVersion == 1))
                {
                    m_constants = new FPConstants51();
                }
                else
                {
                    // Unlike the public constructor, any version other than 4.0, 4.1 and 5.1 falls
                    // back to FPConstants90 instead of throwing.
                    m_constants = new FPConstants90();
                }

                // Set stream position
                stm.Position = m_functionTreeHdr.UserDataTypeSaveOffset;

                // Read user defined data types
                for (int i = 0; i < m_functionTreeHdr.NumUserDataTypes; i++)
                {
                    // The types are read one after another from UserDataTypeSaveOffset. Each Load
                    // leaves the stream at the start of the next one.
                    FPUserDataType item = new FPUserDataType(this);
                    item.Load(stm);
                    m_userDataTypes.Add(item);
                }

                // Set stream position
                stm.Position = m_functionTreeHdr.TreeSaveOffset;

                // Read Root Node in temp spot
                m_rootNode = new FunctionTreeNode(this);
                // A placeholder root is created so that currentNode is never null. When the
                // level-0 record arrives, it is loaded into this same object, so anything already
                // holding m_rootNode stays valid.
                FunctionTreeNode currentNode = m_rootNode;

                // Read tree
                for (int i = 0; i < m_functionTreeHdr.NumNodes; i++)
                {
                    // Create new node and load values
                    FunctionTreeNode node = new FunctionTreeNode(this);
                    // The start position is kept so that a level-0 record can be read a second
                    // time into the existing root object.
                    long position = stm.Position;
                    node.Load(stm);

                    // Replace root node now
                    if (node.Level == 0)
                    {
                        // The record is reread into m_rootNode and the temporary node is thrown
                        // away. currentNode stays on the root, so the next level-1 node becomes
                        // its child.
                        stm.Position = position;
                        m_rootNode.Load(stm);
                        continue;
                    }

                    // Add child node
                    if (node.Level == currentNode.Level + 1)
                    {
                        // A node one level deeper than the previous node is added as that node's
                        // child.
                        currentNode.ChildNodes.Add(node);
                    }
                    else // Move backwards to find a parent node
                    {
                        // Otherwise the parent is found by walking up ParentNode links: the new
                        // node's parent sits (currentNode.Level - node.Level) levels above
                        // currentNode's parent.
                        int moveBackNumLevels = 0;

                        // See how many levels we need to move up
                        moveBackNumLevels = currentNode.Level - node.Level;

                        // Move to the parent node
                        FunctionTreeNode parentNode = currentNode.ParentNode;
                        // Example: currentNode is at level 3 and the new node is at level 2.
                        // moveBack is 1, so the walk starts at the level-2 parent, climbs once to
                        // level 1, and the new node goes there. A sibling at the same level 3
                        // gives moveBack 0 and stays under the level-2 parent.
                        for (int j = 0; j < moveBackNumLevels; j++)
                            parentNode = parentNode.ParentNode;

                        // Add child to that node
                        parentNode.ChildNodes.Add(node);
                    }

                    // Set current node for later
                    currentNode = node;
                }

                // Move to first of the windows offset
                stm.Position = m_functionTreeHdr.WinInfoFirstSaveOffset;

                // Go through all nodes and get associated help text and windows
                foreach (FunctionTreeNode node in this.GetAllNodes())
                {
                    // Window records are read one after another, without seeking between them.
                    // That only works because they were written in this same GetAllNodes order, so
                    // a change to that sort changes which node gets which record.
                    if (node.Type == FuntreeNodeType.Window)
                    {
                        FPWin winInfo = new FPWin(node);
                        winInfo.Load(stm);
                        node.Window = winInfo;
                    }
                }

                // Load auto load list if exists
                int autoLoadListOffset = m_functionTreeHdr.AutoLoadListOffset;
                // An offset of zero or less means there is no auto-load list, and it is not read.
                if (autoLoadListOffset > 0) // offset never less than 0 
                {
                    stm.Position = autoLoadListOffset;
                    m_autoLoadList.Load(stm);
                }
            }

            // Save to stream
            internal void Save(BinaryWriter writer)
            {
                // Sections go out in a fixed order: header, user data types, class help, window
                // help and controls, window records, tree nodes, and finally the header update.
                // Each offset is taken from the stream position just before its section is
                // written.
                if (writer == null)
                    throw new ArgumentNullException("writer");

                // Save header
                m_functionTreeHdr.Save(writer);

                // Save user defined data types (specify number if non exist)
                m_functionTreeHdr.UserDataTypeSaveOffset = (UserDataTypes.Count > 0) ? (int)writer.BaseStream.Position : 0;

                // Save user defined data types
                foreach (FPUserDataType item in UserDataTypes.Values)
                    item.Save(writer);

                // Save help text for classes
                FunctionTreeNode[] nodeList = GetAllNodes();
                // Help text for Class and View nodes is written here, but its position is not
                // stored anywhere in this method.
                foreach (FunctionTreeNode node in nodeList)
                {
                    // Save help for class
                    if (node.Type == FuntreeNodeType.Class || node.Type == FuntreeNodeType.View)
                    {
                        if (node.HelpText != string.Empty)
                        {
                            FPHelpText text = new FPHelpText(node.HelpText);
                            text.Save(writer);
                        }
                    }
                }

                // Save help text for windows (this will skip nodes that aren't windows in the function below)
                foreach (FunctionTreeNode node in nodeList)
                {
                    if (node.Type == FuntreeNodeType.Window)
                    {
                        // Save help for window
                        FPPanel panel = node.FunctionPanel;
                        // A panel with help text stores the position of that text in
                        // HelpTextOffset; a panel without help text keeps its old offset.
                        if (panel.HelpText != string.Empty)
                        {
                            panel.HelpTextOffset = (int)writer.BaseStream.Position;
                            FPHelpText text = new FPHelpText(panel.HelpText);
                            text.Save(writer);
                        }

                        // Save help for controls
                        foreach (FPCtrl ctrl in panel.Controls)
                        {
                            if (ctrl.HelpText != string.Empty)
                            {
                                // Each control's help text gets its own offset in the same way,
                                // and controls without help text write nothing here.
                                ctrl.HelpTextOffset = (int)writer.BaseStream.Position;
                                FPHelpText text = new FPHelpText(ctrl.HelpText);
                                text.Save(writer);
                            }
                        }

                        // Save control list
                        panel.ControlListOffset = (panel.Controls.Count > 0) ? (int)writer.BaseStream.Position : -1;
                        // ControlListOffset was set to the current position, or to -1 when the
                        // panel has no controls. All control records come first, then every
                        // control's specific values, as two separate passes in the same order.
                        foreach (FPCtrl ctrl in panel.Controls)
                            ctrl.Save(writer);

                        // Save control values
                        foreach (FPCtrl ctrl in panel.Controls)
                            ctrl.SpecificCtrl.Save(writer);
                    }
                }

                // Save function panel windows
                m_functionTreeHdr.WinInfoFirstSaveOffset = (int)writer.BaseStream.Position;
                foreach (FunctionTreeNode node in nodeList)
                {
                    if (node.Type == FuntreeNodeType.Window)
                    {
                        // The byte count of each window record is measured from the stream
                        // position and stored on the node. Nodes are written later, so that count
                        // is already set when the node writes itself.
                        long currPos = writer.BaseStream.Position;
                        node.Window.Save(writer);
                        node.NumFPWinBytes = (int)(writer.BaseStream.Position - currPos);
                    }
                }
                // The window section's total size is the distance from its first record to the
                // current position.
                m_functionTreeHdr.WinInfoTotNumBytes = (int)writer.BaseStream.Position - m_functionTreeHdr.WinInfoFirstSaveOffset;

                // Save nodes
                m_functionTreeHdr.TreeSaveOffset = (int)writer.BaseStream.Position;
                // Nodes go last, so every offset and window size stored on them has been set. The
                // header's FinalSave runs after this, once all of its offset fields have been
                // assigned.
                foreach (FunctionTreeNode node in nodeList)
                    node.Save(writer);

                // Finalize the Save (things like setting the auto load list offset)
                m_functionTreeHdr.FinalSave(writer);
            }

        }
        #endregion

        #region FunctionPanelSerializer
        /// <summary>
        /// Entry points for reading and writing the two file kinds. Each checks its arguments and
        /// hands the work to the model's own Load or Save.
        /// </summary>
        public static class FunctionPanelSerializer
        {
            // Deserialization function that accepts a valid ".fp" function panel file and returns a fully populated FunctionPanelFile object
            public static FunctionPanelFile DeserializeFunctionPanelFile(string fpPath, EventHandler serializationWarningEventHandler)
            {
                if (fpPath == null)
                    throw new ArgumentNullException("fpPath");

                if (fpPath == string.Empty)
                    throw new ArgumentException("fpPath");

                // Read in .fp and .fp.sub files
                FunctionPanelFile retObj = null;

                // The stream is opened read-only and closed when the using block ends. Only the
                // in-memory copy is used after that.
                using (Stream binStm = File.Open(fpPath, FileMode.Open, FileAccess.Read))
                {
                    // Read full contents into memory
                    byte[] buffer = new byte[binStm.Length];
                    // The whole file is copied into a MemoryStream, so Load can jump freely to the
                    // absolute offsets stored in the header.
                    binStm.Read(buffer, 0, (int)binStm.Length);
                    MemoryStream memStm = new MemoryStream(buffer);

                    // Load Contents
                    retObj = new FunctionPanelFile(serializationWarningEventHandler);
                    // The handler is passed through the internal constructor and stored on the
                    // model before Load runs.
                    retObj.Load(memStm);
                }

                return retObj;
            }

            // Deserialization function that accepts a valid ".fp.sub" function panel sub file and returns a fully populated FunctionPanelSubFile object
            public static FunctionPanelSubFile DeserializeFunctionPanelSubFile(string fpSubPath, EventHandler serializationWarningEventHandler)
            {
                if (fpSubPath == null)
                    throw new ArgumentNullException("fpSubPath");

                if (fpSubPath == string.Empty)
                    throw new ArgumentException("fpSubPath");

                // Read in .fp and .fp.sub files
                FunctionPanelSubFile retObj = null;

                // The sub file is read as text through a StreamReader, whose default encoding
                // applies.
                using (TextReader textStm = new StreamReader(fpSubPath))
                {
                    // Load Contents
                    retObj = new FunctionPanelSubFile(serializationWarningEventHandler);
                    retObj.Load(textStm);
                }

                // Return the extracted sub file
                return retObj;
            }

            // Serialization function that accepts a FunctionPanelFile object and serializes it to a valid
            public static void SerializeFunctionPanelFile(FunctionPanelFile fpFile, BinaryWriter writer)
            {
                if (fpFile == null)
                    throw new ArgumentNullException("fpFile");

                if (writer == null)
                    throw new ArgumentNullException("writer");

                // Save to Binary format (there's an open issue here is that we need to Save() to determine how much size we'll need to Save to the Header)
                fpFile.Save(writer);
            }

            // Serialization function that accepts a FunctionPanelSubFile object and serializes it to a valid
            public static void SerializeFunctionPanelSubFile(FunctionPanelSubFile fpSubFile, TextWriter writer)
            {
                if (fpSubFile == null)
                    throw new ArgumentNullException("fpSubFile");

                if (writer == null)
                    throw new ArgumentNullException("writer");

                // Save to Text format
                fpSubFile.Save(writer);
            }
        }
        #endregion

        #region Function Panel SubFile
        // Subdir containing items in tree
        public class FunctionPanelSubFile
        {
            /// <summary>
            /// In-memory model of the text sub file: a header, then value sets, functions,
            /// top-level classes and top-level attributes. Nested classes and attributes hang off
            /// their parent class.
            /// </summary>
            protected FPSubHeader m_header;
            protected FPSubValueSetCollection m_valueSets;
            protected FPSubFunctionCollection m_functions;
            protected FPSubClassCollection m_classes;
            protected FPSubAttributeCollection m_attributes;

            // Field for parameter code deisgner
            protected internal EventHandler m_serializationWarningEventHandler;

            // Constructor
            public FunctionPanelSubFile(EventHandler serializationWarningEventHandler)
            {
                // Create default header
                m_header = new FPSubHeader(this);

                // Create user sets
                m_valueSets = new FPSubValueSetCollection();


                // Create user functions
                m_functions = new FPSubFunctionCollection();


                // Create user classes
                m_classes = new FPSubClassCollection(null);

                // Create user attributess
                m_attributes = new FPSubAttributeCollection(null);

                m_serializationWarningEventHandler = serializationWarningEventHandler;
            }

            public FPSubHeader Header
            {
                get { return m_header; }
            }

            public FPSubValueSetCollection ValueSets
            {
                get { return m_valueSets; }
            }

            public FPSubFunctionCollection Functions
            {
                get { return m_functions; }
            }

            public FPSubClassCollection Classes
            {
                get { return m_classes; }
            }

            public FPSubAttributeCollection Attributes
            {
                get { return m_attributes; }
            }

            // Function to return sorted list of all attributes
            public FPSubAttribute[] GetAllAttributes()
            {
                // Top-level attributes come first. Then each top-level class adds the attributes
                // of all its descendants.
                ArrayList attrs = new ArrayList();
                foreach (FPSubAttribute attr in this.Attributes.Values)
                    attrs.Add(attr);
                foreach (FPSubClass subClass in this.Classes.Values)
                    this.GetChildAttributes(subClass, attrs);

                return (FPSubAttribute[])attrs.ToArray(typeof(FPSubAttribute));
            }

            // Recursive function to retrieve child attributes
            protected void GetChildAttributes(FPSubClass parentClass, ArrayList attrs)
            {
                // The child classes are handled before the class's own attributes, so the deepest
                // attributes come first within each branch.
                foreach (FPSubClass subClass in parentClass.ChildClasses.Values)
                    GetChildAttributes(subClass, attrs);
                foreach (FPSubAttribute attr in parentClass.ChildAttributes.Values)
                    attrs.Add(attr);
            }

            // Function to find an atribute based on the attribute name
            public FPSubAttribute FindAttribute(string attributeName)
            {
                FPSubAttribute retAttribute = null;
                FPSubAttribute[] attributeList = this.GetAllAttributes();

                foreach (FPSubAttribute functionAttribute in attributeList)
                {
                    // The match is on ConstantName, not on the attribute's name, and the first
                    // match in GetAllAttributes order wins. If none matches, the result is null.
                    if (functionAttribute.ConstantName == attributeName)
                    {
                        retAttribute = functionAttribute;
                        break;
                    }
                }
                return retAttribute;
            }

            // Load from textstream
            internal void Load(TextReader stm)
            {
                // Load Header
                m_header.Load(stm);

                // Concatenate lines into a full buffer
                StringCollection lines = new StringCollection();
                // Logical items can span several physical lines. A line that starts with
                // whitespace continues the previous item and is appended to it without a
                // separator.
                string prevLine = string.Empty;
                string line;
                // The header has already taken its own lines from the reader, so this loop starts
                // right after them.
                while ((line = stm.ReadLine()) != null)
                {
                    // Skip blank lines
                    if (line == string.Empty)
                        continue;

                    // See if this is contiuation of a line
                    if (char.IsWhiteSpace(line[0]))
                    {
                        // Skip blank lines or lines that start too early at beginning
                        if (prevLine != string.Empty)
                            prevLine += line;
                    }
                    else
                    {
                        // A line that does not start with whitespace closes the pending item and
                        // begins a new one. Continuation lines seen before any item has started
                        // are dropped.
                        if (prevLine != string.Empty)
                            lines.Add(prevLine);
                        prevLine = line;
                    }
                }
                // The last pending item is added after the reader runs out, since no later line is
                // left to close it.
                if (prevLine != string.Empty)
                    lines.Add(prevLine);

                // Tracks the most recent class, which decides where '2' and '3' lines are
                // attached. It stays null until a '1' line that parses as a class.
                FPSubClass currentSubClass = null;
                foreach (string itemLine in lines)
                {
                    // Create an item by looking at the first character only, which outlines the item type
                    switch (itemLine[0])
                    {
                        // Create ValueSet from "v" starting item
                        case 'v':
                            // Lines beginning with 'v' become value sets.
                            FPSubValueSet valueSet = new FPSubValueSet(this);
                            valueSet.Load(itemLine);
                            // If the name is already taken, the later set is dropped and the first
                            // one kept.
                            if (!ValueSets.ContainsKey(valueSet.Name))
                                ValueSets.Add(valueSet);
                            break;
                        case '0':
                            // Lines beginning with '0' become functions, added in file order with
                            // no check for duplicates.
                            FPSubFunction subFunction = new FPSubFunction(this);
                            subFunction.Load(itemLine);
                            Functions.Add(subFunction);
                            break;
                        // A '1' line with six or more parsed words is a top-level attribute. A
                        // shorter one is a top-level class and becomes the current class.
                        case '1':
                            // Parse user item into seperate words and create the right type of item
                            if (FPSubItem.ParseItemText(itemLine).Length >= 6)
                            {
                                FPSubAttribute subAttr = new FPSubAttribute(this);
                                subAttr.Load(itemLine);
                                Attributes.Add(subAttr);
                            }
                            else
                            {
                                FPSubClass subClass = new FPSubClass(this);
                                subClass.Load(itemLine);
                                Classes.Add(subClass);
                                currentSubClass = subClass;
                            }
                            break;
                        case '2':
                            // '2' lines that come before any class are skipped, because there is
                            // nothing to attach them to.
                            if (currentSubClass == null)
                                continue;
                            // Parse user item into seperate words and create the right type of item
                            if (FPSubItem.ParseItemText(itemLine).Length >= 6)
                            {
                                FPSubAttribute subAttr = new FPSubAttribute(this);
                                subAttr.Load(itemLine);
                                // Where the attribute goes depends on its level compared with the
                                // current class. A difference of 0 puts it under the class's
                                // parent, 1 puts it under the class itself, and -1 puts it under
                                // the grandparent.
                                int numIndents = subAttr.Level - currentSubClass.Level;
                                if (numIndents == 0)
                                {
                                    currentSubClass.ParentClass.ChildAttributes.Add(subAttr);
                                }
                                else if (numIndents == 1)
                                {
                                    currentSubClass.ChildAttributes.Add(subAttr);
                                }
                                else if (numIndents == -1)
                                {
                                    // Level differences other than 0, 1 and -1 fall through every
                                    // branch, so the attribute is parsed but not stored.
                                    currentSubClass.ParentClass.ParentClass.ChildAttributes.Add(subAttr);
                                }
                            }
                            else
                            {
                                FPSubClass subClass = new FPSubClass(this);
                                subClass.Load(itemLine);
                                // A class at the same level becomes a sibling under the current
                                // parent, and one a level deeper becomes a child. Any other
                                // difference leaves it unattached.
                                int numIndents = subClass.Level - currentSubClass.Level;
                                if (numIndents == 0)
                                {
                                    currentSubClass.ParentClass.ChildClasses.Add(subClass);
                                }
                                else if (numIndents == 1)
                                {
                                    currentSubClass.ChildClasses.Add(subClass);
                                }
                                // The new class becomes current even if it was not attached
                                // anywhere, so later lines are compared against it.
                                currentSubClass = subClass;
                            }
                            break;
                        case '3':
                            // Ignore extra sub-attributes of subitems
                            if (currentSubClass == null)
                                continue;
                            else if (currentSubClass.Level != 2)
                                continue;

                            // '3' lines are kept only while the current class is at level 2, and
                            // are then added as its attributes. Everywhere else they are skipped.
                            FPSubAttribute subAttr2 = new FPSubAttribute(this);
                            subAttr2.Load(itemLine);
                            currentSubClass.ChildAttributes.Add(subAttr2);
                            break;

                        default:
                            // Any other first character aborts the whole load with
                            // FPFormatException, and the items loaded so far are left as they are.
                            string errorString = string.Format("Expecting to see a '0', '1', '2' or '3' at start of line in FPSub File, but got {0} instead.", itemLine[0]);
                            throw new FPFormatException(errorString);
                    }
                }
            }

            // Save to textstreal
            internal void Save(TextWriter stm)
            {
                // Items are written in a fixed order: the define lines, value sets, functions, the
                // Options class, sorted top-level attributes, then the remaining sorted classes.
                if (stm == null)
                    throw new ArgumentNullException("stm");

                // Save Header

                stm.WriteLine("#define __FUNCTIONS       0");
                // Save writes these define lines itself; m_header is not written out here.
                stm.WriteLine("#define __CLASSES         1");
                stm.WriteLine("#define __ATTRIBUTES         2");

                // Save Value Sets
                foreach (FPSubValueSet valueSet in ValueSets)
                {
                    // Each value set is preceded by a blank line, and one more blank line follows
                    // the last of them.
                    stm.WriteLine();
                    valueSet.Save(stm);
                }
                stm.WriteLine();

                // Save Functions
                foreach (FPSubFunction function in Functions)
                    function.Save(stm);

                // Save Utility class first, then attributes and the remaining classes
                FPSubClass utilityClass = this.Classes["Initialize" + FPConstants.FunctionTreeNodeSeparator + "Options"];
                // The Options class is looked up among the top-level classes by the name
                // "Initialize" + separator + "Options" and written first when it exists.
                if (utilityClass != null)
                    utilityClass.Save(stm);

                // Top-level attributes are written in the order set by FPSubAttributeComparer,
                // each after a blank line.
                FPSubAttribute[] attributeList = Attributes.GetSortedList(new FPSubAttributeComparer());
                foreach (FPSubAttribute attribute in attributeList)
                {
                    stm.WriteLine();
                    attribute.Save(stm);
                }
                // Classes are written in the order set by FPSubClassComparer, each after a blank
                // line.
                FPSubClass[] classList = Classes.GetSortedList(new FPSubClassComparer());
                foreach (FPSubClass cls in classList)
                {
                    // The Options class is skipped in this loop because it was already written
                    // above.
                    if (cls.Name == ("Initialize" + FPConstants.FunctionTreeNodeSeparator + "Options"))
                        continue;    // Don't want to save this up here again
                    stm.WriteLine();
                    cls.Save(stm);
                }
            }
        }
        #endregion
    }
    #endregion
}

namespace ZennoVex.IviDriver.CodeGenerators.Help.ObjectModel
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a node in the table of contents of a help file.
    /// </summary>
    public class HelpTableOfContentsNode
    {
        #region Private Member Variables
        /// <summary>
        /// Children are not tied to Parent automatically; adding a node here does not set its
        /// parent, nor does setting the parent add it here.
        /// </summary>
        private Collection<HelpTableOfContentsNode> m_childNodes;
        private string m_url;
        private string m_title;
        private Guid m_guid;
        private HelpTableOfContentsNode m_parent;
        /// <summary>
        /// Zero until FinalizeTableOfContents numbers the siblings.
        /// </summary>
        private int m_tocOrder;
        #endregion

        #region Construction
        /// <summary>
        /// Constructor with an empty title and url (calls other constructor with given parameters).
        /// </summary>
        /// <param name="parent">The parent node</param>
        public HelpTableOfContentsNode(HelpTableOfContentsNode parent)
            : this(string.Empty, string.Empty, parent)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">The parent node</param>
        /// <param name="title">The title</param>
        public HelpTableOfContentsNode(string title, HelpTableOfContentsNode parent)
            : this(title, string.Empty, parent)
        {
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">The parent node</param>
        /// <param name="title">The title</param>
        /// <param name="url">The url</param>
        public HelpTableOfContentsNode(string title, string url, HelpTableOfContentsNode parent)
        {
            // Title and url must be non-null but may be empty; the shorter constructors pass empty
            // strings.
            if (null == title)
            {
                throw new ArgumentNullException("title");
            }

            if (null == url)
            {
                throw new ArgumentNullException("url");
            }

            m_childNodes = new Collection<HelpTableOfContentsNode>();
            m_url = url;
            m_title = title;
            // Each instance gets a fresh id, so ids differ between runs and cannot be read back
            // from a saved file.
            m_guid = System.Guid.NewGuid();
            // Null marks a root node.
            m_parent = parent;
        }
        #endregion


        #region Public Properties
        /// <summary>
        /// Gets the child nodes of this TOC item
        /// </summary>
        /// <value>The child nodes to this TOC item.</value>
        public Collection<HelpTableOfContentsNode> ChildNodes
        {
            get { return m_childNodes; }
        }


        /// <summary>
        /// Gets/Sets the Url of the TOC item
        /// </summary>
        /// <value>The url to node</value>
        public string Url
        {
            get
            {
                return m_url;
            }

            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }

                m_url = value;
            }
        }


        /// <summary>
        /// Gets/sets the title of the TOC node
        /// </summary>
        /// <value>The title to the node</value>
        public string Title
        {
            get
            {
                return m_title;
            }

            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }

                m_title = value;
            }
        }


        /// <summary>
        /// Gets the Guid of the TOC node
        /// </summary>
        /// <value>The guid to the node</value>
        public Guid Id
        {
            get
            {
                return m_guid;
            }
        }


        /// <summary>
        /// Gets the parent node of the TOC node. Could be NULL
        /// </summary>
        /// <value>The parent node reference</value>
        public HelpTableOfContentsNode Parent
        {
            get
            {
                return m_parent;
            }
        } 


        /// <summary>
        /// Gets the index of this item within the parent item.
        /// </summary>
        public int TocOrder
        {
            get
            {
                return m_tocOrder;
            }

            // Not validated; FinalizeTableOfContents overwrites any value set here.
            set
            {
                m_tocOrder = value;
            }
        } 
        #endregion
    }
}

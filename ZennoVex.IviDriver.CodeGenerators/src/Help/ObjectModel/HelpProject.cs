namespace ZennoVex.IviDriver.CodeGenerators.Help.ObjectModel
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Describes the state of a help file.
    /// </summary>
    public class HelpProject
    {
        #region Private Member Variables
        /// <summary>
        /// Exposed directly through Topics, so callers add and remove topics on this list
        /// themselves.
        /// </summary>
        private List<HelpTopic> m_topics;
        private List<HelpItem> m_binaries;
        private string m_name;
        private string m_copyright;
        private string m_description;
        private HelpTableOfContents m_hlf_tableOfContents;
        private HelpIndex m_hlf_keywordIndex;
        private string m_title;
        private string m_vendor;
        private string m_product;
        private string m_locale;
        private string m_tocRootContent;
        private string m_tocRootNodeId;
        #endregion


        #region Construction
        /// <summary>
        /// Initializes a new instance of the HelpProject class.
        /// </summary>
        /// <param name="name">Specifies the name of the help file.</param> 
        /// <exception cref="ArgumentNullException"> 
        /// <para><paramref name="name"/> is a null reference (Nothing in Visual Basic).</para>
        /// </exception> 
        public HelpProject(string name) : this(name, "en-gb")
        {
        }

        /// <summary>
        /// Initializes a new instance of the HelpProject class.
        /// </summary>
        /// <param name="name">Specifies the name of the help file.</param>
        /// <param name="locale">Specifies the locale of the help file.</param>
        /// <exception cref="ArgumentNullException"> 
        /// <para><paramref name="name"/> is a null reference (Nothing in Visual Basic).</para>
        /// </exception> 
        public HelpProject(string name, string locale)
        {
            // Only the name is checked; a null locale is accepted and stored.
            if (null == name)
            {
                throw new ArgumentNullException("name");
            }

            m_topics = new List<HelpTopic>();
            m_binaries = new List<HelpItem>();
            m_name = name;
            m_copyright = string.Empty;
            m_description = string.Empty;
            m_hlf_tableOfContents = new HelpTableOfContents();
            // Topics added to Topics are not added to this index automatically; callers must call
            // Index.Add as well.
            m_hlf_keywordIndex = new HelpIndex();

            // Goes through the property, which does no validation.
            this.Locale = locale;
        }
        #endregion


        #region Public Properties
        /// <summary>
        /// Gets or sets the name of the help system.
        /// </summary>
        /// <value>The name of the help system.</value>
        public string Name
        {
            get
            {
                return m_name;
            }

            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }

                m_name = value;
            }
        }

        /// <summary>
        /// Gets or sets the copyright string of the Help system.
        /// </summary>
        /// <value>The copyright string of the Help system.</value>
        public string Copyright
        {
            get
            {
                return m_copyright;
            }


            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }

                m_copyright = value;
            }
        }

        /// <summary>
        /// Gets or sets the description of the Help system.
        /// </summary>
        /// <value>The Description of the Help system.</value>
        public string Description
        {
            get
            {
                return m_description;
            }

            set
            {
                if (null == value)
                {
                    throw new ArgumentNullException("value");
                }

                m_description = value;
            }
        }

        /// <summary>
        /// Gets the topics of the Help system.
        /// </summary>
        /// <value>The Topics of the Help system.</value>
        public List<HelpTopic> Topics
        {
            get
            {
                return m_topics;
            }
        }

        /// <summary>
        /// Gets the binaries of the Help system.
        /// </summary>
        /// <value>The Binaries of the Help system.</value>
        public List<HelpItem> Binaries
        {
            get
            {
                return m_binaries;
            }
        }

        /// <summary>
        /// Gets the table of contents mainly for internal use.
        /// </summary>
        /// <value>The table of contents of the Help system.</value>
        public HelpTableOfContents TableOfContents
        {
            get
            {
                return m_hlf_tableOfContents;
            }
        }

        /// <summary>
        /// Gets the index of the Help system.
        /// </summary>
        /// <value>The index of the Help system.</value>
        public HelpIndex Index
        {
            get
            {
                return m_hlf_keywordIndex;
            }
        }

        /// <summary>
        /// Gets or sets the title of the Help system.
        /// </summary>
        /// <value>The title of the help system.</value>
        public string Title
        {
            get
            {
                return m_title;
            }

            set
            {
                m_title = value;
            }
        }

        /// <summary>
        /// Gets or sets the vendor of the Help system.
        /// </summary>
        /// <value>The vendor of the help system.</value>
        public string Vendor
        {
            get
            {
                return m_vendor;
            }

            set
            {
                m_vendor = value;
            }
        }

        /// <summary>
        /// Gets or sets the produt of the Help system.
        /// </summary>
        /// <value>The Product of the help system.</value>
        public string Product
        {
            get
            {
                return m_product;
            }

            set
            {
                m_product = value;
            }
        }

        /// <summary>
        /// Gets or sets the locale of the Help system.
        /// </summary>
        /// <value>The Locale of the help system.</value>
        public string Locale
        {
            get
            {
                return m_locale;
            }

            set
            {
                m_locale = value;
            }
        }

        /// <summary>
        /// Gets or sets the content of the root of the table of contents.
        /// </summary>
        /// <value> 
        /// The content of the root node in the table of contents.
        /// </value>
        public string TocRootContent
        {
            get
            {
                return m_tocRootContent;
            }

            set
            {
                m_tocRootContent = value;
            }
        }

        /// <summary>
        /// Gets or sets the node Id of the root of the table of contents.
        /// </summary>
        /// <value> 
        /// The node Id of the root node in the table of contents.
        /// </value>
        public string TocRootNodeId
        {
            get
            {
                return m_tocRootNodeId;
            }

            set
            {
                m_tocRootNodeId = value;
            }
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Finds a topic in the help project.
        /// </summary>
        /// <param name="nodePath">
        /// The path to the topic (e.g. html/bgen01.htm)
        /// </param>
        /// <returns>
        /// Either <see langword="null"/> or a reference to the topic. If <b>null</b> no topic 
        /// with the specified path was found.
        /// </returns>
        public HelpTopic FindTopic(string nodePath)
        {
            HelpTopic topic = null;

            // Linear scan with ordinal string equality, so paths must match case and separators
            // exactly; the first match wins.
            foreach (HelpTopic potentialTopic in this.Topics)
            {
                if (potentialTopic.NodePath == nodePath)
                {
                    topic = potentialTopic;

                    break;
                }
            }

            return topic;
        }

        /// <summary>
        /// Finalizes all aspects of the table of contents.
        /// </summary>
        public void FinalizeTableOfContents()
        {
            // Starts at the root list with no parent, so root nodes get orders 0, 1, 2 and so on.
            this.InternalFinalizeTableOfContents(null, this.TableOfContents.ChildNodes);
        }
        #endregion


        #region Private Methods
        private void InternalFinalizeTableOfContents(
            HelpTableOfContentsNode parentNode, 
            System.Collections.ObjectModel.Collection<HelpTableOfContentsNode> nodeList)
        {
            if (null != parentNode)
            {
                // The result is not used; the lookup has no effect on the table of contents.
                HelpTopic mappedTopic = this.FindTopic(parentNode.Url);
            }

            // Numbering restarts at 0 for each sibling list, so TocOrder is a position among
            // siblings, not a global index.
            int i = 0;

            foreach (HelpTableOfContentsNode tocNode in nodeList)
            {
                // Post-increment: the first child gets 0, and a list of three children gets 0, 1,
                // 2.
                tocNode.TocOrder = i++;

                // ChildNodes is never null for nodes built by the constructor; the count check
                // just skips recursion for leaves.
                if ((null != tocNode.ChildNodes) && (tocNode.ChildNodes.Count > 0))
                {
                    // Depth-first; a very deep tree recurses once per level.
                    this.InternalFinalizeTableOfContents(tocNode, tocNode.ChildNodes);
                }
            }
        }
        #endregion
    }
}

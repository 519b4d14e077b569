namespace ZennoVex.IviDriver.CodeGenerators.Help.ObjectModel
{
    using System.Collections.ObjectModel;


    /// <summary>
    /// Represents a help table of contents of a help file.
    /// </summary>
    public class HelpTableOfContents
    {
        #region Private Member Variables
        private Collection<HelpTableOfContentsNode> m_nodes;
        #endregion


        #region Construction
        /// <summary>
        /// Initializes a new instance of the HelpTableOfContents class.
        /// </summary>
        public HelpTableOfContents()
        {
            // Starts empty, and callers fill it through ChildNodes.
            m_nodes = new Collection<HelpTableOfContentsNode>();
        }
        #endregion


        #region Public Members
        /// <summary>
        /// Gets the child topics of the TOC.
        /// </summary>
        /// <value>The child topics.</value>
        public Collection<HelpTableOfContentsNode> ChildNodes
        {
            get
            {
                return m_nodes;
            }
        }
        #endregion
    }
}

namespace ZennoVex.IviDriver.CodeGenerators.Help.ObjectModel
{
    using System;

    /// <summary>
    /// Describes a base item of a help file.
    /// </summary>
    public class HelpItem
    {
        #region Private Member Variables
        private string m_nodePath;
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the HelpItem class.
        /// </summary>
        /// <param name="nodePath"> 
        /// A node path to the html item (e.g. html/bgen01.htm). This path is relative to the path to the object file.
        /// </param>
        /// <exception cref="ArgumentNullException"> 
        /// <para><paramref name="nodePath"/> is a null reference (Nothing in Visual Basic) or empty.</para>
        /// </exception> 
        public HelpItem(string nodePath)
        {
            // Unlike most setters in this model, an empty path is also rejected, yet
            // ArgumentNullException is thrown for both cases.
            if (string.IsNullOrEmpty(nodePath))
            {
                throw new ArgumentNullException("nodePath");
            }

            // Fixed for the object's lifetime, since no setter exists.
            m_nodePath = nodePath;
        }
        #endregion


        #region Public Properties
        /// <summary>
        /// Gets the node path to the topic.
        /// </summary>
        public string NodePath
        {
            get
            {
                return m_nodePath;
            }
        }
        #endregion
    }
}

namespace ZennoVex.IviDriver.CodeGenerators.Help.ObjectModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// This class represents the index for the help file.
    /// </summary>
    public class HelpIndex
    {
        #region Private Member Variables
        /// <summary>
        /// Keys are keyword strings and values are List&lt;HelpTopic&gt;. SortedList keeps keys in
        /// ordinal-comparer order, so GetNodeNames returns them already sorted.
        /// </summary>
        private SortedList m_sortedListOfNodeNameToTopics;
        private string m_homeTopicNodePath;
        private string m_defaultTopicNodePath;
        #endregion

        #region Construction
        /// <summary>
        /// Default constructor.
        /// </summary>
        public HelpIndex()
        {
            // SortedList with the default comparer compares keys case-sensitively by culture, so
            // "Foo" and "foo" become separate keywords.
            m_sortedListOfNodeNameToTopics = new SortedList();
            // Empty until a topic flagged as home page is added.
            m_homeTopicNodePath = string.Empty;
            m_defaultTopicNodePath = string.Empty;
        }
        #endregion


        #region Public Properties
        /// <summary>
        /// Gets the node path to the default page of the help system.
        /// </summary>
        /// <value>Node path to the default page.</value>
        public string DefaultTopic
        {
            get
            {
                return m_defaultTopicNodePath;
            }
        }


        /// <summary>
        /// Gets the node path to the home page of the help system.
        /// </summary>
        /// <value>Node path to the home page.</value>
        public string HomeTopic
        {
            get
            {
                return m_homeTopicNodePath;
            }
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Adds the new item to index.
        /// </summary>
        /// <param name="topic">The new topic</param>
        /// <exception cref="ArgumentNullException"> 
        /// <para><paramref name="topic"/> is a null reference (Nothing in Visual Basic).</para>
        /// </exception>
        public void Add(HelpTopic topic)
        {
            if (null == topic)
            {
                throw new ArgumentNullException("topic");
            }

            // When several topics carry the flag, the last one added wins.
            if (topic.IsDefaultPage)
            {
                m_defaultTopicNodePath = topic.NodePath;
            }

            if (topic.IsHomePage)
            {
                m_homeTopicNodePath = topic.NodePath;
            }

            // A topic listing the same keyword twice is appended twice to that keyword's list.
            foreach (string keyword in topic.KIndex)
            {
                // The SortedList indexer returns null for a missing key instead of throwing, which
                // the null check below relies on.
                List<HelpTopic> topicsForKeyword = ((List<HelpTopic>) m_sortedListOfNodeNameToTopics[keyword]);

                if (null == topicsForKeyword)
                {
                    topicsForKeyword = new List<HelpTopic>();
                    topicsForKeyword.Add(topic);
                    m_sortedListOfNodeNameToTopics.Add(keyword, topicsForKeyword);
                }
                else
                {
                    topicsForKeyword.Add(topic);
                }
            }
        }


        /// <summary>
        /// Get an array of node names. Each element in the returned array represents a single unique 
        /// key word in the index.
        /// </summary>
        /// <returns>The node names</returns>
        public string[] GetNodeNames()
        {
            List<string> nodeNames = new List<string>();

            // Enumerates in the list's sorted key order, so the array comes out sorted.
            foreach (string key in m_sortedListOfNodeNameToTopics.Keys)
            {
                nodeNames.Add(key);
            }

            return nodeNames.ToArray();
        }

        /// <summary>
        /// Gets an array of topics that correspond to the specified node name.
        /// </summary>
        /// <param name="nodeName">The node name</param>
        /// <returns>Help topics mapped to the specified name</returns>
        /// <exception cref="ArgumentNullException"> 
        /// <para><paramref name="nodeName"/> is a null reference (Nothing in Visual Basic).</para>
        /// </exception>
        public HelpTopic[] GetTopics(string nodeName)
        {
            if (null == nodeName)
            {
                throw new ArgumentNullException("nodeName");
            }

            // An unknown name yields null here, which becomes an empty array below rather than an
            // exception.
            List<HelpTopic> topicsForKeyword = ((List<HelpTopic>) m_sortedListOfNodeNameToTopics[nodeName]);

            if (null != topicsForKeyword)
            {
                // Returns a copy, so callers cannot change the stored list through the array.
                return topicsForKeyword.ToArray();
            }
            else
            {
                return new HelpTopic[0];
            }
        }
        #endregion
    }
}

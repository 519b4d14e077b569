namespace ZennoVex.IviDriver.CodeGenerators.Help.ObjectModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Text.RegularExpressions;


    /// <summary>
    /// Represents a help topic/page in a help file.
    /// </summary> 
    public class HelpTopic : HelpItem
    {
        #region Private Member Variables
        /// <summary>
        /// Regular expression for extracting metadata from HTML file.
        /// </summary>
        private static Regex s_rMetaData = new Regex(
            @"
            <[ ]*MetaData   # The start of the MetaData
            [ ]*
            type[ ]*=[ ]*[""']
            ((?<type>[^""']*?))
            [""']
            [ ]*
            value[ ]*=[ ]*[""']
            ((?<content>[^""']*?))
            [""']
            [ ]*
            default[ ]*=[ ]*[""']
            ((?<value>[^""']*?))
            [""']
            [ ]*
            />     # The end of the MetaData",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);


        /// <summary>
        /// Regular expression to match the TOC title.
        /// </summary>
        private static Regex s_rTocTitle = new Regex(
        @"
            <[ ]*TocTitle[ ]*value[ ]*=[ ]*[""']
            ((?<title>[^""']*?))
            [""']
            [ ]*
            default[ ]*=[ ]*[""'][^""']*?[""']
            [ ]*
            />",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);


        /// <summary>
        /// Regular expression to match the RL title.
        /// </summary>
        private static Regex s_rRLTitle = new Regex(
            @"
            <[ ]*RLTitle[ ]*value[ ]*=[ ]*[""']
            ((?<title>[^""']*?))
            [""']
            [ ]*
            default[ ]*=[ ]*[""'][^""']*?[""']
            [ ]*
            />",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);


        private string m_tocTitle;
        private string m_rlTitle;
        private Collection<string> m_kIndex;
        private Collection<string> m_fIndex;
        private Collection<string> m_aIndex;
        private Collection<string> m_nIndex;
        private bool m_defaultPage;
        private bool m_homePage;
        private string m_alias;
        private int m_helpContextId;
        private List<HelpTableOfContentsNode> m_realizedContent;
        #endregion


        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodePath">The node path to this node</param>
        /// <param name="html">The html of this node</param>
        public HelpTopic(string nodePath, string html)
            : this(nodePath, html, string.Empty, 0)
        {
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nodePath">The node path to this node</param>
        /// <param name="html">The html of this node</param>
        /// <param name="alias">This topic's alias.</param>
        /// <param name="helpContextId">The help context ID of this topic.</param>
        public HelpTopic(string nodePath, string html, string alias, int helpContextId)
            : base(nodePath)
        {
            if (null == html)
            {
                throw new ArgumentNullException("html");
            }

            if (null == alias)
            {
                throw new ArgumentNullException("alias");
            }

            m_alias = alias;
            m_helpContextId = helpContextId;

            m_tocTitle = string.Empty;
            m_rlTitle = string.Empty;
            m_kIndex = new Collection<string>();
            m_fIndex = new Collection<string>();
            m_aIndex = new Collection<string>();
            m_nIndex = new Collection<string>();
            m_realizedContent = new List<HelpTableOfContentsNode>();

            // Parsing runs last so that all collections exist before ParseScriptCommands adds to
            // them.
            try
            {
                this.ParseScriptCommands(html);
            }
            catch (Exception e)
            {
                // Any parse failure is wrapped with the node path so the failing page can be
                // identified; the original exception stays as InnerException.
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Error parsing help file \"{0}\": Check if you have correctly specified scriptcommands in your html-file.", nodePath), e);
            }
        }
        #endregion


        #region Public Properties
        /// <summary>
        /// Gets a reference to the title of the topic.
        /// </summary>
        public string TocTitle
        {
            get
            {
                return m_tocTitle;
            }
        }


        /// <summary>
        /// Gets a reference to the subroutine of the topic (if any).
        /// </summary>
        public string RLTitle
        {
            get
            {
                return m_rlTitle;
            }
        }


        /// <summary>
        /// Gets a reference to K-index.
        /// </summary>
        public Collection<string> KIndex
        {
            get
            {
                return m_kIndex;
            }
        }


        /// <summary>
        /// Gets a reference to F-index.
        /// </summary>
        public Collection<string> FIndex
        {
            get
            {
                return m_fIndex;
            }
        }


        /// <summary>
        /// Gets a reference to A-index.
        /// </summary>
        public Collection<string> AIndex
        {
            get
            {
                return m_aIndex;
            }
        }


        /// <summary>
        /// Gets a reference to N-index.
        /// </summary>
        public Collection<string> NIndex
        {
            get
            {
                return m_nIndex;
            }
        }


        /// <summary>
        /// Gets the alias of the help topic.
        /// </summary>
        public string Alias
        {
            get
            {
                return m_alias;
            }
        }


        /// <summary>
        /// Gets the help context ID of the help topic.
        /// </summary>
        public int HelpContextId
        {
            get
            {
                return m_helpContextId;
            }
        }


        /// <summary>
        /// Gets a flag as to whether this topic is the default page or not.
        /// </summary>
        public bool IsDefaultPage
        {
            get
            {
                return m_defaultPage;
            }
        }


        /// <summary>
        /// Gets a flag as to whether this topic is the home page or not.
        /// </summary>
        public bool IsHomePage
        {
            get
            {
                return m_homePage;
            }
        }


        /// <summary>
        /// Created empty in the constructor and never filled by this class.
        /// </summary>
        public List<HelpTableOfContentsNode> RealizedContent
        {
            get
            {
                return m_realizedContent;
            }
        }
        #endregion


        #region Private Methods
        private void ParseScriptCommands(string html)
        {
            // Each MetaData tag needs its attributes in the exact order type, value, default, each
            // quoted, and ending "/>". Tags in any other order are skipped silently.
            foreach (Match match in s_rMetaData.Matches(html))
            {
                string type = match.Groups["type"].Value;
                // Takes the "default" attribute (group "value"), not the "value" attribute, which
                // is captured as group "content" and is unused.
                string content = match.Groups["value"].Value;

                // The type name matches case-insensitively, but the flag values below are compared
                // case-sensitively.
                switch (type.ToUpperInvariant())
                {
                    case "FILTERFLAG":
                        {
                            // Every filter flag goes into the N-index, including the two special
                            // page markers.
                            this.m_nIndex.Add(content);

                            if (content == "HHAFTERTOPIC")
                            {
                                // A page can be marked as default page, home page, or both via
                                // separate tags; HelpIndex.Add takes the last such topic.
                                m_defaultPage = true;
                            }
                            else if (content == "HHHOMETOPIC")
                            {
                                m_homePage = true;
                            }

                            break;
                        }

                    case "KEYWORD":
                        {
                            this.m_kIndex.Add(content);

                            break;
                        }

                    case "B-TREE":
                        {
                            // B-TREE entries fill the F-index.
                            this.m_fIndex.Add(content);

                            break;
                        }

                    case "A-TREE":
                        {
                            this.AIndex.Add(content);

                            break;
                        }

                    default:
                        break;
                }
            }

            // Only the first TocTitle tag counts; without one the title stays empty.
            Match tocTitleMatch = s_rTocTitle.Match(html);
            if (tocTitleMatch.Success)
            {
                this.m_tocTitle = tocTitleMatch.Groups["title"].Value;
            }

            // Like the TOC title, only the first match is used and the value stays empty when none
            // is found.
            Match rlTitleMatch = s_rRLTitle.Match(html);
            if (rlTitleMatch.Success)
            {
                this.m_rlTitle = rlTitleMatch.Groups["title"].Value;
            }
        }
        #endregion
    }
}

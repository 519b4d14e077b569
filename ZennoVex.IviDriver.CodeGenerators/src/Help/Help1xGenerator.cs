/*
 * Builds the HTML Help 1.x project files (context-id header, alias file, .hhp project, .hhc table
 * of contents and .hhk index) from a HelpProject model and writes them to a folder. WriteAllFiles
 * is the entry point: it names each file after the project and writes the text produced by the
 * matching Get...Content method. Each content method starts from a Help1xTemplate string and fills
 * its placeholder tokens with StringBuilder.Replace. Lists of topics are built by joining one
 * filled template fragment per item. The table of contents is rendered recursively, one tab of
 * indentation per depth level, while the index groups topics under the node names that HelpIndex
 * reports.
 */
namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    using ZennoVex.IviDriver.CodeGenerators.Help.ObjectModel;

    /// <summary>
    /// Keeps no fields, so an instance carries no state and the content methods can be called in
    /// any order or repeatedly on the same object.
    /// </summary>
    public class Help1xGenerator
    {
        /// <summary>
        /// Writes out the help project files and help content files.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <param name="outputFolder">
        /// The output folder.
        /// </param>
        public static void WriteAllFiles(HelpProject project, string outputFolder)
        {
            // Both arguments are checked before anything is written, so a null argument leaves the
            // output folder untouched.
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            if (outputFolder == null)
            {
                throw new ArgumentNullException("outputFolder");
            }

            // The content methods are instance members, so an instance is needed even though it
            // holds nothing.
            var generator = new Help1xGenerator();

            // Each call overwrites any existing file of that name, and the folder must already
            // exist or File.WriteAllText throws. An exception part way through leaves the earlier
            // files written and the later ones missing. An empty outputFolder makes Path.Combine
            // return the bare file name, so the file lands in the current directory.
            File.WriteAllText(
                Path.Combine(outputFolder, Help1xGenerator.GetHelpContextMapFilePath(project)),
                generator.GetHelpContextMapFileContent(project));

            File.WriteAllText(
                Path.Combine(outputFolder, Help1xGenerator.GetHelpContextAliasFilePath(project)),
                generator.GetHelpContextAliasFileContent(project));

            File.WriteAllText(
                Path.Combine(outputFolder, Help1xGenerator.GetHhpFilePath(project)), generator.GetHhpFileContent(project));

            File.WriteAllText(
                Path.Combine(outputFolder, Help1xGenerator.GetHhcFilePath(project)), generator.GetHhcFileContent(project));

            File.WriteAllText(
                Path.Combine(outputFolder, Help1xGenerator.GetHhkFilePath(project)), generator.GetHhkFileContent(project));
        }

        /// <summary>
        /// Gets the help context alias file path.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// A relative path to the file.
        /// </returns>
        public static string GetHelpContextAliasFilePath(HelpProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            // The name is the project name plus an extension, with no folder part, so it can be
            // combined with any output folder and also used inside the .hhp file. For example,
            // Name "MyDriver" gives "MyDriver.alias".
            return string.Format(CultureInfo.InvariantCulture, "{0}.alias", project.Name);
        }

        /// <summary>
        /// Gets the help context map file path.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// A relative path.
        /// </returns>
        public static string GetHelpContextMapFilePath(HelpProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}.h", project.Name);
        }

        /// <summary>
        /// Gets the hhp file name.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// A relative path.
        /// </returns>
        public static string GetHhpFilePath(HelpProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}.hhp", project.Name);
        }

        /// <summary>
        /// Gets the hhc file path.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// A relative path.
        /// </returns>
        public static string GetHhcFilePath(HelpProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}.hhc", project.Name);
        }

        /// <summary>
        /// Gets the hhk file path.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// A relative path.
        /// </returns>
        public static string GetHhkFilePath(HelpProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}.hhk", project.Name);
        }

        /// <summary>
        /// Gets the help context alias file.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// A string.
        /// </returns>
        public string GetHelpContextAliasFileContent(HelpProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            var builder = new StringBuilder();
            foreach (HelpTopic topic in project.Topics)
            {
                // Topics with an empty Alias are left out. The map file uses the same test and the
                // same topic order, so both files list the same aliases. A null Alias throws
                // NullReferenceException here.
                if (topic.Alias.Length > 0)
                {
                    builder.Append(Help1xGenerator.GetHelpContextAliasMapping(topic.Alias, topic.NodePath));
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gets the help context map file content.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// A string.
        /// </returns>
        public string GetHelpContextMapFileContent(HelpProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            var builder = new StringBuilder();
            foreach (HelpTopic topic in project.Topics)
            {
                if (topic.Alias.Length > 0)
                {
                    // Pairs the underscored alias with the topic's numeric HelpContextId,
                    // formatted with the invariant culture so that no digit grouping or local
                    // digits appear.
                    builder.Append(Help1xGenerator.GetHelpContextMapping(topic.Alias, topic.HelpContextId));
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gets the hhp file content.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// A string.
        /// </returns>
        public string GetHhpFileContent(HelpProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            // Replace swaps every occurrence of a token, so a token that appears more than once in
            // the template is filled everywhere.
            var builder = new StringBuilder(Help1xTemplate.HHP);

            builder.Replace("PROJECT_TEMPLATE", project.Name);
            builder.Replace("PROJECT_DEFAULT_TOPIC_FILE_TEMPLATE", project.Name);
            builder.Replace("PROJECT_TOC_FILE_TEMPLATE", GetHhcFilePath(project));
            builder.Replace("PROJECT_INDEX_FILE_TEMPLATE", GetHhkFilePath(project));
            builder.Replace("PROJECT_MAP_FILE_TEMPLATE", Help1xGenerator.GetHelpContextAliasFilePath(project));
            builder.Replace("PROJECT_ALIAS_FILE_TEMPLATE", Help1xGenerator.GetHelpContextMapFilePath(project));
            // The options text lists every topic file and then every binary, one FILE fragment
            // each, in project order.
            builder.Replace("PROJECT_OPTIONS_TEMPLATE", Help1xGenerator.GetProjectOptions(project));
            builder.Replace("PROJECT_DEFAULT_TOPIC_TEMPLATE", project.Index.DefaultTopic);
            builder.Replace("PROJECT_HOME_TOPIC_TEMPLATE", project.Index.HomeTopic);

            return builder.ToString();
        }

        /// <summary>
        /// Gets the hhc file content.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// A string.
        /// </returns>
        public string GetHhcFileContent(HelpProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            var builder = new StringBuilder(Help1xTemplate.HHC);
            builder.Replace(
                "HELP_TOPICS_TEMPLATE", 
                this.GetHelpTopics(project.TableOfContents.ChildNodes, 1));

            return builder.ToString();
        }

        /// <summary>
        /// Gets the hhk file content.
        /// </summary>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// A string.
        /// </returns>
        public string GetHhkFileContent(HelpProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            var builder = new StringBuilder(Help1xTemplate.HHK);
            // The index body is the concatenation of one parent block per node name that the index
            // reports.
            builder.Replace("HELP_TOPICS_TEMPLATE", this.GetHelpNodes(project.Index));
            return builder.ToString();
        }

        /// <summary>
        /// Walks the node names in the order GetNodeNames returns them. Each name becomes a parent
        /// entry at level 1, and the topics GetTopics returns for it become its children.
        /// </summary>
        private string GetHelpNodes(HelpIndex index)
        {
            var builder = new StringBuilder();

            foreach (var nodeName in index.GetNodeNames())
            {
                builder.Append(GetHelpTopics(index.GetTopics(nodeName), nodeName, 1));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Fills one alias-file line that links the underscored alias to the topic's node path. The
        /// path itself keeps its backslashes.
        /// </summary>
        private static string GetHelpContextAliasMapping(string alias, string nodePath)
        {
            var builder = new StringBuilder(Help1xTemplate.HELP_CONTEXT_MAP_ALIAS);
            builder.Replace("HELP_CONTEXT_ALIAS_TEMPLATE", GetNodePathAlias(alias));
            builder.Replace("HELP_TOPIC_PATH_TEMPLATE", nodePath);

            return builder.ToString();
        }

        /// <summary>
        /// Fills one map-file line. The alias goes through the same GetNodePathAlias conversion as
        /// in the alias file, so the two files name each topic the same way.
        /// </summary>
        private static string GetHelpContextMapping(string alias, int helpContextId)
        {
            var builder = new StringBuilder(Help1xTemplate.HELP_CONTEXT_MAP);
            builder.Replace("HELP_CONTEXT_ALIAS_TEMPLATE", GetNodePathAlias(alias));
            builder.Replace("HELP_CONTEXT_ID_TEMPLATE", helpContextId.ToString(CultureInfo.InvariantCulture));

            return builder.ToString();
        }

        /// <summary>
        /// Turns every backslash into an underscore and changes nothing else. For example,
        /// "Driver\Methods\Init" becomes "Driver_Methods_Init".
        /// </summary>
        private static string GetNodePathAlias(string nodePath)
        {
            return nodePath.Replace('\\', '_');
        }

        /// <summary>
        /// Topics are passed to GetHelpFile as HelpItem, so topics and binaries are handled the
        /// same way, and only their NodePath is used.
        /// </summary>
        private static string GetProjectOptions(HelpProject project)
        {
            var builder = new StringBuilder();

            foreach (HelpTopic topic in project.Topics)
            {
                builder.Append(GetHelpFile(topic));
            }

            foreach (HelpItem item in project.Binaries)
            {
                builder.Append(GetHelpFile(item));
            }

            return builder.ToString();
        }

        private static string GetHelpFile(HelpItem file)
        {
            var builder = new StringBuilder(Help1xTemplate.FILE);
            builder.Replace("PROJECT_OPTIONS_FILE_TEMPLATE", file.NodePath);

            return builder.ToString();
        }

        /// <summary>
        /// Fills the parent fragment for one index node. The parent lines are indented by level
        /// tabs, and the child lines inside it by level + 1. Replace returns the same builder, so
        /// the reassignments do not change the result.
        /// </summary>
        private static string GetHelpTopics(HelpTopic[] topics, string parentNode, int level)
        {
            var builder = new StringBuilder(Help1xTemplate.INDEX_PARENT);
            builder = builder.Replace("INDEX_PARENT_NODE_TEMPLATE", parentNode);
            builder = builder.Replace("HELP_TOPICS_CHILDNODES_TEMPLATE", GetHelpTopicNodes(topics, level));
            builder = builder.Replace("PARENT_INDENTATION_TEMPLATE", GetIndent(level));
            builder = builder.Replace("CHILD_INDENTATION_TEMPLATE", GetIndent(level + 1));

            return builder.ToString();
        }

        private static string GetHelpTopicNodes(HelpTopic[] topics, int level)
        {
            var builder = new StringBuilder();

            string nodePath;

            foreach (var topic in topics)
            {
                nodePath = topic.NodePath;

                // Only one leading backslash is removed. For example, "\Topics\a.htm" becomes
                // "Topics\a.htm", while "\\a.htm" keeps one backslash. Paths without a leading
                // backslash pass through unchanged.
                if (nodePath.StartsWith("\\", StringComparison.Ordinal))
                {
                    nodePath = nodePath.Substring(1, nodePath.Length - 1);
                }

                // The topic's RLTitle fills the fragment's sub-parent token, and the trimmed path
                // fills the topic path.
                builder.Append(GetHelpTopicNode(nodePath, topic.RLTitle, level));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Fills one index child entry, using the same indentation pair as its parent block, so
        /// parent and child tokens in INDEX_CHILD line up with the surrounding INDEX_PARENT.
        /// </summary>
        private static string GetHelpTopicNode(string path, string parent, int level)
        {
            var builder = new StringBuilder(Help1xTemplate.INDEX_CHILD);
            builder.Replace("INDEX_SUB_PARENT_NODE_TEMPLATE", parent);
            builder.Replace("HELP_TOPIC_NODE_TEMPLATE", path);
            builder.Replace("PARENT_INDENTATION_TEMPLATE", GetIndent(level));
            builder.Replace("CHILD_INDENTATION_TEMPLATE", GetIndent(level + 1));
            return builder.ToString();
        }

        /// <summary>
        /// Renders sibling table of contents nodes in order and joins their fragments. It recurses
        /// through GetHelpTopic and GetNodeWithChildNodes, so the call depth grows with the depth
        /// of the tree.
        /// </summary>
        private string GetHelpTopics(IEnumerable<HelpTableOfContentsNode> nodes, int indent)
        {
            var builder = new StringBuilder();

            foreach (var node in nodes)
            {
                builder.Append(this.GetHelpTopic(node, indent));
            }

            return builder.ToString();
        }

        private string GetHelpTopic(HelpTableOfContentsNode node, int indent)
        {
            string content = string.Empty;

            // A node with at least one child uses the INDEX_NODE template and recurses. A node
            // with none uses INDEX_LEAF, which can drop the node entirely.
            if (node.ChildNodes.Count > 0)
            {
                content = this.GetNodeWithChildNodes(node, indent);
            }
            else
            {
                content = GetLeafNode(node, indent);
            }
            
            return content;
        }

        private string GetNodeWithChildNodes(HelpTableOfContentsNode node, int indent)
        {
            var builder = new StringBuilder(Help1xTemplate.INDEX_NODE);

            // Children are rendered first at indent + 1, so each deeper level gains one more tab.
            // Their finished text is then inserted before this node's own tokens are filled.
            var children = this.GetHelpTopics(node.ChildNodes, indent + 1);
            var title = node.Title;
            var url = node.Url;

            // The URL gets the same single leading backslash trimming as the index paths. A parent
            // keeps an empty URL in its fragment, unlike a leaf.
            if (url.StartsWith("\\", StringComparison.Ordinal))
            {
                url = url.Substring(1, url.Length - 1);
            }

            builder.Replace("HELP_CHILD_NODES_TEMPLATE", children);
            builder.Replace("HELP_NODE_TITLE_TEMPLATE", title);
            builder.Replace("HELP_TOPIC_PATH_TEMPLATE", url);
            builder.Replace("PARENT_INDENTATION_TEMPLATE", GetIndent(indent));
            builder.Replace("CHILD_INDENTATION_TEMPLATE", GetIndent(indent + 1));

            return builder.ToString();
        }

        private static string GetLeafNode(HelpTableOfContentsNode node, int indent)
        {
            var builder = new StringBuilder(Help1xTemplate.INDEX_LEAF);

            var title = node.Title;
            var url = node.Url;

            if (url.StartsWith("\\", StringComparison.Ordinal))
            {
                url = url.Substring(1, url.Length - 1);
            }

            // A leaf whose URL is empty, or becomes empty after trimming, such as "\" alone, gives
            // an empty string and so disappears from the table of contents. Its title is not
            // emitted either.
            if (url.Length > 0)
            {
                builder = builder.Replace("HELP_NODE_TITLE_TEMPLATE", title);
                builder = builder.Replace("HELP_TOPIC_PATH_TEMPLATE", url);
                builder = builder.Replace("PARENT_INDENTATION_TEMPLATE", GetIndent(indent));
                builder = builder.Replace("CHILD_INDENTATION_TEMPLATE", GetIndent(indent + 1));
            }
            else
            {
                builder = new StringBuilder();
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns level tab characters. For example, level 2 gives "\t\t" and level 0 gives an
        /// empty string, while a negative level makes Append throw ArgumentOutOfRangeException.
        /// </summary>
        private static string GetIndent(int level)
        {
            var builder = new StringBuilder();
            builder.Append('\t', level);

            return builder.ToString();
        }
    }
}

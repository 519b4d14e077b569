namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using HtmlAgilityPack;
    using ZennoVex.IviDriver.CodeGenerators.Help.ObjectModel;
    using ZennoVex.Utility;

    /// <summary>
    /// Generates the Help 3 (Help Viewer) content: each topic as a well-formed XHTML file carrying the Help 3 meta
    /// data (id, table of contents parent and order, title, locale) in the "help3" folder, and the setup manifest
    /// (HelpContentSetup.msha) that names the package the folder is packed into (a signed .cab or an .mshc).
    /// </summary>
    public static class Help30Generator
    {
        private static readonly XNamespace Xhtml = "http://www.w3.org/1999/xhtml";

        /// <summary>
        /// Writes all of the Help 3 files. The topics are read from the files the help project wrote under
        /// outputFolder; the content goes to outputFolder\help3OutputFolder\help3.
        /// </summary>
        /// <param name="project">The help project.</param>
        /// <param name="outputFolder">The folder holding the topic files of the project.</param>
        /// <param name="help3OutputFolder">The Help 3 content folder, relative to outputFolder or absolute.</param>
        /// <param name="help3ContentWillBeSigned">Whether the content will be packed into a signed cabinet.</param>
        public static void WriteAllFiles(HelpProject project, string outputFolder, string help3OutputFolder, bool help3ContentWillBeSigned)
        {
            string contentFolder = Path.Combine(outputFolder, help3OutputFolder ?? string.Empty);
            string topicFolder = Path.Combine(contentFolder, "help3");
            FolderUtility.EnsureExists(topicFolder);

            Dictionary<string, HelpTableOfContentsNode> nodesByUrl = new Dictionary<string, HelpTableOfContentsNode>(StringComparer.OrdinalIgnoreCase);
            CollectNodes(project.TableOfContents.ChildNodes, nodesByUrl);

            foreach (HelpTopic topic in project.Topics)
            {
                string sourcePath = Path.Combine(outputFolder, topic.NodePath);
                if (!File.Exists(sourcePath))
                    continue;

                HelpTableOfContentsNode node;
                nodesByUrl.TryGetValue(topic.NodePath, out node);
                XDocument document = GetTopicDocument(project, topic, node, File.ReadAllText(sourcePath));
                document.Save(Path.Combine(topicFolder, GetTopicFileName(topic)));
            }

            GetManifest(project, help3ContentWillBeSigned).Save(Path.Combine(contentFolder, GetManifestFileName()));
        }

        /// <summary>
        /// Gets the file name of the setup manifest.
        /// </summary>
        private static string GetManifestFileName()
        {
            return "HelpContentSetup.msha";
        }

        /// <summary>
        /// Gets the file name of the package the content is packed into: a cabinet when it will be signed, else an
        /// .mshc archive.
        /// </summary>
        private static string GetPackageFileName(HelpProject project, bool help3ContentWillBeSigned)
        {
            return project.Name + (help3ContentWillBeSigned ? ".cab" : ".mshc");
        }

        private static void CollectNodes(IEnumerable<HelpTableOfContentsNode> nodes, Dictionary<string, HelpTableOfContentsNode> nodesByUrl)
        {
            foreach (HelpTableOfContentsNode node in nodes)
            {
                if (!String.IsNullOrEmpty(node.Url) && !nodesByUrl.ContainsKey(node.Url))
                    nodesByUrl.Add(node.Url, node);
                CollectNodes(node.ChildNodes, nodesByUrl);
            }
        }

        private static string GetTopicFileName(HelpTopic topic)
        {
            return Path.GetFileName(topic.NodePath.Replace('\\', '/'));
        }

        private static XDocument GetTopicDocument(HelpProject project, HelpTopic topic, HelpTableOfContentsNode node, string html)
        {
            HtmlDocument source = new HtmlDocument();
            source.LoadHtml(html);
            HtmlNode titleNode = source.DocumentNode.SelectSingleNode("//title");
            string title = node != null && !String.IsNullOrEmpty(node.Title) ? node.Title
                : titleNode != null ? HtmlEntity.DeEntitize(titleNode.InnerText).Trim()
                : Path.GetFileNameWithoutExtension(topic.NodePath);
            HtmlNode body = source.DocumentNode.SelectSingleNode("//body") ?? source.DocumentNode;

            XElement head = new XElement(Xhtml + "head",
                new XElement(Xhtml + "title", title),
                Meta("Microsoft.Help.Id", GetTopicId(topic, node)),
                Meta("Microsoft.Help.Locale", project.Locale),
                Meta("Microsoft.Help.TopicLocale", project.Locale),
                Meta("Microsoft.Help.TocParent", node != null && node.Parent != null ? node.Parent.Id.ToString() : "-1"),
                Meta("Microsoft.Help.TocOrder", node != null ? node.TocOrder.ToString(CultureInfo.InvariantCulture) : "0"),
                Meta("Microsoft.Help.TopicVersion", "100"),
                Meta("Microsoft.Help.Product", project.Product),
                Meta("Title", title));
            if (!String.IsNullOrEmpty(topic.Alias))
                head.Add(Meta("Microsoft.Help.F1", topic.Alias));

            XElement xbody = new XElement(Xhtml + "body");
            xbody.Add(body.ChildNodes.Select(ToXml).Where(n => n != null).ToArray());
            return new XDocument(new XElement(Xhtml + "html", head, xbody));
        }

        private static string GetTopicId(HelpTopic topic, HelpTableOfContentsNode node)
        {
            return node != null ? node.Id.ToString() : topic.NodePath.Replace('\\', '/');
        }

        private static XElement Meta(string name, string content)
        {
            return new XElement(Xhtml + "meta", new XAttribute("name", name), new XAttribute("content", content ?? string.Empty));
        }

        /// <summary>
        /// Converts an HTML node into XHTML: elements keep their valid attributes, text and attribute values lose
        /// their HTML entities, comments lose "--".
        /// </summary>
        private static XNode ToXml(HtmlNode node)
        {
            switch (node.NodeType)
            {
                case HtmlNodeType.Text:
                    return new XText(HtmlEntity.DeEntitize(((HtmlTextNode)node).Text));
                case HtmlNodeType.Comment:
                    string comment = ((HtmlCommentNode)node).Comment;
                    if (comment.StartsWith("<!--", StringComparison.Ordinal) && comment.EndsWith("-->", StringComparison.Ordinal))
                        comment = comment.Substring(4, comment.Length - 7);
                    else if (comment.StartsWith("<!", StringComparison.Ordinal))
                        return null;
                    return new XComment(comment.Replace("--", "- -").TrimEnd('-'));
                case HtmlNodeType.Element:
                    string name = node.Name.ToLowerInvariant();
                    if (!IsXmlName(name))
                        return new XText(HtmlEntity.DeEntitize(node.InnerText));
                    XElement element = new XElement(Xhtml + name);
                    foreach (HtmlAttribute attribute in node.Attributes)
                    {
                        string attributeName = attribute.Name.ToLowerInvariant();
                        if (IsXmlName(attributeName) && element.Attribute(attributeName) == null)
                            element.Add(new XAttribute(attributeName, HtmlEntity.DeEntitize(attribute.Value ?? string.Empty)));
                    }
                    element.Add(node.ChildNodes.Select(ToXml).Where(n => n != null).ToArray());
                    return element;
                default:
                    return null;
            }
        }

        private static bool IsXmlName(string name)
        {
            if (name.Length == 0 || name.Contains(":"))
                return false;
            try
            {
                XmlConvert.VerifyName(name);
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }

        private static XDocument GetManifest(HelpProject project, bool help3ContentWillBeSigned)
        {
            string packageFileName = GetPackageFileName(project, help3ContentWillBeSigned);
            XElement package = new XElement(Xhtml + "div", new XAttribute("class", "package"),
                new XElement(Xhtml + "span", new XAttribute("class", "name"), Path.GetFileNameWithoutExtension(packageFileName)),
                new XElement(Xhtml + "a", new XAttribute("class", "current-link"), new XAttribute("href", packageFileName), packageFileName));
            return new XDocument(new XElement(Xhtml + "html",
                new XElement(Xhtml + "head", new XElement(Xhtml + "title", project.Title ?? project.Name)),
                new XElement(Xhtml + "body", new XAttribute("class", "vendor-book"),
                    new XElement(Xhtml + "div", new XAttribute("class", "details"),
                        new XElement(Xhtml + "span", new XAttribute("class", "vendor"), project.Vendor ?? string.Empty),
                        new XElement(Xhtml + "span", new XAttribute("class", "locale"), project.Locale),
                        new XElement(Xhtml + "span", new XAttribute("class", "product"), project.Product ?? string.Empty),
                        new XElement(Xhtml + "span", new XAttribute("class", "name"), project.Name)),
                    new XElement(Xhtml + "div", new XAttribute("class", "package-list"), package))));
        }
    }
}

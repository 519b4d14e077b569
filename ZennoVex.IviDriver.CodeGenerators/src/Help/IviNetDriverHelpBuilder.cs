/*
 * Turns a driver object model and an XML help template into a help project. The template is
 * validated against an embedded schema, and its File, Boilerplate and TocEntry elements are kept
 * only when their condition holds for the driver's defined symbols. HTML topics are also written
 * for the namespaces, types, member groups and members of each non-imported driver assembly. The
 * contents tree is grown from nested TocEntry elements plus generated flat or root-interface
 * trees. BuildHelp indexes every topic, finalizes the contents, then hands the project to each
 * enabled help writer. The Driver property must be set first, because type filtering reads it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using ZennoVex.IviDriver.CodeGenerators.Help.ObjectModel;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    /// <summary>
    /// Builds a driver help project for an IVI .NET driver from a template and a driver object.
    /// </summary>
    public class IviNetDriverHelpBuilder
    {
        /// <summary>
        /// Serves two roles. It is the XML namespace bound to the hlp prefix in every template
        /// XPath query, and it is the leading part of the manifest resource name of the embedded
        /// template schema (see DefinitionSchema). Changing it therefore changes both which
        /// template documents match and which resource is looked up.
        /// </summary>
        public const string HelpDefinitionNamespace = "http://www.pacificzennovex.com/NimbusDriverStudio/IviNetDriverHelpTemplate/2011/1";
        /// <summary>
        /// Must match the literal hlp: prefix written into every XPath string in this class. The
        /// prefix used inside the template document itself does not matter, because the queries
        /// match elements by namespace URI through the XmlNamespaceManager.
        /// </summary>
        public const string HelpDefinitionNamespacePrefix = "hlp";

        #region Public

        /// <summary>
        /// Creates a new instance of the <see cref="IviNetDriverHelpBuilder"/> class.
        /// </summary>
        public IviNetDriverHelpBuilder()
            : this(IviNetDriverHelpFormats.All)
        {}

        /// <summary>
        /// Creates a new instance of the <see cref="IviNetDriverHelpBuilder"/> class.
        /// </summary>
        /// <param name="formats">
        /// Specifies which help formats to build.
        /// </param>
        public IviNetDriverHelpBuilder(IviNetDriverHelpFormats formats)
        {
            // Treated as a set of flags: IsBuildFormatEnabled tests each help format against it
            // with a bitwise AND, and the parameterless constructor passes
            // IviNetDriverHelpFormats.All.
            Formats = formats;
        }

        /// <summary>
        /// Gets the XML Schema for the IVI .NET driver help template.
        /// </summary>
        public static XmlSchema DefinitionSchema
        {
            get
            {
                XmlSchema result = null;
                // Nothing is cached: every read of this property opens the embedded resource and
                // parses the schema again, so each template load in GetTemplateXml pays for one
                // parse. The resource name is the namespace string followed by
                // /IviNetDriverHelpTemplate.xsd.
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                using (Stream stream = assembly.GetManifestResourceStream(HelpDefinitionNamespace + "/IviNetDriverHelpTemplate.xsd"))
                {
                    // The null argument means no validation callback, so an invalid schema
                    // resource surfaces as an exception from XmlSchema.Read rather than being
                    // reported and skipped.
                    result = XmlSchema.Read(stream, null);
                }
                return result;
            }
        }

        /// <summary>
        /// Retrieves an array of names of installed IVI .NET driver help templates.
        /// </summary>
        public static string[] GetHelpTemplates()
        {
            List<string> names = new List<string>();

            // Each installed template is one subdirectory of the templates folder. Files lying
            // directly in that folder are ignored, the returned order is whatever
            // Directory.GetDirectories yields (which is not guaranteed to be sorted), and a
            // missing templates folder makes GetDirectories throw DirectoryNotFoundException.
            string[] directories = Directory.GetDirectories(NimbusPaths.IviDriverHelpTemplatesDir);
            foreach (string dir in directories)
            {
                // Path.GetFileName on a directory path returns its last segment, so a folder
                // ending in \Templates\Standard yields the name Standard.
                names.Add(Path.GetFileName(dir));
            }

            return names.ToArray();
        }

        /// <summary>
        /// Builds help documentation for an IVI .NET driver based on a
        /// template and driver object.
        /// </summary>
        /// <param name="driver">
        /// An <see cref="DriverBase"/> object containing information about the driver.
        /// </param>
        /// <param name="template">
        /// An <see cref="IviNetDriverHtmlTemplate"/> describing the files and installation
        /// scenarios to be included.
        /// </param>
        /// <param name="outputFolderPath">
        /// The path of the folder where the documentation will be written.
        /// </param>
        /// <param name="help3OutputFolder">
        /// If Help 3 format is included, this is the path of the folder
        /// where the Help 3 files will be written.
        /// </param>
        /// <param name="help3ContentWillBeSigned">
        /// A value indicating whether the source content for the Help 3 viewer
        /// will be signed.
        /// </param>
        public void BuildHelp(DriverBase driver, IviNetDriverHtmlTemplate template, string outputFolderPath,
            string help3OutputFolder, bool help3ContentWillBeSigned)
        {
            // Only the driver, template and output folder are checked; an empty output path is
            // rejected with the same ArgumentNullException as a null one. help3OutputFolder
            // reaches the Help 3 writer unchecked.
            if (driver == null)
                throw new ArgumentNullException("driver");
            if (template == null)
                throw new ArgumentNullException("template");
            if (String.IsNullOrEmpty(outputFolderPath))
                throw new ArgumentNullException("outputFolderPath");

            // Must come before CreateHelpProject. IsNclType returns false while Driver is null,
            // which would let those types through every category filter, and the root-interface
            // tree reads this.Driver directly.
            Driver = driver;

            // Created before any topic or binary is written beneath it; CreateHelpProject then
            // adds its own bin subfolder inside it.
            FolderUtility.EnsureExists(outputFolderPath);

            HelpProject helpProject;
            // All HTML topics, boilerplate pages and binaries are written to disk here, whatever
            // formats are enabled. The writers below only consume the finished in-memory project.
            helpProject = CreateHelpProject(driver, template, outputFolderPath);

            // write help 1.x
            if (IsBuildFormatEnabled(IviNetDriverHelpFormats.Help1))
            {
                // Each format is tested separately, so a flags value such as Help1 | Help3 runs
                // two writers in turn over the same project and output folder. The order 1.x, 2.0,
                // 3.0 is fixed by this sequence.
                Help1xGenerator.WriteAllFiles(helpProject, outputFolderPath);
            }
            // write help 2.0
            if (IsBuildFormatEnabled(IviNetDriverHelpFormats.Help2))
            {
                Help20Generator.WriteAllFiles(helpProject, outputFolderPath);
            }
            // write help 3.0
            if (IsBuildFormatEnabled(IviNetDriverHelpFormats.Help3))
            {
                // Only the Help 3 writer receives the separate output folder and the signing flag.
                Help30Generator.WriteAllFiles(helpProject, outputFolderPath,
                    help3OutputFolder, help3ContentWillBeSigned);
            }
        }

        /// <summary>
        /// Writes files that can be copied to the driver installer project.
        /// </summary>
        public void WriteBinaries(DriverBase driver, IviNetDriverHtmlTemplate template, string outputFolderPath)
        {
            // Same argument rules as BuildHelp, with the same exception for an empty output path.
            if (driver == null)
                throw new ArgumentNullException("driver");
            if (template == null)
                throw new ArgumentNullException("template");
            if (String.IsNullOrEmpty(outputFolderPath))
                throw new ArgumentNullException("outputFolderPath");

            // Set for the same reason as in BuildHelp, before anything consults IsNclType.
            Driver = driver;

            FolderUtility.EnsureExists(outputFolderPath);
            // The generator is needed here only for its Boilerplate source of binary file content.
            IviNetDriverHelpTopicGenerator gen = new IviNetDriverHelpTopicGenerator(template);

            // A bare project named after the driver gives CopyBinariesToHelpProject a place to
            // record binaries. Because this method returns nothing, the files written under
            // outputFolderPath are its only visible result; no topics or table of contents are
            // produced.
            var dummyProject = new HelpProject(driver.ProjectName);
            this.DummyProject = dummyProject;

            // The template is parsed and schema-validated again here, so an invalid template makes
            // this call fail as well.
            CopyBinariesToHelpProject(driver, gen, outputFolderPath, dummyProject, GetTemplateXml(template));
        } 

        #endregion

        #region Private

        /// <summary>
        /// Holds the last driver passed to BuildHelp or WriteBinaries, and it stays set between
        /// calls. Two builds running at once on one instance would overwrite each other's driver.
        /// </summary>
        DriverBase Driver { get; set; }

        /// <summary>
        /// Set to the project under construction by CreateHelpProject and by WriteBinaries.
        /// </summary>
        HelpProject DummyProject { get; set; }

        /// <summary>
        /// Help format flags chosen at construction; read only by IsBuildFormatEnabled.
        /// </summary>
        IviNetDriverHelpFormats Formats { get; set; }

        XmlDocument GetTemplateXml(IviNetDriverHtmlTemplate template)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // With ValidationType.Schema and no ValidationEventHandler attached, the first schema
            // violation makes doc.Load throw an XmlSchemaValidationException. Callers therefore
            // only ever receive a document that conforms to the template schema.
            settings.ValidationType = ValidationType.Schema;
            settings.Schemas.Add(DefinitionSchema);

            XmlReader reader = null;
            // template.Definition holds the whole template XML as text. The reader is created over
            // it, and the document is fully loaded before the StringReader is disposed.
            using (StringReader sr = new StringReader(template.Definition))
            {
                reader = XmlReader.Create(sr, settings);
                XmlDocument doc = new XmlDocument();
                doc.Load(reader);

                return doc;
            }
        }

        HelpProject CreateHelpProject(DriverBase driver, IviNetDriverHtmlTemplate template, string outputFolderPath)
        {
            // Order matters: binaries, then boilerplate pages, then the template-driven contents
            // tree and generated topics, then the index, and finally FinalizeTableOfContents. The
            // index loop sees only topics added by the earlier steps, so every topic must already
            // be in helpProject.Topics when it runs.
            IviNetDriverHelpTopicGenerator gen = new IviNetDriverHelpTopicGenerator(template);

            // make binary folder
            string binPath = Path.Combine(outputFolderPath, "bin");
            // Boilerplate pages and template contents pages are written into outputFolderPath\bin
            // and registered under the relative folder name bin. Generated type and member pages
            // go straight into outputFolderPath.
            FolderUtility.EnsureExists(binPath);

            // create help project and fill some properties
            HelpProject helpProject = new HelpProject(driver.ProjectName);
            // These properties only carry driver metadata to the help writers; nothing else in
            // this class reads them back.
            helpProject.Copyright = driver.Copyright;
            helpProject.Description = driver.IviNet.Description;
            // For vendor V and project P the title becomes "V P Driver", and Product below becomes
            // "P Driver".
            helpProject.Title = String.Format("{0} {1} Driver", driver.DriverVendor, driver.ProjectName);
            helpProject.Vendor = driver.DriverVendor;
            helpProject.Product = String.Format("{0} Driver", driver.ProjectName);
            // Recorded before any file is written, the same way WriteBinaries records its project.
            this.DummyProject = helpProject;

            // load template xml
            XmlDocument templateXml = GetTemplateXml(template);

            // add binaries
            CopyBinariesToHelpProject(driver, gen, outputFolderPath, helpProject, templateXml);

            // copy boilerplate files from template
            CopyBoilerplateFilesToHelpProject(driver, gen, "bin", binPath, helpProject, templateXml);

            // create default table of contents
            CreateDefaultTableOfContents(driver, gen, outputFolderPath, "bin", binPath, helpProject, templateXml);

            // add the topics in the tree to the index
            foreach (var topic in helpProject.Topics)
            {
                // Every topic gets an index entry, in the order the topics were added. This
                // includes boilerplate pages, template pages and group pages.
                helpProject.Index.Add(topic);
            }

            // finish table of contents
            helpProject.FinalizeTableOfContents();

            // done
            return helpProject;
        }

        void CopyBinariesToHelpProject(DriverBase driver, IviNetDriverHelpTopicGenerator gen,
            string folderPath, HelpProject helpProject, XmlDocument templateXml)
        {
            // A fresh XmlNamespaceManager over the document's name table binds the hlp prefix, so
            // the XPath can match elements in the template namespace. Every method here that
            // queries the template repeats this setup.
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(templateXml.NameTable);
            namespaceManager.AddNamespace(HelpDefinitionNamespacePrefix, HelpDefinitionNamespace);

            // The leading // matches an IviDriver element at any depth. GetAttribute returns an
            // empty string for a missing attribute. A File without Name is therefore skipped, and
            // one without Folder is written straight into folderPath, because Path.Combine with an
            // empty second part returns the first.
            foreach (XmlElement element in templateXml.SelectNodes("//hlp:IviDriver/hlp:Files/hlp:File", namespaceManager))
            {
                string fileName = element.GetAttribute("Name");
                string condition = element.GetAttribute("Condition");
                string folder = element.GetAttribute("Folder");

                // The condition is evaluated only after the name check, so a nameless entry never
                // reaches the expression evaluator.
                if (!String.IsNullOrEmpty(fileName) && EvaluateCondition(driver, condition))
                {
                    string filePath = Path.Combine(folderPath, folder);
                    FolderUtility.EnsureExists(filePath);
                    // Binary content comes from the generator's Boilerplate source, looked up by
                    // file name alone. An existing file of that name is overwritten.
                    File.WriteAllBytes(Path.Combine(filePath, fileName), gen.Boilerplate.GetBinaryFileContent(fileName));

                    // The binary is recorded relative to the project folder, not to folderPath.
                    // For example, Folder images and Name logo.gif give images\logo.gif.
                    helpProject.Binaries.Add(new HelpItem(Path.Combine(folder, fileName)));
                }
            }
        }

        /// <summary>
        /// This reads the Boilerplate entries, which have the same form as the File entries that
        /// CopyBinariesToHelpProject reads. Each selected page is rendered as HTML for the driver,
        /// written into folderPath, and added as a topic under folderName.
        /// </summary>
        void CopyBoilerplateFilesToHelpProject(DriverBase driver, IviNetDriverHelpTopicGenerator gen,
            string folderName, string folderPath, HelpProject helpProject, XmlDocument templateXml)
        {
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(templateXml.NameTable);
            namespaceManager.AddNamespace(HelpDefinitionNamespacePrefix, HelpDefinitionNamespace);

            // Unlike File entries, no Folder attribute is read here, so every selected page lands
            // directly in folderPath.
            foreach (XmlElement element in templateXml.SelectNodes("//hlp:IviDriver/hlp:Boilerplate/hlp:File", namespaceManager))
            {
                string fileName = element.GetAttribute("Name");
                string condition = element.GetAttribute("Condition");

                if (!String.IsNullOrEmpty(fileName) && EvaluateCondition(driver, condition))
                {
                    // Rendering takes the driver, so the same template page can differ from driver
                    // to driver. The rendered text is both written to disk and kept on the topic
                    // for the help writers.
                    string fileContent = gen.Boilerplate.GetHtmlFileContent(fileName, driver);
                    File.WriteAllText(Path.Combine(folderPath, fileName), fileContent);

                    // The topic path uses folderName rather than the absolute folderPath, so with
                    // folderName bin and fileName intro.htm the topic is bin\intro.htm.
                    helpProject.Topics.Add(new HelpTopic(Path.Combine(folderName, fileName), fileContent));
                }
            }
        }

        void CreateDefaultTableOfContents(DriverBase driver, IviNetDriverHelpTopicGenerator gen,
            string outputFolderPath, string folderName, string folderPath, HelpProject helpProject, XmlDocument templateXml)
        {
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(templateXml.NameTable);
            namespaceManager.AddNamespace(HelpDefinitionNamespacePrefix, HelpDefinitionNamespace);

            // only do this if TocRoot is defined
            XmlNode tocRootNode = templateXml.SelectSingleNode("//hlp:IviDriver/hlp:TableOfContents/hlp:TocRoot", namespaceManager);
            // Without a TocRoot element, no template entries are read and no root page content is
            // produced. The summary pages and assembly topics below are still generated.
            if (tocRootNode != null)
            {
                // Template entries go into the project's top-level contents collection. Their
                // topic files go into the bin folder, under relative paths that start with bin.
                CreateTableOfContentsFromTemplate(null, driver, gen, tocRootNode,
                    helpProject.TableOfContents.ChildNodes, helpProject, folderPath,
                    folderName);

                // Must run after the entries above are built, because the root page lists the
                // project's first-level contents nodes.
                CreateTableOfContentsRootNode(tocRootNode, driver, gen, helpProject);
            }

            // always add summary table of contents topics
            string url = IviNetDriverHelpTopicFilePaths.GetIviNetHierarchyFileName();
            // The hierarchy and flat pages are written at the output root, under the same file
            // names that NclSample and NclDriver contents nodes use as their URL. Those nodes
            // therefore point at these pages even though they are created earlier.
            string content = gen.Boilerplate.GetIviNetHierarchy(driver);
            File.WriteAllText(Path.Combine(outputFolderPath, url), content);
            helpProject.Topics.Add(new HelpTopic(url, content));

            url = IviNetDriverHelpTopicFilePaths.GetIviNetFlatFileName();
            content = gen.Boilerplate.GetIviNetFlat(driver);
            // The flat page is rendered, written and registered exactly like the hierarchy page.
            File.WriteAllText(Path.Combine(outputFolderPath, url), content);
            helpProject.Topics.Add(new HelpTopic(url, content));

            // add default driver topics
            helpProject.Topics.AddRange(
                CreateTopicsForAssembly(
                    driver,
                    gen,
                    driver.IviNet.Assembly,
                    outputFolderPath));
            // Besides the driver's own assembly, only referenced assemblies whose IsImported is
            // false get topic pages. The same rule decides which assemblies appear in the
            // generated contents trees, so pages and contents links stay in step.
            foreach (IviNetAssembly asm in driver.IviNet.Assembly.GetAllReferencedAssemblies())
            {
                if (asm.IsImported == false)
                {
                    helpProject.Topics.AddRange(
                        CreateTopicsForAssembly(
                            driver,
                            gen,
                            asm,
                            outputFolderPath));
                }
            }
        }

        void CreateTableOfContentsRootNode(XmlNode tocRootNode, DriverBase driver,
            IviNetDriverHelpTopicGenerator gen, HelpProject helpProject)
        {
            // The Attributes indexer returns null for a missing attribute. A missing or empty Name
            // leaves TocRootContent and TocRootNodeId unset.
            XmlAttribute idAttr = tocRootNode.Attributes["Name"];
            if (idAttr == null)
                return;
            string id = idAttr.Value;
            if (String.IsNullOrEmpty(id))
                return;

            // The root page text comes from the generator's TocRoot source, chosen by the Name
            // value and rendered for the driver. Its placeholders are filled in below.
            StringBuilder sb = new StringBuilder(gen.TocRoot.GetTocRootFileContent(id, driver));
            StringBuilder tocHtml = new StringBuilder();

            // Only first-level contents nodes are linked, in contents order; deeper nodes do not
            // appear on the root page. Each link is built from a node's title and URL.
            foreach (var node in helpProject.TableOfContents.ChildNodes)
            {
                tocHtml.Append(gen.TocRoot.GetTopicLink(node.Title, node.Url));
            }

            // StringBuilder.Replace substitutes every occurrence of the placeholder. For a default
            // namespace N.Scope, the title becomes "N.Scope Class Hierarchy".
            sb.Replace("{{toc}}", tocHtml.ToString());
            sb.Replace("{{Title}}", String.Format("{0} Class Hierarchy", driver.IviNet.Assembly.DefaultNamespace));

            helpProject.TocRootContent = sb.ToString();
            // The node id comes from the generator, not from the template's Name attribute.
            helpProject.TocRootNodeId = gen.TocRoot.TocRootNodeId;
        }

        void CreateTableOfContentsFromTemplate(HelpTableOfContentsNode parent, DriverBase driver,
            IviNetDriverHelpTopicGenerator gen, XmlNode templateNode,
            Collection<HelpTableOfContentsNode> tocNodes, HelpProject project,
            string outputFolderPath, string helpProjectRelativeFolderPath)
        {
            // The namespace manager is built from the owning document's name table, because
            // templateNode may be any element in the tree rather than the document itself.
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(templateNode.OwnerDocument.NameTable);
            namespaceManager.AddNamespace(HelpDefinitionNamespacePrefix, HelpDefinitionNamespace);

            // The relative path selects only direct TocEntry children of templateNode. Nesting of
            // TocEntry elements in the template therefore becomes nesting of contents nodes,
            // through the recursive call at the end of the loop.
            foreach (XmlElement element in templateNode.SelectNodes("hlp:TocEntry", namespaceManager))
            {
                string topicFile = element.GetAttribute("Name");
                string title = element.GetAttribute("Title");
                string condition = element.GetAttribute("Condition");
                string source = element.GetAttribute("Source");
                string destinationFolder = element.GetAttribute("DestinationFolder");

                // An entry whose condition fails is dropped together with all of its nested
                // entries, because the recursion happens only inside this branch.
                if (EvaluateCondition(driver, condition))
                {
                    HelpTableOfContentsNode node = new HelpTableOfContentsNode(parent);

                    // Each kept entry needs either a Name, naming a template page to render, or a
                    // Source, naming a generated subtree. With neither, the node has nothing to
                    // show and the build stops with an exception.
                    if (String.IsNullOrEmpty(topicFile) &&
                        String.IsNullOrEmpty(source))
                    {
                        throw new InvalidOperationException(
                            String.Format("This TOC node must have a non-empty 'Source' attribute " +
                            "or must specify a non-empty 'TopicFile' attribute since there is no default source type." + Environment.NewLine +
                            "Condition=\"{0}\"",
                            source));
                    }

                    // if topic file is empty, let the table of contents default to the class hierarchy
                    if (!String.IsNullOrEmpty(topicFile))
                    {
                        string topicFileName = topicFile;
                        // DestinationFolder, when given, becomes a subfolder of outputFolderPath
                        // and part of the topic path. For example, Name a.htm with
                        // DestinationFolder guide gives the file outputFolderPath\guide\a.htm and,
                        // with relative folder bin, the topic path bin\guide\a.htm.
                        if (!String.IsNullOrEmpty(destinationFolder))
                        {
                            topicFileName = Path.Combine(destinationFolder, topicFile);
                            FolderUtility.EnsureExists(Path.Combine(outputFolderPath, destinationFolder));
                        }
                        // This relative path is both the lookup key for duplicate detection and
                        // the node's URL. A page already registered under it, whether from
                        // Boilerplate or from an earlier entry, makes the build throw instead of
                        // rendering the page twice.
                        string helpProjectRelativeTopicPath = Path.Combine(helpProjectRelativeFolderPath, topicFileName);

                        // check to see whether this topic already exists in the list, and if not, create the help topic file
                        if (project.FindTopic(helpProjectRelativeTopicPath) == null)
                        {
                            string fileContent = gen.Boilerplate.GetHtmlFileContent(topicFile, driver);
                            File.WriteAllText(Path.Combine(outputFolderPath, topicFileName), fileContent);

                            // The rendered page is kept on the topic and written under
                            // outputFolderPath, which for template entries is the bin folder.
                            project.Topics.Add(new HelpTopic(helpProjectRelativeTopicPath, fileContent));
                        }
                        else
                        {
                            // A repeated Name, even in another branch of the template, is rejected
                            // with the offending path in the message.
                            throw new InvalidOperationException(
                                String.Format("This TOC node has a topic file attribute ({0}) that is already in use by another TOC node.",
                                topicFileName));
                        }

                        // The URL is the project-relative path, not the absolute file path.
                        node.Url = helpProjectRelativeTopicPath;
                    }

                    if (!String.IsNullOrEmpty(title))
                    {
                        node.Title = title;
                    }
                    else
                    {
                        // Without a Title, the node borrows the TocTitle of the topic at its URL.
                        // An entry that has only a Source has not been given a URL at this point,
                        // so a Title attribute is how such a node gets named.
                        HelpTopic topic = project.FindTopic(node.Url);
                        if (topic != null)
                        {
                            node.Title = topic.TocTitle;
                        }
                    }

                    // Placeholder substitution applies to explicit and borrowed titles alike.
                    // {{ProjectNameAndVersion}} receives just the project name, so with project P
                    // the title "{{ProjectNameAndVersion}} Help" becomes "P Help".
                    node.Title = node.Title.Replace("{{ProjectNameAndVersion}}", driver.ProjectName);
                    // {{LibraryPrefix}} is replaced only when driver.IviC is not null; otherwise
                    // the placeholder text stays in the title.
                    if (driver.IviC != null)
                    {
                        node.Title = node.Title.Replace("{{LibraryPrefix}}", driver.IviC.Library.Prefix);
                    }

                    // NclDriver attaches the flat per-namespace listing, and NclSample attaches
                    // the root-interface tree. Both also overwrite any URL set from Name, pointing
                    // the node at the flat or hierarchy page. An empty Source adds nothing, and
                    // any other value throws.
                    switch (source)
                    {
                        case "NclDriver":
                            AddIviNetFlatToTableOfContents(driver, node);
                            break;
                        case "NclSample":
                            AddIviNetClassesToTableOfContents(driver, node);
                            break;
                        default:
                            if (!String.IsNullOrEmpty(source))
                            {
                                throw new InvalidOperationException(
                                    String.Format("TOC node has invalid source type \"{0}\". Only \"NclDriver\" and \"NclSample\" types are currently supported.", source));
                            }
                            break;
                    }

                    // Generated children are added before this point and nested template entries
                    // are appended by the recursion below, so generated nodes come before template
                    // children under the same node.
                    tocNodes.Add(node);

                    // Recurses with the new node as parent and its child collection as the target,
                    // passing the same output folder and relative folder down.
                    CreateTableOfContentsFromTemplate(node, driver, gen, element,
                        node.ChildNodes, project, outputFolderPath, helpProjectRelativeFolderPath);
                }
            }
        }

        /// <summary>
        /// Static, so ids keep rising across builder instances and across builds in the same
        /// process. HelpTopicId returns the value and then increments it, giving 1, 2, 3 to the
        /// first three topics that take an id.
        /// </summary>
        static int _HelpTopicId = 1;

        HelpTopic[] CreateTopicsForAssembly(DriverBase driver, IviNetDriverHelpTopicGenerator gen,
            IviNetAssembly asm, string outputFolderPath)
        {
            // Writes and returns the topics for one assembly in a fixed order: namespace page,
            // classes, exceptions, interfaces, enums, structs, delegates. A category contributes a
            // group page and entity pages only when its filtered list is non-empty. Topics for
            // individual types and members carry a display name and a fresh id; group pages do
            // not.
            List<HelpTopic> topics = new List<HelpTopic>();
            string filename;
            string content;

            // namespace
            filename = IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyFileName(asm);
            // The namespace page is written for every assembly passed in, even one whose
            // categories are all empty.
            content = gen.IviNetNamespace.GetFileContent(asm, driver);
            File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
            topics.Add(new HelpTopic(filename, content));

            // classes
            CreateTopicsForClasses(driver, gen, asm, outputFolderPath, topics,
                from IviNetClass c in asm.Classes where !IsNclType(c) orderby c.NameWithGenericArguments select c,
                IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyClassesNodeFileName(asm),
                delegate()
                {
                    // The group page content is supplied through a delegate, so it is rendered
                    // only when CreateTopicsForClasses finds at least one class.
                    return gen.IviNetNamespace.GetClassesNodeFileContent(asm, driver);
                });

            // exceptions
            CreateTopicsForClasses(driver, gen, asm, outputFolderPath, topics,
                from IviNetException c in asm.Exceptions where !IsNclType(c) orderby c.NameWithGenericArguments select c,
                IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyExceptionsNodeFileName(asm),
                delegate()
                {
                    // Exceptions go through the class path, so each exception gets the same class,
                    // constructor, method, property and event pages as a class.
                    return gen.IviNetNamespace.GetExceptionsNodeFileContent(asm, driver);
                });
            
            // interfaces
            var interfaces = from IviNetInterface c in asm.Interfaces
                             where !IsNclType(c)
                             orderby c.NameWithGenericArguments
                             select c;
            // The interface query is deferred. Any evaluates it once to decide whether to write
            // the group page, and the foreach evaluates and sorts it again.
            if (interfaces.Any())
            {
                filename = IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyInterfacesNodeFileName(asm);
                content = gen.IviNetNamespace.GetInterfacesNodeFileContent(asm, driver);
                File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                topics.Add(new HelpTopic(filename, content));

                foreach (IviNetInterface intf in interfaces)
                {
                    filename = IviNetDriverHelpTopicFilePaths.GetIviNetInterfaceFileName(intf);
                    content = gen.IviNetInterface.GetFileContent(intf, driver);
                    File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                    // Each interface page carries a display name from the entity name generator
                    // and a new id; every read of HelpTopicId consumes one id.
                    topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(intf), HelpTopicId));

                    // Sorting by name with generic arguments puts the overloads of one method next
                    // to each other.
                    var methods = from m in intf.GetAllMethods(false)
                                  orderby m.NameWithGenericArguments
                                  select m;
                    if (methods.Any())
                    {
                        filename = IviNetDriverHelpTopicFilePaths.GetIviNetInterfaceMethodsNodeFileName(intf);
                        content = gen.IviNetInterface.GetMethodsNodeFileContent(intf, driver);
                        File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                        topics.Add(new HelpTopic(filename, content));

                        var methodsDone = new List<string>();
                        foreach (IviNetMethod method in methods)
                        {
                            // For an overloaded method, the shared overload page is written once,
                            // for the first overload in sorted order, keyed by
                            // NameWithGenericArguments; every overload still gets its own page.
                            // With Read(int) and Read(int, int), the first pass writes the
                            // overload page and one method page, and the second pass writes only a
                            // method page.
                            if (method.IsOverloaded &&
                                (methodsDone.Contains(method.NameWithGenericArguments) == false))
                            {
                                filename = IviNetDriverHelpTopicFilePaths.GetIviNetOverloadedMethodFileName(method);
                                content = gen.IviNetMethod.GetOverloadedMethodNodeFileContent(method, driver);
                                File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                                topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(method, false, false), HelpTopicId));

                                methodsDone.Add(method.NameWithGenericArguments);
                            }

                            filename = IviNetDriverHelpTopicFilePaths.GetIviNetMethodFileName(method);
                            content = gen.IviNetMethod.GetFileContent(method, driver);
                            File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                            topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(method, false, true), HelpTopicId));
                        }
                    }

                    var properties = from p in intf.GetAllProperties(false)
                                     orderby p.Name
                                     select p;
                    if (properties.Any())
                    {
                        filename = IviNetDriverHelpTopicFilePaths.GetIviNetInterfacePropertiesNodeFileName(intf);
                        content = gen.IviNetInterface.GetPropertiesNodeFileContent(intf, driver);
                        File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                        topics.Add(new HelpTopic(filename, content));

                        foreach (IviNetProperty prop in properties)
                        {
                            filename = IviNetDriverHelpTopicFilePaths.GetIviNetPropertyFileName(prop);
                            content = gen.IviNetProperty.GetFileContent(prop, driver);
                            File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                            topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(prop), HelpTopicId));
                        }
                    }

                    // Properties and events are sorted by plain Name, and neither gets any
                    // overload grouping.
                    var events = from e in intf.GetAllEvents(false)
                                 orderby e.Name
                                 select e;
                    if (events.Any())
                    {
                        filename = IviNetDriverHelpTopicFilePaths.GetIviNetInterfaceEventsNodeFileName(intf);
                        content = gen.IviNetInterface.GetEventsNodeFileContent(intf, driver);
                        File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                        topics.Add(new HelpTopic(filename, content));

                        foreach (IviNetEvent evnt in events)
                        {
                            filename = IviNetDriverHelpTopicFilePaths.GetIviNetEventFileName(evnt);
                            content = gen.IviNetEvent.GetFileContent(evnt, driver);
                            File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                            topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(evnt), HelpTopicId));
                        }
                    }
                }
            }

            // enums
            var enums = from IviNetEnum e in asm.Enums
                        where !IsNclType(e)
                        orderby e.Name
                        select e;
            // Enums get a single page each, with no member pages.
            if (enums.Any())
            {
                filename = IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyEnumsNodeFileName(asm);
                content = gen.IviNetNamespace.GetEnumsNodeFileContent(asm, driver);
                File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                topics.Add(new HelpTopic(filename, content));

                foreach (IviNetEnum e in enums)
                {
                    filename = IviNetDriverHelpTopicFilePaths.GetIviNetEnumFileName(e);
                    content = gen.IviNetEnum.GetFileContent(e, driver);
                    File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                    topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(e), HelpTopicId));
                }
            }

            // structs
            var structs = from IviNetStruct s in asm.Structs
                          where !IsNclType(s)
                          orderby s.Name
                          select s;
            // Structs follow the class pattern: a page per struct, then constructors, methods,
            // properties and events, each group written only when non-empty.
            if (structs.Any())
            {
                filename = IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyStructsNodeFileName(asm);
                content = gen.IviNetNamespace.GetStructsNodeFileContent(asm, driver);
                File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                topics.Add(new HelpTopic(filename, content));

                foreach (IviNetStruct s in structs)
                {
                    filename = IviNetDriverHelpTopicFilePaths.GetIviNetStructFileName(s);
                    content = gen.IviNetStruct.GetFileContent(s, driver);
                    File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                    topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(s), HelpTopicId));

                    // Constructors and ordinary methods are split by IsConstructor, so a struct's
                    // constructors never appear among its methods.
                    var constructors = from m in s.GetAllMethods(false)
                                       where m.IsConstructor
                                       orderby m.NameWithGenericArguments
                                       select m;
                    if (constructors.Any())
                    {
                        filename = IviNetDriverHelpTopicFilePaths.GetIviNetStructConstructorsNodeFileName(s);
                        content = gen.IviNetStruct.GetConstructorsNodeFileContent(s, driver);
                        File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                        topics.Add(new HelpTopic(filename, content));

                        var methodsDone = new List<string>();
                        foreach (IviNetMethod ctor in constructors)
                        {
                            // Constructor overloads are grouped by Name alone, so overloaded
                            // constructors with the same Name share a single overload page.
                            if (ctor.IsOverloaded &&
                                (methodsDone.Contains(ctor.Name) == false))
                            {
                                filename = IviNetDriverHelpTopicFilePaths.GetIviNetOverloadedConstructorFileName(ctor);
                                content = gen.IviNetConstructor.GetOverloadedConstructorNodeFileContent(ctor, driver);
                                File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                                topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(ctor, false, false), HelpTopicId));

                                methodsDone.Add(ctor.Name);
                            }

                            filename = IviNetDriverHelpTopicFilePaths.GetIviNetConstructorFileName(ctor);
                            content = gen.IviNetConstructor.GetFileContent(ctor, driver);
                            File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                            topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(ctor, false, true), HelpTopicId));
                        }
                    }

                    var methods = from m in s.GetAllMethods(false)
                                  where !m.IsConstructor
                                  orderby m.NameWithGenericArguments
                                  select m;
                    if (methods.Any())
                    {
                        filename = IviNetDriverHelpTopicFilePaths.GetIviNetStructMethodsNodeFileName(s);
                        content = gen.IviNetStruct.GetMethodsNodeFileContent(s, driver);
                        File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                        topics.Add(new HelpTopic(filename, content));

                        var methodsDone = new List<string>();
                        foreach (IviNetMethod method in methods)
                        {
                            if (method.IsOverloaded)
                            {
                                // Here the overload key is the method's table-of-contents name
                                // rather than NameWithGenericArguments. This is the same key the
                                // struct and class contents trees use, so pages and contents nodes
                                // group alike.
                                string name = IviNetEntityNameGenerator.CreateForTableOfContents().GetName(method, false, false);
                                if (methodsDone.Contains(name) == false)
                                {
                                    filename = IviNetDriverHelpTopicFilePaths.GetIviNetOverloadedMethodFileName(method);
                                    content = gen.IviNetMethod.GetOverloadedMethodNodeFileContent(method, driver);
                                    File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                                    topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(method, false, false), HelpTopicId));
                                    methodsDone.Add(name);
                                }
                            }

                            filename = IviNetDriverHelpTopicFilePaths.GetIviNetMethodFileName(method);
                            content = gen.IviNetMethod.GetFileContent(method, driver);
                            File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                            topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(method, false, true), HelpTopicId));
                        }
                    }

                    var properties = from p in s.GetAllProperties(false)
                                     orderby p.Name
                                     select p;
                    if (properties.Any())
                    {
                        filename = IviNetDriverHelpTopicFilePaths.GetIviNetStructPropertiesNodeFileName(s);
                        content = gen.IviNetStruct.GetPropertiesNodeFileContent(s, driver);
                        File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                        topics.Add(new HelpTopic(filename, content));

                        foreach (IviNetProperty prop in properties)
                        {
                            filename = IviNetDriverHelpTopicFilePaths.GetIviNetPropertyFileName(prop);
                            content = gen.IviNetProperty.GetFileContent(prop, driver);
                            File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                            topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(prop), HelpTopicId));
                        }
                    }

                    var events = from e in s.GetAllEvents(false)
                                 orderby e.Name
                                 select e;
                    if (events.Any())
                    {
                        filename = IviNetDriverHelpTopicFilePaths.GetIviNetStructEventsNodeFileName(s);
                        content = gen.IviNetStruct.GetEventsNodeFileContent(s, driver);
                        File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                        topics.Add(new HelpTopic(filename, content));

                        foreach (IviNetEvent evnt in events)
                        {
                            filename = IviNetDriverHelpTopicFilePaths.GetIviNetEventFileName(evnt);
                            content = gen.IviNetEvent.GetFileContent(evnt, driver);
                            File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                            topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(evnt), HelpTopicId));
                        }
                    }
                }
            }
            
            // delegates
            var delegates = from IviNetDelegate del in asm.Delegates
                            where !IsNclType(del)
                            orderby del.Name
                            select del;
            // Delegates, like enums, get one page each with no member pages.
            if (delegates.Any())
            {
                filename = IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyDelegatesNodeFileName(asm);
                content = gen.IviNetNamespace.GetDelegatesNodeFileContent(asm, driver);
                File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                topics.Add(new HelpTopic(filename, content));

                foreach (IviNetDelegate del in delegates)
                {
                    filename = IviNetDriverHelpTopicFilePaths.GetIviNetDelegateFileName(del);
                    content = gen.IviNetDelegate.GetFileContent(del, driver);
                    File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                    topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(del), HelpTopicId));
                }
            }

            // The caller appends these topics to the project's topic list in this order.
            return topics.ToArray();
        }

        void CreateTopicsForClasses(DriverBase driver, IviNetDriverHelpTopicGenerator gen, IviNetAssembly asm,
            string outputFolderPath, List<HelpTopic> topics, IEnumerable<IviNetClass> classEnumerable,
            string nodeFilename, Func<string> formatNodeFileContentGenFunc)
        {
            // don't output file if there are no entities
            if (classEnumerable.Any() == false)
            {
                // Returning before the group page is written means an empty category leaves no
                // file and no topic. formatNodeFileContentGenFunc is called only past this point.
                return;
            }

            string filename = nodeFilename;
            // The group page is written before the per-class pages, keeping it first among the
            // category's topics.
            string content = formatNodeFileContentGenFunc();
            File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
            topics.Add(new HelpTopic(filename, content));

            foreach (IviNetClass c in classEnumerable)
            {
                filename = IviNetDriverHelpTopicFilePaths.GetIviNetClassFileName(c);
                content = gen.IviNetClass.GetFileContent(c, driver);
                File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(c), HelpTopicId));
                
                // Per class, the order is constructors, then other methods, then properties, then
                // events, mirroring the struct branch of CreateTopicsForAssembly.
                var constructors = from m in c.GetAllMethods(false)
                                   where m.IsConstructor
                                   orderby m.NameWithGenericArguments
                                   select m;
                if (constructors.Any())
                {
                    filename = IviNetDriverHelpTopicFilePaths.GetIviNetClassConstructorsNodeFileName(c);
                    content = gen.IviNetClass.GetConstructorsNodeFileContent(c, driver);
                    File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                    topics.Add(new HelpTopic(filename, content));

                    var methodsDone = new List<string>();
                    foreach (IviNetMethod ctor in constructors)
                    {
                        // Overloaded constructors share one overload page per Name, and each
                        // constructor still gets its own page.
                        if (ctor.IsOverloaded &&
                            (methodsDone.Contains(ctor.Name) == false))
                        {
                            filename = IviNetDriverHelpTopicFilePaths.GetIviNetOverloadedConstructorFileName(ctor);
                            content = gen.IviNetConstructor.GetOverloadedConstructorNodeFileContent(ctor, driver);
                            File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                            topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(ctor, false, false), HelpTopicId));

                            methodsDone.Add(ctor.Name);
                        }

                        filename = IviNetDriverHelpTopicFilePaths.GetIviNetConstructorFileName(ctor);
                        content = gen.IviNetConstructor.GetFileContent(ctor, driver);
                        File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                        topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(ctor, false, true), HelpTopicId));
                    }
                }

                var methods = from m in c.GetAllMethods(false)
                              where !m.IsConstructor
                              orderby m.NameWithGenericArguments
                              select m;
                if (methods.Any())
                {
                    filename = IviNetDriverHelpTopicFilePaths.GetIviNetClassMethodsNodeFileName(c);
                    content = gen.IviNetClass.GetMethodsNodeFileContent(c, driver);
                    File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                    topics.Add(new HelpTopic(filename, content));

                    var methodsDone = new List<string>();
                    foreach (IviNetMethod method in methods)
                    {
                        if (method.IsOverloaded)
                        {
                            // Overloaded methods are grouped by their table-of-contents name,
                            // matching the keys the class contents tree uses, so one overload page
                            // exists per group.
                            string name = IviNetEntityNameGenerator.CreateForTableOfContents().GetName(method, false, false);
                            if (methodsDone.Contains(name) == false)
                            {
                                filename = IviNetDriverHelpTopicFilePaths.GetIviNetOverloadedMethodFileName(method);
                                content = gen.IviNetMethod.GetOverloadedMethodNodeFileContent(method, driver);
                                File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                                topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(method, false, false), HelpTopicId));
                                methodsDone.Add(name);
                            }
                        }

                        filename = IviNetDriverHelpTopicFilePaths.GetIviNetMethodFileName(method);
                        content = gen.IviNetMethod.GetFileContent(method, driver);
                        File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                        topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(method, false, true), HelpTopicId));
                    }
                }

                var properties = from p in c.GetAllProperties(false)
                                 orderby p.Name
                                 select p;
                if (properties.Any())
                {
                    filename = IviNetDriverHelpTopicFilePaths.GetIviNetClassPropertiesNodeFileName(c);
                    content = gen.IviNetClass.GetPropertiesNodeFileContent(c, driver);
                    File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                    topics.Add(new HelpTopic(filename, content));

                    foreach (IviNetProperty prop in properties)
                    {
                        filename = IviNetDriverHelpTopicFilePaths.GetIviNetPropertyFileName(prop);
                        content = gen.IviNetProperty.GetFileContent(prop, driver);
                        File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                        topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(prop), HelpTopicId));
                    }
                }

                var events = from e in c.GetAllEvents(false)
                             orderby e.Name
                             select e;
                if (events.Any())
                {
                    filename = IviNetDriverHelpTopicFilePaths.GetIviNetClassEventsNodeFileName(c);
                    content = gen.IviNetClass.GetEventsNodeFileContent(c, driver);
                    File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                    topics.Add(new HelpTopic(filename, content));

                    foreach (IviNetEvent evnt in events)
                    {
                        filename = IviNetDriverHelpTopicFilePaths.GetIviNetEventFileName(evnt);
                        content = gen.IviNetEvent.GetFileContent(evnt, driver);
                        File.WriteAllText(Path.Combine(outputFolderPath, filename), content);
                        topics.Add(new HelpTopic(filename, content, IviNetEntityNameGenerator.Create().GetName(evnt), HelpTopicId));
                    }
                }
            }
        } 

        void AddIviNetClassesToTableOfContents(DriverBase driver, HelpTableOfContentsNode parentNode)
        {
            // The NclSample contents node links to the hierarchy page. Under it, each qualifying
            // assembly contributes its root-interface subtree, starting with the driver's own
            // assembly.
            parentNode.Url = IviNetDriverHelpTopicFilePaths.GetIviNetHierarchyFileName();
            AddIviNetAssemblyToTableOfContents(driver, driver.IviNet.Assembly, parentNode);

            foreach (IviNetAssembly asm in driver.IviNet.Assembly.GetAllReferencedAssemblies())
            {
                if (!asm.IsImported)
                {
                    AddIviNetAssemblyToTableOfContents(driver, asm, parentNode);
                }
            }
        }

        void AddIviNetAssemblyToTableOfContents(DriverBase driver,
            IviNetAssembly asm, HelpTableOfContentsNode parentNode)
        {
            IviNetInterface rootNode = asm.RootInterface;
            // An assembly without a root interface adds nothing to the tree.
            if (rootNode == null)
                return;
            HelpTableOfContentsNode rootNodeTocNode = new HelpTableOfContentsNode(
                IviNetEntityNameGenerator.CreateForHierarchy().GetName(rootNode),
                IviNetDriverHelpTopicFilePaths.GetIviNetInterfaceFileName(rootNode),
                parentNode);
            parentNode.ChildNodes.Add(rootNodeTocNode);
            // isDriver is true only for the driver's own assembly. It decides whether property and
            // event links go to the implementing class's member pages or to the interface's own
            // pages.
            AddMemberNodesToTableOfContents(driver, rootNode, rootNodeTocNode, asm == driver.IviNet.Assembly);
        }

        bool IsImported(IviNetTypeMember m)
        {
            // Treats a member as imported when it is imported itself, or when its parent type is
            // built from a generic definition that is imported. Such members are left out of the
            // hierarchy tree.
            if (m.IsImported)
                return true;
            else if (m.ParentType.GenericTypeDefinition != null)
                return ((IviNetType)m.ParentType.GenericTypeDefinition).IsImported;

            return false;
        }

        void AddMemberNodesToTableOfContents(DriverBase driver,
            IviNetInterface intf, HelpTableOfContentsNode parentNode, bool isDriver)
        {
            // GetAllMembers(true) is filtered with IsImported, so members coming from imported
            // types never become contents nodes.
            List<IviNetTypeMember> members = intf.GetAllMembers(true).Where(m => !IsImported(m)).ToList();
            // The candidate assemblies are the driver's own plus everything it references. Only
            // non-imported ones count when testing whether intf is a root interface.
            IEnumerable<IviNetAssembly> assemblies = new[] { this.Driver.IviNet.Assembly }
                .Concat(this.Driver.IviNet.Assembly.GetAllReferencedAssemblies());
            bool isRootInterface = assemblies.Where(a => !a.IsImported).Any(a => a.RootInterface == intf);
            if (isRootInterface)
            {
                // A root interface also lists the members of the inherent IIviDriver interface.
                // Distinct drops members already present, and the IsImported filter above is not
                // applied to these added members.
                members = members.Concat(this.Driver.IviNetTypeCache.InherentTypes.IIviDriver.GetAllMembers(true)).Distinct().ToList();
            }

            // Looks up the class in the driver's assembly that implements intf. The method branch
            // checks the result for null; the property and event branches use it only when
            // isDriver is true.
            IviNetClass implementingClass = (IviNetClass)driver.IviNet.Assembly.FindTypeImplementingInterface(intf);
            // Members are emitted in three passes (methods, then properties, then events), each
            // sorted by name, so all methods appear before any property.
            foreach (IviNetMethod method in
                members.OfType<IviNetMethod>().OrderBy(m => m.NameWithGenericArguments))
            {
                AddMemberNodesToTableOfContents(driver, implementingClass, method, parentNode, isDriver);
            }

            foreach (IviNetProperty property in
                members.OfType<IviNetProperty>().OrderBy(p => p.Name))
            {
                AddMemberNodesToTableOfContents(driver, implementingClass, property, parentNode, isDriver);
            }

            foreach (IviNetEvent evnt in
                members.OfType<IviNetEvent>().OrderBy(e => e.Name))
            {
                AddMemberNodesToTableOfContents(driver, implementingClass, evnt, parentNode, isDriver);
            }
        }

        void AddMemberNodesToTableOfContents(DriverBase driver,
            IviNetClass implementingClass, IviNetMethod method,
            HelpTableOfContentsNode parentNode, bool isDriver)
        {
            string filename = String.Empty;

            // Method links use the implementing class's member page whenever an implementing class
            // was found, regardless of isDriver.
            if (implementingClass != null)
            {
                IviNetMethod implementingMember = implementingClass.
                    GetMemberImplementingInterfaceMember<IviNetMethod>(method);
                filename = IviNetDriverHelpTopicFilePaths.GetIviNetMethodFileName(implementingMember);
            }
            else
            {
                filename = IviNetDriverHelpTopicFilePaths.GetIviNetMethodFileName(method);
            }

            HelpTableOfContentsNode node = new HelpTableOfContentsNode(
                IviNetEntityNameGenerator.CreateForHierarchy().GetName(method, false, true),
                filename,
                parentNode);
            parentNode.ChildNodes.Add(node);
        }

        void AddMemberNodesToTableOfContents(DriverBase driver,
            IviNetClass implementingClass, IviNetProperty property,
            HelpTableOfContentsNode parentNode, bool isDriver)
        {
            string filename = string.Empty;

            // In the driver assembly, a property links to the page of the class property that
            // implements it.
            if (isDriver)
            {
                IviNetProperty implementingProp =
                    implementingClass.GetMemberImplementingInterfaceMember<IviNetProperty>(property);
                filename = IviNetDriverHelpTopicFilePaths.GetIviNetPropertyFileName(implementingProp);
            }
            else
            {
                // Outside the driver assembly, a repeated-capability indexer links to the page of
                // its type rather than to a property page.
                if (property.IsRepeatedCapabilityIndexer)
                {
                    filename = IviNetDriverHelpTopicFilePaths.GetIviNetTypeFileName(property.Type);
                }
                else
                {
                    IviNetProperty referencedProperty = null;
                    // For a property of a constructed generic type, the matching non-static
                    // property of the generic definition is found by comparing C# signatures with
                    // the return type included. That property's page is used, and the property's
                    // own page only when no match exists.
                    if (property.ParentType.GenericTypeDefinition != null)
                    {
                        var formatOptions = FormatOptions.IncludeReturnType;
                        string propSignature = property.GetCSharpSignature(formatOptions);
                        referencedProperty = property.ParentType.GenericTypeDefinition.Properties.FirstOrDefault(v =>
                            v.IsStatic == false &&
                            v.GetCSharpSignature(formatOptions) == propSignature);
                    }
                    filename = IviNetDriverHelpTopicFilePaths.GetIviNetPropertyFileName(referencedProperty ?? property);
                }
            }

            HelpTableOfContentsNode node = new HelpTableOfContentsNode(
                IviNetEntityNameGenerator.CreateForHierarchy().GetName(property),
                filename,
                parentNode);
            parentNode.ChildNodes.Add(node);

            // .. interface reference properties have child TOC nodes for
            // any methods and properties defined by their interfaces
            if (property.IsInterfaceReferenceProperty ||
                property.IsRepeatedCapabilityIndexer)
            {
                // Interface-reference properties and repeated-capability indexers open a subtree.
                // Their type is cast to an interface and its members are added beneath the
                // property node with the same linking rules, so the recursion follows reference
                // properties as deeply as the model nests them.
                AddMemberNodesToTableOfContents(driver,
                    (IviNetInterface)property.Type, node, isDriver);
            }
        }

        void AddMemberNodesToTableOfContents(DriverBase driver,
            IviNetClass implementingClass, IviNetEvent evnt,
            HelpTableOfContentsNode parentNode, bool isDriver)
        {
            string filename = string.Empty;

            // Events follow the property rule: the implementing class member's page in the driver
            // assembly, and the event's own page otherwise.
            if (isDriver)
            {
                IviNetEvent implementingMember =
                    implementingClass.GetMemberImplementingInterfaceMember<IviNetEvent>(evnt);
                filename = IviNetDriverHelpTopicFilePaths.GetIviNetEventFileName(implementingMember);
            }
            else
            {
                filename = IviNetDriverHelpTopicFilePaths.GetIviNetEventFileName(evnt);
            }

            HelpTableOfContentsNode node = new HelpTableOfContentsNode(
                IviNetEntityNameGenerator.CreateForHierarchy().GetName(evnt),
                filename,
                parentNode);
            parentNode.ChildNodes.Add(node);
        }

        void AddIviNetFlatToTableOfContents(DriverBase driver, HelpTableOfContentsNode parentNode)
        {
            // The NclDriver contents node links to the flat page. Under it goes one namespace
            // subtree per qualifying assembly, starting with the driver's own.
            parentNode.Url = IviNetDriverHelpTopicFilePaths.GetIviNetFlatFileName();
            AddIviNetAssemblyFlatToTableOfContents(driver.IviNet.Assembly, parentNode);

            foreach (IviNetAssembly asm in driver.IviNet.Assembly.GetAllReferencedAssemblies())
            {
                if (!asm.IsImported)
                {
                    AddIviNetAssemblyFlatToTableOfContents(asm, parentNode);
                }
            }
        }

        bool IsNclType(IviNetType type)
        {
            // Without a Driver no type qualifies, so nothing is filtered out. Both public entry
            // points set Driver before building.
            return Driver != null && type.IsNclType(Driver.IviNetTypeCache);
        }

        void AddIviNetAssemblyFlatToTableOfContents(IviNetAssembly asm, HelpTableOfContentsNode parentNode)
        {
            // The assembly node title is the assembly name followed by Namespace (for example,
            // N.Scope Namespace), linked to the namespace page that CreateTopicsForAssembly
            // writes.
            HelpTableOfContentsNode assemblyNode = new HelpTableOfContentsNode(
                asm.Name + " Namespace",
                IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyFileName(asm),
                parentNode);
            parentNode.ChildNodes.Add(assemblyNode);

            // Category nodes appear in the order Classes, Exceptions, Interfaces, Enumerations,
            // Structures, Delegates, each only when its filtered list is non-empty. Their links
            // use the same group page file names the topic generator writes.
            var classes = from IviNetClass c in asm.Classes
                          where !IsNclType(c)
                          orderby c.NameWithGenericArguments
                          select c;
            if (classes.Any())
            {
                HelpTableOfContentsNode classesNode = new HelpTableOfContentsNode("Classes",
                    IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyClassesNodeFileName(asm),
                    assemblyNode);
                assemblyNode.ChildNodes.Add(classesNode);

                foreach (IviNetClass c in classes)
                {
                    // Each class becomes a full subtree of constructors, methods, properties and
                    // events.
                    AddMemberNodesToTableOfContents(c, classesNode);
                }
            }

            var exceptions = from IviNetException c in asm.Exceptions
                             where !IsNclType(c)
                             orderby c.NameWithGenericArguments
                             select c;
            if (exceptions.Any())
            {
                HelpTableOfContentsNode exceptionsNode = new HelpTableOfContentsNode("Exceptions",
                    IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyExceptionsNodeFileName(asm),
                    assemblyNode);
                assemblyNode.ChildNodes.Add(exceptionsNode);

                foreach (IviNetException c in exceptions)
                {
                    // An exception is shown through the class overload, producing the same subtree
                    // as a class.
                    AddMemberNodesToTableOfContents((IviNetClass)c, exceptionsNode);
                }
            }

            var interfaces = from IviNetInterface intf in asm.Interfaces
                             where !IsNclType(intf)
                             orderby intf.NameWithGenericArguments
                             select intf;
            if (interfaces.Any())
            {
                HelpTableOfContentsNode interfacesNode = new HelpTableOfContentsNode("Interfaces",
                    IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyInterfacesNodeFileName(asm),
                    assemblyNode);
                assemblyNode.ChildNodes.Add(interfacesNode);

                foreach (IviNetInterface intf in interfaces)
                {
                    // Interfaces in the flat listing use the interface subtree, not the recursive
                    // root-interface member expansion of the hierarchy tree.
                    AddMemberNodesToTableOfContents(intf, interfacesNode);
                }
            }

            var enums = from IviNetEnum e in asm.Enums
                        where !IsNclType(e)
                        orderby e.Name
                        select e;
            if (enums.Any())
            {
                HelpTableOfContentsNode enumsNode = new HelpTableOfContentsNode("Enumerations",
                    IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyEnumsNodeFileName(asm),
                    assemblyNode);
                assemblyNode.ChildNodes.Add(enumsNode);

                foreach (IviNetEnum e in enums)
                {
                    AddMemberNodesToTableOfContents(e, enumsNode);
                }
            }

            var structs = from IviNetStruct s in asm.Structs
                          where !IsNclType(s)
                          orderby s.NameWithGenericArguments
                          select s;
            if (structs.Any())
            {
                HelpTableOfContentsNode structsNode = new HelpTableOfContentsNode("Structures",
                    IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyStructsNodeFileName(asm),
                    assemblyNode);
                assemblyNode.ChildNodes.Add(structsNode);

                foreach (IviNetStruct s in structs)
                {
                    AddMemberNodesToTableOfContents(s, structsNode);
                }
            }

            var delegates = from IviNetDelegate del in asm.Delegates
                            where !IsNclType(del)
                            orderby del.NameWithGenericArguments
                            select del;
            if (delegates.Any())
            {
                HelpTableOfContentsNode delegatesNode = new HelpTableOfContentsNode("Delegates",
                    IviNetDriverHelpTopicFilePaths.GetIviNetAssemblyDelegatesNodeFileName(asm),
                    assemblyNode);
                assemblyNode.ChildNodes.Add(delegatesNode);

                foreach (IviNetDelegate del in delegates)
                {
                    AddMemberNodesToTableOfContents(del, delegatesNode);
                }
            }
        }

        static string GetImplementedInterfaceName(IviNetTypeMember member)
        {
            // Sort key for class and struct members: empty for members that implement no interface
            // member, otherwise the name of the first implemented interface. Empty strings sort
            // first, so Foo (no interface), Bar (implements IB) and Baz (implements IA) come out
            // as Foo, Baz, Bar.
            if (!member.IsImplementingAnyInterfaceMember)
                return String.Empty;

            return member.GetImplementedInterfaces().First().Name;
        }

        void AddMemberNodesToTableOfContents(IviNetClass c, HelpTableOfContentsNode parentNode)
        {
            // Builds the subtree for one class: a class node, constructors attached directly to
            // it, then Methods, Properties and Events group nodes when those lists are non-empty.
            HelpTableOfContentsNode classReferenceNode = new HelpTableOfContentsNode(
                String.Format("{0} Class", IviNetEntityNameGenerator.CreateForTableOfContents().GetName(c)),
                IviNetDriverHelpTopicFilePaths.GetIviNetClassFileName(c),
                parentNode);
            parentNode.ChildNodes.Add(classReferenceNode);

            var constructors = from m in c.GetAllMethods(false)
                               where m.IsConstructor
                               orderby m.NameWithGenericArguments
                               select m;
            if (constructors.Any())
            {
                // Overloaded constructors sharing a Name are gathered under one "Overloaded
                // Constructor" node, created the first time and found again through the
                // dictionary. Non-overloaded constructors hang directly off the class node.
                Dictionary<string, HelpTableOfContentsNode> overloadedCtorTocNodes = new Dictionary<string, HelpTableOfContentsNode>();

                HelpTableOfContentsNode ctorParentNode;
                foreach (IviNetMethod member in constructors)
                {
                    if (member.IsOverloaded)
                    {
                        HelpTableOfContentsNode overloadedCtorTocNode;
                        if (overloadedCtorTocNodes.TryGetValue(member.Name, out overloadedCtorTocNode) == false)
                        {
                            overloadedCtorTocNode = new HelpTableOfContentsNode("Overloaded Constructor",
                                IviNetDriverHelpTopicFilePaths.GetIviNetOverloadedConstructorFileName(member),
                                classReferenceNode);
                            overloadedCtorTocNodes.Add(member.Name, overloadedCtorTocNode);
                            classReferenceNode.ChildNodes.Add(overloadedCtorTocNode);
                        }
                        ctorParentNode = overloadedCtorTocNode;
                    }
                    else
                    {
                        ctorParentNode = classReferenceNode;
                    }
                    AddMemberNodesToTableOfContents(member, ctorParentNode);
                }
            }

            // Methods are ordered by implemented interface before name, so the methods of one
            // interface sit together.
            var methods = from m in c.GetAllMethods(false)
                          where !m.IsConstructor
                          orderby GetImplementedInterfaceName(m), m.NameWithGenericArguments
                          select m;
            if (methods.Any())
            {
                HelpTableOfContentsNode classMethodsNodeRef = new HelpTableOfContentsNode("Methods",
                    IviNetDriverHelpTopicFilePaths.GetIviNetClassMethodsNodeFileName(c),
                    classReferenceNode);
                classReferenceNode.ChildNodes.Add(classMethodsNodeRef);

                Dictionary<string, HelpTableOfContentsNode> overloadedMethodTocNodes = new Dictionary<string, HelpTableOfContentsNode>();

                HelpTableOfContentsNode methodParentNode;
                foreach (IviNetMethod member in methods)
                {
                    if (member.IsOverloaded)
                    {
                        // Overload groups are keyed by the displayed group title, so overloaded
                        // methods whose table-of-contents names match share one group node. The
                        // node is created on the first overload and reused for the rest.
                        string key = String.Format("{0} Method",
                            IviNetEntityNameGenerator.CreateForTableOfContents().GetName(member, false, false));

                        HelpTableOfContentsNode overloadedMethodTocNode;
                        if (overloadedMethodTocNodes.TryGetValue(key, out overloadedMethodTocNode) == false)
                        {
                            overloadedMethodTocNode = new HelpTableOfContentsNode(key,
                                IviNetDriverHelpTopicFilePaths.GetIviNetOverloadedMethodFileName(member),
                                classMethodsNodeRef);
                            overloadedMethodTocNodes.Add(key, overloadedMethodTocNode);
                            classMethodsNodeRef.ChildNodes.Add(overloadedMethodTocNode);
                        }
                        methodParentNode = overloadedMethodTocNode;
                    }
                    else
                    {
                        methodParentNode = classMethodsNodeRef;
                    }
                    // The member node goes under its overload group, or directly under Methods
                    // when the method is not overloaded.
                    AddMemberNodesToTableOfContents(member, methodParentNode);
                }
            }

            // Properties are not grouped by overload; they sort by interface name, then by member
            // name.
            var properties = from p in c.GetAllProperties(false)
                             orderby GetImplementedInterfaceName(p), p.Name
                             select p;
            if (properties.Any())
            {
                HelpTableOfContentsNode classPropertiesNodeRef =
                    new HelpTableOfContentsNode("Properties",
                    IviNetDriverHelpTopicFilePaths.GetIviNetClassPropertiesNodeFileName(c),
                    classReferenceNode);
                classReferenceNode.ChildNodes.Add(classPropertiesNodeRef);

                foreach (IviNetProperty property in properties)
                {
                    AddMemberNodesToTableOfContents(property, classPropertiesNodeRef);
                }
            }

            var events = from e in c.GetAllEvents(false)
                         orderby GetImplementedInterfaceName(e), e.Name
                         select e;
            if (events.Any())
            {
                HelpTableOfContentsNode classEventsNodeRef =
                    new HelpTableOfContentsNode("Events",
                    IviNetDriverHelpTopicFilePaths.GetIviNetClassEventsNodeFileName(c),
                    classReferenceNode);
                classReferenceNode.ChildNodes.Add(classEventsNodeRef);

                foreach (IviNetEvent evnt in events)
                {
                    AddMemberNodesToTableOfContents(evnt, classEventsNodeRef);
                }
            }
        }

        void AddMemberNodesToTableOfContents(IviNetStruct s, HelpTableOfContentsNode parentNode)
        {
            // Same layout as the class subtree, with a "Structure" title suffix and the struct
            // group pages.
            HelpTableOfContentsNode structReferenceNode = new HelpTableOfContentsNode(
                String.Format("{0} Structure", IviNetEntityNameGenerator.CreateForTableOfContents().GetName(s)),
                IviNetDriverHelpTopicFilePaths.GetIviNetStructFileName(s),
                parentNode);
            parentNode.ChildNodes.Add(structReferenceNode);

            var constructors = from m in s.GetAllMethods(false)
                               where m.IsConstructor
                               orderby m.NameWithGenericArguments
                               select m;
            if (constructors.Any())
            {
                Dictionary<string, HelpTableOfContentsNode> overloadedCtorTocNodes = new Dictionary<string, HelpTableOfContentsNode>();

                HelpTableOfContentsNode ctorParentNode;
                foreach (IviNetMethod member in constructors)
                {
                    if (member.IsOverloaded)
                    {
                        HelpTableOfContentsNode overloadedCtorTocNode;
                        if (overloadedCtorTocNodes.TryGetValue(member.Name, out overloadedCtorTocNode) == false)
                        {
                            overloadedCtorTocNode = new HelpTableOfContentsNode("Overloaded Constructor",
                                IviNetDriverHelpTopicFilePaths.GetIviNetOverloadedConstructorFileName(member),
                                structReferenceNode);
                            overloadedCtorTocNodes.Add(member.Name, overloadedCtorTocNode);
                            structReferenceNode.ChildNodes.Add(overloadedCtorTocNode);
                        }
                        ctorParentNode = overloadedCtorTocNode;
                    }
                    else
                    {
                        ctorParentNode = structReferenceNode;
                    }
                    AddMemberNodesToTableOfContents(member, ctorParentNode);
                }
            }

            var methods = from m in s.GetAllMethods(false)
                          where !m.IsConstructor
                          orderby GetImplementedInterfaceName(m), m.NameWithGenericArguments
                          select m;
            HelpTableOfContentsNode structMethodsNodeRef;
            if (methods.Any())
            {
                structMethodsNodeRef = new HelpTableOfContentsNode("Methods",
                    IviNetDriverHelpTopicFilePaths.GetIviNetStructMethodsNodeFileName(s),
                    structReferenceNode);
                structReferenceNode.ChildNodes.Add(structMethodsNodeRef);

                Dictionary<string, HelpTableOfContentsNode> overloadedMethodTocNodes = new Dictionary<string, HelpTableOfContentsNode>();

                HelpTableOfContentsNode methodParentNode;
                foreach (IviNetMethod member in methods)
                {
                    if (member.IsOverloaded)
                    {
                        string key = String.Format("{0} Method",
                            IviNetEntityNameGenerator.CreateForTableOfContents().GetName(member, false, false));

                        HelpTableOfContentsNode overloadedMethodTocNode;
                        if (overloadedMethodTocNodes.TryGetValue(key, out overloadedMethodTocNode) == false)
                        {
                            overloadedMethodTocNode = new HelpTableOfContentsNode(key,
                                IviNetDriverHelpTopicFilePaths.GetIviNetOverloadedMethodFileName(member),
                                structMethodsNodeRef);
                            overloadedMethodTocNodes.Add(key, overloadedMethodTocNode);
                            structMethodsNodeRef.ChildNodes.Add(overloadedMethodTocNode);
                        }
                        methodParentNode = overloadedMethodTocNode;
                    }
                    else
                    {
                        methodParentNode = structMethodsNodeRef;
                    }
                    AddMemberNodesToTableOfContents(member, methodParentNode);
                }
            }

            var properties = from p in s.GetAllProperties(false)
                             orderby GetImplementedInterfaceName(p), p.Name
                             select p;
            if (properties.Any())
            {
                HelpTableOfContentsNode structPropertiesNodeRef =
                    new HelpTableOfContentsNode("Properties",
                    IviNetDriverHelpTopicFilePaths.GetIviNetStructPropertiesNodeFileName(s),
                    structReferenceNode);
                structReferenceNode.ChildNodes.Add(structPropertiesNodeRef);

                foreach (IviNetProperty property in properties)
                {
                    AddMemberNodesToTableOfContents(property, structPropertiesNodeRef);
                }
            }

            var events = from e in s.GetAllEvents(false)
                         orderby GetImplementedInterfaceName(e), e.Name
                         select e;
            if (events.Any())
            {
                HelpTableOfContentsNode structEventsNodeRef =
                    new HelpTableOfContentsNode("Events",
                    IviNetDriverHelpTopicFilePaths.GetIviNetStructEventsNodeFileName(s),
                    structReferenceNode);
                structReferenceNode.ChildNodes.Add(structEventsNodeRef);

                foreach (IviNetEvent evnt in events)
                {
                    AddMemberNodesToTableOfContents(evnt, structEventsNodeRef);
                }
            }
        }

        void AddMemberNodesToTableOfContents(IviNetInterface intf, HelpTableOfContentsNode parentNode)
        {
            // Interface subtrees sort members by name only, with no interface grouping. Overload
            // groups are keyed by the plain member Name and titled with that Name followed by
            // Method.
            HelpTableOfContentsNode intfReferenceNode = new HelpTableOfContentsNode(
                String.Format("{0} Interface",
                IviNetEntityNameGenerator.CreateForTableOfContents().GetName(intf)),
                IviNetDriverHelpTopicFilePaths.GetIviNetInterfaceFileName(intf), parentNode);
            parentNode.ChildNodes.Add(intfReferenceNode);

            var methods = from m in intf.GetAllMethods(false)
                          orderby m.NameWithGenericArguments
                          select m;
            if (methods.Any())
            {
                HelpTableOfContentsNode intfMethodsNodeRef =
                    new HelpTableOfContentsNode("Methods",
                    IviNetDriverHelpTopicFilePaths.GetIviNetInterfaceMethodsNodeFileName(intf),
                    intfReferenceNode);
                intfReferenceNode.ChildNodes.Add(intfMethodsNodeRef);

                var overloadedMethodTocNodes = new Dictionary<string, HelpTableOfContentsNode>();

                HelpTableOfContentsNode metthodParentNode;
                foreach (IviNetMethod member in methods)
                {
                    if (member.IsOverloaded)
                    {
                        HelpTableOfContentsNode overloadedMethodTocNode;
                        if (overloadedMethodTocNodes.TryGetValue(member.Name, out overloadedMethodTocNode) == false)
                        {
                            overloadedMethodTocNode = new HelpTableOfContentsNode(
                                String.Format("{0} Method", member.Name),
                                IviNetDriverHelpTopicFilePaths.GetIviNetOverloadedMethodFileName(member),
                                intfMethodsNodeRef);
                            overloadedMethodTocNodes.Add(member.Name, overloadedMethodTocNode);
                            intfMethodsNodeRef.ChildNodes.Add(overloadedMethodTocNode);
                        }
                        metthodParentNode = overloadedMethodTocNode;
                    }
                    else
                    {
                        metthodParentNode = intfMethodsNodeRef;
                    }
                    AddMemberNodesToTableOfContents(member, metthodParentNode);
                }
            }

            var properties = from p in intf.GetAllProperties(false)
                             orderby p.Name
                             select p;
            if (properties.Any())
            {
                HelpTableOfContentsNode intfPropertiesNodeRef =
                    new HelpTableOfContentsNode("Properties",
                    IviNetDriverHelpTopicFilePaths.GetIviNetInterfacePropertiesNodeFileName(intf),
                    intfReferenceNode);
                intfReferenceNode.ChildNodes.Add(intfPropertiesNodeRef);

                foreach (IviNetProperty property in properties)
                {
                    AddMemberNodesToTableOfContents(property, intfPropertiesNodeRef);
                }
            }

            var events = from e in intf.GetAllEvents(false)
                         orderby e.Name
                         select e;
            if (events.Any())
            {
                HelpTableOfContentsNode intfEventsNodeRef =
                    new HelpTableOfContentsNode("Events",
                    IviNetDriverHelpTopicFilePaths.GetIviNetInterfaceEventsNodeFileName(intf),
                    intfReferenceNode);
                intfReferenceNode.ChildNodes.Add(intfEventsNodeRef);

                foreach (IviNetEvent evnt in events)
                {
                    AddMemberNodesToTableOfContents(evnt, intfEventsNodeRef);
                }
            }
        }

        void AddMemberNodesToTableOfContents(IviNetEnum e, HelpTableOfContentsNode parentNode)
        {
            // Enums are leaf nodes: a single node with the Enum suffix and no children.
            HelpTableOfContentsNode referenceNode = new HelpTableOfContentsNode(
                String.Format("{0} Enum",
                IviNetEntityNameGenerator.CreateForTableOfContents().GetName(e)),
                IviNetDriverHelpTopicFilePaths.GetIviNetEnumFileName(e), parentNode);
            parentNode.ChildNodes.Add(referenceNode);
        }

        void AddMemberNodesToTableOfContents(IviNetDelegate del, HelpTableOfContentsNode parentNode)
        {
            // Delegates are leaf nodes, like enums, with the Delegate suffix.
            HelpTableOfContentsNode referenceNode = new HelpTableOfContentsNode(
                String.Format("{0} Delegate",
                IviNetEntityNameGenerator.CreateForTableOfContents().GetName(del)),
                IviNetDriverHelpTopicFilePaths.GetIviNetDelegateFileName(del), parentNode);
            parentNode.ChildNodes.Add(referenceNode);
        }

        void AddMemberNodesToTableOfContents(IviNetMethod m, HelpTableOfContentsNode parentNode)
        {
            HelpTableOfContentsNode node;
            // Constructors and methods share this overload but differ in title suffix and target
            // page: Constructor with the constructor page, or Method with the method page.
            if (m.IsConstructor)
            {
                node = new HelpTableOfContentsNode(
                    String.Format("{0} Constructor",
                    IviNetEntityNameGenerator.CreateForTableOfContents().GetName(m, false, true)),
                    IviNetDriverHelpTopicFilePaths.GetIviNetConstructorFileName(m), parentNode);
            }
            else
            {
                node = new HelpTableOfContentsNode(
                    String.Format("{0} Method",
                    IviNetEntityNameGenerator.CreateForTableOfContents().GetName(m, false, true)),
                    IviNetDriverHelpTopicFilePaths.GetIviNetMethodFileName(m), parentNode);
            }

            parentNode.ChildNodes.Add(node);
        }

        void AddMemberNodesToTableOfContents(IviNetEvent m, HelpTableOfContentsNode parentNode)
        {
            // An event leaf node, titled with the Event suffix and linked to the event's own page.
            HelpTableOfContentsNode node = new HelpTableOfContentsNode(
                String.Format("{0} Event",
                IviNetEntityNameGenerator.CreateForTableOfContents().GetName(m)),
                IviNetDriverHelpTopicFilePaths.GetIviNetEventFileName(m), parentNode);
            parentNode.ChildNodes.Add(node);
        }

        void AddMemberNodesToTableOfContents(IviNetProperty p, HelpTableOfContentsNode parentNode)
        {
            // A property leaf node, titled with the Property suffix and linked to the property's
            // own page. Unlike the hierarchy tree, this never expands the property's type.
            HelpTableOfContentsNode node = new HelpTableOfContentsNode(
                String.Format("{0} Property",
                IviNetEntityNameGenerator.CreateForTableOfContents().GetName(p)),
                IviNetDriverHelpTopicFilePaths.GetIviNetPropertyFileName(p), parentNode);
            parentNode.ChildNodes.Add(node);
        }

        bool EvaluateCondition(DriverBase driver, string condition)
        {
            // Every File, Boilerplate and TocEntry condition goes through here, evaluated against
            // the symbols the driver defines; a false result drops the entry.
            return ExpressionEvaluator.Evaluate(condition, driver.GetDefinedSymbols());
        }

        static int HelpTopicId
        {
            // Reading this property changes state: each get returns the current counter and then
            // increments it, so every call site consumes a distinct id.
            get { return _HelpTopicId++; }
        }

        bool IsBuildFormatEnabled(IviNetDriverHelpFormats format)
        {
            // All bits of format must be set in Formats. With Formats = Help1 | Help3, Help1 and
            // Help3 are enabled and Help2 is not.
            return (Formats & format) == format;
        }  

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using ZennoVex.IviDriver.CodeGenerators.Help.ObjectModel;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.IviDriver.CodeGenerators.Help {

    /// <summary>
    /// Class for building HTML help files for IVI-COM drivers.
    /// </summary>
    public class IviComDriverHelpBuilder {

        /// <summary>
        /// The namespace URI of the HTML help template definition language.
        /// </summary>
        public const string HelpDefinitionNamespace = "http://www.drivervendor.example/NimbusDriverStudio/IviComDriverHelpTemplate/2008/1";

        /// <summary>
        /// The XML namespace prefix to use for the IVI-COM help template namespace in the Help Definition file.
        /// </summary>
        public const string HelpDefinitionNamespacePrefix = "hlp";

        private HelpProject _HelpProject;
        
        private IviComDriverHelpFormats _Formats;

        private HelpProject HelpProject {
            get { return this._HelpProject; }
            set { this._HelpProject = value; }
        }

        private IviComDriverHelpFormats Formats {
            get { return this._Formats; }
            set { this._Formats = value; }
        }

        /// <summary>
        /// Creates a new instance of the IviComDriverHelpBuilder class configured to build all supported help formats.
        /// </summary>
        public IviComDriverHelpBuilder()
            : this(IviComDriverHelpFormats.All) {
        }

        /// <summary>
        /// Creates a new instance of the IviComDriverHelpBuilder class configured to build the specified help format(s).
        /// </summary>
        public IviComDriverHelpBuilder(IviComDriverHelpFormats formats) {
            this.Formats = formats;
        }

        /// <summary>
        /// Gets the XML schema for the IVI-COM driver help file definition.
        /// </summary>
        public static XmlSchema DefinitionSchema {
            get {
                XmlSchema schema = null;
                Assembly a = Assembly.GetExecutingAssembly();
                // A new schema is read from the embedded resource on every access. The resource
                // name must match the assembly's manifest name for the .xsd file.
                using (Stream s = a.GetManifestResourceStream("ZennoVex.IviDriver.CodeGenerators.Help.IviComDriverHelpSchema.xsd")) {
                    schema = XmlSchema.Read(s, null);
                }
                return schema;
            }
        }

        /// <summary>
        /// Gets the names of the help templates that are installed on the development computer.
        /// </summary>
        public static string[] GetHelpTemplates() {
            List<string> templates = new List<string>();
            // Each subfolder name of the templates directory counts as one template name.
            // Directory.GetDirectories throws if that directory does not exist.
            foreach (string directory in Directory.GetDirectories(NimbusPaths.IviDriverHelpTemplatesDir)) {
                templates.Add(Path.GetFileName(directory));
            }
            return templates.ToArray();
        }

        /// <summary>
        /// Builds help for a driver.
        /// </summary>
        /// <param name="driver">
        /// A DriverBase object that provides metadata about the driver for which help files should be generated.
        /// </param>
        /// <param name="template">
        /// An IviComDriverHtmlTemplate object that is used to configure the output produced by the help builder.
        /// </param>
        /// <param name="outputFolderPath">
        /// The path of the folder where help files are to be generated.
        /// </param>
        /// <remarks>
        /// <para>
        /// This method produces all the formats of help supported by the help builder (i.e., those
        /// specified in the call to the constructor or if the default constructor was used, all
        /// formats supported by the component).
        /// </para>
        /// </remarks>
        public void BuildHelp(DriverBase driver, IviComDriverHtmlTemplate template, string outputFolderPath) {
            this.BuildHelp(driver, template, outputFolderPath, string.Empty);
        }

        /// <summary>
        /// Builds help for a driver.
        /// </summary>
        /// <param name="driver">
        /// A DriverBase object that provides metadata about the driver for which help files should be generated.
        /// </param>
        /// <param name="template">
        /// An IviComDriverHtmlTemplate object that is used to configure the help builder.
        /// </param>
        /// <param name="outputFolderPath">
        /// The path of the folder where help files are to be generated.
        /// </param>
        /// <param name="help3OutputFolder">
        /// An empty string, one of the names returned by <see cref="VisualStudioData.GetHelpOutputFolderNames"/>, or
        /// the path of a folder to which Help 3.x files should be copied upon generation;
        /// the calling code is responsible for ensuring that the folder exists and is writable.
        /// </param>
        /// <remarks>
        /// <para>
        /// This method produces all the formats of help supported by the help builder (i.e., those
        /// specified in the call to the constructor or if the default constructor was used, all
        /// formats supported by the component).
        /// </para>
        /// </remarks>
        public void BuildHelp(DriverBase driver, IviComDriverHtmlTemplate template, string outputFolderPath, string help3OutputFolder) {
            this.BuildHelp(driver, template, outputFolderPath, help3OutputFolder, false);
        }

        /// <summary>
        /// Builds help for a driver.
        /// </summary>
        /// <param name="driver">
        /// A DriverBase object that provides metadata about the driver for which help files should be generated.
        /// </param>
        /// <param name="template">
        /// An IviComDriverHtmlTemplate object that is used to configure the output produced by the help builder.
        /// </param>
        /// <param name="outputFolderPath">
        /// The path of the folder where help files are to be generated.
        /// </param>
        /// <param name="help3OutputFolder">
        /// An empty string, one of the names returned by <see cref="VisualStudioData.GetHelpOutputFolderNames"/>, or
        /// the path of a folder to which Help 3.x files should be copied upon generation;
        /// the calling code is responsible for ensuring that the folder exists and is writable.
        /// </param>
        /// <param name="help3ContentWillBeSigned">
        /// <c>true</c> if the Help 3.x content will be digitally signed, otherwise <c>false</c>.  This parameter
        /// is only used if <paramref name="help3OutputFolder"/> specifies the path of a specific folder and has
        /// no effect when building help in the Nimbus project.
        /// </param>
        /// <remarks>
        /// <para>
        /// This method produces all the formats of help supported by the help builder (i.e., those
        /// specified in the call to the constructor or if the default constructor was used, all
        /// formats supported by the component.
        /// </para>
        /// </remarks>
        public void BuildHelp(DriverBase driver, IviComDriverHtmlTemplate template, string outputFolderPath, string help3OutputFolder, bool help3ContentWillBeSigned) {
            if (driver == null) {
                throw new ArgumentNullException("driver");
            }
            if (template == null) {
                throw new ArgumentNullException("template");
            }
            // An empty path is rejected here too, with ArgumentNullException rather than
            // ArgumentException.
            if (string.IsNullOrEmpty(outputFolderPath)) {
                throw new ArgumentNullException("outputFolderPath");
            }

            // The output folder must exist before the Html subfolder and the topic files are
            // written under it.
            FolderUtility.EnsureExists(outputFolderPath);

            // The whole project, with every topic file and the table of contents, is built once
            // before any format writer runs, so all selected formats share the same topics and
            // index.
            HelpProject project = this.BuildHelpProject(driver, template, outputFolderPath);

            // generate output files in each format
            if (this.GenerateFormat(IviComDriverHelpFormats.Help1)) {
                Help1xGenerator.WriteAllFiles(project, outputFolderPath);
            }
            if (this.GenerateFormat(IviComDriverHelpFormats.Help2)) {
                Help20Generator.WriteAllFiles(project, outputFolderPath);
            }
            if (this.GenerateFormat(IviComDriverHelpFormats.Help3)) {
                Help30Generator.WriteAllFiles(project, outputFolderPath, help3OutputFolder, help3ContentWillBeSigned);
            }
        }

        private bool GenerateFormat(IviComDriverHelpFormats f) {
            // True only when every bit of f is set in Formats. For example, with Formats = Help1 |
            // Help3, asking for Help2 gives false and asking for Help1 gives true.
            return (this.Formats & f) == f;
        }

        /// <summary>
        /// Extracts boilerplate content from the IVI-COM help template file.
        /// </summary>
        /// <param name="driver">
        /// A DriverBase object that provides metadata about the driver for which boilerplate files should be written.
        /// </param>
        /// <param name="template">
        /// An IviComDriverHtmlTemplate object that is used to configure the output produced by the help builder.
        /// </param>
        /// <param name="outputFolderPath">
        /// The path of the folder where boilerplate files are to be generated.
        /// </param>
        /// <remarks>
        /// <para>
        /// This method is intended for use by the IVI-COM template development wizard as part of the process of
        /// creating new templates.  It extracts the boilerplate content from the specified IVI-COM driver help
        /// template and writes that content to the detailed help folder under the specified folder path.
        /// </para>
        /// </remarks>
        public void WriteBinaries(DriverBase driver, IviComDriverHtmlTemplate template, string outputFolderPath) {
            if (driver == null) {
                throw new ArgumentNullException("driver");
            }
            if (template == null) {
                throw new ArgumentNullException("template");
            }
            if (string.IsNullOrEmpty(outputFolderPath)) {
                throw new ArgumentNullException("outputFolderPath");
            }

            FolderUtility.EnsureExists(outputFolderPath);

            IviComDriverHelpTopicGenerator g = new IviComDriverHelpTopicGenerator(template);
            HelpProject project = new HelpProject(driver.ProjectName);

            // Only binaries are written on this path. The project gets no topics, table of
            // contents or index, and no format writer runs.
            this.HelpProject = project;

            XmlDocument definition = this.LoadDefinition(template);
            this.WriteBinaries(driver, g, outputFolderPath, project, definition);
        }

        private XmlDocument LoadDefinition(IviComDriverHtmlTemplate template) {
            XmlReaderSettings definitionSettings = new XmlReaderSettings();
            // The definition is validated against DefinitionSchema while it loads. A definition
            // that does not conform throws during Load, before any file that depends on it is
            // written.
            definitionSettings.ValidationType = ValidationType.Schema;
            definitionSettings.Schemas.Add(DefinitionSchema);
            using (StringReader definitionTextReader = new StringReader(template.Definition)) {
                using (XmlReader definitionXmlReader = XmlReader.Create(definitionTextReader, definitionSettings)) {
                    XmlDocument definitionDoc = new XmlDocument();
                    definitionDoc.Load(definitionXmlReader);
                    return definitionDoc;
                }
            }
        }

        /// <summary>
        /// Builds the HelpProject object based on the contents of the specified driver;
        /// also generates the topic files associated with the driver for the html format.
        /// </summary>
        private HelpProject BuildHelpProject(DriverBase driver, IviComDriverHtmlTemplate template, string outputFolderPath) {
            IviComDriverHelpTopicGenerator g = new IviComDriverHelpTopicGenerator(template);

            // Processed boilerplate is written into the "Html" subfolder of the output folder,
            // while its topic paths are recorded relative to the output folder.
            string rootFolder4Boilerplate = Path.Combine(outputFolderPath, "Html");
            FolderUtility.EnsureExists(rootFolder4Boilerplate);

            HelpProject project = new HelpProject(driver.ProjectName);
            project.Copyright = driver.Copyright;
            project.Description = driver.IviCom.Description;
            // Example: vendor "Vend" and project "Meter" give "Vend Meter IVI-COM .NET Driver";
            // Product would then be "Meter IVI-COM .NET Driver".
            project.Title = string.Format("{0} {1} IVI-COM .NET Driver", driver.DriverVendor, driver.ProjectName);
            project.Vendor = driver.DriverVendor;
            project.Product = string.Format("{0} IVI-COM .NET Driver", driver.ProjectName);
            
            this.HelpProject = project;
            XmlDocument definition = this.LoadDefinition(template);

            // The order matters. Binaries come first, then processed boilerplate, then the table
            // of contents and API topics. A TOC Boilerplate entry is checked with FindTopic
            // against the topics already added, so a TOC entry that resolves to the same relative
            // path as a processed boilerplate file throws.
            this.WriteBinaries(driver, g, outputFolderPath, project, definition);
            this.ProcessBoilerplate(driver, g, "Html", rootFolder4Boilerplate, project, definition);
            this.ProcessTopics(driver, outputFolderPath, g, "Html", rootFolder4Boilerplate, project, definition);

            // Every topic goes into the index. The index is filled only after all topics are
            // added, so a topic added to project.Topics after this loop is not indexed.
            foreach (HelpTopic topic in project.Topics) {
                project.Index.Add(topic);
            }

            // This runs last because the table of contents must already hold every node that the
            // TOC processing and the template generators attach.
            project.FinalizeTableOfContents();
            return project;
        }

        private void WriteBinaries(DriverBase driver, IviComDriverHelpTopicGenerator g, string outputFolderPath, HelpProject project, XmlDocument definition) {

            XmlNamespaceManager nsManager = new XmlNamespaceManager(definition.NameTable);
            nsManager.AddNamespace("hlp", "http://www.drivervendor.example/NimbusDriverStudio/IviComDriverHelpTemplate/2008/1");

            // write the binary files
            foreach (XmlElement fileElement in definition.SelectNodes("/hlp:DriverDocumentation/Binaries/ProcessedFile", nsManager)) {
                string fileName = fileElement.GetAttribute("Name");
                string appliesTo = fileElement.GetAttribute("AppliesTo");
                // DocumentationType names a subfolder relative to the output folder. The binary is
                // recorded with the relative path "subfolder\name", not the absolute one.
                string rootFolder4Boilerplate = fileElement.GetAttribute("DocumentationType");

                // check for applicability
                if (string.IsNullOrEmpty(fileName) || !this.AppliesTo(driver, appliesTo)) {
                    continue;
                }

                string fileFolder = Path.Combine(outputFolderPath, rootFolder4Boilerplate);
                FolderUtility.EnsureExists(fileFolder);
                // The bytes come from the template's boilerplate by file name and overwrite any
                // existing file with that name.
                File.WriteAllBytes(Path.Combine(fileFolder, fileName), g.Boilerplate.GetBinaryFileContent(fileName));
                project.Binaries.Add(new HelpItem(Path.Combine(rootFolder4Boilerplate, fileName)));
            }
        }

        private void ProcessBoilerplate(DriverBase driver, IviComDriverHelpTopicGenerator g, string outPathRel, string rootFolder4Boilerplate, HelpProject project, XmlDocument definition) {

            XmlNamespaceManager nsManager = new XmlNamespaceManager(definition.NameTable);
            nsManager.AddNamespace("hlp", "http://www.drivervendor.example/NimbusDriverStudio/IviComDriverHelpTemplate/2008/1");

            // process boilerplate 
            foreach (XmlElement fileElement in definition.SelectNodes("/hlp:DriverDocumentation/Boilerplate/ProcessedFile", nsManager)) {
                string fileName = fileElement.GetAttribute("Name");
                string appliesTo = fileElement.GetAttribute("AppliesTo");

                // check for applicability
                if (string.IsNullOrEmpty(fileName) || !this.AppliesTo(driver, appliesTo)) {
                    continue;
                }

                // Boilerplate HTML is produced for this driver, so its content can differ between
                // drivers.
                string content = g.Boilerplate.GetHtmlFileContent(fileName, driver);

                // write the file
                File.WriteAllText(Path.Combine(rootFolder4Boilerplate, fileName), content);
                // The topic path is relative, "Html\name", so FindTopic lookups and format writers
                // see relative paths.
                project.Topics.Add(new HelpTopic(Path.Combine(outPathRel, fileName), content));
            }
        }

        private void ProcessTopics(DriverBase driver, string outputFolderPath, IviComDriverHelpTopicGenerator g, string rootHtmlFolder, string htmlFolder, HelpProject project, XmlDocument definition) {

            XmlNamespaceManager nsManager = new XmlNamespaceManager(definition.NameTable);
            nsManager.AddNamespace("hlp", "http://www.drivervendor.example/NimbusDriverStudio/IviComDriverHelpTemplate/2008/1");

            // process table of contents
            XmlNode toc = definition.SelectSingleNode("/hlp:DriverDocumentation/TableOfContents", nsManager);
            if (toc != null) {
                // A null parent marks the top-level nodes. They go straight into the project's
                // root child collection.
                this.ProcessTableOfContentsNodes(null, driver, g, toc, project.TableOfContents.ChildNodes, project, htmlFolder, rootHtmlFolder);
                // This must follow the node pass, because the TOC root page lists the top-level
                // nodes that the pass just created.
                this.ProcessTocRoot(toc, driver, g, project);
            }

            // process ivi-com hierarchy file
            string ivicomHierachyFilePath = IviComDriverHelpTopicFilePaths.GetIviComHierarchyFilePath();
            string ivicomHierachyFileContent = g.Boilerplate.GetIviComHierarchy(driver);
            File.WriteAllText(Path.Combine(outputFolderPath, ivicomHierachyFilePath), ivicomHierachyFileContent);
            project.Topics.Add(new HelpTopic(ivicomHierachyFilePath, ivicomHierachyFileContent));

            // process ivi-com flat file
            string ivicomFlatFilePath = IviComDriverHelpTopicFilePaths.GetIviComFlatFilePath();
            string ivicomFlatFileContent = g.Boilerplate.GetIviComFlat(driver);
            File.WriteAllText(Path.Combine(outputFolderPath, ivicomFlatFilePath), ivicomFlatFileContent);
            project.Topics.Add(new HelpTopic(ivicomFlatFilePath, ivicomFlatFileContent));

            // process IVI-COM API documentation
            project.Topics.AddRange(this.ProcessTopics(driver, g, driver.IviCom.TypeLib, outputFolderPath));
            // Imported type libraries get no topics. The same IsImported filter is used when their
            // TOC nodes are built, so the TOC never links to pages that were not written.
            foreach (IviComTypeLibrary lib in driver.IviCom.TypeLib.GetAllReferencedTypeLibraries()) {
                if (!lib.IsImported) {
                    project.Topics.AddRange(this.ProcessTopics(driver, g, lib, outputFolderPath));
                }
            }

            // process the IVI-C API documentation, if the driver has one
            if (driver.IviC != null) {
                project.Topics.AddRange(this.ProcessTopics(driver, g, driver.IviC.Library, outputFolderPath));
            }

        }

        private void ProcessTocRoot(XmlNode tocRootNode, DriverBase driver, IviComDriverHelpTopicGenerator g, HelpProject project) {

            XmlAttribute at = tocRootNode.Attributes["TocRootNodeName"];
            // A missing or empty TocRootNodeName leaves TocRootContent and TocRootNodeId unset.
            if (at == null) {
                return;
            }
            string nodeName = at.Value;
            if (string.IsNullOrEmpty(nodeName)) {
                return;
            }

            // generate content
            StringBuilder content = new StringBuilder(g.TocRoot.GetTocRootFileContent(nodeName, driver));
            StringBuilder tocNodes = new StringBuilder();
            foreach (HelpTableOfContentsNode tocNode in project.TableOfContents.ChildNodes) {
                // One link is added per top-level TOC node, in the order those nodes were added.
                tocNodes.Append(g.TocRoot.GetTopicLink(tocNode.Title, tocNode.Url));
            }
            // [ExtraTOCNodes] and [DriverNamespace] are the placeholders that the TOC root content
            // may contain. Every occurrence of each is replaced.
            content.Replace("[ExtraTOCNodes]", tocNodes.ToString());
            content.Replace("[DriverNamespace]", string.Format("{0}", driver.IviCom.TypeLib.Namespace));

            // record it
            project.TocRootContent = content.ToString();
            // The node id comes from the generator after GetTocRootFileContent has run, which
            // keeps it paired with the content just produced.
            project.TocRootNodeId = g.TocRoot.TocRootNodeId;
        }

        /// <summary>
        /// Generates output files for the specified node and its descendants.
        /// </summary>
        /// <param name="parentNode">
        /// The parent node for which content should be generated.
        /// </param>
        /// <param name="driver">
        /// The driver description for which help is being created.
        /// </param>
        /// <param name="g">
        /// Stateful object that generates the files.
        /// </param>
        private void ProcessTableOfContentsNodes(
                HelpTableOfContentsNode parentNode,
                DriverBase driver,
                IviComDriverHelpTopicGenerator g,
                XmlNode tocNode,
                Collection<HelpTableOfContentsNode> nodes,
                HelpProject project,
                string rootOutPathAbs,
                string rootOutPathRel) {

            XmlNamespaceManager nsManager = new XmlNamespaceManager(tocNode.OwnerDocument.NameTable);
            nsManager.AddNamespace("hlp", "http://www.drivervendor.example/NimbusDriverStudio/IviComDriverHelpTemplate/2008/1");

            // generate content for children
            foreach (XmlElement hNode in tocNode.SelectNodes("hlp:TableOfContentsNode", nsManager)) {
                string appliesTo = hNode.GetAttribute("AppliesTo");
                string title = hNode.GetAttribute("Title");
                string boilerplate = hNode.GetAttribute("Boilerplate");
                string template = hNode.GetAttribute("Template");
                string fileName = hNode.GetAttribute("FileName");

                // check for applicability
                if (!this.AppliesTo(driver, appliesTo)) {
                    continue;
                }

                // generate the node
                HelpTableOfContentsNode node = new HelpTableOfContentsNode(parentNode);

                // bail if there's no content to create
                if (string.IsNullOrEmpty(boilerplate) && string.IsNullOrEmpty(template)) {
                    throw new InvalidOperationException(string.Format("Definition file defines a TableOfContents item with neither a Boilerplate nor a Template attribute.  The node has no content.  (Item name is \"{0}\".)",
                        template));
                }
                
                if (!string.IsNullOrEmpty(boilerplate)) {
                    string outFileName = boilerplate;
                    // FileName, when given, renames the written page. For example,
                    // Boilerplate="a.htm" with FileName="b.htm" writes b.htm from the content of
                    // a.htm.
                    if (!string.IsNullOrEmpty(fileName)) {
                        outFileName = fileName;
                    }
                    string outFilePath = Path.Combine(rootOutPathRel, outFileName);
                    // Output paths must be unique across all topics added so far. A second node
                    // that resolves to the same relative path throws instead of overwriting the
                    // file.
                    if (project.FindTopic(outFilePath) == null) {
                        string content = g.Boilerplate.GetHtmlFileContent(boilerplate, driver);
                        File.WriteAllText(Path.Combine(rootOutPathAbs, outFileName), content);
                        project.Topics.Add(new HelpTopic(outFilePath, content));
                    } else {
                        throw new InvalidOperationException(string.Format("Definition file defines a TableOfContents item with a Boilerplate attribute that would result in a file that was already created.  Item name is \"{0}\".",
                            outFileName));
                    }
                    node.Url = outFilePath;
                }

                // An explicit Title wins. Otherwise the title is taken from the topic at node.Url,
                // which exists only when a boilerplate page was written for this node.
                if (!string.IsNullOrEmpty(title)) {
                    node.Title = title;
                } else {
                    // if (no title specified) assign value of linked html title
                    HelpTopic topic = project.FindTopic(node.Url);
                    if (topic != null) {
                        node.Title = topic.TocTitle;
                    }
                }
                
                // do symbol replacements permitted in all documentation titles
                node.Title = node.Title.Replace("[DriverName]", driver.ProjectName);

                // do Vendor symbol replacements permitted in all documentation titles, but only if this is a driver that has IVI-C bits
                if (driver.IviC != null) {
                    node.Title = node.Title.Replace("[DriverVendor]", driver.IviC.Library.Prefix);
                }

                // set the URL and child nodes through the generator function named by the Template attribute
                if (!string.IsNullOrEmpty(template)) {
                    // Template values are a fixed set of strings, and any other value throws. The
                    // IVI-C cases dereference driver.IviC, so they require an IVI-C interface.
                    switch (template) {
                        case "Driver Overview": 
                            this.SetDriverOverviewUrl(driver, node);
                            break;
                        case "Driver General Class Documentation": 
                            this.SetDriverClassGeneralUrl(driver, node);
                            break;
                        case "Driver General Interface Documentation": 
                            this.SetDriverInterfaceGeneralUrl(driver, node);
                            break;
                        case "Driver Ivi Com Type Library": 
                            this.SetIviCLibrarySourceListFunctionAndAttribute(driver.IviC.Library, node); 
                            break;
                        case "Driver Ivi C Library List": 
                            this.SetIviCErrorsWarningsUrl(driver.IviC.Library, node); 
                            break;
                        case "Driver Ivi C Functions and Attributes List": 
                            this.SetIviCLibrarySourceListAttribute(driver.IviC.Library, node); 
                            break;
                        case "Driver Ivi C Functions List": 
                            this.SetIviCLibrarySourceListFunction(driver.IviC.Library, node); 
                            break;
                        case "Driver Ivi C Attributes List": 
                            this.SetIviCLibrarySourceList(driver.IviC.Library, node); 
                            break;
                        default:
                            throw new InvalidOperationException(string.Format("Definition file defines a TableOfContents item with an invalid Template attribute.  Item name is \"{0}\".",
                                template));
                    }
                }

                // add node
                nodes.Add(node);

                // process child nodes
                this.ProcessTableOfContentsNodes(node, driver, g, hNode, node.ChildNodes, project, rootOutPathAbs, rootOutPathRel);
            }
        }

        private HelpTopic[] ProcessTopics(DriverBase driver, IviComDriverHelpTopicGenerator g, IviComTypeLibrary lib, string outputFolderPath) {

            List<HelpTopic> topics = new List<HelpTopic>();
            string f, c;

            // process the interface hierarchy file
            f = IviComDriverHelpTopicFilePaths.GetIviComNamespaceFilePath(lib);
            // The three library-level pages are written for every type library, even one with no
            // classes.
            c = g.IviComNamespace.GetFileContent(lib, driver);
            File.WriteAllText(Path.Combine(outputFolderPath, f), c);
            topics.Add(new HelpTopic(f, c));

            // process the errors & warnings file
            f = IviComDriverHelpTopicFilePaths.GetIviComErrorsWarningsFilePath(driver);
            c = g.IviComErrorsWarnings.GetFileContent(driver);
            File.WriteAllText(Path.Combine(outputFolderPath, f), c);
            topics.Add(new HelpTopic(f, c));

            // process the classes node file
            f = IviComDriverHelpTopicFilePaths.GetIviComNamespaceClassesNodeFilePath(lib);
            c = g.IviComNamespace.GetClassesNodeFileContent(lib, driver);
            File.WriteAllText(Path.Combine(outputFolderPath, f), c);
            topics.Add(new HelpTopic(f, c));

            // process the individual class files
            foreach (IviComClass cls in lib.Classes) {
                f = IviComDriverHelpTopicFilePaths.GetIviComClassFilePath(cls);
                c = g.IviComClass.GetFileContent(cls, driver);
                File.WriteAllText(Path.Combine(outputFolderPath, f), c);
                // Index keys are upper-cased names. For example, class Meter gets "METER", and
                // method Init on interface IMeter gets "IMETER_INIT" (line 577).
                topics.Add(new HelpTopic(f, c, cls.Name.ToUpper(), cls.HelpContextId));
            }

            // process the interfaces node file - only if there are interfaces in this type library
            if (lib.Interfaces.Any()) {

                f = IviComDriverHelpTopicFilePaths.GetIviComNamespaceInterfacesNodeFilePath(lib);
                c = g.IviComNamespace.GetInterfacesNodeFileContent(lib, driver);
                File.WriteAllText(Path.Combine(outputFolderPath, f), c);
                topics.Add(new HelpTopic(f, c));

                // process the individual interface files
                foreach (IviComInterface intfce in lib.Interfaces) {
                    f = IviComDriverHelpTopicFilePaths.GetIviComInterfaceFilePath(intfce);
                    c = g.IviComInterface.GetFileContent(intfce, driver);
                    File.WriteAllText(Path.Combine(outputFolderPath, f), c);
                    topics.Add(new HelpTopic(f, c, intfce.Name.ToUpper(), intfce.HelpContextId));
                    // The same GetAllMethods(false) and GetAllProperties(false) calls are used
                    // when the TOC is built, so TOC links and written pages stay in step.
                    IviComMethod[] methods = intfce.GetAllMethods(false);
                    if (methods.Length > 0) {
                        // process the methods node file
                        f = IviComDriverHelpTopicFilePaths.GetIviComInterfaceMethodsNodeFilePath(intfce);
                        c = g.IviComInterface.GetMethodsNodeFileContent(intfce, driver);
                        File.WriteAllText(Path.Combine(outputFolderPath, f), c);
                        topics.Add(new HelpTopic(f, c));
                        // process the individual method files
                        foreach (IviComMethod m in methods) {
                            f = IviComDriverHelpTopicFilePaths.GetIviComMethodFilePath(m);
                            c = g.IviComMethod.GetFileContent(m, driver);
                            File.WriteAllText(Path.Combine(outputFolderPath, f), c);
                            topics.Add(new HelpTopic(f, c, m.ParentType.Name.ToUpper() + "_" + m.Name.ToUpper(), m.HelpContextId));
                        }
                    }
                    IviComProperty[] properties = intfce.GetAllProperties(false);
                    if (properties.Length > 0) {
                        // process the properties node file
                        f = IviComDriverHelpTopicFilePaths.GetIviComInterfacePropertiesNodeFilePath(intfce);
                        c = g.IviComInterface.GetPropertiesNodeFileContent(intfce, driver);
                        File.WriteAllText(Path.Combine(outputFolderPath, f), c);
                        topics.Add(new HelpTopic(f, c));
                        // process the individual property files
                        foreach (IviComProperty p in properties) {
                            f = IviComDriverHelpTopicFilePaths.GetIviComPropertyFilePath(p);
                            c = g.IviComProperty.GetFileContent(p, driver);
                            File.WriteAllText(Path.Combine(outputFolderPath, f), c);
                            topics.Add(new HelpTopic(f, c, p.ParentType.Name.ToUpper() + "_" + p.Name.ToUpper(), p.HelpContextId));
                        }
                    }
                }
            }

            // GetAllEnums(true) is also used by the TOC builder. Changing the argument in one
            // place alone would leave TOC links without pages, or pages without links.
            var enums = lib.GetAllEnums(true);
            // process the enums node file - only if there are enums in this type library
            if (enums.Any()) {
                f = IviComDriverHelpTopicFilePaths.GetIviComNamespaceEnumsNodeFilePath(lib);
                c = g.IviComNamespace.GetEnumsNodeFileContent(lib, driver);
                File.WriteAllText(Path.Combine(outputFolderPath, f), c);
                topics.Add(new HelpTopic(f, c));

                // process the enum files
                foreach (IviComEnum e in enums) {
                    f = IviComDriverHelpTopicFilePaths.GetIviComEnumFilePath(e);
                    c = g.IviComEnum.GetFileContent(e, driver);
                    File.WriteAllText(Path.Combine(outputFolderPath, f), c);
                    topics.Add(new HelpTopic(f, c, e.Name.ToUpper(), e.HelpContextId));
                }
            }

            return topics.ToArray();
        }

        private HelpTopic[] ProcessTopics(DriverBase driver, IviComDriverHelpTopicGenerator g, IviCLibrary lib, string outputFolderPath) {

            List<HelpTopic> topics = new List<HelpTopic>();
            string f, c;

            // process the library source file - full source list
            f = IviComDriverHelpTopicFilePaths.GetIviCLibraryFilePath(lib, IviCLibraryHtmlFileGenerator.PageKind.FunctionsAndAttributes);
            c = g.IviCLibrary.GetFileContent(lib, IviCLibraryHtmlFileGenerator.PageKind.FunctionsAndAttributes, driver);
            File.WriteAllText(Path.Combine(outputFolderPath, f), c);
            topics.Add(new HelpTopic(f, c));

            // process the library source file - functions only source list
            f = IviComDriverHelpTopicFilePaths.GetIviCLibraryFilePath(lib, IviCLibraryHtmlFileGenerator.PageKind.FunctionsOnly);
            c = g.IviCLibrary.GetFileContent(lib, IviCLibraryHtmlFileGenerator.PageKind.FunctionsOnly, driver);
            File.WriteAllText(Path.Combine(outputFolderPath, f), c);
            topics.Add(new HelpTopic(f, c));

            // process the library source file - attributes only source list
            f = IviComDriverHelpTopicFilePaths.GetIviCLibraryFilePath(lib, IviCLibraryHtmlFileGenerator.PageKind.AttributesOnly);
            c = g.IviCLibrary.GetFileContent(lib, IviCLibraryHtmlFileGenerator.PageKind.AttributesOnly, driver);
            File.WriteAllText(Path.Combine(outputFolderPath, f), c);
            topics.Add(new HelpTopic(f, c));

            // process the errors & warnings file
            f = IviComDriverHelpTopicFilePaths.GetIviCErrorsWarningsFilePath(lib);
            c = g.IviCErrorsWarnings.GetFileContent(lib, driver);
            File.WriteAllText(Path.Combine(outputFolderPath, f), c);
            topics.Add(new HelpTopic(f, c));

            // process the functions and attributes
            foreach (IviCFunction function in lib.GetAllFunctions()) {
                // Excluded functions and attributes get no page. The TOC builders skip them as
                // well, so no link points to a missing file.
                if (!function.Excluded) {
                    f = IviComDriverHelpTopicFilePaths.GetIviCFunctionFilePath(function);
                    c = g.IviCFunction.GetFileContent(function, driver);
                    File.WriteAllText(Path.Combine(outputFolderPath, f), c);
                    topics.Add(new HelpTopic(f, c));
                }
            }
            foreach (IviCAttribute attribute in lib.GetAllAttributes()) {
                if (!attribute.Excluded) {
                    f = IviComDriverHelpTopicFilePaths.GetIviCAttributeFilePath(attribute);
                    c = g.IviCAttribute.GetFileContent(attribute, driver);
                    File.WriteAllText(Path.Combine(outputFolderPath, f), c);
                    topics.Add(new HelpTopic(f, c));
                }
            }
            foreach (IviCBranchNode branchNode in lib.GetAllBranches()) {
                // A branch gets a page only when its subtree holds an attribute or a function.
                // RecurIviCLibrarySourceList uses the same test, so empty branches appear nowhere.
                if (branchNode.SubtreeContainsAnyAttributes(true) || branchNode.SubtreeContainsAnyFunctions(true)) {
                    f = IviComDriverHelpTopicFilePaths.GetIviCBranchFilePath(branchNode);
                    c = g.IviCBranch.GetFileContent(branchNode, driver);
                    File.WriteAllText(Path.Combine(outputFolderPath, f), c);
                    topics.Add(new HelpTopic(f, c));
                }
            }

            return topics.ToArray();
        }

        private void SetDriverOverviewUrl(DriverBase driver, HelpTableOfContentsNode n) {
            // The overview node links to the flat page and lists each non-imported type library
            // beneath it.
            n.Url = IviComDriverHelpTopicFilePaths.GetIviComFlatFilePath();
            this.SetIviComLibrarySourceListFilteredToIviCom(driver.IviCom.TypeLib, n);

            foreach (IviComTypeLibrary lib in driver.IviCom.TypeLib.GetAllReferencedTypeLibraries()) {
                if (!lib.IsImported) {
                    this.SetIviComLibrarySourceListFilteredToIviCom(lib, n);
                }
            }
        }

        private void SetIviComLibrarySourceList(DriverBase driver, IviComTypeLibrary lib, HelpTableOfContentsNode parent) {
            
            IviComInterface rootInterface = lib.RootInterface;
            // A library without a root interface adds no node.
            if (rootInterface != null) {
                HelpTableOfContentsNode node = new HelpTableOfContentsNode(string.Format("{0}", rootInterface.Name), IviComDriverHelpTopicFilePaths.GetIviComInterfaceFilePath(rootInterface), parent);
                parent.ChildNodes.Add(node);
                this.RecurIviComLibrarySourceList(driver, rootInterface, node);
            }
        }

        private void RecurIviComLibrarySourceList(DriverBase driver, IviComInterface intfce, HelpTableOfContentsNode parent) {
            IviComMethodAndPropertyBase[] memberValues = intfce.GetAllMembers(true);
            // Methods and properties are merged into one name-ordered list rather than grouped by
            // kind.
            IOrderedEnumerable<IviComMethodAndPropertyBase> collection = from IviComMethodAndPropertyBase md in memberValues orderby md.Name select md;
            foreach (IviComMethodAndPropertyBase md in collection) {
                if (md is IviComMethod) {
                    this.SetIviComMethodSourceList(driver, (IviComMethod)md, parent);
                } else if (md is IviComProperty) {
                    this.SetIviComPropertySourceList(driver, (IviComProperty)md, parent);
                }
            }
        }

        private void SetIviComMethodSourceList(DriverBase driver, IviComMethod m, HelpTableOfContentsNode parent) {

            HelpTableOfContentsNode node = new HelpTableOfContentsNode(string.Format("{0}", m.Name), IviComDriverHelpTopicFilePaths.GetIviComMethodFilePath(m), parent);
            parent.ChildNodes.Add(node);

        }

        private void SetIviComPropertySourceList(DriverBase driver, IviComProperty p, HelpTableOfContentsNode parent) {

            HelpTableOfContentsNode node = new HelpTableOfContentsNode(string.Format("{0}", p.Name), IviComDriverHelpTopicFilePaths.GetIviComPropertyFilePath(p), parent);
            parent.ChildNodes.Add(node);

            // Interface-reference and repeated-capability properties nest the members of their
            // interface type under the property node. This relies on p.Type being an
            // IviComInterface for those properties.
            if (p.IsInterfaceReferenceProperty || p.IsRepeatedCapabilityItemProperty) {
                this.RecurIviComLibrarySourceList(driver, (IviComInterface)p.Type, node);
            }
        }

        private void SetDriverClassGeneralUrl(DriverBase driver, HelpTableOfContentsNode n) {
            n.Url = IviComDriverHelpTopicFilePaths.GetIviComHierarchyFilePath();
            this.SetIviComLibrarySourceList(driver, driver.IviCom.TypeLib, n);
            foreach (IviComTypeLibrary lib in driver.IviCom.TypeLib.GetAllReferencedTypeLibraries()) {
                if (!lib.IsImported) {
                    this.SetIviComLibrarySourceList(driver, lib, n);
                }
            }
        }

        private void SetIviComLibrarySourceListFilteredToIviCom(IviComTypeLibrary lib, HelpTableOfContentsNode parent) {
            // Children are added in a fixed order: Classes, Interfaces, Enums, each group sorted
            // by name and present only when non-empty.
            HelpTableOfContentsNode libraryNode = new HelpTableOfContentsNode(lib.Namespace, IviComDriverHelpTopicFilePaths.GetIviComNamespaceFilePath(lib), parent);
            parent.ChildNodes.Add(libraryNode);

            if (lib.Classes.Any()) {
                HelpTableOfContentsNode classesNode = new HelpTableOfContentsNode("Classes", IviComDriverHelpTopicFilePaths.GetIviComNamespaceClassesNodeFilePath(lib), libraryNode);
                libraryNode.ChildNodes.Add(classesNode);
                IOrderedEnumerable<IviComClass> orderedClasses = from IviComClass ic in lib.Classes orderby ic.Name select ic;
                foreach (IviComClass ic in orderedClasses) {
                    this.SetIviComClassNodeUrl(ic, classesNode);
                }
            }

            if (lib.Interfaces.Any()) {
                HelpTableOfContentsNode interfacesNode = new HelpTableOfContentsNode("Interfaces", IviComDriverHelpTopicFilePaths.GetIviComNamespaceInterfacesNodeFilePath(lib), libraryNode);
                libraryNode.ChildNodes.Add(interfacesNode);
                IOrderedEnumerable<IviComInterface> orderedInterfaces = from IviComInterface ii in lib.Interfaces orderby ii.Name select ii;
                foreach (IviComInterface ii in orderedInterfaces) {
                    this.SetIviComInterfaceNodeUrl(ii, interfacesNode);
                }
            }

            IviComEnum[] enums = lib.GetAllEnums(true);
            if (enums.Any()) {
                HelpTableOfContentsNode enumsNode = new HelpTableOfContentsNode("Enums", IviComDriverHelpTopicFilePaths.GetIviComNamespaceEnumsNodeFilePath(lib), libraryNode);
                libraryNode.ChildNodes.Add(enumsNode);
                IOrderedEnumerable<IviComEnum> orderedEnums = from IviComEnum ie in enums orderby ie.Name select ie;
                foreach (IviComEnum ie in orderedEnums) {
                    this.SetIviComEnumNodeUrl(ie, enumsNode);
                }
            }
        }

        private void SetIviComClassNodeUrl(IviComClass cls, HelpTableOfContentsNode parent) {
            HelpTableOfContentsNode node = new HelpTableOfContentsNode(string.Format("{0} Class", cls.Name), IviComDriverHelpTopicFilePaths.GetIviComClassFilePath(cls), parent);
            parent.ChildNodes.Add(node);
        }

        private void SetIviComInterfaceNodeUrl(IviComInterface intfce, HelpTableOfContentsNode parent) {
            HelpTableOfContentsNode node = new HelpTableOfContentsNode(string.Format("{0} Interface", intfce.Name), IviComDriverHelpTopicFilePaths.GetIviComInterfaceFilePath(intfce), parent);
            parent.ChildNodes.Add(node);

            IviComMethod[] methods = intfce.GetAllMethods(false);
            if (methods.Length > 0) {
                HelpTableOfContentsNode methodsNode = new HelpTableOfContentsNode("Methods", IviComDriverHelpTopicFilePaths.GetIviComInterfaceMethodsNodeFilePath(intfce), node);
                node.ChildNodes.Add(methodsNode);
                IOrderedEnumerable<IviComMethod> orderedMethods = from IviComMethod im in methods orderby im.Name select im;
                foreach (IviComMethod im in orderedMethods) {
                    this.SetIviComMethodNodeUrl(im, methodsNode);
                }
            }

            IviComProperty[] properties = intfce.GetAllProperties(false);
            if (properties.Length > 0) {
                HelpTableOfContentsNode propertiesNode = new HelpTableOfContentsNode("Properties", IviComDriverHelpTopicFilePaths.GetIviComInterfacePropertiesNodeFilePath(intfce), node);
                node.ChildNodes.Add(propertiesNode);
                IOrderedEnumerable<IviComProperty> orderedProperties = from IviComProperty im in properties orderby im.Name select im;
                foreach (IviComProperty im in orderedProperties) {
                    this.SetIviComPropertyNodeUrl(im, propertiesNode);
                }
            }     
        }

        private void SetIviComEnumNodeUrl(IviComEnum enm, HelpTableOfContentsNode parent) {
            HelpTableOfContentsNode node = new HelpTableOfContentsNode(string.Format("{0} Enum", enm.Name), IviComDriverHelpTopicFilePaths.GetIviComEnumFilePath(enm), parent);
            parent.ChildNodes.Add(node);
        }

        private void SetIviComMethodNodeUrl(IviComMethod method, HelpTableOfContentsNode parent) {
            HelpTableOfContentsNode node = new HelpTableOfContentsNode(string.Format("{0} Method", method.Name), IviComDriverHelpTopicFilePaths.GetIviComMethodFilePath(method), parent);
            parent.ChildNodes.Add(node);
        }

        private void SetIviComPropertyNodeUrl(IviComProperty p, HelpTableOfContentsNode parent) {
            HelpTableOfContentsNode node = new HelpTableOfContentsNode(string.Format("{0} Property", p.Name), IviComDriverHelpTopicFilePaths.GetIviComPropertyFilePath(p), parent);
            parent.ChildNodes.Add(node);
        }

        private void SetDriverInterfaceGeneralUrl(DriverBase driver, HelpTableOfContentsNode n) {
            n.Url = IviComDriverHelpTopicFilePaths.GetIviComErrorsWarningsFilePath(driver);
        }

        private void SetIviCLibrarySourceList(IviCLibrary lib, HelpTableOfContentsNode parent) {
            // The library root branch page becomes this node's Url. Its children are listed
            // recursively below it.
            parent.Url = IviComDriverHelpTopicFilePaths.GetIviCBranchFilePath(lib.RootNode);
            this.RecurIviCLibrarySourceList(lib.RootNode, parent);
        }

        private void RecurIviCLibrarySourceList(IviCBranchNode branch, HelpTableOfContentsNode parent) {
            // Children are sorted by DisplayName, so branches, functions and attributes are
            // interleaved alphabetically.
            foreach (IviCNode node in from IviCNode nd in branch.GetImmediateChildren() orderby nd.DisplayName select nd) {
                if (node is IviCBranchNode) {
                    IviCBranchNode b = (IviCBranchNode)node;
                    if (b.SubtreeContainsAnyAttributes(true) || b.SubtreeContainsAnyFunctions(true)) {
                        HelpTableOfContentsNode n = new HelpTableOfContentsNode(string.Format("{0}", node.DisplayName), IviComDriverHelpTopicFilePaths.GetIviCBranchFilePath((IviCBranchNode)node), parent);
                        parent.ChildNodes.Add(n);
                        this.RecurIviCLibrarySourceList(b, n);
                    }
                } else if (node is IviCFunction) {
                    IviCFunction f = (IviCFunction)node;
                    if (!f.Excluded) {
                        HelpTableOfContentsNode n = new HelpTableOfContentsNode(string.Format("{0}", node.DisplayName), IviComDriverHelpTopicFilePaths.GetIviCFunctionFilePath((IviCFunction)node), parent);
                        parent.ChildNodes.Add(n);
                    }
                } else if (node is IviCAttribute) {
                    IviCAttribute a = (IviCAttribute)node;
                    if (!a.Excluded) {
                        HelpTableOfContentsNode n = new HelpTableOfContentsNode(string.Format("{0}", node.DisplayName), IviComDriverHelpTopicFilePaths.GetIviCAttributeFilePath((IviCAttribute)node), parent);
                        parent.ChildNodes.Add(n);
                    }
                }
            }
        }

        private void SetIviCLibrarySourceListFunctionAndAttribute(IviCLibrary lib, HelpTableOfContentsNode parent) {
            parent.Url = IviComDriverHelpTopicFilePaths.GetIviCLibraryFilePath(lib, IviCLibraryHtmlFileGenerator.PageKind.FunctionsAndAttributes);
        }

        private void SetIviCErrorsWarningsUrl(IviCLibrary lib, HelpTableOfContentsNode parent) {
            parent.Url = IviComDriverHelpTopicFilePaths.GetIviCErrorsWarningsFilePath(lib);
        }

        private void SetIviCLibrarySourceListFunction(IviCLibrary lib, HelpTableOfContentsNode parent) {
            parent.Url = IviComDriverHelpTopicFilePaths.GetIviCLibraryFilePath(lib, IviCLibraryHtmlFileGenerator.PageKind.FunctionsOnly);
            // Nodes are sorted by Name but shown with PrefixedName, so the visible order follows
            // the unprefixed names.
            IOrderedEnumerable<IviCFunction> orderedFunctions = from IviCFunction ic in lib.GetAllFunctions() orderby ic.Name select ic;
            foreach (IviCFunction ic in orderedFunctions) {
                if (!ic.Excluded) {
                    HelpTableOfContentsNode node = new HelpTableOfContentsNode(string.Format("{0}", ic.PrefixedName), IviComDriverHelpTopicFilePaths.GetIviCFunctionFilePath(ic), parent);
                    parent.ChildNodes.Add(node);
                }
            }

        }

        private void SetIviCLibrarySourceListAttribute(IviCLibrary lib, HelpTableOfContentsNode parent) {
            parent.Url = IviComDriverHelpTopicFilePaths.GetIviCLibraryFilePath(lib, IviCLibraryHtmlFileGenerator.PageKind.AttributesOnly);
            IOrderedEnumerable<IviCAttribute> orderedAttributes = from IviCAttribute ia in lib.GetAllAttributes() orderby ia.Name select ia;
            foreach (IviCAttribute ia in orderedAttributes) {
                if (!ia.Excluded) {
                    HelpTableOfContentsNode node = new HelpTableOfContentsNode(string.Format("{0}", ia.PrefixedName), IviComDriverHelpTopicFilePaths.GetIviCAttributeFilePath(ia), parent);
                    parent.ChildNodes.Add(node);
                }
            }
        }

        private bool AppliesTo(DriverBase driver, string expression) {
            // The expression is evaluated against the symbols defined for this driver, and its
            // result alone decides whether an entry is processed.
            return ExpressionEvaluator.Evaluate(expression, driver.GetDefinedSymbols());
        }
    }
}

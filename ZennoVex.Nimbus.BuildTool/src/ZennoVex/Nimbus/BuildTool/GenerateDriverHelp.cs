using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Build.Framework;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Base for the help-generation tasks; all three formats and XML validation are on by default,
    /// and a task may turn any of them off.
    /// </summary>
    public abstract class GenerateDriverHelp : NimbusBuildTask
    {
        protected GenerateDriverHelp()
        {
            _help1 = true;
            _help2 = true;
            _help3 = true;
            _validateContent = true;
        }


        /// <summary>
        /// A value indicating whether to generate help in Help 1 format.
        /// When set to <see langauge="true"/>, help will be generated.
        /// Default: <see langauge="true"/>.
        /// </summary>
        public bool Help1
        {
            get { return _help1; }
            set { _help1 = value; }
        }
        private bool _help1;


        /// <summary>
        /// A value indicating whether to generate help in Help 2 format.
        /// When set to <see langauge="true"/>, help will be generated.
        /// Default: <see langauge="true"/>.
        /// </summary>
        public bool Help2
        {
            get { return _help2; }
            set { _help2 = value; }
        }
        private bool _help2;


        /// <summary>
        /// A value indicating whether to generate help in Help 3 format.
        /// When set to <see langauge="true"/>, help will be generated.
        /// Default: <see langauge="true"/>.
        /// </summary>
        public bool Help3
        {
            get { return _help3; }
            set { _help3 = value; }
        }
        private bool _help3;


        /// <summary>
        /// A value indicating whether the generated Help 3 content is validated as XML.
        /// When set to <see langauge="true"/>, the content will be validated.
        /// Default: <see langauge="true"/>.
        /// </summary>
        public bool ValidateContent
        {
            get { return _validateContent; }
            set { _validateContent = value; }
        }
        private bool _validateContent;


        /// <summary>
        /// The full path to the input NimbusProject.xml file.
        /// </summary>
        [Required]
        public string ProjectFilePath
        {
            get;
            set;
        }


        /// <summary>
        /// The full path to the input file that contains the custom help
        /// template. Only certain lines in this file are actually
        /// utilized; the rest is ignored.
        /// </summary>
        [Required]
        public string TemplateFilePath
        {
            get;
            set;
        }


        /// <summary>
        /// The full path to the folder into which the generated help files
        /// will be written.
        /// </summary>
        [Required]
        public string OutputFolderPath
        {
            get;
            set;
        }


        /// <summary>
        /// A value indicating whether the Help 3.0 content will be signed or not
        /// after generation.  This signifier is used in the wrapping 'PackageFiles'
        /// xml file that helpmarshaller produces.  
        /// </summary>
        public bool Help3ContentWillBeSigned
        {
            get;
            set;
        }


        /// <summary>
        /// The folder path of the already created, fully assembled, prepared help 3 content
        /// </summary>
        public string Help3ContentPath
        {
            get;
            set;
        }


        /// <summary>
        /// Returns false only when Help 3 output and validation are both enabled and a file fails
        /// to parse; otherwise true.
        /// </summary>
        protected bool ValidateHelpContent(string outputFolder, string help3OutputFolder)
        {
            if (Help3 && ValidateContent)
            {
                bool isValid = true;

                // Help 3 topics are expected in a "help3" subfolder under the content folder, for
                // example Output\Content\help3.
                string help3Path = Path.Combine(outputFolder, help3OutputFolder, @"help3");
                // Throws DirectoryNotFoundException if the help builder did not create that
                // folder.
                string[] namespaceHelpFiles = Directory.GetFiles(help3Path);

                Log.LogMessage("Validating {0} Help 3.0 NamespaceTopics XML files at '{1}'...",
                                       namespaceHelpFiles.Length,
                                       help3Path);

                foreach (string filePath in namespaceHelpFiles)
                {
                    try
                    {
                        // Loading is only a well-formedness check; the document itself is not
                        // used.
                        XDocument doc = XDocument.Load(filePath);
                    }
                    catch (XmlException e)
                    {
                        isValid = false;
                        // Each bad file is logged with its line and column so the build shows
                        // every malformed file, not just the first.
                        Log.LogError(String.Empty, String.Empty, String.Empty, filePath, e.LineNumber, e.LinePosition, e.LineNumber, e.LinePosition, e.Message);
                    }
                }

                return isValid;
            }

            return true;
        }
    }
}

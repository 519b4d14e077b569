/*
 * Builds the root table-of-contents page of the generated driver help. A named HTML template is
 * loaded and its placeholder tokens are replaced with values from a DriverBase. A topic link is
 * produced as a set of PARAM elements. The constructor creates one random node id per generator
 * instance, and that id is written into every page the instance produces.
 */
using System;
using System.Text;
using System.IO;
using ZennoVex.IviDriver.ObjectModel;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    public class IviNetDriverTocRootGenerator : IviNetDriverHtmlTemplatizedGenerator
    {
        /// <summary>
        /// Set once in the constructor, so every root page from this instance shares the same id.
        /// </summary>
        private string _TocRootNodeId;

        public IviNetDriverTocRootGenerator(IviNetDriverHtmlTemplate template) : base(template)
        {
            TocRootNodeId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Throws ArgumentNullException for a null or empty name, and for a null driver.
        /// </summary>
        public string GetTocRootFileContent(string name, DriverBase driver)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }

            StringBuilder sb = new StringBuilder(Template.GetHtmlTemplate(name));

            // The leaf placeholder is replaced before the header, footer and driver-specific
            // substitutions run.
            sb.Replace(IviNetDriverHtmlTemplate.LeafId, TocRootNodeId);
            ReplaceHeader(driver, sb);
            ReplaceFooter(driver, sb);
            ReplaceTemplate(driver, sb);

            return sb.ToString();
        }

        public string TocRootNodeId
        {
            get { return _TocRootNodeId; }
            private set { _TocRootNodeId = value; }
        }

        /// <summary>
        /// Removes the help HTML subdirectory prefix from the URL when present, ignoring case, and
        /// returns the three PARAM elements. Title and URL are inserted as given.
        /// </summary>
        public string GetTopicLink(string topicTitle, string topicURL)
        {
            if (topicURL.StartsWith(HtmlHelpDirectoryInfo.HelpHtmlSubdirectoryName, StringComparison.OrdinalIgnoreCase))
            {
                topicURL = topicURL.Substring(HtmlHelpDirectoryInfo.HelpHtmlSubdirectoryName.Length);
            }
            return string.Format("<PARAM name=\"Local\" value=\"{0}\"></PARAM>"
                + "<PARAM name=\"Name\" value=\"{1}\"></PARAM>"
                + "<PARAM name=\"ImageNumber\" value=\"7\"></PARAM>", topicURL, topicTitle);
        }

        /// <summary>
        /// Replaces the driver placeholders in place. The IviC placeholders are filled only when
        /// driver.IviC is set; otherwise only the installation placeholder is cleared.
        /// </summary>
        private void ReplaceTemplate(DriverBase driver, StringBuilder sb)
        {

            if (driver.IviC != null)
            {
                sb.Replace(IviNetDriverHtmlTemplate.InstallationIviCFilesString, Template.InstallationIviCFiles);
                sb.Replace(IviNetDriverHtmlTemplate.DefaultIviCPrefixString, driver.IviC.Library.Prefix);
                // One prefix is written in its original, upper-case and lower-case forms for the
                // three placeholders.
                sb.Replace(IviNetDriverHtmlTemplate.UpperCaseIviCPrefix, driver.IviC.Library.Prefix.ToUpper());
                sb.Replace(IviNetDriverHtmlTemplate.LowerCaseIviCPrefix, driver.IviC.Library.Prefix.ToLower());
            }
            else
            {
                sb.Replace(IviNetDriverHtmlTemplate.InstallationIviCFilesString, string.Empty);
            }

            sb.Replace(IviNetDriverHtmlTemplate.Copyright, driver.Copyright);
            sb.Replace(IviNetDriverHtmlTemplate.ProjectName, driver.ProjectName);
          
            sb.Replace(IviNetDriverHtmlTemplate.OverwriteModeString, string.Empty);
            sb.Replace(IviNetDriverHtmlTemplate.AssemblyName, Path.GetFileNameWithoutExtension(driver.IviNet.Assembly.FileName));
            sb.Replace(IviNetDriverHtmlTemplate.RootNamespace, driver.IviNet.Assembly.DefaultNamespace);
            sb.Replace(IviNetDriverHtmlTemplate.DriverVendorString, driver.DriverVendor);
            sb.Replace(IviNetDriverHtmlTemplate.DriverDescription, driver.IviNet.Description);
            sb.Replace(IviNetDriverHtmlTemplate.SoftwareModuleName, driver.ProjectName);
            sb.Replace(IviNetDriverHtmlTemplate.DefaultInstrumentModel, driver.DefaultInstrumentModel);
            sb.Replace(IviNetDriverHtmlTemplate.SoftwareModuleMajorMinor, string.Format("{0}.{1}", driver.IviNet.Version.Major, driver.IviNet.Version.Minor));
            sb.Replace(IviNetDriverHtmlTemplate.SoftwareModuleMajorMinorBuild, string.Format("{0}.{1}.{2}", driver.IviNet.Version.Major, driver.IviNet.Version.Minor, driver.IviNet.Version.Build));
            sb.Replace(IviNetDriverHtmlTemplate.SoftwareModuleMajorMinorBuildRevision, string.Format("{0}.{1}.{2}.{3}", driver.IviNet.Version.Major, driver.IviNet.Version.Minor, driver.IviNet.Version.Build, driver.IviNet.Version.Revision));
            sb.Replace(IviNetDriverHtmlTemplate.SoftwareModuleMajor, driver.IviNet.Version.Major.ToString());
            sb.Replace(IviNetDriverHtmlTemplate.SoftwareModuleMinor, driver.IviNet.Version.Minor.ToString());
            // Each line break in SupportedModels gets a "<br>" after it, so the model list keeps
            // its line breaks when rendered as HTML.
            sb.Replace(IviNetDriverHtmlTemplate.SupportedConfiguration, driver.SupportedModels.Replace(Environment.NewLine, Environment.NewLine + "<br>"));
        }

    }
}

/*
 * Builds the root table-of-contents page of a driver's help by loading a named HTML template and
 * replacing its ||Token|| placeholders with values from the driver object model. The constructor
 * sets a node id once per generator instance, so every page one instance produces shares that id,
 * and a new instance gets a new one. GetTocRootFileContent fills the id, then the header and
 * footer from the base class, then the installation and version tokens. GetTopicLink separately
 * formats the parameter pair that names one topic entry.
 */
using System;
using System.Text;

namespace ZennoVex.IviDriver.CodeGenerators.Help
{
    public class IviComDriverTocRootGenerator : IviComDriverHtmlTemplatizedGenerator
    {
        public IviComDriverTocRootGenerator(IviComDriverHtmlTemplate template)
            : base(template)
        {
            // The "B" format writes the GUID in braces with hyphenated groups; it is created once
            // here so repeated calls reuse the same value.
            TocRootNodeId = Guid.NewGuid().ToString("B");
        }


        public string GetTocRootFileContent(string name, ZennoVex.IviDriver.ObjectModel.DriverBase driver)
        {
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            if (driver == null)
                throw new ArgumentNullException("driver");

            // Each Replace below rewrites every occurrence of its token across the whole builder,
            // so a token that appears several times in the template is filled everywhere.
            StringBuilder sb = new StringBuilder(Template.GetHtmlTemplate(name));
            sb.Replace("||TocRootNodeId||", TocRootNodeId);
            ReplaceHeader(driver, sb);
            ReplaceFooter(driver, sb);
            ReplaceInstallationTags(driver, sb);

            return sb.ToString();
        }

        public string TocRootNodeId
        {
            get
            {
              return _tocRootNodeId;
            }
            private set
            {
              _tocRootNodeId = value;
            }
        }

        public string GetTopicLink(string topicTitle, string topicURL)
        {
            // The URL goes into the Local parameter and the title into Name, on two lines joined
            // by the platform newline; neither value is escaped.
            return String.Format(@"<param name=""Local"" value=""{0}""/>" + Environment.NewLine +
                                 @"<param name=""Name"" value=""{1}""/>", topicURL, topicTitle);
        }


        private void ReplaceInstallationTags(ZennoVex.IviDriver.ObjectModel.DriverBase driver, StringBuilder sb)
        {
            // The installation-file block and the three prefix spellings are filled only when an
            // IVI-C part exists; otherwise the installation block is cleared to empty and the
            // prefix tokens are left as they are.
            if (driver.IviC != null)
            {
                sb.Replace("||IviCInstallationFiles||", Template.InstallationIviCFiles);
                sb.Replace("||IviCPrefix||", driver.IviC.Library.Prefix);
                sb.Replace("||IviCPrefixUpper||", driver.IviC.Library.Prefix.ToUpper());
                sb.Replace("||IviCPrefixLower||", driver.IviC.Library.Prefix.ToLower());
            }
            else
            {
                sb.Replace("||IviCInstallationFiles||", String.Empty);
            }
            sb.Replace("||DriverCopyright||", driver.Copyright);
            sb.Replace("||DriverName||", driver.ProjectName);
            sb.Replace("||IviComInterfaceDllNameNoExt||", System.IO.Path.GetFileNameWithoutExtension(driver.IviCom.TypeLib.AssemblyFileName));
            sb.Replace("||IviComInterfaceTlbNameNoExt||", System.IO.Path.GetFileNameWithoutExtension(driver.IviCom.TypeLib.FileName));
            sb.Replace("||IviComInterfaceCSharpNameSpace||", driver.IviCom.TypeLib.Namespace);
            sb.Replace("||DriverVendor||", driver.DriverVendor);
            sb.Replace("||IviComDriverDescription||", driver.IviCom.Description);
            sb.Replace("||IviComDownloadableRuntimeLocation||", driver.ProjectName);
            sb.Replace("||IviComInstallationDefaultModel||", driver.DefaultInstrumentModel);
            sb.Replace("||IviComDriverMajorMinorVersion||", string.Format("{0}.{1}", driver.IviCom.Version.Major, driver.IviCom.Version.Minor));
            sb.Replace("||IviComDriverMajorMinorBuildVersion||", string.Format("{0}.{1}.{2}", driver.IviCom.Version.Major, driver.IviCom.Version.Minor, driver.IviCom.Version.Build));
            sb.Replace("||IviComDriverFourPartVersion||", string.Format("{0}.{1}.{2}.{3}", driver.IviCom.Version.Major, driver.IviCom.Version.Minor, driver.IviCom.Version.Build, driver.IviCom.Version.Revision));
            sb.Replace("||IviComDriverVersionMajor||", driver.IviCom.Version.Major.ToString());
            sb.Replace("||IviComDriverVersionMinor||", driver.IviCom.Version.Minor.ToString());
            sb.Replace("||IviComDriverSupportedTargetProducts||", driver.SupportedModels.Replace(" ", " "));
        }

        private string _tocRootNodeId = String.Empty;
    }
}

/*
 * Builds a fragment file from two text templates and writes it to OutputFilePath. Execute splits
 * CompatibleVersions on semicolons and fills the component template once for each entry, using the
 * major and minor numbers, ComponentIdBase, the assembly name and a freshly drawn identifier. It
 * joins the filled components and places them in the fragment template together with FragmentId
 * and ComponentGroupId, then creates the containing folder and writes the file. Execute always
 * returns true.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

using Microsoft.Build.Framework;

using ZennoVex.Utility;

namespace ZennoVex.Nimbus.BuildTool
{
    public class GenerateVersionPolicyComponentGroup : NimbusBuildTask
    {
        [Required]
        public string AssemblyName { get; set; }

        [Required]
        public string FragmentId { get; set; }


        [Required]
        public string ComponentGroupId { get; set; }


        [Required]
        public string ComponentIdBase { get; set; }


        public string CompatibleVersions { get; set; }


        [Required]
        public string OutputFilePath { get; set; }


        public override bool Execute()
        {
            Log.LogMessage(Resources.GenerateVersionPolicyComponentGroup_Executing, AssemblyName, CompatibleVersions);

            using (StartStopwatch())
            {
                // A missing value is treated as empty. No components are produced, and the
                // fragment is still written with an empty component list.
                if (CompatibleVersions == null)
                {
                    CompatibleVersions = String.Empty;
                }

                StringBuilder policyFiles = new StringBuilder();

                // Empty entries are dropped, so "1.0;;2.0;" yields two components: one with major
                // 1 and minor 0, and one with major 2 and minor 0.
                foreach (string compatibleVersion in CompatibleVersions.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    StringBuilder componentText = new StringBuilder(Resources.GetPolicyComponentGroupComponentTemplate());
                    // Each entry needs at least two dot-separated parts, because an entry such as
                    // "1" has no index 1 and throws. Parts after the second are not used.
                    string[] versionComponents = compatibleVersion.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

                    // StringBuilder.Replace changes every occurrence of a placeholder, so a
                    // template may use each one several times.
                    componentText.Replace(@"$cid$", ComponentIdBase);
                    componentText.Replace(@"$major$", versionComponents[0].Trim());
                    componentText.Replace(@"$minor$", versionComponents[1].Trim());
                    componentText.Replace(@"$asmName$", AssemblyName);
                    // Format "N" gives 32 hex digits with no hyphens, upper-cased here. A new
                    // value is drawn for every component, so the output text differs on each run.
                    componentText.Replace(@"$filename$", Guid.NewGuid().ToString("N").ToUpper(CultureInfo.InvariantCulture));

                    policyFiles.Append(componentText.ToString());
                }

                StringBuilder fragmentText = new StringBuilder(Resources.GetPolicyComponentGroupWxsTemplate());

                fragmentText.Replace(@"$fgid$", FragmentId);
                fragmentText.Replace(@"$cgid$", ComponentGroupId);
                fragmentText.Replace(@"$finContent$", policyFiles.ToString());

                FolderUtility.EnsureContainingFolderExists(OutputFilePath);
                File.WriteAllText(OutputFilePath, fragmentText.ToString());
            }
            return true;
        }
    }
}

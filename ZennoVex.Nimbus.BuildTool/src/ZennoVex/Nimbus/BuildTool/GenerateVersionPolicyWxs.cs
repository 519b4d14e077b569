/*
 * Writes a WiX source file for version policy packages by filling a shared template with a 32-bit
 * fragment and a 64-bit fragment. Each fragment carries one component per entry in
 * CompatibleVersions, built from a per-component template. That template receives the assembly
 * name, a version pair, the architecture settings, the file source and a new uppercase GUID, so
 * the output differs on every run.
 */
namespace ZennoVex.Nimbus.BuildTool
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using Microsoft.Build.Framework;
    using ZennoVex.Utility;

    /// <summary>
    /// Generates the "VersionPolicy.wxs" fragment for building Version Policy MSI packages.
    /// </summary>
    public partial class GenerateVersionPolicyWxs : NimbusBuildTask
    {
        /// <summary>
        /// The assembly name.
        /// </summary>
        [Required]
        public string AssemblyName
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies which assembly versions are compatible with this policy.
        /// </summary>
        public string CompatibleVersions
        {
            get;
            set;
        }

        /// <summary>
        /// The path of the output file.
        /// </summary>
        [Required]
        public string OutputFilePath
        {
            get;
            set;
        }

        ///<summary>
        ///When overridden in a derived class, executes the task.
        ///</summary>
        ///<returns>
        ///true if the task successfully executed; otherwise, false.
        ///</returns>
        ///
        public override bool Execute()
        {
            Log.LogMessage("Generating Version Policy file; assembly={0}, compat_versions={1}", this.AssemblyName, this.CompatibleVersions);
            using (StopwatchTimer stopwatchTimer = StartStopwatch())
            {
                // A null list is made empty so the split below works; the fragments then contain
                // no components.
                if (CompatibleVersions == null)
                {
                    CompatibleVersions = string.Empty;
                }

                var sb = new StringBuilder(Resources.GetVersionPolicyWxsTemplate());

                // The merge module placeholder receives the 32-bit fragment and the package
                // placeholder receives the 64-bit one.
                sb.Replace("<<FRAGMENT_MERGEMODULE>>", this.GetFragment(Bitness.Bit32));
                sb.Replace("<<FRAGMENT_PACKAGE>>", this.GetFragment(Bitness.Bit64));

                FolderUtility.EnsureContainingFolderExists(this.OutputFilePath);
                File.WriteAllText(this.OutputFilePath, sb.ToString());
            }

            return true;
        }

        private string GetFragment(Bitness bitness)
        {
            var sb = new StringBuilder(Resources.GetVersionPolicyFragmentTemplate());
            sb.Replace("<<CONFIGURATION_ARCHITECTURE>>", this.GetBitness(bitness));
            sb.Replace("<<DIRECTORY_COMPONENTS>>", this.GetComponents(bitness));
            return sb.ToString();
        }

        private string GetComponents(Bitness bitness)
        {
            var sb = new StringBuilder();
            // Entries are separated by semicolons and empty ones are dropped; for example,
            // "2.1;;3.1" yields two components.
            foreach (string version in this.CompatibleVersions.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                sb.Append(this.GetComponent(bitness, version));
            }
            return sb.ToString();
        }

        private string GetComponent(Bitness bitness, string version)
        {
            var sb = new StringBuilder(Resources.GetVersionPolicyComponentTemplate());
            // The entry is split on dots, with the first part filling NEW_VERSION and the second
            // filling OLD_VERSION; for example, "2.1" gives 2 and 1. Further parts are ignored,
            // and an entry with fewer than two parts throws IndexOutOfRangeException.
            string[] parts = version.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            sb.Replace("<<CONFIGURATION_ARCHITECTURE>>", this.GetBitness(bitness));
            sb.Replace("<<WIN64_ATTRIBUTE>>", this.GetWin64Attribute(bitness));
            sb.Replace("<<NEW_VERSION>>", parts[0].Trim());
            sb.Replace("<<OLD_VERSION>>", parts[1].Trim());
            sb.Replace("<<ASSEMBLY_NAME>>", this.AssemblyName);
            // Each component gets its own new GUID, uppercased with the invariant culture.
            sb.Replace("<<COMPONENT_GUID>>", Guid.NewGuid().ToString().ToUpper(CultureInfo.InvariantCulture));
            sb.Replace("<<FILE_SOURCE>>", this.GetFileSource(bitness));
            return sb.ToString();
        }
    }
}

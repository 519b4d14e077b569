/*
 * Reads the name, version and public key token of the assembly at AssemblyPath and writes a policy
 * configuration file, built from a text template, into OutputDirectory. The assembly reaches
 * GetAssemblyName as the callback of AssemblyInspector.InvokeWithLoadMode. The returned name
 * supplies both the file names exposed as outputs and the template values.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Build.Framework;
using ZennoVex.Utility;

namespace ZennoVex.Nimbus.BuildTool
{
    public class GenerateVersionPolicyFiles : NimbusBuildTask
    {
        [Required]
        public string AssemblyPath { get; set; }


        [Required]
        public string CompatibleVersion { get; set; }


        [Required]
        public string OutputDirectory { get; set; }



        [Output]
        public string PolicyConfigFileName { get; private set; }


        [Output]
        public string PolicyAssemblyFileName { get; private set; }
            
            
        [Output]
        public string PolicyFileBaseName { get; private set; }



        public override bool Execute()
        {
            Log.LogMessage(Resources.GenerateVersionPolicyFiles_Executing, Path.GetFileNameWithoutExtension(AssemblyPath), CompatibleVersion);

            using (StartStopwatch())
            {
                AssemblyName asm = (AssemblyName)AssemblyInspector.InvokeWithLoadMode(AssemblyPath, GetAssemblyName, null, false);

                // The base name is "policy." then the compatible version and the assembly name; version
                // "1.0" and assembly "Foo" give "policy.1.0.Foo", "policy.1.0.Foo.config" and "policy.1.0.Foo.dll".
                PolicyFileBaseName = String.Format(
                    @"policy.{0}.{1}",
                    CompatibleVersion,
                    asm.Name);

                // Only the .config file is written by this task. PolicyAssemblyFileName is just a
                // name returned to the build.
                PolicyConfigFileName = PolicyFileBaseName + @".config";
                PolicyAssemblyFileName = PolicyFileBaseName + @".dll";

                StringBuilder outputText = new StringBuilder(Resources.GetPolicyConfigFileTemplate());

                outputText.Replace(@"$asmName$", asm.Name);
                // The token bytes are turned into text by TextUtility and upper-cased with the
                // invariant culture.
                outputText.Replace(@"$strongName$", TextUtility.FormatByteArrayAsText(asm.GetPublicKeyToken()).ToUpperInvariant());
                outputText.Replace(@"$policyVersion$", asm.Version.ToString());

                // The directory is created if needed before writing. WriteAllText overwrites an
                // existing file with the same name.
                FolderUtility.EnsureExists(OutputDirectory);
                File.WriteAllText(Path.Combine(OutputDirectory, PolicyConfigFileName), outputText.ToString());
            }
            return true;
        }

        /// <summary>
        /// Passed to InvokeWithLoadMode as the callback; only the Assembly parameter is used.
        /// </summary>
        private static object GetAssemblyName(string asmFilePath, Assembly asm, object args)
        {
            return asm.GetName();
        }
    }
}

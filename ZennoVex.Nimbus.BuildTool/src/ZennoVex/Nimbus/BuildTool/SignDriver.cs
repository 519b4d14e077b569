/*
 * MSBuild tool task that runs the strong-name tool sn.exe from SDKToolPath with -Ra, re-signing
 * the built TargetAssembly with the key in KeyFilePath.
 */
namespace ZennoVex.Nimbus.BuildTool
{
    using System.IO;
    using System.Text;

    using Microsoft.Build.Framework;
    using Microsoft.Build.Utilities;

    public class SignDriver : ToolTask
    {
        protected override string GenerateFullPathToTool()
        {
            return Path.Combine(SDKToolPath, "sn.exe");
        }

        protected override string GenerateCommandLineCommands()
        {
            var commandLine = new StringBuilder();
            // Both paths are quoted so that paths containing spaces reach sn.exe as single
            // arguments.
            commandLine.AppendFormat("-Ra \"{0}\" \"{1}\"", TargetAssemblyPath, KeyFilePath);
            return commandLine.ToString();
        }

        protected override string ToolName => GetType().Name;

        [Required]
        public string TargetAssemblyPath { get; set; }

        [Required]
        public string KeyFilePath { get; set; }

        [Required]
        public string SDKToolPath { get; set; }
    }
}

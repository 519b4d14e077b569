namespace ZennoVex.Nimbus.BuildTool
{
    using System.IO;
    using System.Reflection;

    using Microsoft.Build.Framework;

    using static Resources;

    /// <summary>
    /// Runs this assembly, or a copy of it with the same file name in ToolDirectory, in weave or
    /// finalize (rename) mode.
    /// </summary>
    public sealed class WeaveDriver : NimbusToolTask
    {
        protected override string GenerateFullPathToTool()
        {
            // the tool has the file name of our current assembly
            var executingAssemblyFullPath = GetType().Assembly.Location;

            string result;
            if (string.IsNullOrEmpty(ToolDirectory))
            {
                result = executingAssemblyFullPath;
            }
            else
            {
                // Only the file name of the running assembly is kept, so the tool in ToolDirectory
                // must have the same file name.
                result = Path.Combine(ToolDirectory, Path.GetFileName(executingAssemblyFullPath));
            }
            return result;
        }

        protected override string GenerateCommandLineCommands()
        {
            var cmdSwitch = Rename ? "/finalize" : "/weave";
            // Both paths are quoted so paths containing spaces stay single arguments.
            return string.Format("{0} \"{1}\" \"{2}\"", cmdSwitch, TargetAssemblyPath, RemoveTrailingSlash(IntermediateOutputDirectory));
        }

        protected override string ToolName => GetType().Name;

        [Required]
        public string TargetAssemblyPath { get; set; }

        public bool Rename { get; set; }

        public string ToolDirectory { get; set; }
    }
}

/*
 * MSBuild tool task that runs this same assembly as an external tool to build a version-id
 * library. It passes the input assembly, the resource compiler and linker paths, and four
 * directories as positional arguments formatted through Resource.CommandLine.
 */
namespace ZennoVex.Nimbus.BuildTool
{
    using System.Reflection;

    using Microsoft.Build.Framework;

    using static Resources;

    public sealed class GenerateVersionIdLibrary : NimbusToolTask
    {
        protected override string GenerateFullPathToTool()
        {
            // the tool is our current assembly
            return GetType().Assembly.Location;
        }

        /// <summary>
        /// Positions {0} to {6} are filled in this order: input assembly, intermediate directory,
        /// resource compiler, linker, output directory, working directory and compiler include
        /// path.
        /// </summary>
        protected override string GenerateCommandLineCommands()
        {
            // Trailing slashes are removed from directory paths first.
            return string.Format(Resource.CommandLine, InputAssemblyPath, RemoveTrailingSlash(IntermediateOutputDirectory), ResourceCompilerPath, LinkerPath, RemoveTrailingSlash(OutputDirectory), RemoveTrailingSlash(WorkingDirectory), RemoveTrailingSlash(ResourceCompilerIncludePath));
        }

        protected override string ToolName => GetType().Name;

        [Required]
        public string InputAssemblyPath { get; set; }

        [Required]
        public string OutputDirectory { get; set; }

        [Required]
        public string ResourceCompilerPath { get; set; }

        [Required]
        public string ResourceCompilerIncludePath { get; set; }

        [Required]
        public string LinkerPath { get; set; }

        [Required]
        public string WorkingDirectory { get; set; }
    }
}

using System.Collections.Generic;
using System.IO;
using Xunit;
using ZennoVex.Tests.Tasks;

namespace ZennoVex.Tests.HelpTasks
{
    /// <summary>Runs the help example under xbuild, with the stand-ins installed in folders of its own.</summary>
    public class HelpXbuildTests
    {
        [Fact]
        public void HelpTasksRunUnderXbuild()
        {
            string dir = Tools.TempDir();
            var environment = new Dictionary<string, string>
            {
                { "ProgramFiles", Path.Combine(dir, "ProgramFiles") },
                { "MONO_REGISTRY_PATH", Path.Combine(dir, "registry") }
            };

            int exitCode = Tools.Run("xbuild", $"/nologo /v:n \"{Path.Combine(Tools.Root, "examples/Help.proj")}\"", out string log, environment);

            Assert.True(exitCode == 0, log);
            Assert.Contains("warning : HHC3004: topic.htm: the link to \"missing.htm\" leads to no file.", log);
            Assert.Contains("CompileHelp1x: ", log);
            Assert.Contains("CheckHelp2Runtime: True", log);
            Assert.Contains("CompileHelp2x: ", log);
            Assert.Contains("Help Viewer 2.0 detected.", log);
            Assert.Contains("MergeHelp3Content: ", log);
            // Each task's mistake case logs its error, turned into a warning by ContinueOnError.
            Assert.Contains("HHC5003: Compilation failed: the file \"absent.htm\" cannot be found.", log);
            Assert.Contains("Broken.HxC(2,19): warning error HXC4001", log);
            Assert.Contains("Missing.msha' cannot be registered", log);
        }
    }
}

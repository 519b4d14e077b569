using System.IO;
using Xunit;
using ZennoVex.Nimbus.BuildTool;
using ZennoVex.Tests.BuildTool;

namespace ZennoVex.Tests.Tasks
{
    /// <summary>The tasks that start this same assembly as the build tool, on a copy of the sample driver.</summary>
    public class DriverTaskTests
    {
        [Fact]
        public void WeaveDriverRelaysTheToolsErrorsAndExceptions()
        {
            using (var run = new BuildToolRun())
            {
                // xunit runs a shadow copy of the task assembly; the weaver needs the CCI stand-in beside the exe.
                var engine = new TestBuildEngine();
                var missing = new WeaveDriver
                {
                    BuildEngine = engine, ToolDirectory = Tools.Output, TargetAssemblyPath = run.Driver + ".missing",
                    IntermediateOutputDirectory = run.Intermediate
                };
                Assert.False(missing.Execute());
                Assert.Equal(2, missing.ExitCode);
                Assert.StartsWith("Invalid Nimbus Build Tool command line.", Assert.Single(engine.Errors));

                // An exception in the tool comes back as an exceptions entry, logged as "[type] message".
                string notAnAssembly = Path.Combine(run.Folder, "NotAnAssembly.dll");
                File.WriteAllText(notAnAssembly, "text");
                var broken = new WeaveDriver
                {
                    BuildEngine = engine, ToolDirectory = Tools.Output, TargetAssemblyPath = notAnAssembly, IntermediateOutputDirectory = run.Intermediate
                };
                Assert.False(broken.Execute());
                Assert.Equal(4, broken.ExitCode);
                Assert.StartsWith("[System.BadImageFormatException] ", engine.Errors[1]);
            }
        }
    }
}

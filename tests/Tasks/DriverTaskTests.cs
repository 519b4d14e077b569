using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using ZennoVex.Nimbus.BuildTool;
using ZennoVex.Tests.BuildTool;

namespace ZennoVex.Tests.Tasks
{
    /// <summary>The tasks that start this same assembly as the build tool, on a copy of the sample driver.</summary>
    public class DriverTaskTests
    {
        [Fact]
        public void WeaveDriverRelaysTheToolsLogAndRenameFinalizes()
        {
            using (var run = new BuildToolRun())
            {
                // xunit runs a shadow copy of the task assembly; the weaver needs the CCI stand-in beside the exe.
                var engine = new TestBuildEngine();
                Assert.True(new WeaveDriver { BuildEngine = engine, ToolDirectory = Tools.Output, TargetAssemblyPath = run.Driver, IntermediateOutputDirectory = run.Intermediate + "/" }.Execute());
                Assert.Contains("Weaving " + run.Driver, engine.Messages);
                string woven = Path.Combine(run.Intermediate, "SampleDmm.dll");

                Assert.True(new WeaveDriver { BuildEngine = engine, ToolDirectory = Tools.Output, TargetAssemblyPath = run.Driver, IntermediateOutputDirectory = run.Intermediate, Rename = true }.Execute());
                Assert.Equal(File.ReadAllBytes(woven), File.ReadAllBytes(run.Driver));

                Assert.True(new WeaveDriver { BuildEngine = engine, ToolDirectory = Tools.Output, TargetAssemblyPath = run.Driver, IntermediateOutputDirectory = Path.Combine(run.Folder, "again") }.Execute());
                Assert.Contains("already processed", Assert.Single(engine.Warnings));

                var missing = new WeaveDriver { BuildEngine = engine, ToolDirectory = Tools.Output, TargetAssemblyPath = run.Driver + ".missing", IntermediateOutputDirectory = run.Intermediate };
                Assert.False(missing.Execute());
                Assert.Equal(2, missing.ExitCode);
                Assert.StartsWith("Invalid Nimbus Build Tool command line.", Assert.Single(engine.Errors));

                // An exception in the tool comes back as an exceptions entry, logged as "[type] message".
                string notAnAssembly = Path.Combine(run.Folder, "NotAnAssembly.dll");
                File.WriteAllText(notAnAssembly, "text");
                var broken = new WeaveDriver { BuildEngine = engine, ToolDirectory = Tools.Output, TargetAssemblyPath = notAnAssembly, IntermediateOutputDirectory = run.Intermediate };
                Assert.False(broken.Execute());
                Assert.Equal(4, broken.ExitCode);
                Assert.StartsWith("[System.BadImageFormatException] ", engine.Errors[1]);
            }
        }

        [Fact]
        public void ConfigureDriverWritesTheStoreUnlessSkipped()
        {
            using (var run = new BuildToolRun())
            {
                var engine = new TestBuildEngine();
                string store = Path.Combine(run.Folder, "SampleDmm.ConfigStore.xml");
                Assert.True(new ConfigureDriver { BuildEngine = engine, TargetAssemblyPath = run.Driver, IntermediateOutputDirectory = run.Intermediate, ConfigStoreFilePath = store }.Execute());
                Assert.Contains("Configuring " + run.Driver, engine.Messages);
                Assert.Equal("SampleDmm", XDocument.Load(store).Descendants("SoftwareModule").Single().Attribute("Name").Value);

                string skipped = Path.Combine(run.Folder, "Skipped.xml");
                var skip = new ConfigureDriver { BuildEngine = engine, TargetAssemblyPath = run.Driver, IntermediateOutputDirectory = run.Intermediate, ConfigStoreFilePath = skipped, AutoGenerateConfigStoreFile = false };
                Assert.True(skip.Execute());
                Assert.Equal(0, skip.ExitCode);
                Assert.False(File.Exists(skipped));
            }
        }

        [Fact]
        public void GenerateVersionIdLibraryReportsWhatTheToolLogged()
        {
            using (var run = new BuildToolRun())
            {
                var engine = new TestBuildEngine();
                string rc = Path.Combine(run.Folder, "rc.exe");
                var task = new GenerateVersionIdLibrary { BuildEngine = engine, InputAssemblyPath = run.Driver, IntermediateOutputDirectory = run.Intermediate, OutputDirectory = run.Folder, ResourceCompilerPath = rc, ResourceCompilerIncludePath = run.Folder, LinkerPath = Path.Combine(run.Folder, "link.exe"), WorkingDirectory = run.Folder };
                Assert.True(task.Execute());
                Assert.Contains("Generating IVI.NET version identification file for " + run.Driver, engine.Messages);
                Assert.Contains("Could not locate file '" + rc + "'", Assert.Single(engine.Warnings));
            }
        }
    }
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;
using Xunit;
using ZennoVex.Nimbus.BuildTool;

namespace ZennoVex.Tests.Tasks
{
    public class FileTaskTests
    {
        [Fact]
        public void UpdateFileReplacesUpToCountInTheFilesEncoding()
        {
            string path = Path.Combine(Tools.TempDir(), "AssemblyInfo.cs");
            File.WriteAllText(path, "Version(\"1.0.0\") FileVersion(\"1.0.0\")", Encoding.Unicode);
            var engine = new TestBuildEngine();
            var task = new UpdateFile
            {
                BuildEngine = engine, Files = new ITaskItem[] { new TaskItem(path) }, Regex = @"1\.0\.0", ReplacementText = "2.1.0", ReplacementCount = 1,
                Encoding = "utf-16"
            };

            Assert.True(task.Execute());
            Assert.Equal("Version(\"2.1.0\") FileVersion(\"1.0.0\")", File.ReadAllText(path, Encoding.Unicode));
            Assert.Equal(new byte[] { 0xFF, 0xFE }, File.ReadAllBytes(path).Take(2));

            var missing = new UpdateFile
            {
                BuildEngine = engine, Files = new ITaskItem[] { new TaskItem(path + ".missing") }, Regex = "x", ReplacementText = "y"
            };
            Assert.False(missing.Execute());
            Assert.Single(engine.Errors);
        }

        [Fact]
        public void EvaluatePropertiesReadsWhatTheTargetWrites()
        {
            string project = Path.Combine(Tools.TempDir(), "Values.proj");
            File.WriteAllText(project,
                "<Project xmlns='http://schemas.microsoft.com/developer/msbuild/2003'>" +
                "<PropertyGroup><Name>Dmm</Name><Version>1.0</Version></PropertyGroup>" +
                "<Target Name='WritePropertyValues'><WriteLinesToFile File='$(PropertyValuesFile)' Lines='$(PropertyNames)=$(Name)-$(Version);Ignored'" +
                " Overwrite='true' /></Target></Project>");
            var engine = new TestBuildEngine();
            var task = new EvaluateProperties
            {
                BuildEngine = engine, MSBuildBinPath = Tools.Stub("MSBuild"), ProjectPath = project, PropertyNames = new[] { "A", "", "B" },
                CommandLine = "/p:Version=2.0"
            };

            Assert.True(task.Execute());
            Assert.Equal(0, task.ExitCode);
            ITaskItem item = Assert.Single(task.PropertyValues);
            Assert.Equal("A+B", item.GetMetadata("PropertyName"));
            Assert.Equal("Dmm-2.0", item.GetMetadata("PropertyValue"));

            var wrongBin = new EvaluateProperties
            {
                BuildEngine = engine, MSBuildBinPath = Path.GetDirectoryName(project), ProjectPath = project, PropertyNames = new[] { "A" }
            };
            Assert.False(wrongBin.Execute());
            Assert.Contains(Path.GetDirectoryName(project), Assert.Single(engine.Errors));
        }
    }
}

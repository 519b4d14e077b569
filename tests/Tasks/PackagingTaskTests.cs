using System.IO;
using System.Linq;
using Xunit;
using ZennoVex.Nimbus.BuildTool;

namespace ZennoVex.Tests.Tasks
{
    public class PackagingTaskTests
    {
        [Fact]
        public void ZipFileZipsOneFileAtTheRoot()
        {
            string dir = Tools.TempDir();
            string input = Path.Combine(dir, "readme.txt");
            File.WriteAllText(input, "driver");
            var engine = new TestBuildEngine();
            var task = new ZipFile { BuildEngine = engine, InputFilePath = input, OutputFilePath = Path.Combine(dir, "out/readme.zip") };

            Assert.True(task.Execute());
            using (var zip = Ionic.Zip.ZipFile.Read(task.OutputFilePath))
            {
                Assert.Equal("readme.txt", Assert.Single(zip.Entries).FileName);
            }

            Assert.False(new ZipFile { BuildEngine = engine, InputFilePath = input + ".missing", OutputFilePath = task.OutputFilePath }.Execute());
            Assert.Contains("readme.txt.missing", Assert.Single(engine.Errors));
        }

        [Fact]
        public void ZipFolderZipsUnderTheParentFolder()
        {
            string dir = Tools.TempDir();
            Directory.CreateDirectory(Path.Combine(dir, "help/Content"));
            File.WriteAllText(Path.Combine(dir, "help/Content/topic.htm"), "<html/>");
            var engine = new TestBuildEngine();
            var task = new ZipFolder
            {
                BuildEngine = engine, InputFolderPath = Path.Combine(dir, "help"), OutputFilePath = Path.Combine(dir, "help.zip"),
                ParentFolderPathInZip = "Help3"
            };

            Assert.True(task.Execute());
            using (var zip = Ionic.Zip.ZipFile.Read(task.OutputFilePath))
            {
                Assert.Contains("Help3/Content/topic.htm", zip.Entries.Select(e => e.FileName));
            }

            Assert.False(new ZipFolder { BuildEngine = engine, InputFolderPath = Path.Combine(dir, "none"), OutputFilePath = task.OutputFilePath }.Execute());
            Assert.Single(engine.Errors);
        }
    }
}

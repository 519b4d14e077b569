using System.IO;
using System.Linq;
using Xunit;
using ZennoVex.Nimbus.BuildTool;

namespace ZennoVex.Tests.Tasks
{
    public class ImportPropertyGroupTests
    {
        private static string WriteProject(string xml)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".proj");
            File.WriteAllText(path, xml);
            return path;
        }

        private const string Project =
            "<Project xmlns='http://schemas.microsoft.com/developer/msbuild/2003'>" +
            "<PropertyGroup><First>1</First><Second>two</Second></PropertyGroup>" +
            "<PropertyGroup Label='Version'><Major>3</Major></PropertyGroup></Project>";

        [Fact]
        public void ImportsFirstOrLabelledGroup()
        {
            string path = WriteProject(Project);
            var engine = new TestBuildEngine();
            var first = new ImportPropertyGroup { BuildEngine = engine, ProjectFilePath = path };
            Assert.True(first.Execute());
            Assert.Equal(2, first.PropertyCount);
            Assert.Equal("two", first.PropertyValues[1].GetMetadata("PropertyValue"));

            var labelled = new ImportPropertyGroup { BuildEngine = engine, ProjectFilePath = path, Label = "version" };
            Assert.True(labelled.Execute());
            Assert.Equal("Major", labelled.PropertyValues.Single().ItemSpec);

            var none = new ImportPropertyGroup { BuildEngine = engine, ProjectFilePath = path, Label = "Other" };
            Assert.True(none.Execute());
            Assert.Equal(0, none.PropertyCount);
        }

        [Fact]
        public void MissingProjectLogsError()
        {
            var engine = new TestBuildEngine();
            var task = new ImportPropertyGroup { BuildEngine = engine, ProjectFilePath = "/no/such/file.proj" };
            Assert.False(task.Execute());
            Assert.Contains("/no/such/file.proj", Assert.Single(engine.Errors));
        }
    }
}

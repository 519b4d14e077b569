using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using ZennoVex.Tests.Tasks;

namespace ZennoVex.Tests.ConfigStore
{
    /// <summary>Runs examples/ConfigStore.proj under xbuild: /configure writes the sample driver's store, the task installs it.</summary>
    public class InstallConfigurationTests
    {
        private const string Master =
            "<IviConfigurationStore>" +
            "<PublishedAPIs><PublishedAPI id='p1' Name='IviDriver' MajorVersion='1' MinorVersion='0' Type='IVI.NET'/></PublishedAPIs>" +
            "<SoftwareModules><SoftwareModule id='p2' Name='OtherDmm'><PublishedAPIRefs><PublishedAPIRef idref='p1'/></PublishedAPIRefs>" +
            "</SoftwareModule></SoftwareModules>" +
            "<DriverSessions><DriverSession id='p3' Name='OtherDmmSession'><SoftwareModuleRef idref='p2' Name='OtherDmm'/></DriverSession></DriverSessions>" +
            "<LogicalNames><LogicalName id='p4' Name='SampleDmm'><DriverSessionRef idref='p3'/></LogicalName></LogicalNames>" +
            "</IviConfigurationStore>";

        [Fact]
        public void TheStoreOfConfigureIsMergedIntoTheMasterStore()
        {
            string dir = Tools.TempDir();
            string master = Path.Combine(dir, "master.xml");
            File.WriteAllText(master, Master);

            Assert.True(Xbuild(dir, master, "", out string log) == 0, log);

            XElement root = XDocument.Load(master).Root;
            Assert.Equal(new[] { "OtherDmm", "SampleDmm" }, root.Descendants("SoftwareModule").Select(m => (string)m.Attribute("Name")));
            Assert.Equal(new[] { "OtherDmmSession", "SampleDmmSession", "SampleDmmSimulated" },
                root.Descendants("DriverSession").Select(s => (string)s.Attribute("Name")));
            // The logical name of the same name is replaced.
            Assert.Single(root.Descendants("LogicalName"));
        }

        [Fact]
        public void AMissingStoreFileFailsTheTaskAndLeavesTheMasterStore()
        {
            string dir = Tools.TempDir();
            string master = Path.Combine(dir, "master.xml");
            File.WriteAllText(master, Master);
            string missing = Path.Combine(dir, "Missing.xml");

            Assert.NotEqual(0, Xbuild(dir, master, "/t:Install /p:ConfigStoreFile=\"" + missing + "\"", out string log));
            Assert.Contains("error : Could not find file \"" + missing + "\"", log);
            Assert.Equal(Master, File.ReadAllText(master));
        }

        private static int Xbuild(string dir, string master, string arguments, out string log)
        {
            var environment = new Dictionary<string, string> { { "IVI_CONFIG_MASTER_STORE", master }, { "MONO_IOMAP", "all" } };
            string project = Path.Combine(Tools.Root, "examples/ConfigStore.proj");
            return Tools.Run("xbuild", $"/nologo /v:n /p:Work=\"{dir}\" {arguments} \"{project}\"", out log, environment);
        }
    }
}

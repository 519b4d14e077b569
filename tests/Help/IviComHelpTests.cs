using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using ZennoVex.IviComDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Nimbus.BuildTool;
using ZennoVex.Tests.Intellisense;
using ZennoVex.Tests.Tasks;

namespace ZennoVex.Tests.Help
{
    /// <summary>The root interface of the IVI LXI sync class, which LXI drivers implement.</summary>
    public interface IIviLxiSync
    {
        double ArmDelay { get; set; }
    }

    /// <summary>The GenerateIviComDriverHelp task, run under xbuild on IVI-COM projects the object model saved.</summary>
    public class IviComHelpTests
    {
        private static string Template => Path.Combine(Tools.Root, "ZennoVex.IviDriver.CodeGenerators/templates/IviComDriverHtmlTemplate.resx");

        private static string RunHelp(string project, string output)
        {
            string example = Path.Combine(Tools.Root, "examples/IviComHelp.proj");
            int exitCode = Tools.Run("xbuild", $"/nologo /p:ProjectFilePath=\"{project}\" /p:OutputFolderPath=\"{output}\" \"{example}\"", out string log);
            Assert.True(exitCode == 0, log);
            Assert.Contains("Help 3.0 NamespaceTopics XML files", log);
            return Path.Combine(output, "Html");
        }

        [Fact]
        public void TaskWritesTopicsAndHelpProjectsOfEachProject()
        {
            string dir = Tools.TempDir();
            string html = RunHelp(IviComProject.Save(dir, out string ns), Path.Combine(dir, "help"));
            string measurement = ns + ".IAcme34Measurement";
            Assert.Contains("Measurement settings.", File.ReadAllText(Path.Combine(html, measurement + ".html")));
            string read = File.ReadAllText(Path.Combine(html, measurement + ".Read.html"));
            Assert.Contains("Takes readings.", read);
            Assert.Contains("Number of readings.", read);
            Assert.Contains("Measurement range.", File.ReadAllText(Path.Combine(html, measurement + ".Range.html")));
            Assert.Contains("Gain of a channel.", File.ReadAllText(Path.Combine(html, measurement + ".Gain.html")));
            Assert.Contains("(IVI-COM custom specific driver)", File.ReadAllText(Path.Combine(html, "Overview.html")));

            string[] written = Directory.GetFiles(Path.Combine(dir, "help")).Select(Path.GetFileName).ToArray();
            Assert.Contains("Acme34.hhp", written);
            Assert.Contains("Acme34.hhc", written);
            Assert.Contains("IAcme34Measurement", File.ReadAllText(Path.Combine(dir, "help", "Acme34.hhk")));
            Assert.Contains(written, f => f.EndsWith(".HxC", StringComparison.OrdinalIgnoreCase));
            Assert.Contains("Html\\" + measurement + ".Read.html", File.ReadAllText(Path.Combine(dir, "help", "Acme34.hhc")));
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(dir, "help", "Content", "help3")));

            // Another project, with an IVI-C library, gives its own topics and no trace of the first one.
            Driver other = IviComDriverFactory.CreateDriver("Volt7", "V7", "Volt", "Volt Inc", "Volt", true, "VOLT7", true,
                LxiComplianceLevel.None, new string[0], string.Empty, string.Empty, false, false);
            var source = new IviComInterface { Name = "IVolt7Source", HelpSummary = "Source settings.", ParentTypeLibrary = other.IviCom.TypeLib };
            source.Properties.Add(new IviComProperty
            {
                Name = "Level", HelpSummary = "Output level.", Type = IviComPrimitiveType.Double, Access = PropertyAccess.ReadWrite
            });
            other.IviCom.TypeLib.Interfaces.Add(source);
            // Its IVI-C library has an attribute: the attribute page shows the library's accessors with their parameters.
            var sourceBranch = new IviCBranchNode { Name = "Source", DisplayName = "Source" };
            sourceBranch.Attributes.Add(new IviCAttribute
            {
                Name = "Level", DisplayName = "Level", Type = IviCPrimitiveType.Real64, HelpSummary = "Output level."
            });
            other.IviC.Library.RootNode.Branches.Add(sourceBranch);
            string otherProject = Path.Combine(dir, "Volt7.nimbus");
            File.WriteAllText(otherProject, other.SaveToXml());
            string otherHtml = RunHelp(otherProject, Path.Combine(dir, "help"));
            string otherNs = other.IviCom.TypeLib.Namespace;
            Assert.Contains("Output level.", File.ReadAllText(Path.Combine(otherHtml, otherNs + ".IVolt7Source.Level.html")));
            Assert.True(File.Exists(Path.Combine(otherHtml, "VOLT7-IviCErrorsWarnings.html")));
            Assert.Contains("VOLT7_ATTR_LEVEL", File.ReadAllText(Path.Combine(otherHtml, "Volt7.Source.html")));
            string attribute = File.ReadAllText(Path.Combine(otherHtml, "VOLT7_ATTR_LEVEL.html"));
            Assert.Contains("VOLT7_GetAttributeViReal64", attribute);
            Assert.Contains("VOLT7_SetAttributeViReal64", attribute);
            Assert.Contains("AttributeValue Out Parameter", attribute);
            Assert.Contains("(IVI-COM and IVI-C custom specific driver)", File.ReadAllText(Path.Combine(otherHtml, "Overview.html")));
            Assert.DoesNotContain(Directory.GetFiles(otherHtml), f => f.Contains("IAcme34Measurement"));
        }

        [Fact]
        public void LxiDriversListTheLxiSyncRootInterface()
        {
            string net = IviNetDriverHelpTests.Build(IviNetDriver.ObjectModel.IviNetDriverFactory.CreateDriver("Lxi5", "L5", "Acme", "Acme Instruments", "Acme",
                LxiComplianceLevel.Full, new[] { "IviTestMeter" }, true, false));
            Assert.Contains("IIviLxiSync", File.ReadAllText(Path.Combine(net, "IviNetHierarchy.html")));

            string dir = Tools.TempDir();
            Driver com = IviComDriverFactory.CreateDriver("Lxi7", "L7", "Volt", "Volt Inc", "Volt", false, string.Empty, false,
                LxiComplianceLevel.TwoPointZero, new string[0], string.Empty, string.Empty, true, false);
            string project = Path.Combine(dir, "Lxi7.nimbus");
            File.WriteAllText(project, com.SaveToXml());
            Assert.Contains("IIviLxiSync", File.ReadAllText(Path.Combine(RunHelp(project, Path.Combine(dir, "help")), "IviComHierarchy.html")));
        }

        [Fact]
        public void MissingProjectFileFailsTheTask()
        {
            string missing = Path.Combine(Tools.TempDir(), "None.nimbus");
            var task = new GenerateIviComDriverHelp
            {
                BuildEngine = new TestBuildEngine(), ProjectFilePath = missing, TemplateFilePath = Template, OutputFolderPath = Tools.TempDir(),
                Help3ContentPath = "Content"
            };

            var e = Assert.Throws<InvalidOperationException>(() => task.Execute());
            Assert.Contains(missing, e.Message);
        }
    }
}

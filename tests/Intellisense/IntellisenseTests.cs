using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml.Linq;
using Xunit;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.IviNetDriver.ObjectModel;
using ZennoVex.Nimbus.BuildTool;
using ZennoVex.Tests.Tasks;

namespace ZennoVex.Tests.Intellisense
{
    /// <summary>The IntelliSense and MATLAB wrapper tasks, run under xbuild on an IVI-COM project; the IVI.NET IntelliSense writer.</summary>
    public class IntellisenseTests
    {
        private static string RunTarget(string target, out string typeLibNamespace)
        {
            string dir = Tools.TempDir();
            string project = IviComProject.Save(dir, out typeLibNamespace);
            string output = Path.Combine(dir, "out");
            Directory.CreateDirectory(Path.Combine(output, "matlab"));
            File.WriteAllText(Path.Combine(output, "matlab", "Stale.m"), "% from an earlier build");
            int exitCode = Tools.Run("xbuild", $"/nologo /t:{target} /p:NimbusProjectFilePath=\"{project}\" /p:OutputDirectory=\"{output}\""
                + $" \"{Path.Combine(Tools.Root, "examples/Intellisense.proj")}\"", out string log);
            Assert.True(exitCode == 0, log);
            return output;
        }

        [Fact]
        public void IviComIntellisenseFileDocumentsInterfacesMethodsAndProperties()
        {
            string output = RunTarget("Intellisense", out string ns);
            XElement members = XDocument.Load(Path.Combine(output, "doc", ns + ".xml")).Root.Element("members");
            string Summary(string name) => (string)members.Elements("member").Single(m => (string)m.Attribute("name") == name).Element("summary");

            string measurement = ns + ".IAcme34Measurement";
            Assert.Equal("Measurement settings.", Summary("T:" + measurement));
            Assert.Equal("Measurement settings.", Summary("P:" + ns + ".IAcme34.Measurement"));
            // An array passed out is typed as an array by reference.
            Assert.Equal("Takes readings.", Summary("M:" + measurement + ".Read(System.Int32,System.Double[]@)"));
            Assert.Equal("Measurement range.", Summary("P:" + measurement + ".Range"));
            // The indexed property is documented as a property and as its two accessor methods.
            Assert.Equal("Gain of a channel.", Summary("P:" + measurement + ".Gain(System.String)"));
            Assert.Equal("Gain of a channel.", Summary("M:" + measurement + ".get_Gain(System.String)"));
            Assert.Equal("Gain of a channel.", Summary("M:" + measurement + ".set_Gain(System.String,System.Double)"));
            Assert.Equal(new[] { "The mean reading.", "Gain of a channel." }, members.Descendants("returns").Select(r => r.Value));
        }

        [Fact]
        public void MatlabWrapperWritesOneFilePerInterfaceIntoACleanFolder()
        {
            string output = RunTarget("Matlab", out _);
            string[] files = Directory.GetFiles(Path.Combine(output, "matlab"), "*", SearchOption.AllDirectories).Select(Path.GetFileName).ToArray();

            // The driver file, the root interface's file and the measurement interface's file; the stale file is gone.
            Assert.Equal(3, files.Length);
            Assert.Contains(files, f => f.StartsWith("Acme34"));
            Assert.Contains(files, f => f.StartsWith("Measurement"));
        }

        [Fact]
        public void MatlabWrapperWxsListsTheFilesFor32And64Bits()
        {
            string output = RunTarget("MatlabWxs", out _);
            XNamespace wix = "http://schemas.microsoft.com/wix/2006/wi";
            XElement[] fragments = XDocument.Load(Path.Combine(output, "MatlabWrapperCode.wxs")).Root.Elements(wix + "Fragment").ToArray();

            Assert.Equal(new[] { "no", "yes" },
                fragments.Select(f => f.Descendants(wix + "Component").Select(c => (string)c.Attribute("Win64")).Distinct().Single()));
            foreach (XElement fragment in fragments)
            {
                Assert.Equal(new[] { "Acme34.m", "GetLastCreatedVariableName.m", "Measurement.m" },
                    fragment.Descendants(wix + "File").Select(f => (string)f.Attribute("Name")));
                // Every component, nested ones included, is referenced once from the component group.
                Assert.Equal(fragment.Descendants(wix + "Component").Select(c => (string)c.Attribute("Id")),
                    fragment.Descendants(wix + "ComponentRef").Select(r => (string)r.Attribute("Id")));
            }
        }

        [Fact]
        public void DriverXmlWriterDocumentsAnIviNetProject()
        {
            Driver driver = IviNetDriverFactory.CreateDriver("DMM2030", "M100", "Acme", "Acme Instruments", "Acme",
                LxiComplianceLevel.None, new string[0], false, false);
            IviNetInterface root = driver.IviNet.Assembly.RootInterface;

            XElement doc = XElement.Parse(new DriverXmlWriter(driver).GetXml());

            Assert.Equal("Acme.DMM2030", (string)doc.Element("AssemblySummary").Element("Name"));
            XElement rootMember = doc.Element("Members").Elements("member").Single(m => (string)m.Attribute("name") == "T:" + root.NamespaceQualifiedName);
            Assert.Equal(root.HelpSummary, (string)rootMember.Element("summary"));
            // Only a method that returns a value gets a Returns element.
            IviNetMethod[] methods = driver.IviNet.Assembly.RootClass.Methods.ToArray();
            Assert.Equal(methods.Count(m => m.ReturnValueType != IviNetPrimitiveType.Void), doc.Descendants("Returns").Count());
            Assert.Contains(methods, m => m.ReturnValueType == IviNetPrimitiveType.Void);
        }

        [Fact]
        public void IviNetIntellisenseFileReadsTheZippedProjectIntoTheImporter()
        {
            string dir = Tools.TempDir();
            var zip = new MemoryStream();
            using (var archive = new Ionic.Zip.ZipFile())
            {
                archive.AddEntry("Project.xml", "<Project />");
                archive.Save(zip);
            }

            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("ZippedProject"), AssemblyBuilderAccess.Save, dir);
            assembly.DefineDynamicModule("ZippedProject", "ZippedProject.dll").DefineManifestResource("Project.zip", new MemoryStream(zip.ToArray()),
                ResourceAttributes.Public);
            assembly.Save("ZippedProject.dll");
            var task = new GenerateIntellisenseFile
            {
                BuildEngine = new TestBuildEngine(), InputAssemblyPath = Path.Combine(dir, "ZippedProject.dll"), ResourceId = "Project.zip",
                ProjectFolderPath = dir, OutputFilePath = "Driver.xml"
            };

            // The project text reaches the importer, whose schema resources have hidden names.
            Assert.Throws<TypeInitializationException>(() => task.Execute());
        }
    }
}

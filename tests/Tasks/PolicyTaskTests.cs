using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using ZennoVex.Nimbus.BuildTool;

namespace ZennoVex.Tests.Tasks
{
    public class PolicyTaskTests
    {
        private static readonly Lazy<string> Driver = new Lazy<string>(() =>
        {
            string dir = Tools.TempDir();
            string key = Path.Combine(dir, "key.snk"), source = Path.Combine(dir, "Driver.cs"), assembly = Path.Combine(dir, "Driver.dll");
            File.WriteAllText(source, "[assembly: ZennoVex.IviDriver.SampleDriver] [assembly: System.Reflection.AssemblyVersion(\"1.2.0.0\")] " +
                                      "namespace ZennoVex.IviDriver { public sealed class SampleDriverAttribute : System.Attribute { } }");
            Assert.Equal(0, Tools.Run("sn", $"-q -k \"{key}\"", out _));
            Assert.Equal(0, Tools.Run("mcs", $"-target:library -keyfile:\"{key}\" -out:\"{assembly}\" \"{source}\"", out _));
            return assembly;
        });

        [Fact]
        public void AssemblyHasAttributeFindsTheFirstListedName()
        {
            var task = new AssemblyHasAttribute
            {
                BuildEngine = new TestBuildEngine(), AssemblyPath = Driver.Value,
                AttributeNames = new[] { "Simulation", "SampleDriver", "System.Reflection.AssemblyVersion" }
            };
            Assert.True(task.Execute());
            Assert.True(task.Value);
            Assert.Equal("SampleDriver", task.AttributeName);

            var absent = new AssemblyHasAttribute
            {
                BuildEngine = new TestBuildEngine(), AssemblyPath = Driver.Value, AttributeNames = new[] { "ZennoVex.IviDriver.Simulation" }
            };
            Assert.True(absent.Execute());
            Assert.False(absent.Value);
            Assert.Throws<FileNotFoundException>(() => new AssemblyHasAttribute
            {
                AssemblyPath = Driver.Value + ".missing", AttributeNames = new[] { "SampleDriver" }
            }.Execute());
        }

        [Fact]
        public void GenerateVersionPolicyFilesWritesThePublisherPolicy()
        {
            string dir = Tools.TempDir();
            var task = new GenerateVersionPolicyFiles
            {
                BuildEngine = new TestBuildEngine(), AssemblyPath = Driver.Value, CompatibleVersion = "1.0", OutputDirectory = dir
            };
            Assert.True(task.Execute());
            Assert.Equal("policy.1.0.Driver.dll", task.PolicyAssemblyFileName);

            XNamespace asm = "urn:schemas-microsoft-com:asm.v1";
            XDocument config = XDocument.Load(Path.Combine(dir, task.PolicyConfigFileName));
            XElement identity = config.Descendants(asm + "assemblyIdentity").Single();
            Assert.Equal("Driver", (string)identity.Attribute("name"));
            Assert.Matches("^[0-9A-F]{16}$", (string)identity.Attribute("publicKeyToken"));
            Assert.Equal("1.2.0.0", (string)config.Descendants(asm + "bindingRedirect").Single().Attribute("newVersion"));

            Assert.Throws<FileNotFoundException>(() => new GenerateVersionPolicyFiles
            {
                BuildEngine = new TestBuildEngine(), AssemblyPath = Driver.Value + ".missing", CompatibleVersion = "1.0", OutputDirectory = dir
            }.Execute());
        }

        [Fact]
        public void PolicyFragmentsHoldOneComponentPerVersion()
        {
            XNamespace wix = "http://schemas.microsoft.com/wix/2006/wi";
            string dir = Tools.TempDir();
            var group = new GenerateVersionPolicyComponentGroup
            {
                BuildEngine = new TestBuildEngine(), AssemblyName = "Driver", FragmentId = "F", ComponentGroupId = "G", ComponentIdBase = "Policy",
                CompatibleVersions = "1.0;;2.3;", OutputFilePath = Path.Combine(dir, "group/Policy.wxs")
            };
            Assert.True(group.Execute());
            Assert.Equal(new[] { "Policy_1_0", "Policy_2_3" },
                XDocument.Load(group.OutputFilePath).Descendants(wix + "Component").Select(c => (string)c.Attribute("Id")));

            var wxs = new GenerateVersionPolicyWxs
            {
                BuildEngine = new TestBuildEngine(), AssemblyName = "Driver", CompatibleVersions = "2.1",
                OutputFilePath = Path.Combine(dir, "VersionPolicy.wxs")
            };
            Assert.True(wxs.Execute());
            var components = XDocument.Load(wxs.OutputFilePath).Descendants(wix + "Component").ToList();
            Assert.Equal(new[] { "no", "yes" }, components.Select(c => (string)c.Attribute("Win64")));
            Assert.Equal(@"x64\policy.2.1.Driver.dll", (string)components[1].Element(wix + "File").Attribute("Source"));

            var empty = new GenerateVersionPolicyWxs
            {
                BuildEngine = new TestBuildEngine(), AssemblyName = "Driver", OutputFilePath = Path.Combine(dir, "Empty.wxs")
            };
            Assert.True(empty.Execute());
            Assert.Empty(XDocument.Load(empty.OutputFilePath).Descendants(wix + "Component"));
        }
    }
}

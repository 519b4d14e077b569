using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using ZennoVex.Tests.BuildTool;

namespace ZennoVex.Tests.Runtime
{
    public class ConfigureTests
    {
        [Fact]
        public void ConfigureWritesAStoreWithTheDriversModelsPhysicalNamesSessionsAndSettings()
        {
            using (BuildToolRun run = new BuildToolRun())
            {
                string store = Path.Combine(run.Folder, "store.xml");
                string locale = Environment.GetEnvironmentVariable("LC_ALL");
                Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8"); // a decimal comma
                try
                {
                    Assert.Equal(0, run.Exe("/configure", run.Driver, run.Intermediate, store));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("LC_ALL", locale);
                }

                XElement root = XDocument.Load(store).Root;
                XElement module = root.Descendants("SoftwareModule").Single();
                Assert.Equal("SampleDmm", (string)module.Attribute("Name"));
                Assert.Equal("SD2010,SD2020,SD3000", (string)module.Element("SupportedInstrumentModels"));
                Assert.Equal(new[] { "Trace:TraceA", "Trace:TraceB", "Channel:CH" },
                             module.Descendants("PhysicalName").Select(p => p.Attribute("RepCapName").Value + ":" + p.Attribute("Name").Value));
                XElement range = module.Descendants("PhysicalRange").Single();
                Assert.Equal("1-4", range.Attribute("Min").Value + "-" + range.Attribute("Max").Value);
                Assert.Equal(new[] { "TriggerDelay=0.5", "DisplayEnabled=1" },
                             module.Descendants("Structure").Single().Descendants("Value").Select(v => v.Parent.Attribute("Name").Value + "=" + v.Value));

                XElement session = root.Descendants("DriverSession").First(s => (string)s.Attribute("Name") == "SampleDmmSession");
                Assert.Equal((string)root.Descendants("HardwareAsset").Single().Attribute("id"),
                    (string)session.Element("HardwareAssetRef").Attribute("idref"));
                Assert.Equal((string)session.Attribute("id"), (string)root.Descendants("DriverSessionRef").Single().Attribute("idref"));
                Assert.Equal("1", (string)root.Descendants("DriverSession").Last().Element("Simulate"));
            }
        }

        [Fact]
        public void ConfigureWithoutAStorePathDoesNothing()
        {
            using (BuildToolRun run = new BuildToolRun())
            {
                Assert.Equal(0, run.Exe("/configure", run.Driver, run.Intermediate));
                Assert.DoesNotContain("Configuring", run.Output);
            }
        }

        [Fact]
        public void ConfigureOnAnAssemblyWithoutADriverWarnsAndSucceeds()
        {
            using (BuildToolRun run = new BuildToolRun())
            {
                string store = Path.Combine(run.Folder, "store.xml");
                Assert.Equal(0, run.Exe("/configure", Path.Combine(run.InputFolder, "Ivi.Driver.dll"), run.Intermediate, store));
                Assert.Contains("Failed to generate config store file.", run.Output);
                Assert.False(File.Exists(store));
            }
        }
    }
}

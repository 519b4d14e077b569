using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using Xunit;
using ZennoVex.IviDriver;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.IviDriver.ObjectModel.Serialization;
using ZennoVex.IviNetDriver.ObjectModel;

namespace ZennoVex.Tests.ObjectModel
{
    /// <summary>IVI.NET root interface of the instrument class "IviTestMeter" that the tests add.</summary>
    public interface IIviTestMeter
    {
        double Range { get; set; }

        bool Overloaded { get; }

        void Measure(int count);
    }

    public class IviNetDriverTests
    {
        private static Driver Create(string project, string vendor, params string[] moreModels)
        {
            Driver driver = IviNetDriverFactory.CreateDriver(project, "M100", vendor, vendor + " Instruments", "Acme",
                LxiComplianceLevel.Full, new[] { "IviTestMeter" }, false, false);
            driver.InstrumentFamilies.Add(new InstrumentFamily("More", moreModels));
            RepeatedCapability channel = new RepeatedCapability("Channel") { Style = RepeatedCapabilityStyle.Collection };
            channel.PhysicalNameLists.Add("CH1,CH2");
            driver.RepeatedCapabilities.Add(channel);
            return driver;
        }

        [Fact]
        public void CreateDriverBuildsTheModel()
        {
            Driver driver = Create("DMM2030", "Acme", "M200", "M300");

            IviNetAssembly assembly = driver.IviNet.Assembly;
            Assert.Equal("Acme.DMM2030", assembly.Name);
            Assert.Equal(new[] { "M100", "M200", "M300" }, driver.InstrumentFamilies.SelectMany(f => f.Models));
            Assert.Equal("CH1,CH2", driver.RepeatedCapabilities["Channel"].PhysicalNameLists.Single());
            Assert.Equal(LxiComplianceLevel.Full, driver.Lxi.ComplianceLevel);
            Assert.Contains("Ivi.Visa", assembly.ReferencedAssemblies.Select(a => a.Name));

            IviNetClass root = assembly.RootClass;
            Assert.Same(driver.IviNetTypeCache.NimbusClassLibraryTypes.Driver, root.BaseClass);
            Assert.True(root.IsDriverNode);
            Assert.Contains(assembly.RootInterface, root.BaseInterfaces);
            Assert.Equal(2, root.Methods.Count(m => m.IsConstructor));

            // The factory finds the inherent Dispose and GetService methods by their names and gives them help.
            Assert.Single(root.Methods, m => m.HelpSummary == HelpSummaries.IDisposable_Dispose);
            IviNetMethod getService = root.Methods.Single(m => m.HelpSummary == HelpSummaries.IServiceProvder_GetService);
            Assert.Equal(HelpSummaries.IServiceProvder_GetService_serviceType, getService.Parameters.Single().HelpSummary);

            // The instrument class: implemented members, simulation of the simulatable properties only.
            Assert.Equal("IviTestMeter", driver.IviInstrumentClasses.Single().Name);
            Assert.Contains(root.Methods, m => m.Name == "Measure");
            IviNetProperty range = root.Properties["Range"];
            Assert.Equal(SimulationStyle.UseLastValueForAnySettingIfNoExactMatch, range.Simulation.Style);
            Assert.Equal(0.0, range.Simulation.DataMap[string.Empty].Value);
            Assert.Equal(false, root.Properties["Overloaded"].Simulation.DataMap[string.Empty].Value);
        }

        [Fact]
        public void SaveToXmlHoldsWhatWasSet()
        {
            string first = Create("DMM2030", "Acme", "M200").SaveToXml();
            string second = Create("Scope7", "Zenith", "X9").SaveToXml();

            Assert.Contains("Acme.DMM2030", first);
            Assert.Contains("M200", first);
            Assert.Contains("CH1,CH2", first);
            Assert.Contains(HelpSummaries.IDisposable_Dispose, first);
            Assert.Contains("Zenith Instruments", second);
            Assert.Contains("X9", second);
            Assert.DoesNotContain("DMM2030", second);
        }

        [Fact]
        public void LoadFromXmlStopsAtTheHiddenSchemaResources()
        {
            Driver driver = Create("DMM2030", "Acme");
            var error = Assert.Throws<TypeInitializationException>(() => driver.LoadFromXml(driver.SaveToXml()));
            Assert.IsType<ArgumentNullException>(error.InnerException);
        }

        [Fact]
        public void ImporterBaseReadsBackWhatExporterBaseWrote()
        {
            // Ivi.Visa is embedded (read back from the XML), the other imported assemblies are imported again.
            Driver driver = Create("DMM2030", "Acme", "M200");
            driver.IviNet.Assembly.CustomFields["Remarks"] = "Assembly";
            driver.IviNet.Assembly.RootClass.CustomFields["Remarks"] = "Class";
            driver.IviNet.Assembly.RootClass.Properties["Range"].CustomFields["Remarks"] = "Range";
            string xml = new XmlExporterBase("Project", "urn:test").Export(driver, driver.IviNet.Assembly.ReferencedAssemblies["Ivi.Visa"]);
            XmlSchema schema = XmlSchema.Read(new StringReader(
                "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:test'><xs:element name='Project'/></xs:schema>"), null);

            Driver copy = new Driver();
            new XmlImporterBase(schema, "Project", "urn:test").Import(xml, copy);

            Assert.Equal(xml, new XmlExporterBase("Project", "urn:test").Export(copy));
            Assert.Equal("Range", copy.IviNet.Assembly.RootClass.Properties["Range"].CustomFields["Remarks"]);
            Assert.Throws<XmlException>(() => new XmlImporterBase(schema, "Other", "urn:test").Import(xml, new Driver()));
        }
    }
}

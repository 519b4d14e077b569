using System.Linq;
using Xunit;
using ZennoVex.IviDriver;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;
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
    }
}

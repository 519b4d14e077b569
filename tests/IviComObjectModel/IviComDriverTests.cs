using System;
using System.Linq;
using Xunit;
using ZennoVex.IviComDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;
using ZennoVex.IviDriver.ObjectModel.IviCom;

namespace ZennoVex.Tests.IviComObjectModel
{
    /// <summary>Interop interfaces of the instrument class "IviTestCounter" that the tests add.</summary>
    public interface IIviTestCounter
    {
        double Gate { get; set; }

        bool Overflow { get; }

        long Ticks { get; }

        IIviTestCounterTrigger Trigger { get; }
    }

    public interface IIviTestCounterTrigger
    {
        int Count { get; set; }
    }

    public interface IIviTestTimer
    {
        double Interval { get; set; }
    }

    public class IviComDriverTests
    {
        private static Driver Create(string name, bool iviC, bool cloning = false, string iviCClass = "IviTestCounter")
        {
            return IviComDriverFactory.CreateDriver(name, name + "-1", "Vendor", "Maker", "Corp", iviC, name.ToUpperInvariant(),
                true, LxiComplianceLevel.None, new[] { "IviTestCounter" }, iviCClass, "IviTestCounter", false, cloning);
        }

        [Fact]
        public void CreateDriverBuildsTypeLibraryInterfacesAndIviCWrapper()
        {
            Driver driver = Create("Acme34", true);
            IviComTypeLibrary lib = driver.IviCom.TypeLib;
            IviComInterface iface = lib.Interfaces["IAcme34"];
            IviComClass cls = lib.Classes["Acme34"];
            Assert.StartsWith("Acme34", lib.Name);
            Assert.Same(iface, cls.DefaultInterface);
            Assert.True(cls.IsRootClass);
            Assert.Contains(iface, cls.BaseInterfaces);
            Assert.Contains(iface.BaseInterface, lib.ReferencedTypeLibraries.First().Interfaces);
            Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { lib.HelpContextId, iface.HelpContextId, lib.ErrorAndWarningCodesEnum.HelpContextId, cls.HelpContextId });
            Assert.All(lib.ErrorAndWarningCodesEnum.Members, m => Assert.Contains("_ACME34_", m.Name));
            Assert.Equal("ACME34", driver.IviC.Library.Prefix);
            Assert.Equal("ACME34", driver.SoftwareModuleName);
            Assert.Null(Create("Plain", false).IviC);
        }

        [Fact]
        public void InstrumentClassGivesInterfacesSimulationAndIviCAttributes()
        {
            Driver driver = Create("Acme34", true);
            IviComClass cls = driver.IviCom.TypeLib.Classes["Acme34"];
            Assert.Same(driver.IviInstrumentClasses.Single(), driver.IviCom.MatlabPrimaryInstrumentClass);
            IviComInterface counter = cls.BaseInterfaces["IIviTestCounter"];
            IviComInterface trigger = cls.BaseInterfaces["IIviTestCounterTrigger"];
            Assert.Same(trigger, counter.Properties["Trigger"].Type);
            Assert.Empty(counter.Properties["Trigger"].Simulation.DataMap);
            Assert.Equal(SimulationStyle.Dynamic, counter.Properties["Gate"].Simulation.Style);
            Assert.Equal(0.0, counter.Properties["Gate"].Simulation.DataMap[string.Empty].Value);
            Assert.Equal(SimulationStyle.Static, counter.Properties["Overflow"].Simulation.Style);
            Assert.Equal(false, counter.Properties["Overflow"].Simulation.DataMap[string.Empty].Value);
            Assert.Equal(0, trigger.Properties["Count"].Simulation.DataMap[string.Empty].Value);

            // The IVI-C class gives the IVI-C library its attributes; with an Int64 one the Int64 accessors stay.
            IviCBranchNode root = driver.IviC.Library.RootNode;
            Assert.Equal(12, root.Functions.Count);
            Assert.NotNull(driver.IviC.Library.FindAttributeGetter(IviCPrimitiveType.Int64));
            Assert.Equal(new[] { "Gate", "Overflow", "Ticks", "Count" }, root.Branches.SelectMany(b => b.Attributes).Select(a => a.Name));
            Assert.Same(IviCPrimitiveType.Int64, root.Branches.First().Attributes.Last().Type);
            IviCLibrary noIviCClass = Create("Wrap", true, iviCClass: string.Empty).IviC.Library;
            Assert.Empty(noIviCClass.RootNode.Branches);
            Assert.Equal(10, noIviCClass.RootNode.Functions.Count);
            Assert.Null(noIviCClass.FindAttributeGetter(IviCPrimitiveType.Int64));

            Assert.Throws<ArgumentException>(() => IviComDriverFactory.CreateDriver("X", "X", "V", "M", "C", false, string.Empty,
                false, LxiComplianceLevel.None, new[] { "IviNoSuchClass" }, string.Empty, string.Empty, false, false));
        }

        [Fact]
        public void SaveToXmlAndLoadFromXmlGiveBackTheProject()
        {
            // One of each value the generators read besides what the factory sets.
            Driver acme = Create("Acme34", true);
            IviComTypeLibrary typeLib = acme.IviCom.TypeLib;
            typeLib.LibraryUuid = Guid.NewGuid();
            typeLib.TypeNamePrefix = "Acme";
            typeLib.CustomFields["Remarks"] = "Library";
            typeLib.Interfaces["IAcme34"].CustomFields["Remarks"] = "Root";
            var reset = new IviComMethod { Name = "Reset", HelpContextId = 7, IdlIndex = 2 };
            reset.InstrumentCommandMap.Add("Acme34-1", new MethodInstrumentCommandInfo("*RST"));
            reset.SupportedMap.Add("Acme34-1", new SupportedInfo());
            reset.CustomFields["Remarks"] = "Resets";
            typeLib.Interfaces["IAcme34"].Methods.Add(reset);
            IviCAttribute gate = acme.IviC.Library.FindAttributeByName("Gate", false);
            gate.IviComProperty.GetterIdlIndex = 1;
            gate.IviComProperty.SetterIdlIndex = 2;
            gate.IviComProperty.InstrumentCommandMap.Add(string.Empty, new PropertyInstrumentCommandInfo("GATE?", "GATE {0}"));
            gate.IviComProperty.RangeCheck.Style = RangeCheckStyle.Range;
            gate.IviComProperty.RangeCheck.DataMap.Add(string.Empty, new RangeCheckData());
            gate.HelpSummary = "The gate time.";
            gate.Excluded = true;
            gate.CustomFields["Remarks"] = "Gate";
            var channel = new RepeatedCapability("Channel");
            acme.RepeatedCapabilities.Add(channel);
            reset.AssociatedRepeatedCapability = gate.AssociatedRepeatedCapability = channel;
            reset.Parameters.Add(new IviComParameter { Name = "Channel", Type = IviComPrimitiveType.String, Kind = ParameterKind.RepCap });
            var resetFunction = new IviCFunction { Name = "Reset", IviComMethodOrProperty = reset, AssociatedRepeatedCapability = channel };
            resetFunction.Parameters.Add(new IviCFunctionParameter { Name = "Channel", Type = IviCPrimitiveType.String, Kind = ParameterKind.RepCap });
            gate.IviComProperty.IviCSetterFunction = new IviCFunction { Name = "ConfigureGate", IviComMethodOrProperty = gate.IviComProperty };
            gate.ParentNode.Functions.Add(resetFunction);
            gate.ParentNode.Functions.Add(gate.IviComProperty.IviCSetterFunction);
            // A getter not linked back to its property, an enum-typed parameter, a return type, errors and warnings.
            gate.IviComProperty.IviCGetterFunction = new IviCFunction { Name = "QueryGate", ReturnValueType = IviCPrimitiveType.Int32 };
            gate.ParentNode.Functions.Add(gate.IviComProperty.IviCGetterFunction);
            var mode = new IviCEnum("GateMode");
            mode.Members.Add(new IviCEnumMember { PrefixedName = "ACME34_VAL_GATE_AUTO", DisplayName = "Auto", Value = 1, HelpSummary = "Automatic." });
            resetFunction.Parameters.Add(new IviCFunctionParameter { Name = "Mode", Type = mode });
            typeLib.ErrorAndWarningCodesEnum.Members.First().IviCEnumMember = mode.Members.First();
            acme.IviC.Library.Errors.Add(new IviCError { PrefixedName = "ACME34_ERROR_GATE", ErrorCode = -5, HelpSummary = "Bad gate." });
            acme.IviC.Library.Warnings.Add(new IviCWarning { PrefixedName = "ACME34_WARN_GATE", WarningCode = 5, Excluded = true });
            foreach (Driver driver in new[] { acme, Create("Other", false, true) })
            {
                string xml = driver.SaveToXml();
                Driver loaded = (Driver)new Driver().LoadFromXml(xml);
                Assert.Equal(xml, loaded.SaveToXml());
                Assert.Equal(driver.IviInstrumentClasses.Single().IviCom.TypeLibName, loaded.IviInstrumentClasses.Single().IviCom.TypeLibName);
                IviComTypeLibrary lib = loaded.IviCom.TypeLib;
                Assert.Equal(driver.ProjectName, loaded.ProjectName);
                Assert.Equal(driver.IviCom.TypeLib.Namespace, lib.Namespace);
                Assert.Contains(lib.Interfaces["I" + driver.ProjectName].BaseInterface, lib.ReferencedTypeLibraries.First().Interfaces);
                Assert.Equal("IviTestCounter", loaded.IviCom.MatlabPrimaryInstrumentClass.Name);
                Assert.Equal(driver.IviC == null, loaded.IviC == null);
            }
            IviCAttribute loadedGate = ((Driver)new Driver().LoadFromXml(acme.SaveToXml())).IviC.Library.FindAttributeByName("Gate", false);
            Assert.Equal(new object[] { "IIviTestCounter", RangeCheckStyle.Range },
                new object[] { loadedGate.IviComProperty.ParentType.Name, loadedGate.IviComProperty.RangeCheck.Style });
            Assert.Same(loadedGate.IviComProperty, loadedGate.IviComProperty.IviCSetterFunction.IviComMethodOrProperty);
            Assert.Equal("QueryGate", loadedGate.IviComProperty.IviCGetterFunction.Name);
            Assert.Equal("ACME34_VAL_GATE_AUTO",
                ((IviCEnum)loadedGate.ParentNode.Functions.First(f => f.Name == "Reset").Parameters.Last().Type).Members.Single().PrefixedName);

            // Two instrument classes from one assembly share its referenced type library.
            Driver two = IviComDriverFactory.CreateDriver("Two", "Two-1", "Vendor", "Maker", "Corp", false, string.Empty,
                false, LxiComplianceLevel.None, new[] { "IviTestCounter", "IviTestTimer" }, string.Empty, "IviTestCounter", false, false);
            string twoXml = two.SaveToXml();
            Assert.Equal(twoXml, ((Driver)new Driver().LoadFromXml(twoXml)).SaveToXml());
        }

        [Fact]
        public void RemoveIviCInt64AttributeAccessorsRemovesOnlyThem()
        {
            var driver = new Driver();
            driver.IviCom = new IviComInfo(driver);
            driver.IviC = new IviCInfo(driver);
            InstrumentClassUtility.AddInherentCapabilities(driver, DriverTypes.IviComDriver | DriverTypes.IviCWrapperDll, true);
            IviCBranchNode root = driver.IviC.Library.RootNode;
            IviCFunction[] others = root.Functions.Where(f => f.Parameters.Last().Type != IviCPrimitiveType.Int64).ToArray();
            IviCFunction[] accessors = root.Functions.Except(others).ToArray();
            Assert.Equal(2, accessors.Length);
            // One accessor sits in a nested branch; it is removed from there.
            var branch = new IviCBranchNode { Name = "Nested" };
            root.Branches.Add(branch);
            root.Functions.Remove(accessors[1]);
            branch.Functions.Add(accessors[1]);
            var other = new IviCFunction { Name = "Other" };
            root.Functions.Add(other);

            driver.RemoveIviCInt64AttributeAccessors();
            Assert.Equal(others.Concat(new[] { other }), root.Functions);
            Assert.Empty(branch.Functions);
            driver.RemoveIviCInt64AttributeAccessors();
            Assert.Equal(others.Concat(new[] { other }), root.Functions);
        }
    }
}

using System.IO;
using System.Linq;
using System.Xml;
using Xunit;
using ZennoVex.IviComDriver.ObjectModel;
using ZennoVex.IviDriver.CodeGenerators;
using ZennoVex.IviDriver.CodeGenerators.DriverProject;
using ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;

namespace ZennoVex.Tests.Generators
{
    /// <summary>The IVI-C generators (.fp, .sub, declarations) and the config store, run on IVI-COM projects with an IVI-C wrapper.</summary>
    public class IviCGeneratorTests
    {
        /// <summary>A driver of the instrument class the IVI-COM object model tests define (IIviTestCounter): its IVI-C library has their attributes.</summary>
        private static Driver CreateCounter()
        {
            return IviComDriverFactory.CreateDriver("Count9", "C9", "Vendor", "Maker", "Corp", true, "COUNT9",
                false, LxiComplianceLevel.None, new[] { "IviTestCounter" }, "IviTestCounter", string.Empty, false, false);
        }

        private static IviCFunctionParameter Parameter(string name, IviCType type, ParameterDirection direction = ParameterDirection.In, bool isArray = false)
        {
            return new IviCFunctionParameter { Name = name, Type = type, Direction = direction, IsArray = isArray, HelpSummary = name + " help." };
        }

        [Fact]
        public void FunctionPanelFileReadsBackTheLibraryFunctions()
        {
            var library = new IviCLibrary { Prefix = "ACDMM" };
            library.RootNode.DisplayName = "Acme DMM";
            var function = new IviCEnum("Function");
            function.Members.Add(new IviCEnumMember { DisplayName = "DC Volts", PrefixedName = "ACDMM_VAL_DC_VOLTS" });
            var measurement = new IviCBranchNode { Name = "Measurement", DisplayName = "Measurement" };
            var configure = new IviCFunction { Name = "ACDMM_Configure", DisplayName = "Configure", HelpSummary = "Configures a measurement." };
            configure.Parameters.Add(Parameter("Vi", IviCPrimitiveType.Session));
            configure.Parameters.Add(Parameter("Function", function));
            configure.Parameters.Add(Parameter("Range", IviCPrimitiveType.Real64));
            configure.Parameters.Add(Parameter("Readings", IviCPrimitiveType.Real64, ParameterDirection.Out, true));
            measurement.Functions.Add(configure);
            measurement.Functions.Add(new IviCFunction { Name = "ACDMM_Hidden", DisplayName = "Hidden", Excluded = true });
            library.RootNode.Branches.Add(measurement);
            library.RootNode.Branches.Add(new IviCBranchNode { Name = "Empty", DisplayName = "Empty" });

            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".fp");
            File.WriteAllBytes(path, new FpGenerator().GetFileContent(library, "Acme DMM"));
            FunctionPanelFile loaded = FunctionPanelSerializer.DeserializeFunctionPanelFile(path, null);

            Assert.Equal("ACDMM", loaded.FunctionTreeHdr.InstrPrefix);
            Assert.Equal(new[] { "Acme DMM", "Acme DMM/Measurement", "Acme DMM/Measurement/Configure" }, loaded.GetAllNodes().Select(n => n.FullName));
            FPPanel panel = loaded.FindNode("ACDMM_Configure").FunctionPanel;
            Assert.Equal("Configures a measurement.", panel.HelpText);
            Assert.Equal(new[] { 1, 17 }, new[] { panel.X, panel.Y });
            Assert.Equal(new[] { "Vi", "Function", "Range", "Readings" }, panel.GetOrderedParameterControls().Select(c => c.Label));
            Assert.Equal("FP_DATATYPE_HANDLE", panel.Controls["Vi"].DataTypeString);
            Assert.Equal(FPCtrlType.Ring, panel.Controls["Function"].CtrlType);
            Assert.Equal("FP_DATATYPE_REAL64_ARRAY", panel.Controls["Readings"].DataTypeString);
            Assert.Equal("Range help.", panel.Controls["Range"].HelpText);
        }

        [Fact]
        public void SubFileListsTheLibraryAttributesAndAccessors()
        {
            string sub = new SubGenerator().GetFileContent(CreateCounter().IviC.Library);

            Assert.Matches("\"COUNT9_GetAttributeViBoolean\" \\d+ \\d+ 1 R IviFPType_Boolean", sub);
            Assert.Contains("\"COUNT9_SetAttributeViStringWithRepCap\"", sub);
            Assert.Contains("1 1 \"IIviTestCounter\"", sub);
            Assert.Contains("\"Gate\" COUNT9_ATTR_GATE ViReal64 R&W", sub);
            Assert.Contains("\"Overflow\" COUNT9_ATTR_OVERFLOW ViBoolean R", sub);
            Assert.Contains("\"Ticks\" COUNT9_ATTR_TICKS ViInt64", sub);
            Assert.Contains("\"Count\" COUNT9_ATTR_COUNT ViInt32", sub);

            // A value set entry whose last constant has no comment loads.
            var valueSet = new FPSubValueSet(new FunctionPanelSubFile(null), "Gate");
            valueSet.Load("23 Gate SHORT (0) LONG (1)");
            Assert.Equal(new[] { "SHORT 0", "LONG 1" }, valueSet.Values.Cast<FPSubValueSetConstantValue>().Select(v => v.Name + " " + v.Value));
            Assert.Contains("value set 'Gate' constant 'BAD'", Assert.Throws<FPFormatException>(() => valueSet.Load("23 Gate BAD 1")).Message);
        }

        [Fact]
        public void ConfigStoreHoldsPublishedApisAndPhysicalNamesAndTheModifierUpdatesIt()
        {
            Driver driver = CreateCounter();
            var channel = new RepeatedCapability("Channel");
            channel.PhysicalNameLists.Add("CH1-2");
            var trace = new RepeatedCapability("Trace");
            trace.PhysicalNameLists.Add("CH2, T1");
            driver.RepeatedCapabilities.Add(channel);
            driver.RepeatedCapabilities.Add(trace);

            var store = new XmlDocument();
            store.LoadXml(new ConfigStoreXmlFileGenerator().GetFileContent(driver));
            string api = "/IviConfigurationStore/Grouping/InstrumentDriverTechnology/DotNetInstrumentDriver/";
            string names = "/IviConfigurationStore/Grouping/Driver/InitializationValues/PhysicalNames/IviPhysicalName";
            Assert.Equal(new[] { "IviTestCounter __ComObject p50", "IviTestCounter IntPtr p51" },
                store.SelectNodes(api + "PublishedAPI/Specification").Cast<XmlElement>().Select(e => e.GetAttribute("Name") + " " + e.GetAttribute("Type")
                    + " " + e.GetAttribute("Alias")));
            Assert.Equal(2, store.SelectNodes(api + "InstrumentDriver/InstrumentDriverRef").Count);
            Assert.Equal(new[] { "CH1", "Channel/CH2", "Trace/CH2", "T1" }, store.SelectNodes(names + "/Name").Cast<XmlElement>().Select(e => e.InnerText));
            Assert.Equal("COUNT9", store.SelectSingleNode("//DriverPrefix").InnerText);
            Assert.Equal("COUNT9_64.dll", store.SelectSingleNode("//ModulePaths/Path64").InnerText);

            var modifier = new ConfigStoreXmlFileModifier();
            modifier.SetPrefix(store, "CNT");
            modifier.AddPhysicalNames(store, "Channel", new[] { "CH3" });
            modifier.AddPhysicalNames(store, "Channel", new[] { "CH9" });
            modifier.RemovePhysicalNames(store, "Channel", new[] { "CH9" });
            modifier.RemoveIviComPublishedApi(store, driver.IviInstrumentClasses.Single());
            Assert.Null(store.SelectSingleNode(names + "/Name[text() = 'CH9']"));
            Assert.Equal("CNT", store.SelectSingleNode("//DriverPrefix").InnerText);
            Assert.Equal("n104", ((XmlElement)store.SelectNodes(names)[4]).GetAttribute("Alias"));
            Assert.Equal("p51", ((XmlElement)store.SelectSingleNode(api + "InstrumentDriver/InstrumentDriverRef")).GetAttribute("Alias"));

            // A name that another rep cap holds bare is prefixed there and qualified in the new entry; a removed name, bare or qualified,
            // takes its entry along.
            modifier.AddPhysicalNames(store, "Trace", new[] { "CH1" });
            modifier.RemovePhysicalNames(store, "Channel", new[] { "CH2" });
            modifier.SetDefaultInstrumentModel(store, "C9B");
            Assert.Equal(new[] { "n100 Channel::CH1", "n102 Trace/CH2", "n103 T1", "n104 CH3", "n105 Trace/CH1" },
                store.SelectNodes(names).Cast<XmlElement>().Select(e => e.GetAttribute("Alias") + " " + e.SelectSingleNode("Name")?.InnerText));
            Assert.Equal("C9B", ((XmlElement)store.SelectSingleNode("//Simulation")).GetAttribute("Model"));
        }

        [Fact]
        public void DeclarationsMatchTheLibraryFunctions()
        {
            IviCLibrary library = CreateCounter().IviC.Library;
            IviCFunction getString = library.FindAttributeGetter(IviCPrimitiveType.String);
            Assert.Equal("ViStatus _VI_FUNC COUNT9_GetAttributeViString(ViSession Vi, ViConstString RepCapIdentifier, ViInt32 AttributeID,"
                + " ViInt32 AttributeValueBufferSize, ViChar AttributeValue[]);",
                IviCTypeUtility.GetFunctionDeclaration(getString));
            Assert.Equal("ViSession, ViConstString, ViInt32, ViInt32, ViChar[]", IviCTypeUtility.GetFunctionParameterTypes(getString));
            Assert.Equal(
                "ViStatus _VI_FUNC COUNT9_SetAttributeViReal64(ViSession Vi, ViConstString RepCapIdentifier, ViInt32 AttributeID, ViReal64 AttributeValue);",
                IviCTypeUtility.GetFunctionDeclaration(library.FindFunctionByName("SetAttributeViReal64", false)));

            IviCAttribute count = library.FindAttributeByName("Count", false);
            Assert.Equal("ViStatus _VI_FUNC COUNT9_GetCount(ViSession Vi, ViConstString RepCapIdentifier, ViInt32* AttributeValue);",
                IviCTypeUtility.GetAttributeGetterDeclaration(count));
            Assert.Equal("ViStatus _VI_FUNC COUNT9_SetCount(ViSession Vi, ViConstString RepCapIdentifier, ViInt32 AttributeValue);",
                IviCTypeUtility.GetAttributeSetterDeclaration(count));
            Assert.Equal("ViStatus _VI_FUNC COUNT9_GetGate(ViSession Vi, ViConstString RepCapIdentifier, ViReal64* AttributeValue);",
                IviCTypeUtility.GetAttributeGetterDeclaration(library.FindAttributeByName("Gate", false)));
            var handle = new IviCAttribute { Name = "Handle", Type = IviCPrimitiveType.Session };
            library.RootNode.Attributes.Add(handle);
            Assert.Equal("ViStatus _VI_FUNC COUNT9_SetHandle(ViSession Vi, ViConstString RepCapIdentifier, ViSession AttributeValue);",
                IviCTypeUtility.GetAttributeSetterDeclaration(handle));
        }
    }
}

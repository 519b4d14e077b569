using System.IO;
using Xunit;
using ZennoVex.IviDriver.CodeGenerators.VppFunctionPanelSerializer;

namespace ZennoVex.Tests.Generators
{
    public class FunctionPanelSerializerTests
    {
        private static void AddType(FunctionPanelFile file, string name, int id)
        {
            var type = new FPUserDataType(file) { DataTypeString = name, Id = id, VarNamePos = 6, DimLenPos = -1 };
            file.UserDataTypes.Add(type);
        }

        private static FPPanel51 AddFunction(FunctionPanelFile file, FunctionTreeNode parent, string displayName, string functionName)
        {
            var node = new FunctionTreeNode(file, displayName, FuntreeNodeType.Window);
            parent.ChildNodes.Add(node);
            var panel = (FPPanel51)node.Window.FunctionPanels[0];
            panel.FunctionName = functionName;
            panel.HelpText = "Help of " + functionName;
            // Like FpGenerator, every panel carries its return value control.
            panel.Controls.Add(new FPCtrl(panel, "FunctionReturnValue", FPCtrlType.ReturnValue, "FP_DATATYPE_INT32") { ParmPos = -1 });
            return panel;
        }

        [Fact]
        public void FunctionPanelFileReadsBackItsTreeAndPanels()
        {
            var file = new FunctionPanelFile(5, 1, null);
            file.FunctionTreeHdr.MajorVersion = 5;
            file.FunctionTreeHdr.MinorVersion = 1;
            file.FunctionTreeHdr.Name = "Acme DMM";
            file.FunctionTreeHdr.InstrPrefix = "ACDMM";
            AddType(file, "FP_DATATYPE_INT32", 1003);
            AddType(file, "FP_DATATYPE_REAL64", 1009);
            AddType(file, "FP_DATATYPE_ENUM", 1019);
            file.RootNode = new FunctionTreeNode(file, "Acme DMM", FuntreeNodeType.Root);
            var measure = new FunctionTreeNode(file, "Measurement", FuntreeNodeType.Class);
            file.RootNode.ChildNodes.Add(measure);

            FPPanel51 read = AddFunction(file, measure, "Read", "ACDMM_Read");
            read.Controls.Add(new FPCtrl(read, "Reading", FPCtrlType.Output, "FP_DATATYPE_REAL64") { ParmPos = 1, HelpText = "The value read." });
            var function = new FPCtrl(read, "Function", FPCtrlType.Ring, "FP_DATATYPE_ENUM") { ParmPos = 0 };
            ((FPAssocSet)function.SpecificCtrl).LabelValuePairs.Add(new LabelValuePair("DC Volts", "ACDMM_VAL_DC_VOLTS"));
            read.Controls.Add(function);
            AddFunction(file, file.RootNode, "Abort", "ACDMM_Abort");

            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".fp");
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                FunctionPanelSerializer.SerializeFunctionPanelFile(file, writer);
            }
            FunctionPanelFile loaded = FunctionPanelSerializer.DeserializeFunctionPanelFile(path, null);

            Assert.Equal("ACDMM", loaded.FunctionTreeHdr.InstrPrefix);
            Assert.Equal(new[] { "Acme DMM", "Acme DMM/Abort", "Acme DMM/Measurement", "Acme DMM/Measurement/Read" },
                System.Array.ConvertAll(loaded.GetAllNodes(), n => n.FullName));
            FPPanel loadedRead = loaded.FindNode("ACDMM_Read").FunctionPanel;
            Assert.Equal("Help of ACDMM_Read", loadedRead.HelpText);
            Assert.Equal(new[] { 1, 17 }, new[] { loadedRead.X, loadedRead.Y });
            Assert.Equal(new[] { "Function", "Reading" }, System.Array.ConvertAll(loadedRead.GetOrderedParameterControls(), c => c.Label));
            Assert.Equal("The value read.", loadedRead.Controls["Reading"].HelpText);
            Assert.Equal("FP_DATATYPE_REAL64", loadedRead.Controls["Reading"].DataTypeString);
            LabelValuePair pair = null;
            foreach (LabelValuePair p in ((FPAssocSet)loadedRead.Controls["Function"].SpecificCtrl).LabelValuePairs.Values) pair = p;
            Assert.Equal("ACDMM_VAL_DC_VOLTS", pair.Value);
            Assert.NotNull(loaded.FindNode("ACDMM_Abort"));
        }

        [Fact]
        public void SubFileListsAttributesAndAccessors()
        {
            var subFile = new FunctionPanelSubFile(null);
            subFile.Functions.Add(new FPSubFunction(subFile, "ACDMM_GetAttributeViReal64", 3, 4, FPSubFunctionAccess.Get, FPSubAttributeVisaType.ViReal64));
            var measurement = new FPSubClass(subFile, "Measurement");
            subFile.Classes.Add(measurement);
            measurement.ChildAttributes.Add(new FPSubAttribute(subFile, "Range", "ACDMM_ATTR_RANGE", FPSubAttributeAccess.SettableAndGettable) { VisaType = FPSubAttributeVisaType.ViReal64 });

            var text = new StringWriter();
            FunctionPanelSerializer.SerializeFunctionPanelSubFile(subFile, text);

            Assert.Contains("7 \"ACDMM_GetAttributeViReal64\" 3 4 1 R IviFPType_Real64", text.ToString());
            Assert.Contains("1 1 \"Measurement\"", text.ToString());
            Assert.Contains("2 1 \"Range\" ACDMM_ATTR_RANGE ViReal64 R&W", text.ToString());
        }
    }
}

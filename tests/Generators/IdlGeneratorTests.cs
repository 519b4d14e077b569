using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZennoVex.IviComDriver.ObjectModel;
using ZennoVex.IviDriver.CodeGenerators;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;

namespace ZennoVex.Tests.Generators
{
    public class IdlGeneratorTests
    {
        [Fact]
        public void IdlHoldsInterfacesAndMethodsInIdlOrder()
        {
            var lib = new IviComTypeLibrary
            {
                Name = "AcmeDmmLib", LibraryUuid = new Guid("0d7c3b1e-51aa-4c8e-9a51-2b7e61c0f3a4"), VersionMajor = 1, VersionMinor = 2,
                HelpSummary = "Acme \"DMM\" driver"
            };
            var dmm = new IviComInterface { Name = "IAcmeDmm", Guid = new Guid("5e0f6d2a-7c41-4f0b-8d3e-9b2a1c4d6e70"), HelpSummary = "Root interface" };
            var read = new IviComMethod { Name = "Read", IdlIndex = 2, ReturnValueType = IviComPrimitiveType.Double };
            read.Parameters.Add(new IviComParameter { Name = "MaxTime", Type = IviComPrimitiveType.Int32, Direction = ParameterDirection.In });
            dmm.Methods.Add(read);
            dmm.Methods.Add(new IviComMethod { Name = "Abort", IdlIndex = -1 });
            dmm.Properties.Add(new IviComProperty
            {
                Name = "Range", Type = IviComPrimitiveType.Double, Access = PropertyAccess.ReadWrite, GetterIdlIndex = 1, SetterIdlIndex = 3
            });
            lib.Interfaces.Add(dmm);
            var driver = new IviComClass { Name = "AcmeDmm", Guid = new Guid("9a8b7c6d-5e4f-4a3b-8c2d-1e0f9a8b7c6d"), DefaultInterface = dmm };
            driver.BaseInterfaces.Add(dmm);
            lib.Classes.Add(driver);

            string idl = new IdlGenerator().GetFileContent(lib);

            Assert.Contains("uuid(0d7c3b1e-51aa-4c8e-9a51-2b7e61c0f3a4)", idl);
            Assert.Contains("version(1.2)", idl);
            Assert.Contains("helpstring(\"Acme \\\"DMM\\\" driver\")", idl);
            Assert.Contains("interface IAcmeDmm : IUnknown", idl);
            Assert.Contains("coclass AcmeDmm", idl);
            Assert.Contains("[default] interface IAcmeDmm;", idl);
            int getter = idl.IndexOf("HRESULT Range([out, retval]  DOUBLE* Val);", StringComparison.Ordinal);
            int method = idl.IndexOf("HRESULT Read([in]  LONG MaxTime, [out, retval]  DOUBLE* Val);", StringComparison.Ordinal);
            int setter = idl.IndexOf("HRESULT Range([in]  DOUBLE Val);", StringComparison.Ordinal);
            int unnumbered = idl.IndexOf("HRESULT Abort();", StringComparison.Ordinal);
            Assert.True(0 < getter && getter < method && method < setter && setter < unnumbered, idl);
            Assert.DoesNotContain("@", idl);
        }

        [Fact]
        public void IdlOfAFactoryDriverImportsNamedLibrariesUnderDistinctUuids()
        {
            Driver driver = IviComDriverFactory.CreateDriver("Acme34", "Acme34-1", "Vendor", "Maker", "Corp", true, "ACME34",
                false, LxiComplianceLevel.None, new[] { "IviTestCounter" }, "IviTestCounter", "IviTestCounter", false, false);

            string idl = new IdlGenerator().GetFileContent(driver.IviCom.TypeLib);

            Assert.Equal(3, Regex.Matches(idl, "importlib\\(\"[^\"]+\"\\)").Count);
            Guid[] uuids = Regex.Matches(idl, "uuid\\(([^)]*)\\)").Cast<Match>().Select(m => new Guid(m.Groups[1].Value)).ToArray();
            Assert.True(uuids.Length >= 4, idl);
            Assert.DoesNotContain(Guid.Empty, uuids);
            Assert.Equal(uuids.Length, uuids.Distinct().Count());
        }
    }
}

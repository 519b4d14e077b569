using System.Linq;
using Xunit;
using ZennoVex.IviComDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviC;
using ZennoVex.IviDriver.ObjectModel.IviCom;

namespace ZennoVex.Tests.IviComObjectModel
{
    public class IviComDriverTests
    {
        private static Driver Create(string name, bool iviC)
        {
            return IviComDriverFactory.CreateDriver(name, name + "-1", "Vendor", "Maker", "Corp", iviC, name.ToUpperInvariant(),
                false, LxiComplianceLevel.None, new string[0], string.Empty, string.Empty, false, false);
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
            Assert.Contains(iface.BaseInterface, lib.ReferencedTypeLibraries.Single().Interfaces);
            Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { lib.HelpContextId, iface.HelpContextId, lib.ErrorAndWarningCodesEnum.HelpContextId, cls.HelpContextId });
            Assert.All(lib.ErrorAndWarningCodesEnum.Members, m => Assert.Contains("_ACME34_", m.Name));
            Assert.Equal("ACME34", driver.IviC.Library.Prefix);
            Assert.Equal("ACME34", driver.SoftwareModuleName);
            // Without Int64 attributes the factory removed the Int64 accessors again.
            Assert.Empty(driver.IviC.Library.RootNode.Functions);
            Assert.Null(Create("Plain", false).IviC);
        }

        [Fact]
        public void SaveToXmlAndLoadFromXmlGiveBackTheProject()
        {
            foreach (Driver driver in new[] { Create("Acme34", true), Create("Other", false) })
            {
                string xml = driver.SaveToXml();
                Driver loaded = (Driver)new Driver().LoadFromXml(xml);
                Assert.Equal(xml, loaded.SaveToXml());
                IviComTypeLibrary lib = loaded.IviCom.TypeLib;
                Assert.Equal(driver.ProjectName, loaded.ProjectName);
                Assert.Equal(driver.IviCom.TypeLib.Namespace, lib.Namespace);
                Assert.Contains(lib.Interfaces.Single().BaseInterface, lib.ReferencedTypeLibraries.Single().Interfaces);
                Assert.Equal(driver.IviC == null, loaded.IviC == null);
            }
            Assert.NotEqual(Create("Acme34", true).SaveToXml(), Create("Other", false).SaveToXml());
        }

        [Fact]
        public void RemoveIviCInt64AttributeAccessorsRemovesOnlyThem()
        {
            var driver = new Driver();
            driver.IviCom = new IviComInfo(driver);
            driver.IviC = new IviCInfo(driver);
            InstrumentClassUtility.AddInherentCapabilities(driver, DriverTypes.IviComDriver | DriverTypes.IviCWrapperDll, true);
            IviCBranchNode root = driver.IviC.Library.RootNode;
            IviCFunction[] accessors = root.Functions.ToArray();
            Assert.Equal(2, accessors.Length);
            // One accessor sits in a nested branch; it is removed from there.
            var branch = new IviCBranchNode { Name = "Nested" };
            root.Branches.Add(branch);
            root.Functions.Remove(accessors[1]);
            branch.Functions.Add(accessors[1]);
            var other = new IviCFunction { Name = "Other" };
            root.Functions.Add(other);

            driver.RemoveIviCInt64AttributeAccessors();
            Assert.Equal(new[] { other }, root.Functions);
            Assert.Empty(branch.Functions);
            driver.RemoveIviCInt64AttributeAccessors();
            Assert.Equal(new[] { other }, root.Functions);
        }
    }
}

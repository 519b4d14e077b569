using System.IO;
using ZennoVex.IviComDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviCom;

namespace ZennoVex.Tests.Intellisense
{
    /// <summary>The IVI-COM project the IntelliSense and MATLAB tasks run on, saved by the object model.</summary>
    internal static class IviComProject
    {
        /// <summary>Creates the project "Acme34" with a measurement interface and saves it in the folder.</summary>
        internal static string Save(string folder, out string typeLibNamespace)
        {
            Driver driver = IviComDriverFactory.CreateDriver("Acme34", "A34", "Acme", "Acme Corp", "Acme", false, string.Empty, true,
                LxiComplianceLevel.None, new string[0], string.Empty, string.Empty, false, false);
            IviComTypeLibrary lib = driver.IviCom.TypeLib;
            typeLibNamespace = lib.Namespace;
            var measurement = new IviComInterface { Name = "IAcme34Measurement", HelpSummary = "Measurement settings.", ParentTypeLibrary = lib };
            var read = new IviComMethod
            {
                Name = "Read", HelpSummary = "Takes readings.", ReturnValueType = IviComPrimitiveType.Double, ReturnValueHelpSummary = "The mean reading."
            };
            read.Parameters.Add(new IviComParameter { Name = "Count", Type = IviComPrimitiveType.Int32, HelpSummary = "Number of readings." });
            read.Parameters.Add(new IviComParameter
            {
                Name = "Readings", Type = IviComPrimitiveType.Double, IsArray = true, Direction = ParameterDirection.Out, HelpSummary = "The readings."
            });
            measurement.Methods.Add(read);
            measurement.Properties.Add(new IviComProperty
            {
                Name = "Range", HelpSummary = "Measurement range.", Type = IviComPrimitiveType.Double, Access = PropertyAccess.ReadWrite
            });
            var gain = new IviComProperty
            {
                Name = "Gain", HelpSummary = "Gain of a channel.", Type = IviComPrimitiveType.Double, Access = PropertyAccess.ReadWrite
            };
            gain.Parameters.Add(new IviComParameter { Name = "Channel", Type = IviComPrimitiveType.String, HelpSummary = "Channel name." });
            measurement.Properties.Add(gain);
            lib.Interfaces.Add(measurement);
            var cls = new IviComClass
            {
                Name = "Acme34Measurement", HelpSummary = "Measurement class.", ParentTypeLibrary = lib, DefaultInterface = measurement
            };
            cls.BaseInterfaces.Add(measurement);
            lib.Classes.Add(cls);
            lib.RootClass.DefaultInterface.Properties.Add(new IviComProperty
            {
                Name = "Measurement", HelpSummary = "Measurement settings.", Type = measurement, Access = PropertyAccess.ReadOnly
            });

            string path = Path.Combine(folder, "Acme34.nimbus");
            File.WriteAllText(path, driver.SaveToXml());
            return path;
        }
    }
}

using System.IO;
using Microsoft.Build.Framework;
using ZennoVex.IviComDriver.ObjectModel;
using ZennoVex.IviComDriver.ObjectModel.Serialization;
using ZennoVex.IviDriver.ObjectModel.IviCom;
using ZennoVex.Utility;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// This class is a MSBuild build task.
    /// Specify the following properties in XML when you register the 
    /// task in your MSBuild project file:
    /// 
    /// Input properties:
    /// string OutputFolder:     
    ///     The output folder where Matlab wrapper files are generated.
    /// </summary>
    public sealed class GenerateIviComDriverMatlabWrapper : IviComDriverObjectModelTask
    {
        /// <summary>
        /// Writes Matlab wrapper files for the driver described by the project file into
        /// OutputFolder.
        /// </summary>
        public override bool Execute()
        {
            Log.LogMessage("Generating Matlab code...");

            // Ensure that the output folder exists
            FolderUtility.EnsureExists(OutputFolder);
            
            // Read the driver project file
            string prjFile = System.IO.File.ReadAllText(NimbusProjectFilePath);
            XmlImporter importer = new XmlImporter();
            Driver prj = importer.Import(prjFile);

            // Create the matlab code
            MatlabBuilder matlabBuilder = new MatlabBuilder();
            matlabBuilder.BuildMatlab(prj, OutputFolder);
            

            return true;
        }


        [Required]
        public string OutputFolder
        {
            get;
            set;
        }

    }
}

using System.IO;
using Microsoft.Build.Framework;
using ZennoVex.Utility;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// This class is a MSBuild build task.
    /// </summary>
    /// <remarks>
    /// Specify the following properties in XML when you register the 
    /// task in your MSBuild project file:
    /// 
    /// Input properties:
    /// string InputAssemblyPath:     
    ///     The full path to the input custom assembly.
    /// string ResourceId:     
    ///     The resource ID of the driver XML resource in the custom assembly.
    /// string ProjectFolderPath:
    ///     The full path to the driver project folder.
    /// string OutputFilePath: 
    ///     The output XML file path (full path or relative to ProjectFolderPath).
    ///    
    /// Return value:
    /// bool Return value:
    ///     True, when the task succeeds. False, when the task fails.
    /// </remarks>
    public sealed class GenerateIntellisenseFile : IviNetDriverObjectModelTask 
    {
        /// <summary>
        /// Executes the MSBuild task.
        /// </summary>
        /// <returns>
        /// True, when the task succeeds. False, when the task fails.
        /// </returns>
        public override bool Execute()
        {
            // Resolved first so the log shows the absolute path actually written.
            string outputFile = GetOutputFilePath();

            Log.LogMessage("Generating Visual Studio Intellisense file...");
            Log.LogMessage("Input file : {0}", InputAssemblyPath);
            Log.LogMessage("Output file: {0}", outputFile);

            // Creates only the containing folder, since the output path names a file.
            FolderUtility.EnsureContainingFolderExists(outputFile);

            using (StopwatchTimer timer = StartStopwatch())
            {
                DriverXmlWriter generator = new DriverXmlWriter(Driver);
                string buffer = generator.GetXml();

                System.IO.File.WriteAllText(outputFile, buffer);
            }

            return true;
        }


        private string GetOutputFilePath()
        {
            if (Path.IsPathRooted(OutputFilePath))
            {
                return OutputFilePath;
            }
            else
            {
                // Relative paths are taken from the project folder, for example "Doc\Driver.xml"
                // under C:\Proj gives C:\Proj\Doc\Driver.xml.
                return Path.GetFullPath(Path.Combine(ProjectFolderPath, OutputFilePath));
            }
        }


        /// <summary>
        /// The full path to the driver project folder.
        /// </summary>
        [Required]
        public string ProjectFolderPath
        {
            get;
            set;
        }

        /// <summary>
        /// The output XML file path (full path or relative to ProjectFolderPath).
        /// </summary>
        [Required]
        public string OutputFilePath
        {
            get; 
            set;
        }
    }
}

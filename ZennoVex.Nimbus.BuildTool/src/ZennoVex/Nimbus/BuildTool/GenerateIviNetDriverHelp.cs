using System;
using System.IO;
using ZennoVex.IviNetDriver.ObjectModel;
using ZennoVex.IviNetDriver.ObjectModel.Serialization;
using ZennoVex.IviDriver.CodeGenerators.Help;
using ZennoVex.Utility;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// This class is an MSBuild build task.
    /// Specify the following properties in XML when you register the 
    /// task in your MSBuild project file:
    /// 
    /// <b>Input Properties</b>
    /// 
    /// string ProjectFilePath:     
    ///     The full path to the input Nimbus driver project file 
    ///     ('NimbusProject.xml').
    ///     
    /// string TemplateFilePath:     
    ///     The full path to the input file defining the settings for generating COM 
    ///     object help content in HTML.
    ///     
    /// string OutputFolderPath:     
    ///     The full output path to the folder where generated help files are to
    ///     be placed. The folder will be created if it does not exist. The folder is cleared    
    ///     from previously generated help when the build task executes.
    ///     
    /// By default, all of the Help 1, Help 2, and Help 3 formats will be generated when the task is executed.
    ///     
    /// <b>Return Value</b>
    /// 
    /// bool Return value:
    ///     True, when the task succeeds. False, when the task fails.
    ///     
    /// </summary>
    public sealed class GenerateIviNetDriverHelp : GenerateDriverHelp
    {
        public override bool Execute()
        {
            // Quotes are removed before the trailing slash so that a quoted path ending in a slash
            // loses both.
            string projFilePath = FileUtilities.RemoveSurroundingQuotes(ProjectFilePath);
            string outputFolderPath = RemoveTrailingSlash(FileUtilities.RemoveSurroundingQuotes(OutputFolderPath));
            string templateFilePath = FileUtilities.RemoveSurroundingQuotes(TemplateFilePath);
            string help3ContentPath = RemoveTrailingSlash(FileUtilities.RemoveSurroundingQuotes(Help3ContentPath));

            if (!File.Exists(projFilePath))
            {
                throw new InvalidOperationException(string.Format("Nimbus IVI-C# driver project file '{0}' was not found.", projFilePath));
            }

            if (!File.Exists(templateFilePath))
            {
                throw new InvalidOperationException(string.Format("HTML template file '{0}' was not found.", templateFilePath));
            }

            // Validate output folder path. It has to be a valid pathname and not pointing to an existing file (vs. folder).
            if (outputFolderPath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                throw new InvalidOperationException(string.Format("The output folder path '{0}' is not valid.", outputFolderPath));
            }

            Log.LogMessage(string.Format("Generating documentation for IVI-C# driver '{0}' using template file '{2}' " + 
                "and Help3 signed content '{3}' and writing output to output folder '{1}'...", projFilePath, outputFolderPath, templateFilePath, help3ContentPath));

            // Created before cleanup, since listing files in a missing folder would throw.
            FolderUtility.EnsureExists(outputFolderPath);

            // Remove previously generated help files
            Directory.GetFiles(outputFolderPath, "*.*", SearchOption.AllDirectories).
                ForEach(f => File.Delete(f));

            // Help builder uses this parameter to know which documations to build.
            IviNetDriverHelpFormats formatParams = IviNetDriverHelpFormats.None;

            // If none of the parameters provided, generate all formats:
            if (Help1)
            {
                formatParams |= IviNetDriverHelpFormats.Help1;
            }
            if (Help2)
            {
                formatParams |= IviNetDriverHelpFormats.Help2;
            }
            if (Help3)
            {
                formatParams |= IviNetDriverHelpFormats.Help3;
            }
            // Turning off all three formats yields all of them, not an empty build.
            if (formatParams == IviNetDriverHelpFormats.None)
            {
                formatParams = IviNetDriverHelpFormats.All;
            }

            // Read the NimbusProject.xml file as string (it is an XML file) and deserialize it
            string nimbusProject = File.ReadAllText(projFilePath);
            XmlImporter importer = new XmlImporter();
            // The project file is read whole and deserialized into the driver model before the
            // template is loaded.
            Driver prj = importer.Import(nimbusProject);
            
            // We have the driver project. Now we still need the custom template.
            IviNetDriverHtmlTemplate template = new IviNetDriverHtmlTemplate(templateFilePath);
            
            // Right. Let's build the help.
            IviNetDriverHelpBuilder builder = new IviNetDriverHelpBuilder(formatParams);

            // The signing flag is passed through to the Help 3 packaging step.
            builder.BuildHelp(prj, template, outputFolderPath, help3ContentPath, Help3ContentWillBeSigned);

            // Returns false when any generated Help 3 topic file is not well-formed XML.
            return ValidateHelpContent(outputFolderPath, help3ContentPath);
        }
    }
}

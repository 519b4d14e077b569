using System;
using System.IO;
using ZennoVex.IviComDriver.ObjectModel;
using ZennoVex.IviComDriver.ObjectModel.Serialization;
using ZennoVex.IviDriver.CodeGenerators.Help;
using ZennoVex.Utility;

namespace ZennoVex.Nimbus.BuildTool
{
    public sealed class GenerateIviComDriverHelp : GenerateDriverHelp
    {
        public override bool Execute()
        {
            // MSBuild values may arrive quoted; the quotes are stripped before any file check.
            string projFilePath = FileUtilities.RemoveSurroundingQuotes(ProjectFilePath);
            string outputFolderPath = RemoveTrailingSlash(FileUtilities.RemoveSurroundingQuotes(OutputFolderPath));
            string templateFilePath = FileUtilities.RemoveSurroundingQuotes(TemplateFilePath);
            string help3ContentPath = RemoveTrailingSlash(FileUtilities.RemoveSurroundingQuotes(Help3ContentPath));

            // Missing inputs raise exceptions rather than logged errors, so the build fails with
            // the exception message.
            if (!File.Exists(projFilePath))
            {
                throw new InvalidOperationException(string.Format("Nimbus IVI-COM driver project file '{0}' was not found.", projFilePath));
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

            Log.LogMessage(string.Format("Generating documentation for IVI-COM driver '{0}' using template file '{1}' " + 
                "and Help3 signed content '{3}' and writing output to output folder '{2}'...", projFilePath, templateFilePath, outputFolderPath, help3ContentPath));

            // The folder must exist before the cleanup below lists files in it.
            FolderUtility.EnsureExists(outputFolderPath);

            // Remove previously generated help files. 
            // We need to make sure that they are removed completely from the output folder
            // so that also subsequent help files targeting different version will not
            // be left intact.
            Directory.GetFiles(outputFolderPath, "*.*", SearchOption.AllDirectories).
                ForEach(f => File.Delete(f));

            // Help builder uses this parameter to know which documations to build.
            IviComDriverHelpFormats formatParams = IviComDriverHelpFormats.None;

            // If none of the parameters provided, generate all formats:
            if (Help1)
            {
                formatParams |= IviComDriverHelpFormats.Help1;
            }
            if (Help2)
            {
                formatParams |= IviComDriverHelpFormats.Help2;
            }
            if (Help3)
            {
                formatParams |= IviComDriverHelpFormats.Help3;
            }
            // With all three switches false, every format is built rather than none.
            if (formatParams == IviComDriverHelpFormats.None)
            {
                formatParams = IviComDriverHelpFormats.All;
            }

            // Read the NimbusProject.xml file as string (it is an XML file) and deserialize it
            string nimbusProject = File.ReadAllText(projFilePath);
            XmlImporter importer = new XmlImporter();
            Driver prj = importer.Import(nimbusProject);

            IviComDriverHtmlTemplate template = new IviComDriverHtmlTemplate(templateFilePath);            
            IviComDriverHelpBuilder builder = new IviComDriverHelpBuilder(formatParams);

            builder.BuildHelp(prj, template, outputFolderPath, help3ContentPath, Help3ContentWillBeSigned);

            // The Help 3 check looks under the output folder combined with the Help 3 content
            // path.
            return ValidateHelpContent(outputFolderPath, help3ContentPath);
        }
    }
}

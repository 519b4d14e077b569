/*
 * An MSBuild task that compresses one input file into a new zip archive at OutputFilePath and
 * creates the output's folder if needed.
 */
using System;
using System.IO;
using Ionic.Zip;
using Microsoft.Build.Framework;
using ZennoVex.Utility;

namespace ZennoVex.Nimbus.BuildTool
{
    public sealed class ZipFile : NimbusBuildTask
    {
        [Required]
        public string InputFilePath
        {
            get;
            set;
        }

        [Required]
        public string OutputFilePath
        {
            get;
            set;
        }

        public bool OverwriteOutputFile
        {
            get
            {
                return _overwriteOutputFile;
            }
            set
            {
                _overwriteOutputFile = value;
            }
        }

        public override bool Execute()
        {
            try
            {
                // A missing input is logged and fails the task before any existing output is
                // touched.
                if (!File.Exists(InputFilePath))
                {
                    Log.LogError("Input file was not found: {0}.", InputFilePath);
                    return false;
                }

                // The old archive is deleted only when overwriting is enabled, and overwriting is
                // enabled by default.
                if (OverwriteOutputFile && File.Exists(OutputFilePath))
                {
                    File.Delete(OutputFilePath);
                }

                using (var zip = new Ionic.Zip.ZipFile())
                {
                    FolderUtility.EnsureContainingFolderExists(OutputFilePath);
                    // The empty directory path stores the file at the archive root under its bare
                    // file name.
                    zip.AddFile(InputFilePath, string.Empty);
                    zip.Save(OutputFilePath);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Logs the exception with its stack trace and details, with no source file
                // attached, and returns false instead of throwing.
                Log.LogErrorFromException(ex, true, true, null);
                return false;
            }
        }

        /// <summary>
        /// Defaults to true, so an existing archive is replaced unless the build sets
        /// OverwriteOutputFile to false.
        /// </summary>
        private bool _overwriteOutputFile = true;
    }
}

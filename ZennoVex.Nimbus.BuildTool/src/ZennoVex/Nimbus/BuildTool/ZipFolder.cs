/*
 * An MSBuild task that packs the whole contents of InputFolderPath into a zip archive at
 * OutputFilePath, optionally beneath a folder inside the archive. It checks the input, deletes any
 * old output when overwriting is enabled, builds the archive, creates the output folder, and
 * saves.
 */
using System;
using System.IO;
using Ionic.Zip;
using Microsoft.Build.Framework;
using ZennoVex.Utility;

namespace ZennoVex.Nimbus.BuildTool
{
    public class ZipFolder : NimbusBuildTask
    {
        [Required]
        public string InputFolderPath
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

        /// <summary>
        /// When set, entries are stored under this path in the archive; for example, "docs" stores
        /// a.txt as docs/a.txt.
        /// </summary>
        public string ParentFolderPathInZip
        {
            get;
            set;
        }

        public override bool Execute()
        {
            try
            {
                if (!Directory.Exists(InputFolderPath))
                {
                    Log.LogError("Input folder was not found: {0}.", InputFolderPath);
                    return false;
                }

                if (OverwriteOutputFile && File.Exists(OutputFilePath))
                {
                    File.Delete(OutputFilePath);
                }

                using (var zip = new Ionic.Zip.ZipFile())
                {
                    // With no parent path, the folder's contents go directly into the archive
                    // root.
                    if (string.IsNullOrEmpty(ParentFolderPathInZip))
                    {
                        zip.AddDirectory(InputFolderPath);
                    }
                    else
                    {
                        zip.AddDirectory(InputFolderPath, ParentFolderPathInZip);
                    }
                    
                    // The containing folder is created just before Save, because Save needs the
                    // output directory to exist.
                    FolderUtility.EnsureContainingFolderExists(OutputFilePath);
                    zip.Save(OutputFilePath);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Errors are logged with stack trace and details, and the task returns false
                // instead of throwing.
                Log.LogErrorFromException(ex, true, true, null);
                return false;
            }
        }

        /// <summary>
        /// Defaults to true, so a previous archive at the output path is deleted unless the build
        /// opts out.
        /// </summary>
        private bool _overwriteOutputFile = true;
    }
}

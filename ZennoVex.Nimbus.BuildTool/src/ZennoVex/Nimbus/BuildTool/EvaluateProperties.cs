/*
 * MSBuild task that evaluates project properties by starting MSBuild.exe as a child process on
 * ProjectPath. The command line carries the requested property names and a temporary file path.
 * Afterwards the task reads that file back as key=value lines. Each valid line becomes a TaskItem,
 * with the key as ItemSpec and name/value metadata, collected in PropertyValues. The temporary
 * file is deleted in every case, and any exception during the run makes Execute return false
 * without logging.
 */
namespace ZennoVex.Nimbus.BuildTool
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;

    using Microsoft.Build.Framework;
    using Microsoft.Build.Utilities;

    using static Resources;

    public sealed class EvaluateProperties : NimbusBuildTask
    {
        public override bool Execute()
        {
            var msbuildPath = Path.Combine(MSBuildBinPath, Resource.MsBuildExe);
            // When MSBuild.exe is missing, the task logs an error and fails before any temporary
            // file is created.
            if (!File.Exists(msbuildPath))
            {
                Log.LogError(Resource.MSBuildExeFileIsNotFoundInTheP1Directory, MSBuildBinPath);
                return false;
            }

            var success = false;
            // GetTempFileName creates an empty file on disk, which is why the finally block always
            // deletes it.
            var tempFile = Path.GetTempFileName();
            try
            {
                var startInfo = new ProcessStartInfo
                {
                    FileName = msbuildPath,
                    Arguments = GenerateMsBuildCommandLine(tempFile),
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false
                };

                var process = Process.Start(startInfo);
                // Standard output is read to the end before WaitForExit, so the child cannot block
                // on a full output pipe while the task waits for it.
                var msBuildOutput = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // The exit code is only recorded: a nonzero exit still returns true when the
                // temporary file could be read.
                ExitCode = process.ExitCode;

                var keyValues = File.ReadAllLines(tempFile);
                var items = new List<TaskItem>();
                foreach (var keyValue in keyValues.Where(l => !string.IsNullOrEmpty(l) && l.IndexOf('=') >= 0))
                {
                    var keyValueArray = keyValue.Split('=');
                    // Splitting on every '=' drops lines with more than one, such as "A=B=C",
                    // which yields three parts. "A=" yields ["A", ""] and is kept with an empty
                    // value.
                    if (keyValueArray.Length == 2)
                    {
                        var key = keyValueArray[0];
                        // A line such as "=B" has an empty key and is skipped; duplicate keys each
                        // produce their own item.
                        if (!string.IsNullOrEmpty(key))
                        {
                            var value = keyValueArray[1];
                            var metaData = new Dictionary<string, string>
                            {
                                { Resource.PropertyNameMetadata, key },
                                { Resource.PropertyValueMetadata, value }
                            };
                            items.Add(new TaskItem(key, metaData));
                        }
                    }
                }
                PropertyValues = items.ToArray();
                success = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                FileUtilities.DeleteFileIfExists(tempFile);
            }
            // Stays false when anything in the try block threw, for example a failed process start
            // or an unreadable temporary file.
            return success;
        }

        /// <summary>
        /// Empty names are skipped without leaving a gap, so ["A", "", "B"] becomes "A+B".
        /// </summary>
        private string GenerateMsBuildCommandLine(string tempFilePath)
        {
            // create a string separated by plus e.g. XXX+YYY+ZZZ
            var sb = new StringBuilder();
            var first = true;
            foreach (var name in PropertyNames.Where(name => !string.IsNullOrEmpty(name)))
            {
                if (first) first = false; else sb.Append('+');
                sb.Append(name);
            }

            // An empty Target falls back to Resource.PropertyTarget, and a null or empty
            // CommandLine is passed as an empty string.
            return string.Format(Resource.MsBuildCommandLine, ProjectPath, !string.IsNullOrEmpty(Target) ? Target : Resource.PropertyTarget, sb, tempFilePath, !string.IsNullOrEmpty(CommandLine) ? CommandLine : string.Empty);
        }

        [Required]
        public string MSBuildBinPath { get; set; }

        public string CommandLine { get; set; }

        [Required]
        public string ProjectPath { get; set; }

        public string Target { get; set; }

        [Required]
        public string[] PropertyNames { get; set; }

        [Output]
        public int ExitCode { get; private set; }

        [Output]
        public ITaskItem[] PropertyValues { get; private set; }
    }
}

/*
 * Compresses one input file into a cabinet by running makecab.exe from the system folder and
 * reporting its exit code. Execute checks that the input exists, removes any old output, and
 * starts the process with a command line built from a resource format string. A nonzero exit or
 * any exception counts as failure and is logged as an error.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Build.Framework;

namespace ZennoVex.Nimbus.BuildTool
{
    public class MakeCab : NimbusBuildTask
    {
        [Required]
        public string InputFilePath { get; set; }

        
        [Required]
        public string OutputFilePath { get; set; }


        public override bool Execute()
        {
            try
            {
                if (!File.Exists(InputFilePath))
                {
                    Log.LogError(Resources.MakeCab_InputFileDoesNotExist, InputFilePath);
                    return false;
                }

                // Deleting first means a failed run cannot leave an output file from an earlier
                // build in place.
                if (File.Exists(OutputFilePath))
                {
                    File.Delete(OutputFilePath);
                }

                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    FileName = MakeCabExePath,
                    Arguments = GenerateCommandLine(),
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false
                };

                Log.LogMessage(Resources.Executing, startInfo.FileName, startInfo.Arguments);
                
                // Stays false unless makecab exits with code 0, so a nonzero exit returns false
                // after its error is logged.
                bool success = false;
                using (StartStopwatch())
                {
                    using (Process process = Process.Start(startInfo))
                    {
                        // Standard output is read to the end before waiting, so a full pipe cannot
                        // block makecab; ExitCode can only be read once the process has exited.
                        string output = process.StandardOutput.ReadToEnd();
                        process.WaitForExit();

                        if (process.ExitCode != 0)
                        {
                            // Standard output is the only makecab output captured, so it is what
                            // goes into the error message.
                            Log.LogError(Resources.MakeCab_MakeCabFailed, process.ExitCode, output);
                        }
                        else
                        {
                            success = true;
                        }
                    }
                }
                return success;
            }
            catch (Exception ex)
            {
                // Any exception, such as a failed delete or a process that cannot start, is logged
                // and turned into a false result instead of reaching the build engine.
                Log.LogErrorFromException(ex, true, true, Resources.MakeCab_MakeCabFailed2);
                return false;
            }
        }

        private string GenerateCommandLine()
        {
            // Both paths pass through FileUtilities.RemoveSurroundingQuotes before formatting. The
            // resource format string receives the input path as {0} and the output path as {1}.
            return string.Format(Resources.MakeCab_CmdLineFormatString, FileUtilities.RemoveSurroundingQuotes(InputFilePath), FileUtilities.RemoveSurroundingQuotes(OutputFilePath));
        }

        private string MakeCabExePath
        {
            get
            {
                // Environment.SpecialFolder.System is the Windows system directory, so the tool is
                // taken from there and not looked up on the PATH.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"makecab.exe");
            }
        }
    }
}

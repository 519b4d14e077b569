/*
 * Registers help content with each installed help viewer generation by running that generation's
 * help library manager. Execute fails at once when none of the three viewer versions is detected.
 * Otherwise it handles 1.x, then 2.0, then 2.1, each with a pair of LaunchHelpLibraryManager
 * calls: a first call whose result is not checked, then a second whose failure stops the task
 * before any later version. SilentInstall adds a switch taken from resources to each second call.
 * Any exception is logged and returns false.
 */
using System;
using System.Diagnostics;
using Microsoft.Build.Framework;
using ZennoVex.Utility;

namespace ZennoVex.Nimbus.BuildTool
{
    public class MergeHelp3Content : NimbusBuildTask
    {
        [Required]
        public string HelpSourceMediaPath { get; set; }


        [Required]
        public bool SilentInstall { get; set; }


        public override bool Execute()
        {
            // All three checks must be false for this error; any single installed version is
            // enough to continue.
            if (!HelpViewerUtility.IsHelpViewer1xInstalled && !HelpViewerUtility.IsHelpViewer20Installed && !HelpViewerUtility.IsHelpViewer21Installed)
            {
                Log.LogError(Resources.MergeHelp3Content_NoH3ViewerInstalled);
                return false;
            }

            using (StartStopwatch())
            {
                try
                {
                    // When SilentInstall is false this is empty, so the formatted second commands
                    // only carry an extra space where the switch would go.
                    string commandLine = SilentInstall ? Resources.HelpLibManager_Silent : string.Empty;

                    if (HelpViewerUtility.IsHelpViewer1xInstalled)
                    {
                        Log.LogMessage(Resources.MergeHelp3Content_Help1xDetected);

                        string devLibName, locLibName, attachPath, progressWindowTitle, message;

                        // Parsing supplies devLibName, locLibName and attachPath for the first 1.x
                        // command. On failure, the parser's message is logged with the path when
                        // it has one, and the task returns false before any tool runs.
                        if (!HelpViewerUtility.ParseHelp3MediaSource(HelpSourceMediaPath, out devLibName, out locLibName, out attachPath, out progressWindowTitle, out message))
                        {
                            if (!string.IsNullOrEmpty(message))
                            {
                                Log.LogError(Resources.MergeHelp3Content_BadRegistration, HelpSourceMediaPath, message);
                            }
                            else
                            {
                                Log.LogError(Resources.MergeHelp3Content_BadRegistration2, HelpSourceMediaPath);
                            }
                            return false;
                        }

                        string libraryManagerArguments;

                        // Each value is wrapped in double quotes in the argument string, so values
                        // containing spaces stay single arguments.
                        libraryManagerArguments = String.Format("/v2               /addc /c \"{0}\" /d \"{1}\" /s \"{2}\"",
                            devLibName,
                            locLibName,
                            attachPath);

                        // The return value is ignored here, so only the next command decides
                        // whether the 1.x step stops the task.
                        LaunchHelpLibraryManager(HelpViewerUtility.Help1xLibManagerPath, libraryManagerArguments);

                        libraryManagerArguments = String.Format(@"/v2 {0} /u {1}",
                            commandLine,
                            HelpSourceMediaPath);

                        // A nonzero exit here ends Execute with false, skipping the 2.0 and 2.1
                        // steps.
                        if (!LaunchHelpLibraryManager(HelpViewerUtility.Help1xLibManagerPath, libraryManagerArguments)) return false;
                    }

                    if (HelpViewerUtility.IsHelpViewer20Installed)
                    {
                        Log.LogMessage(Resources.MergeHelp3Content_Help20Detected);

                        string libraryManagerArguments;

                        // An earlier registration is removed first; exit code 200 says there was none.
                        libraryManagerArguments = String.Format("/catalogname:\"{0}\" /unregister",
                            HelpSourceMediaPath);

                        // The return value is ignored. An unregister that fails with a code other
                        // than 200 logs an error, but the register command below still runs.
                        LaunchHelpLibraryManager(HelpViewerUtility.Help20LibManagerPath, libraryManagerArguments);

                        // The title argument is an empty quoted string.
                        libraryManagerArguments = String.Format("{0} /catalogname:\"{1}\" /title:\"\"",
                            commandLine,
                            HelpSourceMediaPath);

                        // A registration failure returns false before the 2.1 step is reached.
                        if (!LaunchHelpLibraryManager(HelpViewerUtility.Help20LibManagerPath, libraryManagerArguments)) return false;
                    }

                    // Uses the same unregister-then-register pair as 2.0, but with the 2.1 library
                    // manager path.
                    if (HelpViewerUtility.IsHelpViewer21Installed)
                    {
                        Log.LogMessage(Resources.MergeHelp3Content_Help21Detected);

                        string libraryManagerArguments;

                        libraryManagerArguments = String.Format("/catalogname:\"{0}\" /unregister",
                            HelpSourceMediaPath);

                        LaunchHelpLibraryManager(HelpViewerUtility.Help21LibManagerPath, libraryManagerArguments);

                        libraryManagerArguments = String.Format("{0} /catalogname:\"{1}\" /title:\"\"",
                            commandLine,
                            HelpSourceMediaPath);

                        if (!LaunchHelpLibraryManager(HelpViewerUtility.Help21LibManagerPath, libraryManagerArguments)) return false;
                    }

                    // Reached only when every checked command succeeded for each detected version.
                    Log.LogMessage(Resources.MergeHelp3Content_Succeeded);
                    return true;
                }
                catch (Exception ex)
                {
                    Log.LogErrorFromException(ex, true, true, Resources.MergeHelp3Content_MergeFailed);
                    return false;
                }
            }
        }

        private bool LaunchHelpLibraryManager(string helpLibraryManagerPath, string commandLineArguments)
        {
            // Redirecting standard output requires UseShellExecute to be false. The captured text
            // is included in the error message when the tool fails.
            ProcessStartInfo startInfo = new ProcessStartInfo()
            {
                FileName = helpLibraryManagerPath,
                Arguments = commandLineArguments,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };

            using (Process process = Process.Start(startInfo))
            {
                // Output is read to the end before WaitForExit, so a full pipe cannot block the
                // tool. ExitCode is only valid after the process has exited.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                // Exit code 200 from an unregister command is not treated as a failure.
                bool ignoredUnregisterFailure = commandLineArguments.ToLower().Contains(@"/unregister") && process.ExitCode == 200;

                // For arguments containing "/unregister" (matched case-insensitively after
                // ToLower), an exit of 200 returns true. The same command exiting with 1 logs the
                // error with the captured output and returns false.
                if (!ignoredUnregisterFailure && process.ExitCode != 0)
                {
                    Log.LogError(Resources.MergeHelp3Content_LaunchHelpLibraryManagerFailed, process.ExitCode, output);
                    return false;
                }
            }

            return true;
        }
    }
}

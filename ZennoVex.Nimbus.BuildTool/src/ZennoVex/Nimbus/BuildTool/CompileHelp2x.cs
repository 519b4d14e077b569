namespace ZennoVex.Nimbus.BuildTool
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Microsoft.Build.Framework;
    using Microsoft.Build.Utilities;
    using Microsoft.Win32;

    /// <summary>
    /// A build task for compiling .chm files from .hhp files using hxcomp.exe
    /// </summary>
    public class CompileHelp2x : NimbusBuildTask
    {
        private int WarningsLogged
        {
            get;
            set;
        }

        private int ErrorsLogged
        {
            get;
            set;
        }

        /// <summary>
        /// The path of the .hhp file to compile.
        /// </summary>
        [Required]
        public string HelpCollectionDefinitionPath
        {
            get;
            set;
        }

        /// <summary>
        /// A list of help compiler errors to ignore. These can be either the code number (e.g,. "0006") or the
        /// flat message (e.g., "File not found") as displayed in the output of hxcomp.exe.
        /// </summary>
        public string IgnoreErrors
        {
            get;
            set;
        }

        private string[] ErrorsToIgnore
        {
            get;
            set;
        }

        /// <summary>
        /// A list of help compiler warnings to ignore. These can be either the code number (e.g,. "0006") or the
        /// flat message (e.g., "HHC4200: 'ngstatement.htm#2' not defined as a string name") as displayed in the
        /// output of hxcomp.exe.
        /// </summary>
        public string IgnoreWarnings
        {
            get;
            set;
        }

        private string[] WarningsToIgnore
        {
            get;
            set;
        }

        /// <summary>
        /// Runs this task
        /// </summary>
        /// <returns>true, if the task executes successfully; false, otherwise</returns>
        public override bool Execute()
        {
            // Both counters are reset on every run, so the result returned never carries over
            // counts from an earlier execution of the same task instance.
            this.WarningsLogged = 0;
            this.ErrorsLogged = 0;

            // Saved so the finally block can restore the process-wide current directory; MSBuild
            // runs other tasks in the same process.
            string originalCurrentDirectory = Environment.CurrentDirectory;

            try
            {
                // Only the file name is kept, so the output file is resolved against the working
                // directory set just below, i.e. next to the .hhp file.
                string outputFilePath = Path.GetFileNameWithoutExtension(HelpCollectionDefinitionPath) + ".chm";

                // Set the working dir to the directory that the .hhp file is located in. The help compiler
                // spits out its output in this directory :(
                Environment.CurrentDirectory = Path.GetDirectoryName(HelpCollectionDefinitionPath);

                // The compiler's console output is redirected so its diagnostics can be parsed
                // once it exits.
                var processStartInfo = new ProcessStartInfo
                {
                    FileName = this.HelpCompilerPath,

                    // -w: suppress all warnings
                    // -e: display extended (detailed) error information
                    // file.hhp: the file to compile
                    // file.chm: the file to (help) create
                    Arguments = String.Format("-w -e \"{0}\" \"{1}\"", Path.GetFileName(HelpCollectionDefinitionPath), outputFilePath),

                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                };

                if (!String.IsNullOrEmpty(this.IgnoreWarnings))
                {
                    Log.LogMessage("Ignoring warning(s) {0}. See [http://msdn.microsoft.com/en-us/library/ms670262.aspx] for information on turning off individual warnings.", this.IgnoreWarnings);
                    // Entries are split on commas only and compared whole, so "0006, 0007" leaves
                    // a leading space on the second code and it will not match.
                    this.WarningsToIgnore = this.IgnoreWarnings.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    // An empty array rather than null lets LogWarningOrError call Any() without a
                    // null check.
                    this.WarningsToIgnore = new string[] { };
                }

                if (!String.IsNullOrEmpty(this.IgnoreErrors))
                {
                    Log.LogMessage("Ignoring error(s) {0}.", this.IgnoreErrors);
                    this.ErrorsToIgnore = this.IgnoreErrors.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    this.ErrorsToIgnore = new string[] { };
                }

                Log.LogMessage("Calling: {0} {1}", processStartInfo.FileName, processStartInfo.Arguments);

                using (StopwatchTimer stopwatchTimer = StartStopwatch())
                {
                    using (Process process = Process.Start(processStartInfo))
                    {
                        string compilerOutput = process.StandardOutput.ReadToEnd();
                        process.WaitForExit();
                        // Runs only after the process has exited and all of its console output
                        // has been read.
                        LogCompilerOutput(compilerOutput);
                    }
                }

                // Success depends only on errors that were logged; ignored errors and any number
                // of warnings still count as success.
                return (ErrorsLogged == 0);
            }
            catch (Exception ex)
            {
                Log.LogErrorFromException(ex, true, true, "Help 2.0 file compilation");
                return false;
            }
            finally
            {
                // Runs on both success and failure, including when setting the directory itself
                // threw.
                Environment.CurrentDirectory = originalCurrentDirectory;
            }
        }

        private void LogCompilerOutput(string compilerOutput)
        {
            // Multiline makes "$" match at a line end, so the output file name may be followed by
            // more text; the summary must use CRLF line breaks to match.
            var reHelpInformation = new Regex(@"Compile time: \d+ minutes, \d+ seconds\r\n\d+ Topics\r\n\d+ Local links\r\n\d+ Internet links\r\n\d+ Graphics\r\n\r\n(?<OutputFile>\S+)$", RegexOptions.IgnoreCase|RegexOptions.Multiline);
            // Warning codes must contain "MUL" followed by digits, e.g. "HXCMUL1234"; the subject
            // stops at the first '[' and may be empty.
            var reWarnings = new Regex(@"(?<Code>[a-zA-Z]*MUL\d+): (?<Filename>[^(]+)\((?<Line>[0-9]+),(?<Column>[0-9]+)\) : warning : (?<Subject>[^\[]*)?", RegexOptions.IgnoreCase|RegexOptions.Multiline);
            // The error code group includes the word "error", e.g. "error HXC5678"; IgnoreErrors
            // entries may give that whole code, just its number, or the message.
            var reErrors = new Regex(@"(?<Code>error [a-zA-Z]*\d+): (?<Filename>[^(]+)\((?<Line>[0-9]+),(?<Column>[0-9]+)\) : error : (?<Subject>[^\[]*)?", RegexOptions.IgnoreCase|RegexOptions.Multiline);

            Match helpInformationMatch = reHelpInformation.Match(compilerOutput);
            var outputPath = String.Empty;
            // The path is only reported, after all diagnostics are logged, and only if that file
            // actually exists.
            if (helpInformationMatch != null && helpInformationMatch.Success && (helpInformationMatch.Groups["OutputFile"] != null))
            {
                outputPath = helpInformationMatch.Groups["OutputFile"].Value;
            }

            foreach (Match match in reWarnings.Matches(compilerOutput))
            {
                LogWarningOrError(false, match);
            }

            foreach (Match match in reErrors.Matches(compilerOutput))
            {
                LogWarningOrError(true, match);
            }

            if (!String.IsNullOrEmpty(outputPath) && File.Exists(outputPath))
            {
                Log.LogMessage(MessageImportance.Normal, "The compiled output is located at {0}.", outputPath);
            }
        }

        private void LogWarningOrError(bool isError, Match match)
        {
            // Code and Subject must both have matched; otherwise the match is dropped without
            // being logged or counted.
            if (!match.Success || match.Groups["Code"] == null || !match.Groups["Code"].Success ||
                match.Groups["Subject"] == null || !match.Groups["Subject"].Success)
            {
                return;
            }

            string code = match.Groups["Code"].Value;
            string subject = match.Groups["Subject"].Value;

            if (isError)
            {
                // Matching is case-insensitive against the whole code, its trailing number, or the
                // whole message.
                if (ErrorsToIgnore.Any(entry => MatchesIgnoreEntry(entry, code, subject)))
                {
                    return;
                }
            }
            else
            {
                if (WarningsToIgnore.Any(entry => MatchesIgnoreEntry(entry, code, subject)))
                {
                    return;
                }
            }

            // The detailed form is used only when file, line and column were all captured and
            // parse as integers.
            if (match.Groups["Filename"].Success && match.Groups["Line"].Success && match.Groups["Column"].Success)
            {
                // The description passed to the log is the file name, not the subject.
                string description = match.Groups["Filename"].Value;
                string filename = match.Groups["Filename"].Value;
                string line = match.Groups["Line"].Value;
                string column = match.Groups["Column"].Value;

                if (!String.IsNullOrEmpty(description) && !String.IsNullOrEmpty(filename) && !String.IsNullOrEmpty(line) && !String.IsNullOrEmpty(column))
                {
                    try
                    {
                        int r = Int32.Parse(line);
                        int c = Int32.Parse(column);

                        if (isError)
                        {
                            // Forward slashes are turned into backslashes so the path reads as a
                            // Windows path in the build log.
                            Log.LogError(String.Empty, code, String.Empty, filename.Replace('/', '\\'), r, c, r, c, description);
                            this.ErrorsLogged++;
                        }
                        else
                        {
                            Log.LogWarning(String.Empty, code, String.Empty, filename.Replace('/', '\\'), r, c, r, c, description);
                            this.WarningsLogged++;
                        }
                        return;
                    }
                    catch
                    {
                        // fall through
                    }
                }
            }

            // Unable to parse out detailed information.
            if (isError)
            {
                // Fallback when the location could not be parsed; errors return here so they are
                // not also counted as warnings.
                Log.LogError("hxcomp.exe ({0})", code, subject);
                this.ErrorsLogged++;
                return;
            }
            else
            {
                Log.LogWarning("hxcomp.exe ({0})", code, subject);
            }

            // Reached only for warnings, since the error branch returns above.
            this.WarningsLogged++;
        }

        private static bool MatchesIgnoreEntry(string entry, string code, string subject)
        {
            return String.Equals(entry, code, StringComparison.OrdinalIgnoreCase)
                || code.EndsWith(entry, StringComparison.OrdinalIgnoreCase)
                || String.Equals(entry, subject.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private string HelpCompilerPath
        {
            get
            {
                // An empty directory yields an empty path, which makes Process.Start throw and the
                // task fail in Execute's catch.
                string path = Help20CompilerDir;
                if (path.Length > 0)
                {
                    path = Path.Combine(path, @"hxcomp.exe");
                }
                return path;
            }
        }

        /// <summary>
        /// Gets the path of the Help 2.0 compiler.
        /// </summary>
        public static string Help20CompilerDir
        {
            get
            {
                string path = Help20CompilerServicesPath;
                if (path.Length > 0)
                {
                    // The compiler is assumed to sit in the same folder as the executable
                    // registered for the mshelp protocol.
                    path = Path.GetDirectoryName(path);
                }
                return path;
            }
        }

        private static string Help20CompilerServicesPath
        {
            get
            {
                string filename = string.Empty;
                // Looks up the shell open command registered for mshelp; when the key is absent
                // the result is an empty string.
                using (RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(@"mshelp\shell\open\Command"))
                {
                    if (regKey != null)
                    {
                        filename = FileUtilities.RemoveSurroundingQuotes((string)regKey.GetValue(string.Empty));
                    }
                }
                return filename;
            }
        }
    }
}

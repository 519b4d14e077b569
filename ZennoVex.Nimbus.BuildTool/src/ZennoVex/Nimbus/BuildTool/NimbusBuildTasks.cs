/*
 * Defines three MSBuild tasks built on NimbusBuildTask. AssemblyHasAttribute inspects an assembly
 * through AssemblyInspector and reports the first requested attribute name found on it.
 * CheckHelp2Runtime reports whether a registry key exists under HKEY_LOCAL_MACHINE. CompileHelp1x
 * runs the HTML Help Workshop compiler on a project file and turns its console output into MSBuild
 * warnings, errors and messages, filtered by comma-separated ignore lists.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

using Microsoft.Win32;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

namespace ZennoVex.Nimbus.BuildTool
{
    public sealed class AssemblyHasAttribute : NimbusBuildTask
    {
        public override bool Execute()
        {
            // AttributeNames is passed as the args object that CheckForAttributes receives. Any
            // result that is not a string is treated the same as no match.
            object resultObj = AssemblyInspector.InvokeWithLoadMode(AssemblyPath, CheckForAttributes, AttributeNames, true);
            string attributeName = resultObj as string;
            if (attributeName != null)
            {
                AttributeName = attributeName;
                // CheckForAttributes returns string.Empty when nothing matches, so Value is true
                // only when a name was actually found.
                Value = !string.IsNullOrEmpty(AttributeName);
            }
            else
            {
                AttributeName = string.Empty;
                Value = false;
            }
            // Execute reports success whether or not an attribute was found; callers read Value
            // and AttributeName.
            return true;
        }

        [Required]
        public string AssemblyPath { get; set; }

        [Required]
        public string[] AttributeNames { get; set; }

        [Output]
        public bool Value { get; private set; }

        [Output]
        public string AttributeName { get; private set; }

        /// <summary>
        /// Returns the first name, in the caller's order, whose normalized form is on the assembly.
        /// The name is returned as the caller spelled it, so "Foo" is returned rather than
        /// "ZennoVex.IviDriver.FooAttribute". It returns string.Empty when there is no match or
        /// args is not a string array.
        /// </summary>
        private static object CheckForAttributes(string asmFilePath, Assembly asm, object args)
        {
            string attributeName = string.Empty;

            string[] attrNames = args as string[];
            if (attrNames != null)
            {
                foreach (string attrName in attrNames)
                {
                    if (HasAttributeNamed(asm, NormalizeAttributeName(attrName)))
                    {
                        attributeName = attrName;
                        break;
                    }
                }
            }

            return attributeName;
        }

        /// <summary>
        /// A name with no dot gets the ZennoVex.IviDriver namespace, and any name gets the
        /// "Attribute" suffix. For example, "Foo" becomes "ZennoVex.IviDriver.FooAttribute" and
        /// "A.B" becomes "A.BAttribute". Both checks are case-sensitive.
        /// </summary>
        private static string NormalizeAttributeName(string attrName)
        {
            if (attrName.IndexOf('.') == -1 && !attrName.StartsWith("ZennoVex.IviDriver."))
            {
                attrName = "ZennoVex.IviDriver." + attrName;
            }

            if (!attrName.EndsWith("Attribute"))
            {
                attrName = attrName + "Attribute";
            }

            return attrName;
        }

        /// <summary>
        /// Looks only at attributes declared on the assembly itself (inherit is false) and compares
        /// each one's full type name by exact ordinal equality.
        /// </summary>
        private static bool HasAttributeNamed(Assembly asm, string attrName)
        {
            foreach (Object obj in asm.GetCustomAttributes(false))
            {
                if (obj.GetType().FullName == attrName)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public sealed class CheckHelp2Runtime : NimbusBuildTask
    {
        private const string Help2RuntimeRegKeyPath = @"SOFTWARE\Microsoft\HTMLHelp\2.0\LocalReg\HxDS.Topic";

        [Output]
        public bool Installed { get; private set; }

        public override bool Execute()
        {
            try
            {
                using (RegistryKey h2rtKey = Registry.LocalMachine.OpenSubKey(Help2RuntimeRegKeyPath))
                {
                    // A missing key yields null rather than an exception, so Installed becomes
                    // false and the task still succeeds. Only an exception from the registry
                    // access itself fails the task.
                    Installed = (h2rtKey != null);
                }
                return true;
            }
            catch (Exception x)
            {
                Log.LogErrorFromException(x);
                return false;
            }
        }
    }

    public class CompileHelp1x : NimbusBuildTask
    {
        /// <summary>
        /// Both counters are reset at the start of each Execute. ErrorsLogged alone decides the
        /// task's result.
        /// </summary>
        private int WarningsLogged { get; set; }
        private int ErrorsLogged { get; set; }

        [Required]
        public string HelpProjectFilePath { get; set; }

        /// <summary>
        /// Holds codes separated by commas. An error code listed here also suppresses a warning
        /// with the same code.
        /// </summary>
        public string IgnoreErrors { get; set; }
        private string[] ErrorsToIgnore { get; set; }

        public string IgnoreWarnings { get; set; }
        private string[] WarningsToIgnore { get; set; }

        private string HelpCompilerPath
        {
            get { return Environment.ExpandEnvironmentVariables(@"%ProgramFiles%\HTML Help Workshop\hhc.exe"); }
        }

        public override bool Execute()
        {
            WarningsLogged = 0;
            ErrorsLogged = 0;

            string savedCurrentDir = Environment.CurrentDirectory;
            try
            {
                // The compiler gets only the file name, so it must run in the project's directory.
                // The directory change affects the whole process, which is why the finally block
                // restores the saved value.
                Environment.CurrentDirectory = Path.GetDirectoryName(HelpProjectFilePath);

                System.Diagnostics.ProcessStartInfo compilerStartInfo = new System.Diagnostics.ProcessStartInfo();
                compilerStartInfo.FileName = HelpCompilerPath;
                compilerStartInfo.Arguments = "\"" + Path.GetFileName(HelpProjectFilePath) + "\"";
                compilerStartInfo.CreateNoWindow = true;
                compilerStartInfo.RedirectStandardOutput = true;
                compilerStartInfo.UseShellExecute = false;

                if (!string.IsNullOrEmpty(IgnoreWarnings))
                {
                    Log.LogMessage(Resources.IgnoringWarnings, IgnoreWarnings);
                    // Entries are not trimmed, so codes must be given without spaces. For example,
                    // "W1,W2" yields "W1" and "W2", while "W1, W2" yields "W1" and " W2".
                    WarningsToIgnore = IgnoreWarnings.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    WarningsToIgnore = new string[0];
                }

                if (!string.IsNullOrEmpty(IgnoreErrors))
                {
                    Log.LogMessage(Resources.IgnoringErrors, IgnoreErrors);
                    ErrorsToIgnore = IgnoreErrors.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    ErrorsToIgnore = new string[0];
                }

                Log.LogMessage(Resources.InvokingProcess, compilerStartInfo.FileName, compilerStartInfo.Arguments);

                using (StopwatchTimer timer = StartStopwatch())
                {
                    using (System.Diagnostics.Process compilerProcess = System.Diagnostics.Process.Start(compilerStartInfo))
                    {
                        // Only standard output is redirected. It is read completely before the
                        // process object is disposed, and only then is it parsed.
                        string consoleOutput = compilerProcess.StandardOutput.ReadToEnd();
                        LogCompilerOutput(consoleOutput);
                    }
                }

                // Warnings never fail the task; only errors that were not ignored do.
                return (ErrorsLogged == 0);
            }
            catch (Exception x)
            {
                // Logs the exception with its stack trace and details, attributed to the
                // Resources.HelpCompiler file name.
                Log.LogErrorFromException(x, true, true, Resources.HelpCompiler);
                return false;
            }
            finally
            {
                Environment.CurrentDirectory = savedCurrentDir;
            }
        }

        private void LogCompilerOutput(string consoleOutput)
        {
            string directory = Path.GetDirectoryName(HelpProjectFilePath);

            // Backslashes in the directory are doubled before it is formatted into the pattern, so
            // C:\help appears as C:\\help and matches literally.
            System.Text.RegularExpressions.Regex attrExpr = new System.Text.RegularExpressions.Regex(
                string.Format(Resources.HelpCompileOutputCompress, directory.Replace(@"\", @"\\")),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);

            System.Text.RegularExpressions.Regex attrExprInvalid = new System.Text.RegularExpressions.Regex(
                string.Format(Resources.HelpCompileOutputInvalidAttribute, directory.Replace(@"\", @"\\")),
                System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);

            System.Text.RegularExpressions.Regex warnExpr = new System.Text.RegularExpressions.Regex(
                Resources.HelpCompileOutputWarning,
                System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);

            System.Text.RegularExpressions.Regex errExpr = new System.Text.RegularExpressions.Regex(
                Resources.HelpCompileOutputError,
                System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);

            System.Text.RegularExpressions.Match attrMatch = attrExpr.Match(consoleOutput);
            System.Text.RegularExpressions.Match attrInvalidMatch = attrExprInvalid.Match(consoleOutput);
            string compiledHelpRelativePath = string.Empty;
            string compiledHelpFilePath = string.Empty;
            // A compiled file path is taken only when both directory-based patterns match and
            // capture the same file name.
            if ((attrMatch != null) && attrMatch.Success && (attrMatch.Groups[Resources.HelpCompileGroupFilename] != null) &&
                (attrInvalidMatch != null) && attrInvalidMatch.Success && (attrInvalidMatch.Groups[Resources.HelpCompileGroupFilename] != null) &&
                (attrMatch.Groups[Resources.HelpCompileGroupFilename].Value == attrInvalidMatch.Groups[Resources.HelpCompileGroupFilename].Value))
            {
                compiledHelpRelativePath = attrMatch.Groups[Resources.HelpCompileGroupFilename].Value;
                compiledHelpFilePath = Path.Combine(directory, compiledHelpRelativePath);
            }

            foreach (System.Text.RegularExpressions.Match warnMatch in warnExpr.Matches(consoleOutput))
            {
                string code = warnMatch.Groups[Resources.HelpCompileGroupCode].Value;

                // A warning is suppressed if its code appears in either ignore list, compared
                // ignoring case.
                bool warn = WarningsToIgnore.Any(w => String.Equals(w, code, StringComparison.OrdinalIgnoreCase));
                bool error = ErrorsToIgnore.Any(e => String.Equals(e, code, StringComparison.OrdinalIgnoreCase));

                if (!warn && !error)
                {
                    Log.LogWarning(Resources.HelpCompileLogMessage, code, warnMatch.Groups[Resources.HelpCompileGroupMessage].Value);
                    WarningsLogged++;
                }
            }

            foreach (System.Text.RegularExpressions.Match errMatch in errExpr.Matches(consoleOutput))
            {
                // Errors can only be suppressed through IgnoreErrors; IgnoreWarnings has no effect
                // on them.
                if (ErrorsToIgnore.Any(e => String.Equals(e, errMatch.Groups[Resources.HelpCompileGroupCode].Value, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                Log.LogError(Resources.HelpCompileLogMessage, errMatch.Groups[Resources.HelpCompileGroupCode].Value, errMatch.Groups[Resources.HelpCompileGroupMessage].Value);
                ErrorsLogged++;
            }

            // The output file is reported only when a path was captured and the file exists on
            // disk.
            if (!string.IsNullOrEmpty(compiledHelpFilePath) && File.Exists(compiledHelpFilePath))
            {
                Log.LogMessage(Resources.HelpCompileOutput, compiledHelpRelativePath);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace ZennoVex.Tests.Tasks
{
    /// <summary>Paths of the repository and its stand-ins, and a way to run a tool.</summary>
    internal static class Tools
    {
        /// <summary>The test assembly's build output folder, which holds the build tool exe and its dependencies.</summary>
        internal static readonly string Output = Path.GetDirectoryName(new Uri(typeof(Tools).Assembly.CodeBase).LocalPath);

        internal static readonly string Root = Path.GetFullPath(Path.Combine(Output, "../../../.."));

        internal static string Stub(string name) => Path.Combine(Root, "stubs", name, "bin/Debug/net48");

        internal static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Runs a program and returns its exit code and its standard output and error together.</summary>
        internal static int Run(string fileName, string arguments, out string output, IDictionary<string, string> environment = null)
        {
            var startInfo = new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var variable in environment ?? new Dictionary<string, string>())
            {
                startInfo.EnvironmentVariables[variable.Key] = variable.Value;
            }

            using (var process = Process.Start(startInfo))
            {
                var error = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd() + error.Result;
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}

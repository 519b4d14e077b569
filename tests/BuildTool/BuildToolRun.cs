using System;
using System.Diagnostics;
using System.IO;

namespace ZennoVex.Tests.BuildTool
{
    /// <summary>
    /// Runs the build tool exe under mono, on a copy of the sample driver's build output in a fresh folder.
    /// </summary>
    internal sealed class BuildToolRun : IDisposable
    {
        internal BuildToolRun()
        {
            this.Folder = Path.Combine(Path.GetTempPath(), "zv-buildtool-" + Guid.NewGuid().ToString("N"));
            this.InputFolder = Path.Combine(this.Folder, "bin");
            Directory.CreateDirectory(this.InputFolder);
            foreach (string file in Directory.GetFiles(SampleOutputFolder()))
            {
                File.Copy(file, Path.Combine(this.InputFolder, Path.GetFileName(file)));
            }
            this.Driver = Path.Combine(this.InputFolder, "SampleDmm.dll");
            this.Intermediate = Path.Combine(this.Folder, "obj");
        }

        internal string Folder { get; private set; }
        internal string InputFolder { get; private set; }
        internal string Driver { get; private set; }
        internal string Intermediate { get; private set; }
        internal string Output { get; private set; }

        /// <summary>Starts the exe with the arguments and returns its exit code; its stdout lands in Output.</summary>
        internal int Exe(params string[] arguments)
        {
            string exe = Path.Combine(OwnFolder(), "ZennoVex.Nimbus.BuildTool.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", Array.ConvertAll(arguments, a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = this.Folder
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
            {
                this.Output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>stubs/SampleDriver/bin/&lt;configuration&gt;/net48, found from this test assembly's own output folder.</summary>
        private static string SampleOutputFolder()
        {
            DirectoryInfo framework = new DirectoryInfo(OwnFolder());
            DirectoryInfo root = framework;
            while (root != null && !File.Exists(Path.Combine(root.FullName, "ZennoVex.sln")))
            {
                root = root.Parent;
            }
            return Path.Combine(root.FullName, "stubs", "SampleDriver", "bin", framework.Parent.Name, framework.Name);
        }

        /// <summary>The test assembly's build output folder (not a shadow copy).</summary>
        private static string OwnFolder()
        {
            return Path.GetDirectoryName(new Uri(typeof(BuildToolRun).Assembly.CodeBase).LocalPath);
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(this.Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using ZennoVex.Tests.Tasks;

namespace ZennoVex.Tests.BuildTool
{
    /// <summary>
    /// Runs the build tool exe under mono, on a copy of the sample driver's build output in a fresh folder.
    /// </summary>
    internal sealed class BuildToolRun : IDisposable
    {
        internal BuildToolRun()
        {
            this.Folder = Tools.TempDir();
            this.InputFolder = Path.Combine(this.Folder, "bin");
            Directory.CreateDirectory(this.InputFolder);
            foreach (string file in Directory.GetFiles(Tools.Stub("SampleDriver")))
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
            string exe = Path.Combine(Tools.Output, "ZennoVex.Nimbus.BuildTool.exe");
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

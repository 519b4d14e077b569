using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ZennoVex.Tests.Tasks
{
    /// <summary>Runs the README's example projects under xbuild, which loads the tasks from the built build tool assembly.</summary>
    public class XbuildTests
    {
        [Fact]
        public void ExampleProjectsRunEachOfTheirTasksUnderXbuild()
        {
            string dir = Tools.TempDir();
            var environment = new Dictionary<string, string>
            {
                { "PATH", Tools.Stub("makecab") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH") },
                { "XDG_CONFIG_HOME", Path.Combine(dir, "config") },
                { "ProgramFiles", Path.Combine(dir, "ProgramFiles") },
                { "MONO_REGISTRY_PATH", Path.Combine(dir, "registry") },
                { "MONO_IOMAP", "all" }
            };
            string thumbprint = Tools.AddSigningCertificate(dir, environment);
            XNamespace msbuild = "http://schemas.microsoft.com/developer/msbuild/2003";
            var logs = new Dictionary<string, string>();
            foreach (string example in new[] { "Tasks", "Driver", "Help" })
            {
                string project = Path.Combine(Tools.Root, "examples", example + ".proj");
                int exitCode = Tools.Run("xbuild", $"/nologo /v:d /p:CertificateThumbprint={thumbprint} \"{project}\"", out string log, environment);
                Assert.True(exitCode == 0, log);

                // Every task of the build tool that a target calls, by its short or full name, ran and succeeded.
                XElement root = XDocument.Load(project).Root;
                string[] tasks = root.Elements(msbuild + "UsingTask").Select(t => (string)t.Attribute("TaskName")).ToArray();
                foreach (string task in root.Elements(msbuild + "Target").Elements().Select(e => e.Name.LocalName)
                    .Where(n => tasks.Any(t => t == n || t.EndsWith("." + n))))
                {
                    Assert.Contains($"Done executing task \"{task}\"", log);
                }

                logs[example] = log;
            }

            // What the direct task tests do not run: the build tool's weave, finalize, configure and version-id jobs,
            // MergeHelp3Content with Help Viewer 2.0 and on a missing media file (a warning by ContinueOnError).
            Assert.Contains("WeaveDriver: woven ", logs["Driver"]);
            Assert.Contains("Finalizing ", logs["Driver"]);
            Assert.Contains("warning : Nimbus code weaver has already processed ", logs["Driver"]);
            Assert.Contains("ConfigureDriver skipped: exit code 0, store written: False", logs["Driver"]);
            Assert.Contains("warning : Failed to generate IVI.NET version identification file.  Could not locate file ", logs["Driver"]);
            Assert.Contains("Help Viewer 2.0 detected.", logs["Help"]);
            Assert.Contains("Missing.msha' cannot be registered", logs["Help"]);
        }
    }
}

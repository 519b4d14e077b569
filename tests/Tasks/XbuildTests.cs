using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace ZennoVex.Tests.Tasks
{
    /// <summary>Runs the example project under xbuild, which loads the tasks from the built 004 assembly.</summary>
    public class XbuildTests
    {
        [Fact]
        public void TasksRunUnderXbuild()
        {
            string dir = Tools.TempDir();
            var environment = new Dictionary<string, string>
            {
                { "PATH", Tools.Stub("makecab") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH") },
                { "XDG_CONFIG_HOME", Path.Combine(dir, "config") },
                { "MONO_IOMAP", "all" }
            };
            string thumbprint = Tools.AddSigningCertificate(dir, environment);

            int exitCode = Tools.Run("xbuild", $"/nologo /v:n /p:CertificateThumbprint={thumbprint} \"{Path.Combine(Tools.Root, "examples/Tasks.proj")}\"", out string log, environment);

            Assert.True(exitCode == 0, log);
            Assert.Contains("UpdateFile: AssemblyVersion=2.1.0.0 AssemblyFileVersion=1.0.0.0", log);
            Assert.Contains("ImportPropertyGroup: 2 Major=2 Minor=1", log);
            Assert.Contains("EvaluateProperties: DriverName=SampleDriver DriverVersion=3.0.1", log);
            Assert.Contains("MakeCab: ", log);
            Assert.Contains("SignDriver: strong name verified", log);
            Assert.True(File.Exists(Path.Combine(Tools.Root, "examples/obj/tasks/zip/AssemblyInfo.zip")));
            using (var zip = Ionic.Zip.ZipFile.Read(Path.Combine(Tools.Root, "examples/obj/tasks/zip/Help.zip")))
            {
                Assert.Contains("Help3/Content/topic.htm", zip.EntryFileNames);
            }
            Assert.Contains("AssemblyHasAttribute: True SampleDriver", log);
            Assert.Contains("GenerateVersionPolicyFiles: policy.1.0.Driver.config policy.1.0.Driver.dll", log);
            Assert.True(File.Exists(Path.Combine(Tools.Root, "examples/obj/tasks/policy/VersionPolicy.wxs")));
            Assert.Equal(thumbprint, new X509Certificate2(X509Certificate.CreateFromSignedFile(Path.Combine(Tools.Root, "examples/obj/tasks/Signed.dll"))).Thumbprint);
        }

        [Fact]
        public void DriverTasksRunTheBuildToolUnderXbuild()
        {
            var environment = new Dictionary<string, string> { { "MONO_IOMAP", "all" } };
            int exitCode = Tools.Run("xbuild", $"/nologo /v:n \"{Path.Combine(Tools.Root, "examples/Driver.proj")}\"", out string log, environment);

            Assert.True(exitCode == 0, log);
            Assert.Contains("WeaveDriver: woven ", log);
            Assert.Contains("Finalizing ", log);
            Assert.Contains("warning : Nimbus code weaver has already processed ", log);
            Assert.Contains("ConfigureDriver: wrote ", log);
            Assert.Contains("ConfigureDriver skipped: exit code 0, store written: False", log);
            Assert.Contains("warning : Failed to generate IVI.NET version identification file.  Could not locate file ", log);
        }
    }
}

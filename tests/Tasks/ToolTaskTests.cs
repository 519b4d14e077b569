using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Xunit;
using ZennoVex.Nimbus.BuildTool;

namespace ZennoVex.Tests.Tasks
{
    /// <summary>The tasks that start a Windows tool, here its stand-in from stubs/.</summary>
    [Collection("Environment")]
    public class ToolTaskTests
    {
        [Fact]
        public void MakeCabStoresTheFileInACabinet()
        {
            string dir = Tools.TempDir();
            string input = Path.Combine(dir, "driver.inf");
            File.WriteAllText(input, "[Version]");
            string path = Environment.GetEnvironmentVariable("PATH");
            // Under Mono the system folder is empty, so MakeCab finds makecab.exe on PATH.
            Environment.SetEnvironmentVariable("PATH", Tools.Stub("makecab") + Path.PathSeparator + path);
            try
            {
                var engine = new TestBuildEngine();
                var task = new MakeCab { BuildEngine = engine, InputFilePath = input, OutputFilePath = Path.Combine(dir, "driver.cab") };
                Assert.True(task.Execute());
                string cab = Encoding.ASCII.GetString(File.ReadAllBytes(task.OutputFilePath));
                Assert.StartsWith("MSCF", cab);
                Assert.EndsWith("driver.inf\0\0\0\0\0\t\0\t\0[Version]", cab);

                var missing = new MakeCab { BuildEngine = engine, InputFilePath = input + ".missing", OutputFilePath = Path.Combine(dir, "none.cab") };
                Assert.False(missing.Execute());
                Assert.Contains("driver.inf.missing", Assert.Single(engine.Errors));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void SignFileSignsWithTheStoredCertificate()
        {
            string dir = Tools.TempDir();
            var config = new Dictionary<string, string> { { "XDG_CONFIG_HOME", Path.Combine(dir, "config") } };
            string thumbprint = Tools.AddSigningCertificate(dir, config);
            string target = Path.Combine(dir, "signed.exe");
            File.Copy(Path.Combine(Tools.Stub("makecab"), "makecab.exe"), target);
            string signTool = Path.Combine(Tools.Stub("signtool"), "signtool.exe");

            string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config["XDG_CONFIG_HOME"]);
            try
            {
                var engine = new TestBuildEngine();
                Assert.True(new SignFile
                {
                    BuildEngine = engine, SignToolPath = signTool, CertificateThumbprint = thumbprint, SigningTarget = target
                }.Execute());
                Assert.Equal(thumbprint, new X509Certificate2(X509Certificate.CreateFromSignedFile(target)).Thumbprint);

                Assert.False(new SignFile { BuildEngine = engine, SignToolPath = signTool, CertificateThumbprint = "00", SigningTarget = target }.Execute());
                Assert.False(new SignFile
                {
                    BuildEngine = engine, SignToolPath = signTool, CertificateThumbprint = thumbprint, SigningTarget = target + ".missing"
                }.Execute());
                Assert.Contains("No certificates were found that met all the given criteria.", engine.Errors[0]);
                Assert.Contains("signed.exe.missing", engine.Errors[1]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
            }
        }

        [Fact]
        public void SignDriverResignsTheAssembly()
        {
            string dir = Tools.TempDir();
            string key = Path.Combine(dir, "key.snk"), publicKey = Path.Combine(dir, "public.snk"), source = Path.Combine(dir, "Driver.cs"),
                assembly = Path.Combine(dir, "Driver.dll");
            File.WriteAllText(source, "public static class Driver { }");
            Assert.Equal(0, Tools.Run("sn", $"-q -k \"{key}\"", out _));
            Assert.Equal(0, Tools.Run("sn", $"-q -p \"{key}\" \"{publicKey}\"", out _));
            Assert.Equal(0, Tools.Run("mcs", $"-target:library -delaysign+ -keyfile:\"{publicKey}\" -out:\"{assembly}\" \"{source}\"", out _));
            Assert.NotEqual(0, Tools.Run("sn", $"-q -v \"{assembly}\"", out _));

            var engine = new TestBuildEngine();
            // Mono's ToolTask runs ToolExe from the folder of GenerateFullPathToTool; ToolExe defaults to ToolName.
            var task = new SignDriver
            {
                BuildEngine = engine, ToolExe = "sn.exe", SDKToolPath = Tools.Stub("sn"), TargetAssemblyPath = assembly, KeyFilePath = key
            };
            Assert.True(task.Execute());
            Assert.Equal(0, Tools.Run("sn", $"-q -v \"{assembly}\"", out _));

            var wrongFolder = new SignDriver { BuildEngine = engine, ToolExe = "sn.exe", SDKToolPath = dir, TargetAssemblyPath = assembly, KeyFilePath = key };
            Assert.False(wrongFolder.Execute());
            Assert.Single(engine.Errors);
        }
    }
}

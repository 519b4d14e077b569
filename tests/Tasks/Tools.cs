using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Xunit;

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

        /// <summary>Makes a self-signed certificate and adds it, with its key, to the "My" store under the environment's
        /// XDG_CONFIG_HOME; returns its thumbprint.</summary>
        internal static string AddSigningCertificate(string dir, IDictionary<string, string> environment)
        {
            string p12 = Path.Combine(dir, "signer.p12");
            X509Certificate2 certificate;
            // Now and then Mono's makecert writes a .p12 whose key Mono does not pair with the certificate: make another.
            do
            {
                Assert.Equal(0, Run("makecert", $"-r -n \"CN=Test Signer\" -p12 \"{p12}\" pw \"{dir}/signer.cer\"", out _));
                certificate = new X509Certificate2(p12, "pw");
            }
            while (!certificate.HasPrivateKey);
            Assert.Equal(0, Run("certmgr", $"-add -c -p pw My \"{p12}\"", out _, environment));
            return certificate.Thumbprint;
        }
    }
}

/*
 * Builds a resource-only version DLL for a driver assembly. Generate fills a resource-script
 * template with the assembly's file version and vendor attributes and writes it to a temporary .rc
 * file. It then runs the resource compiler to produce a .res file beside it. Only if that succeeds
 * does it run the linker to turn the .res into a DLL in outputDir. The method returns the exit
 * code of the last tool run, and both temporary files are deleted whether or not a step fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ZennoVex.Nimbus.BuildTool
{
    internal class IviVersionIdFileGenerator
    {
        internal static int Generate (string driverAssemblyPath,
                                      string resourceCompilerPath,
                                      string linkerPath,
                                      string outputDir,
                                      string workingDir,
                                      string includePath)
        {
            // Paths are recorded as they are chosen, so the finally block can delete whatever
            // exists, including a .res left behind by a failed compile.
            List<string> tempFilePaths = new List<string>();
            try
            {
                // The assembly is loaded into the current domain so the attribute getters below
                // can read its metadata. A path that cannot be loaded throws before any temporary
                // file exists.
                Assembly driverAssembly = Assembly.LoadFrom (driverAssemblyPath);
                StringBuilder content   = new StringBuilder (IviVersionIdFileTemplate.IviVersionIdFile);

                Version fileVersion = GetFileVersion (driverAssembly);
                content.Replace ("%driver.majorVersion%", fileVersion.Major.ToString());
                content.Replace ("%driver.minorVersion%", fileVersion.Minor.ToString());
                content.Replace ("%driver.buildVersion%", fileVersion.Build.ToString());
                content.Replace ("%driver.revisionVersion%", fileVersion.Revision.ToString());

                content.Replace ("%driverVendor.company%", GetCompany (driverAssembly));
                content.Replace ("%driverVendor.productName%", GetProduct (driverAssembly));
                content.Replace ("%driverVendor.copyright%", GetCopyright (driverAssembly));
                content.Replace ("%driverVendor.trademark%", GetTrademark (driverAssembly));

                // Both name fields receive the file name with its extension but without its
                // directory.
                string driverFileName = Path.GetFileName (driverAssemblyPath);
                content.Replace ("%file.internalName%", driverFileName);
                content.Replace ("%file.originalName%", driverFileName);
                content.Replace ("%file.description%", GetDescription (driverAssembly));

                // GetTempFileName creates an empty file with a unique name, which is then
                // overwritten with the filled template.
                string rcFile = Path.GetTempFileName();
                tempFilePaths.Add (rcFile);
                File.WriteAllText (rcFile, content.ToString());

                // Only the extension changes, so the .res path sits beside the .rc file in the
                // temp directory.
                string resFile = Path.ChangeExtension (rcFile, "res");
                tempFilePaths.Add (resFile);

                // The compiler runs in its own directory, because the two-argument RunProgram uses
                // the executable's directory.
                int exitCode = RunProgram (resourceCompilerPath,
                                           GetResourceCompilerCommandLine (rcFile, resFile, includePath));
                if (exitCode == 0)
                {
                    // GetVersionIdFileName already returns a path rooted in the assembly's
                    // directory, so only its file name is combined with outputDir.
                    string dllFile   = Path.Combine (outputDir, Path.GetFileName (GetVersionIdFileName(driverAssemblyPath)));
                    // The linker, unlike the compiler, runs in the caller's workingDir.
                    exitCode = RunProgram (linkerPath,
                                           GetLinkerCommandLine (resFile, dllFile),
                                           workingDir);
                }

                // A non-zero compiler exit code skips linking and is returned directly; otherwise
                // the linker's exit code is returned.
                return exitCode;
            }
            finally
            {
                foreach (string tempFilePath in tempFilePaths)
                {
                    // Deletion errors are swallowed so that cleanup cannot replace the exit code
                    // or an exception thrown in the try block.
                    try
                    {
                        if (File.Exists (tempFilePath))
                            File.Delete (tempFilePath);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Prefers AssemblyFileVersionAttribute over the assembly version. The attribute string
        /// must parse as a Version, or the constructor throws.
        /// </summary>
        private static Version GetFileVersion (Assembly asm)
        {
            if (asm.IsDefined (typeof (AssemblyFileVersionAttribute), false))
            {
                var fileVersionAttr = asm.GetCustomAttributes (typeof (AssemblyFileVersionAttribute), false)
                                         .Cast<AssemblyFileVersionAttribute>()
                                         .First();
                return new Version (fileVersionAttr.Version);
            }

            return asm.GetName().Version;
        }

        /// <summary>
        /// This method and the four getters below return the first matching attribute's value, or
        /// an empty string when the attribute is absent.
        /// </summary>
        private static string GetDescription (Assembly asm)
        {
            if (asm.IsDefined (typeof (AssemblyDescriptionAttribute), false))
            {
                var descriptionAttr = asm.GetCustomAttributes (typeof (AssemblyDescriptionAttribute), false)
                                         .Cast<AssemblyDescriptionAttribute>()
                                         .First();
                return descriptionAttr.Description;
            }

            return string.Empty;
        }

        private static string GetCompany (Assembly asm)
        {
            if (asm.IsDefined (typeof (AssemblyCompanyAttribute), false))
            {
                var companyAttr = asm.GetCustomAttributes (typeof (AssemblyCompanyAttribute), false)
                                     .Cast<AssemblyCompanyAttribute>()
                                     .First();
                return companyAttr.Company;
            }

            return string.Empty;
        }

        private static string GetProduct (Assembly asm)
        {
            if (asm.IsDefined (typeof (AssemblyProductAttribute), false))
            {
                var productAttr = asm.GetCustomAttributes (typeof (AssemblyProductAttribute), false)
                                     .Cast<AssemblyProductAttribute>()
                                     .First();
                return productAttr.Product;
            }

            return string.Empty;
        }

        private static string GetCopyright (Assembly asm)
        {
            if (asm.IsDefined (typeof (AssemblyCopyrightAttribute), false))
            {
                var copyrightAttr = asm.GetCustomAttributes (typeof (AssemblyCopyrightAttribute), false)
                                       .Cast<AssemblyCopyrightAttribute>()
                                       .First();
                return copyrightAttr.Copyright;
            }

            return string.Empty;
        }

        private static string GetTrademark (Assembly asm)
        {
            if (asm.IsDefined (typeof (AssemblyTrademarkAttribute), false))
            {
                var trademarkAttr = asm.GetCustomAttributes (typeof (AssemblyTrademarkAttribute), false)
                                       .Cast<AssemblyTrademarkAttribute>()
                                       .First();
                return trademarkAttr.Trademark;
            }

            return string.Empty;
        }

        /// <summary>
        /// Cuts the name at the last .Fx before appending Version.dll. Driver.Fx45.dll yields
        /// DriverVersion.dll, and a name without .Fx, such as Driver.dll, also yields
        /// DriverVersion.dll. A name that starts with .Fx is kept whole, because the index must be
        /// above 0.
        /// </summary>
        private static string GetVersionIdFileName (string driverAssemblyPath)
        {
            string basePath     = Path.GetDirectoryName (driverAssemblyPath);
            string driverAsmNm  = Path.GetFileNameWithoutExtension (driverAssemblyPath);

            int fxLocation = driverAsmNm.LastIndexOf (".Fx");

            if (fxLocation > 0)
                return Path.Combine (basePath, string.Format ("{0}Version.dll", driverAsmNm.Substring (0, fxLocation)));

            return Path.Combine (basePath, string.Format ("{0}Version.dll", driverAsmNm));
        }

        /// <summary>
        /// Each path is wrapped in quotes, so a path containing spaces reaches the compiler as one
        /// argument.
        /// </summary>
        private static string GetResourceCompilerCommandLine (string rcFilePath,
                                                              string resFilePath,
                                                              string includePath)
        {
            return string.Format ("/v /i \"{0}\" /fo\"{1}\" \"{2}\"",
                                  includePath,
                                  resFilePath,
                                  rcFilePath);
        }

        /// <summary>
        /// The linker builds an x86 DLL with no entry point and no default libraries, so the output
        /// carries only the compiled resources.
        /// </summary>
        private static string GetLinkerCommandLine (string resFilePath,
                                                    string dllFilePath)
        {
            return string.Format ("/OUT:\"{0}\" /release /dll /noentry /nodefaultlib /machine:x86 /nologo \"{1}\"",
                                   dllFilePath,
                                   resFilePath);
        }

        private static int RunProgram (string exePath,
                                       string commandLine)
        {
            return RunProgram (exePath, commandLine, Path.GetDirectoryName (exePath));
        }

        private static int RunProgram (string exePath,
                                       string commandLine,
                                       string workingDir)
        {
            // Shell execution is turned off because the output has to be redirected so it can be
            // read below. No console window is shown.
            ProcessStartInfo startInfo = new ProcessStartInfo()
            {
                FileName = exePath,
                Arguments = commandLine,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                WorkingDirectory = workingDir
            };

            int exitCode = int.MinValue;
            using (Process p = Process.Start (startInfo))
            {
                // Standard output is drained before reading the exit code so the child cannot
                // block on a full pipe. WaitForExit then ensures the process has exited before
                // the exit code is read.
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                exitCode = p.ExitCode;
            }

            return exitCode;
        }
    }
}

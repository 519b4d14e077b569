using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Build.Framework;

namespace ZennoVex.Nimbus.BuildTool
{
    /// <summary>
    /// Represents a task that invokes SignTool.exe to sign a file with an Authenticode certificate.
    /// </summary>
    public class SignFile : NimbusBuildTask
    {
        /// <summary>
        /// Gets or sets the full path of signtool.exe, which comes with the Windows SDK.
        /// </summary>
        [Required]
        public string SignToolPath { get; set; }
        
        
        /// <summary>
        /// Gets or sets the SHA1 hash of the certificate to use when signing the file.
        /// </summary>
        [Required]
        public string CertificateThumbprint { get; set; }


        /// <summary>
        /// Gets or sets the time server to use when signing the file.
        /// </summary>
        public string TimeURL
        {
            // Defaults to the DigiCert timestamp server when the build does not set it.
            get { return _timeURL; }
            set { _timeURL = value; }
        }

        private string _timeURL = @"http://timestamp.digicert.com";


        /// <summary>
        /// Gets or sets the full path of the file to sign.
        /// </summary>
        [Required]
        public string SigningTarget { get; set; }


        /// <summary>
        /// Performs whatever tasks are required to execute this build action.
        /// </summary>
        /// <returns>
        /// True if the build actions are completed successfully, or false if they are not.
        /// </returns>
        public override bool Execute()
        {
            try
            {
                // Both the target and signtool are checked up front so that a missing file gives a
                // specific error rather than a process start failure.
                if (!File.Exists(SigningTarget))
                {
                    Log.LogError(Resources.SignFile_TargetFileDoesNotExist, SigningTarget);
                    return false;
                }

                if (!File.Exists(SignToolPath))
                {
                    Log.LogError(Resources.SignFile_SignToolNotPresent, SignToolPath);
                    return false;
                }

                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    FileName = SignToolPath,
                    Arguments = GenerateCommandLine(),
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    UseShellExecute = false
                };

                Log.LogMessage(Resources.Executing, startInfo.FileName, startInfo.Arguments);

                bool success = false;
                using (StartStopwatch())
                {
                    using (Process process = Process.Start(startInfo))
                    {
                        // Standard error is read to the end before waiting, so a full pipe cannot
                        // block signtool; ExitCode can only be read once the process has exited.
                        string output = process.StandardError.ReadToEnd();
                        process.WaitForExit();

                        if (process.ExitCode != 0)
                        {
                            Log.LogError(Resources.SignFile_SignToolFailed, process.ExitCode, CleanupStandardErrorOutput(output));
                        }
                        else
                        {
                            success = true;
                        }
                    }
                }

                return success;
            }
            catch (Exception ex)
            {
                Log.LogErrorFromException(ex, true, true, Resources.SignFile_SignToolFailed2);
                return false;
            }
        }


        /// <summary>
        /// Constructs the SignTool command line with the required parameters.
        /// </summary>
        /// <returns>
        /// The command line suitable for passing to SignTool.exe
        /// </returns>
        private string GenerateCommandLine()
        {
            // Signs quietly with the certificate of the given SHA1 thumbprint from the current
            // user's "my" store, using SHA256 for both the file digest and the timestamp. Only the
            // target path is quoted, so a time URL containing spaces would split the arguments.
            return String.Format("sign /q /s my /fd SHA256 /sha1 {0} /td SHA256 /tr {1} \"{2}\"",
                CertificateThumbprint,
                TimeURL,
                FileUtilities.RemoveSurroundingQuotes(SigningTarget));
        }


        /// <summary>
        /// Removes a trailing "..." from SignTool's standard error output to make it more readable.
        /// </summary>
        private string CleanupStandardErrorOutput(string s)
        {
            // "Failed..." becomes "Failed"; output without the trailing dots is returned
            // unchanged.
            if (s.EndsWith(@"..."))
            {
                return s.Substring(0, s.Length - 3);
            }

            return s;
        }
    }
}

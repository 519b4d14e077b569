/*
 * MSBuild task that applies one regular-expression replacement to every file in Files. It reads
 * and writes each file with the same Encoding, UTF-8 unless set, and builds the regex options from
 * three flags. The first failing file stops the loop, logs the exception and returns false; files
 * already processed stay changed.
 */
namespace ZennoVex.Nimbus.BuildTool
{
    using System;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;

    using Microsoft.Build.Framework;
    using Microsoft.Build.Utilities;

    public sealed class UpdateFile : NimbusBuildTask
    {
        public ITaskItem[] Files { get; set; }

        public string Regex { get; set; }

        public bool IgnoreCase { get; set; }

        public bool Multiline { get; set; }

        public bool Singleline { get; set; }

        public int ReplacementCount
        {
            get
            {
                return _replacementCount;
            }
            set
            {
                _replacementCount = value;
            }
        }

        public string ReplacementText { get; set; }

        public override bool Execute()
        {
            var options = new RegexOptions();
            if (IgnoreCase) options |= RegexOptions.IgnoreCase;
            if (Multiline) options |= RegexOptions.Multiline;
            if (Singleline) options |= RegexOptions.Singleline;

            // In Regex.Replace a count of -1 means replace every match, so 0 is mapped to "all". A
            // count of 2, for example, replaces only the first two matches in each file.
            if (ReplacementCount == 0)
            {
                ReplacementCount = -1;
            }

            // The regex is built before the try block, so a bad pattern surfaces as an exception
            // from Execute rather than through LogErrorFromException.
            var regex = new Regex(Regex, options);

            try
            {
                foreach (var taskItem in Files)
                {
                    var fullPathToTargetFile = taskItem.ItemSpec;

                    Log.LogMessage(Resources.Resource.ReplacingContentOfP1, fullPathToTargetFile);

                    var contents = File.ReadAllText(fullPathToTargetFile, _encoding);

                    contents = regex.Replace(contents, ReplacementText, ReplacementCount);

                    File.WriteAllText(fullPathToTargetFile, contents, _encoding);

                    Log.LogMessage(Resources.Resource.P1ReplacementsMade, ReplacementText);
                }
            }
            catch (Exception e)
            {
                Log.LogErrorFromException(e);
                return false;
            }

            return true;
        }

        public string Encoding
        {
            get { return _encoding.WebName; }
            // The setter looks up a code-page name such as "utf-8" or "windows-1252" and throws
            // for an unknown one; the getter returns the encoding's WebName.
            set { _encoding = System.Text.Encoding.GetEncoding(value); }
        }

        private int _replacementCount = -1;

        private System.Text.Encoding _encoding = System.Text.Encoding.UTF8;
    }
}

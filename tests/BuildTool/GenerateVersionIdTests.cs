using System.IO;
using Xunit;

namespace ZennoVex.Tests.BuildTool
{
    public class GenerateVersionIdTests
    {
        /// <summary>
        /// /genverid checks that the rc and link paths exist, then stops at the version template, whose resource name
        /// is hidden and not embedded: both end as a warning in the tool's log with exit code 0.
        /// </summary>
        [Fact]
        public void GenerateVersionIdLogsAMissingToolAndThenTheMissingTemplateAsWarnings()
        {
            using (BuildToolRun run = new BuildToolRun())
            {
                string rc = Path.Combine(run.Folder, "rc.exe");
                string link = Path.Combine(run.Folder, "link.exe");
                Assert.Equal(0, run.Exe("/genverid", run.Driver, run.Intermediate, rc, link, run.Folder, run.Folder, run.Folder));
                Assert.Contains("<entry outputCollection=\"Warnings\">", run.Output);
                Assert.Contains("Could not locate file '" + rc + "'", run.Output);

                File.WriteAllText(rc, "");
                File.WriteAllText(link, "");
                Assert.Equal(0, run.Exe("/genverid", run.Driver, run.Intermediate, rc, link, run.Folder, run.Folder, run.Folder));
                Assert.Contains("Failed to generate IVI.NET version identification file.  MissingManifestResourceException", run.Output);
                Assert.False(File.Exists(Path.Combine(run.InputFolder, "SampleDmmVersion.dll")));
            }
        }
    }
}

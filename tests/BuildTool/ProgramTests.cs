using System.IO;
using Xunit;

namespace ZennoVex.Tests.BuildTool
{
    public class ProgramTests
    {
        [Fact]
        public void WeaveWritesAnAssemblyWhoseMembersKeepTheirAttributesAndIsNotWovenTwice()
        {
            using (BuildToolRun run = new BuildToolRun())
            {
                Assert.Equal(0, run.Exe("/weave", run.Driver, run.Intermediate));
                Assert.True(File.Exists(Path.Combine(run.Intermediate, "SampleDmm.pdb")));
                File.Copy(Path.Combine(run.InputFolder, "Ivi.Driver.dll"), Path.Combine(run.Intermediate, "Ivi.Driver.dll"));

                using (WovenDriver driver = new WovenDriver(run.Intermediate, "Simulate=true"))
                {
                    Assert.Equal("ArgumentOutOfRangeException", driver.Set("Range", 2000.0)); // RangeCheckMinMax
                    Assert.Equal("", driver.Set("Range", 5.0));
                    Assert.Equal("5", driver.Get("Range"));                                    // Cache: served from the cache
                    Assert.Equal("0", driver.Get("RangeReads"));
                    Assert.Equal("", driver.Call("Reset"));                                     // InvalidateCacheEntries("Range")
                    Assert.Equal("10", driver.Get("Range"));
                    Assert.Equal("1", driver.Get("RangeReads"));
                    Assert.Equal("", driver.Set("Resolution", 3));                             // RangeCheckDiscrete, coerced up
                    Assert.Equal("4", driver.Get("Resolution"));
                    Assert.Equal("ArgumentOutOfRangeException", driver.Set("Resolution", 9));
                    Assert.Equal("ArgumentOutOfRangeException", driver.Set("Function", "Bad")); // RangeCheckString
                    Assert.Equal("", driver.Set("Label", null));                               // NullAllowed
                    Assert.Equal("ArgumentNullException", driver.Set("Function", null));
                    Assert.Equal("NotSupportedException", driver.Get("AutoZero"));             // NotSupported
                    Assert.Equal("NotSupportedException", driver.Call("SelfCalibrate"));        // NotSupported for the model's family
                    Assert.Equal("NotSupportedException", driver.Call("LoadCalibration"));      // a jagged array parameter
                    Assert.Equal("23.5", driver.Get("Temperature"));                           // Simulation
                    Assert.Equal("0", driver.Get("TemperatureReads"));
                    Assert.Equal("5", driver.Call("Measure"));                                 // DriverMethod
                    driver.Call("Reset");
                    driver.Caching(false);
                    Assert.Equal("10", driver.Get("Range"));
                    driver.Set("Range", 7.0);
                    driver.Caching(true);
                    Assert.Equal("7", driver.Get("Range"));                                    // Cache: nothing cached while off
                    Assert.Equal("", driver.Call("add_Warning"));
                    Assert.Equal("", driver.Call("Dispose"));
                    Assert.Equal("ObjectDisposedException", driver.Get("Label"));              // DriverProperty
                    Assert.Equal("ObjectDisposedException", driver.Call("add_Warning"));        // DriverEvent
                }

                string again = Path.Combine(run.Folder, "again");
                Assert.Equal(0, run.Exe("/weave", Path.Combine(run.Intermediate, "SampleDmm.dll"), again));
                Assert.Contains("has already processed", run.Output);
                Assert.False(File.Exists(Path.Combine(again, "SampleDmm.dll")));
            }
        }

        [Fact]
        public void FinalizeCopiesTheIntermediateFilesOverTheInputOnlyWhenThereAreAny()
        {
            using (BuildToolRun run = new BuildToolRun())
            {
                byte[] original = File.ReadAllBytes(run.Driver);
                Assert.Equal(0, run.Exe("/finalize", run.Driver, run.Intermediate));
                Assert.Equal(original, File.ReadAllBytes(run.Driver));

                Directory.CreateDirectory(run.Intermediate);
                File.WriteAllText(Path.Combine(run.Intermediate, "SampleDmm.dll"), "woven");
                File.WriteAllText(Path.Combine(run.Intermediate, "SampleDmm.pdb"), "symbols");
                Assert.Equal(0, run.Exe("/finalize", run.Driver, run.Intermediate));
                Assert.Equal("woven", File.ReadAllText(run.Driver));
                Assert.Equal("symbols", File.ReadAllText(Path.ChangeExtension(run.Driver, "pdb")));
            }
        }

        [Theory]
        [InlineData("/weave", "SampleDmm.dll", null)]
        [InlineData("/polish", "SampleDmm.dll", "obj")]
        [InlineData("/weave", "Missing.dll", "obj")]
        public void ABadCommandLineIsRefusedWithExitCode2(string action, string input, string intermediate)
        {
            using (BuildToolRun run = new BuildToolRun())
            {
                string inputPath = Path.Combine(run.InputFolder, input);
                int exitCode = intermediate == null ? run.Exe(action, inputPath) : run.Exe(action, inputPath, Path.Combine(run.Folder, intermediate));
                Assert.Equal(2, exitCode);
                Assert.Contains("Invalid Nimbus Build Tool command line.", run.Output);
            }
        }
    }
}

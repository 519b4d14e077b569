using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using ZennoVex.Nimbus.BuildTool;
using ZennoVex.Tests.Tasks;

namespace ZennoVex.Tests.HelpTasks
{
    /// <summary>
    /// The help compiling and installing tasks, each with its Windows program's stand-in put where the task
    /// looks: under %ProgramFiles% (set for this process) or at the path the registry names.
    /// </summary>
    [Collection("Environment")]
    public class HelpTaskTests
    {
        [Fact]
        public void CompileHelp1xLogsTheCompilersWarningsAndErrorsButTheIgnoredOnes()
        {
            string dir = Tools.TempDir(), programFiles = Tools.TempDir();
            Install("hhc", "hhc.exe", programFiles, "HTML Help Workshop");
            string project = Path.Combine(dir, "Driver.hhp");
            File.WriteAllText(project, "[OPTIONS]\nCompiled file=Driver.chm\nContents file=Driver.hhc\n\n[FILES]\ntopic.htm\n");
            File.WriteAllText(Path.Combine(dir, "Driver.hhc"),
                "<ul><li><object type=\"text/sitemap\"><param name=\"Local\" value=\"topic.htm\"></object></ul>");
            File.WriteAllText(Path.Combine(dir, "topic.htm"), "<html><body><a href=\"missing.htm\">more</a></body></html>");

            WithProgramFiles(programFiles, () =>
            {
                var engine = new TestBuildEngine();
                Assert.True(new CompileHelp1x { BuildEngine = engine, HelpProjectFilePath = project }.Execute());
                Assert.Contains("HHC3004: topic.htm: the link to \"missing.htm\" leads to no file.", Assert.Single(engine.Warnings));
                Assert.Contains("Compiled help file: Driver.chm", engine.Messages);
                Assert.True(File.Exists(Path.Combine(dir, "Driver.chm")));

                File.AppendAllText(project, "absent.htm\n");
                engine = new TestBuildEngine();
                Assert.False(new CompileHelp1x { BuildEngine = engine, HelpProjectFilePath = project }.Execute());
                Assert.StartsWith("HHC5003: ", Assert.Single(engine.Errors));

                engine = new TestBuildEngine();
                Assert.True(new CompileHelp1x
                {
                    BuildEngine = engine, HelpProjectFilePath = project, IgnoreWarnings = "HHC3004", IgnoreErrors = "hhc5003"
                }.Execute());
                Assert.Empty(engine.Warnings);
                Assert.Empty(engine.Errors);
            });
        }

        [Fact]
        public void Help2RuntimeIsReportedAndTheRegisteredCompilerRuns()
        {
            const string runtimeKey = @"SOFTWARE\Microsoft\HTMLHelp\2.0\LocalReg\HxDS.Topic", handlerKey = @"mshelp\shell\open\Command";
            string dir = Tools.TempDir(), collection = Path.Combine(dir, "Driver.HxC");
            File.WriteAllText(collection, "<HelpCollection>\n  <CompilerOptions><IncludeFile File=\"Driver.HxF\" /></CompilerOptions>\n</HelpCollection>");
            File.WriteAllText(Path.Combine(dir, "Driver.HxF"), "<HelpFileList>\n  <File Url=\"topic.htm\" />\n</HelpFileList>");
            File.WriteAllText(Path.Combine(dir, "topic.htm"), "<html><head><title>Driver</title></head></html>");
            string createdKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft") == null ? @"SOFTWARE\Microsoft" : runtimeKey;
            try
            {
                var check = new CheckHelp2Runtime { BuildEngine = new TestBuildEngine() };
                Assert.True(check.Execute());
                Assert.False(check.Installed);
                Registry.LocalMachine.CreateSubKey(runtimeKey).Close();
                Assert.True(check.Execute());
                Assert.True(check.Installed);

                var engine = new TestBuildEngine();
                Assert.False(new CompileHelp2x { BuildEngine = engine, HelpCollectionDefinitionPath = collection }.Execute());
                Assert.Single(engine.Errors);

                using (RegistryKey handler = Registry.ClassesRoot.CreateSubKey(handlerKey))
                {
                    handler.SetValue(string.Empty, "\"" + Path.Combine(Tools.Stub("Help2Compiler"), "dexplore.exe") + "\"");
                }

                engine = new TestBuildEngine();
                Assert.True(new CompileHelp2x { BuildEngine = engine, HelpCollectionDefinitionPath = collection }.Execute());
                Assert.Contains("The compiled output is located at Driver.chm.", engine.Messages);
                Assert.True(File.Exists(Path.Combine(dir, "Driver.chm")));

                File.WriteAllText(Path.Combine(dir, "Driver.HxF"),
                    "<HelpFileList>\n  <File Url=\"topic.htm\" />\n  <File Url=\"absent.htm\" />\n</HelpFileList>");
                engine = new TestBuildEngine();
                Assert.False(new CompileHelp2x { BuildEngine = engine, HelpCollectionDefinitionPath = collection }.Execute());
                Assert.Equal("Driver.HxF", Assert.Single(engine.Errors));
                Assert.True(new CompileHelp2x { BuildEngine = new TestBuildEngine(), HelpCollectionDefinitionPath = collection, IgnoreErrors = "4001" }.Execute());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(createdKey, false);
                Registry.ClassesRoot.DeleteSubKeyTree("mshelp", false);
            }
        }

        [Fact]
        public void MergeHelp3ContentInstallsTheBookThroughTheLibraryManager()
        {
            string dir = Tools.TempDir(), programFiles = Tools.TempDir();
            string media = Path.Combine(dir, "HelpContentSetup.msha");
            File.WriteAllText(media, "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head /><body>"
                + "<div class=\"details\"><span class=\"product\">VS</span><span class=\"locale\">en-us</span><span class=\"name\">Sample Driver</span></div>"
                + "<div class=\"package-list\"><div class=\"package\"><span class=\"name\">SampleDriver</span>"
                + "<a class=\"current-link\" href=\"SampleDriver.mshc\">SampleDriver.mshc</a></div></div>"
                + "</body></html>");
            using (var package = new Ionic.Zip.ZipFile())
            {
                package.AddEntry("topic.htm", "<html />");
                package.Save(Path.Combine(dir, "SampleDriver.mshc"));
            }

            WithProgramFiles(programFiles, () =>
            {
                var engine = new TestBuildEngine();
                Assert.False(new MergeHelp3Content { BuildEngine = engine, HelpSourceMediaPath = media, SilentInstall = true }.Execute());
                Assert.Contains("No Help 3 viewer", Assert.Single(engine.Errors));

                string viewer1 = Install("HelpLibManager", "HelpLibManager.exe", programFiles, "Microsoft Help Viewer", "v1.0");
                string viewer2 = Install("HelpLibManager", "HlpCtntMgr.exe", programFiles, "Microsoft Help Viewer", "v2.0");
                engine = new TestBuildEngine();
                Assert.True(new MergeHelp3Content { BuildEngine = engine, HelpSourceMediaPath = media, SilentInstall = true }.Execute(),
                    string.Join("\n", engine.Errors));
                Assert.True(File.Exists(Path.Combine(viewer1, "Library/VS/en-us/Sample Driver/SampleDriver/topic.htm")));
                Assert.Equal(media + "\t", File.ReadAllText(Path.Combine(viewer2, "Library/catalogs.txt")).Trim('\n'));
            });
        }

        /// <summary>Copies a stand-in into a folder made of the parts and returns the folder.</summary>
        private static string Install(string stub, string fileName, params string[] folder)
        {
            string path = Path.Combine(folder);
            Directory.CreateDirectory(path);
            File.Copy(Path.Combine(Tools.Stub(stub), stub + ".exe"), Path.Combine(path, fileName));
            return path;
        }

        private static void WithProgramFiles(string programFiles, Action test)
        {
            string old = Environment.GetEnvironmentVariable("ProgramFiles");
            Environment.SetEnvironmentVariable("ProgramFiles", programFiles);
            try
            {
                test();
            }
            finally
            {
                Environment.SetEnvironmentVariable("ProgramFiles", old);
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;
using ZennoVex.IviDriver.CodeGenerators.Help;
using ZennoVex.IviDriver.ObjectModel;
using ZennoVex.IviDriver.ObjectModel.IviNet;
using ZennoVex.IviNetDriver.ObjectModel;
using ZennoVex.Nimbus.BuildTool;

namespace ZennoVex.Tests.Help
{
    public class IviNetDriverHelpTests
    {
        private static readonly string TemplatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "..", "..", "..", "..", "ZennoVex.IviDriver.CodeGenerators", "templates", "IviNetDriverHtmlTemplate.resx");

        /// <summary>A driver whose root interface has one method, property and event, implemented by the driver class.</summary>
        /// <remarks>IviTestMeter is the instrument class whose root interface tests/ObjectModel declares.</remarks>
        private static Driver Create(string project, string member, params string[] instrumentClasses)
        {
            Driver driver = IviNetDriverFactory.CreateDriver(project, "M1", "Acme", "Acme Instruments", "Acme",
                LxiComplianceLevel.None, instrumentClasses, false, false);
            IviNetInterface root = driver.IviNet.Assembly.RootInterface;
            IviNetType real = IviNetPrimitiveType.FromType(typeof(double));
            IviNetMethod method = new IviNetMethod(member + "Measure", root, real) { HelpSummary = "Measures the " + member + " signal." };
            method.Parameters.Add(new IviNetParameter("count", IviNetPrimitiveType.FromType(typeof(int)), ParameterDirection.In, method)
            {
                HelpSummary = "Number of readings."
            });
            root.Methods.Add(method);
            root.Properties.Add(new IviNetProperty(member + "Range", root, real, PropertyAccess.ReadWrite) { HelpSummary = "The " + member + " range." });
            root.Events.Add(new IviNetEvent(member + "Overload", root, IviNetPrimitiveType.Object) { HelpSummary = "Raised on a " + member + " overload." });
            driver.IviNet.Assembly.RootClass.AddImplementedInterface(root, driver.IviNetTypeCache);
            return driver;
        }

        internal static string Build(Driver driver, string templatePath = null)
        {
            string output = Path.Combine(Path.GetTempPath(), "nethelp-" + Guid.NewGuid().ToString("N"));
            new IviNetDriverHelpBuilder(IviNetDriverHelpFormats.All).BuildHelp(driver, new IviNetDriverHtmlTemplate(templatePath ?? TemplatePath), output, "Help3", false);
            return output;
        }

        private static string Topics(string folder)
        {
            return string.Join("\n", Directory.GetFiles(folder, "*.html").Select(File.ReadAllText));
        }

        [Fact]
        public void BuildHelpWritesTopicsAndHelpFiles()
        {
            // The second driver's event is static; its template carries an image and a boilerplate page.
            Driver scope = Create("Scope7", "Time", "IviTestMeter");
            scope.IviNet.Assembly.RootInterface.Events.Single().IsStatic = true;
            string template = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".resx");
            File.WriteAllText(template, File.ReadAllText(TemplatePath)
                .Replace("&lt;Files /&gt;", "&lt;Files&gt;&lt;File Name=\"logo.png\" Folder=\"bin\" /&gt;&lt;/Files&gt;&lt;Boilerplate&gt;&lt;File Name=\"Support.html\" /&gt;&lt;/Boilerplate&gt;")
                .Replace("</root>", "<data name=\"logo.png\" type=\"System.Byte[], mscorlib\"><value>iVBORw0K</value></data>"
                    + "<data name=\"Support.html\"><value>&lt;html&gt;&lt;head&gt;&lt;title&gt;Support&lt;/title&gt;&lt;/head&gt;&lt;body&gt;Call us.&lt;/body&gt;&lt;/html&gt;</value></data></root>"));
            string first = Build(Create("DMM2030", "Volt"));
            string second = Build(scope, template);
            try
            {
                string topics = Topics(first);
                foreach (string text in new[]
                {
                    "IDMM2030", "DMM2030", "VoltMeasure", "Measures the Volt signal.", "Number of readings.", "VoltRange", "The Volt range.", "VoltOverload",
                    "Raised on a Volt overload."
                })
                {
                    Assert.Contains(text, topics);
                }

                Assert.DoesNotContain("VoltMeasure", Topics(second));
                Assert.Contains("TimeMeasure", Topics(second));
                Assert.Contains("IIviTestMeter", Topics(second));
                Assert.Matches("TimeOverload Shared Shared .*TimeOverload static static", Topics(second).Replace("\n", " "));
                Assert.Equal(Convert.FromBase64String("iVBORw0K"), File.ReadAllBytes(Path.Combine(second, "bin", "logo.png")));
                Assert.Contains("Call us.", File.ReadAllText(Path.Combine(second, "bin", "Support.html")));

                Assert.Contains("VoltMeasure", File.ReadAllText(Path.Combine(first, "DMM2030.hhc")));
                Assert.True(File.Exists(Path.Combine(first, "DMM2030.hhp")));
                Assert.Contains("VoltMeasure", File.ReadAllText(Path.Combine(first, "DMM2030.hhk")));
                // Every link of a page, member links included, reaches a page of the help, in Help 1 and in Help 3.
                foreach (string folder in new[] { first, Path.Combine(first, "Help3", "help3") })
                {
                    string[] links = Directory.GetFiles(folder, "*.html")
                        .SelectMany(f => Regex.Matches(File.ReadAllText(f), "href=\"([^\"#:]+)\"").Cast<Match>().Select(m => m.Groups[1].Value)).ToArray();
                    Assert.Contains(links, l => l.StartsWith("Acme.DMM2030.IDMM2030.", StringComparison.Ordinal));
                    Assert.All(links, l => Assert.True(File.Exists(Path.Combine(folder, l)), l));
                }

                Assert.Contains("VoltRange", File.ReadAllText(Path.Combine(first, "{!DMM2030}.hxt")));
                string[] help3 = Directory.GetFiles(Path.Combine(first, "Help3", "help3"));
                Assert.NotEmpty(help3);
                help3.ToList().ForEach(f => XDocument.Load(f));
                Assert.True(File.Exists(Path.Combine(first, "Help3", "HelpContentSetup.msha")));
            }
            finally
            {
                Directory.Delete(first, true);
                Directory.Delete(second, true);
                File.Delete(template);
            }
        }

        [Fact]
        public void TaskStopsAtTheImporterSchemas()
        {
            // GenerateIviNetDriverHelp imports the saved project with XmlImporter, whose schema resource names are
            // hidden, so the task stops before the help builder runs.
            string output = Path.Combine(Path.GetTempPath(), "nethelp-" + Guid.NewGuid().ToString("N"));
            string project = Path.GetTempFileName();
            File.WriteAllText(project, Create("DMM2030", "Volt").SaveToXml());
            var engine = new TestBuildEngine();
            var task = new GenerateIviNetDriverHelp
            {
                BuildEngine = engine, ProjectFilePath = project, TemplateFilePath = TemplatePath, OutputFolderPath = output, Help3ContentPath = "Help3"
            };
            try
            {
                var error = Assert.Throws<TypeInitializationException>(() => task.Execute());
                Assert.Contains("XmlImporter", error.TypeName);
                Assert.Empty(Directory.GetFiles(output));
                Assert.Contains(engine.Messages, m => m.Contains("using template file '" + TemplatePath + "'") && m.Contains("output folder '" + output + "'"));
            }
            finally
            {
                File.Delete(project);
                Directory.Delete(output, true);
            }
        }
    }
}

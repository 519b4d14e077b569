using System;
using Xunit;
using ZennoVex.IviDriver.CodeGenerators;

namespace ZennoVex.Tests.Generators
{
    public class SolutionFileGeneratorTests
    {
        private static readonly Guid DriverGuid = new Guid("6a3c1f52-8d1e-4b7a-9e44-0c5d2b7f1a10");
        private static readonly Guid CppProjectType = new Guid("8bc9ceb8-8b4a-11d0-8d11-00a0c91bc942");

        private static SolutionFileInfo[] Projects()
        {
            return new[]
            {
                new SolutionFileInfo(DriverGuid, CppProjectType, "Acme34401", @"Acme34401\Acme34401.vcproj",
                    new SolutionFileProjectConfigurationInfo(DriverGuid, "Debug", "Win32", "Win32", true),
                    new SolutionFileProjectConfigurationInfo(DriverGuid, "Release", "x64", "x64", false)),
            };
        }

        [Theory]
        [InlineData(VisualStudioVersion.Dev8, "Format Version 9.00")]
        [InlineData(VisualStudioVersion.Dev9, "Format Version 10.00")]
        [InlineData(VisualStudioVersion.Dev10, "Format Version 11.00")]
        public void ListsProjectsForEachVersion(VisualStudioVersion version, string format)
        {
            string sln = new SolutionFileGenerator().GetFileContent(Projects(), version);

            Assert.Contains(format, sln);
            Assert.Contains("Project(\"{8bc9ceb8-8b4a-11d0-8d11-00a0c91bc942}\") = \"Acme34401\", \"Acme34401\\Acme34401.vcproj\", "
                + "\"{6a3c1f52-8d1e-4b7a-9e44-0c5d2b7f1a10}\"\r\nEndProject", sln);
            Assert.Contains("{6a3c1f52-8d1e-4b7a-9e44-0c5d2b7f1a10}.Debug|Win32.Build.0 = Debug|Win32", sln);
            Assert.Contains("{6a3c1f52-8d1e-4b7a-9e44-0c5d2b7f1a10}.Release|x64.ActiveCfg = Release|x64", sln);
            Assert.DoesNotContain("Release|x64.Build.0", sln);
            Assert.DoesNotContain("<%", sln);
        }

        [Fact]
        public void UnsupportedVersionRaisesItsError()
        {
            var error = Assert.Throws<InvalidOperationException>(() => new SolutionFileGenerator().GetFileContent(Projects(), (VisualStudioVersion)11));
            Assert.Contains("not supported", error.Message);
        }
    }
}

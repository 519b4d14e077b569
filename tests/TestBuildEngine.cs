using System.Collections;
using System.Collections.Generic;
using Microsoft.Build.Framework;

namespace ZennoVex.Tests
{
    /// <summary>Collects what a task logs, as MSBuild would.</summary>
    internal sealed class TestBuildEngine : IBuildEngine
    {
        public readonly List<string> Errors = new List<string>();
        public readonly List<string> Warnings = new List<string>();
        public readonly List<string> Messages = new List<string>();

        public bool ContinueOnError => false;
        public int LineNumberOfTaskNode => 0;
        public int ColumnNumberOfTaskNode => 0;
        public string ProjectFileOfTaskNode => "test.proj";

        public bool BuildProjectFile(string projectFileName, string[] targetNames, IDictionary globalProperties, IDictionary targetOutputs) => false;
        public void LogCustomEvent(CustomBuildEventArgs e) => Messages.Add(e.Message);
        public void LogErrorEvent(BuildErrorEventArgs e) => Errors.Add(e.Message);
        public void LogMessageEvent(BuildMessageEventArgs e) => Messages.Add(e.Message);
        public void LogWarningEvent(BuildWarningEventArgs e) => Warnings.Add(e.Message);
    }
}

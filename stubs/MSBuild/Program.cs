// Stand-in for MSBuild.exe (EvaluateProperties starts it from MSBuildBinPath): it hands the same
// command line to Mono's xbuild, found on PATH, and returns xbuild's exit code.
using System;
using System.Diagnostics;
using System.Linq;

internal static class Program
{
    private static int Main(string[] args)
    {
        var startInfo = new ProcessStartInfo("xbuild", string.Join(" ", args.Select(Quote))) { UseShellExecute = false };
        using (var process = Process.Start(startInfo))
        {
            process.WaitForExit();
            return process.ExitCode;
        }
    }

    private static string Quote(string arg)
    {
        return arg.Length > 0 && arg.IndexOfAny(new[] { ' ', '\t', '"' }) < 0 ? arg : "\"" + arg.Replace("\"", "\\\"") + "\"";
    }
}

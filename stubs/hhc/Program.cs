// Stand-in for HTML Help Workshop's hhc.exe: only "hhc <project.hhp>", the call CompileHelp1x makes from
// the project's folder. It reads the project's [OPTIONS] and [FILES], checks that every file is there and
// that every local link of a topic, contents or index file leads to a file, and writes the compiled file
// as a zip archive of the project's files (not the real .chm format). Messages follow the form
// "HHCnnnn: Warning|Error: text", and "Compiling <folder>\<file>.chm" names the output.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;

internal static class Program
{
    private static readonly Regex Link = new Regex(@"(?:href|src)\s*=\s*""(?<t>[^""]*)""|<param\s+name=""Local""\s+value=""(?<t>[^""]*)""",
        RegexOptions.IgnoreCase);

    private static int Main(string[] args)
    {
        Console.WriteLine("HTML Help compiler stand-in");
        if (args.Length != 1 || !File.Exists(args[0]))
        {
            Console.WriteLine("HHC5010: Error: Cannot open \"{0}\". Compilation stopped.", args.FirstOrDefault());
            return 1;
        }

        var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        var files = new List<string>();
        string section = null;
        foreach (string line in File.ReadAllLines(args[0]).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith(";")))
        {
            if (line.StartsWith("["))
            {
                section = line.ToUpperInvariant();
            }
            else if (section == "[OPTIONS]" && line.Contains("="))
            {
                options[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
            }
            else if (section == "[FILES]")
            {
                files.Add(line.Replace('\\', Path.DirectorySeparatorChar));
            }
        }

        string output;
        if (!options.TryGetValue("Compiled file", out output))
        {
            output = Path.GetFileNameWithoutExtension(args[0]) + ".chm";
        }

        files.AddRange(new[] { "Contents file", "Index file" }.Where(options.ContainsKey).Select(k => options[k].Replace('\\', Path.DirectorySeparatorChar)));
        Console.WriteLine("Compiling {0}\\{1}", Environment.CurrentDirectory, output);

        int errors = 0;
        foreach (string file in files.Distinct(StringComparer.OrdinalIgnoreCase))
        {
            if (!File.Exists(file))
            {
                Console.WriteLine("HHC5003: Error: Compilation failed: the file \"{0}\" cannot be found.", file);
                errors++;
                continue;
            }

            foreach (Match link in Link.Matches(File.ReadAllText(file)))
            {
                string target = link.Groups["t"].Value.Split('#')[0].Replace('\\', Path.DirectorySeparatorChar);
                if (target.Length > 0 && !target.Contains(":") && !File.Exists(Path.Combine(Path.GetDirectoryName(file), target)))
                {
                    Console.WriteLine("HHC3004: Warning: {0}: the link to \"{1}\" leads to no file.", file, target);
                }
            }
        }

        if (errors > 0)
        {
            return 1;
        }

        File.Delete(output);
        using (ZipArchive archive = ZipFile.Open(output, ZipArchiveMode.Create))
        {
            foreach (string file in files.Distinct(StringComparer.OrdinalIgnoreCase))
            {
                archive.CreateEntryFromFile(file, file.Replace(Path.DirectorySeparatorChar, '/'));
            }
        }

        Console.WriteLine("{0} files compiled into {1}, {2:N0} bytes.", files.Count, output, new FileInfo(output).Length);
        return 0;
    }
}

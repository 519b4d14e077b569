// Stand-in for the Help 2 compiler: only "hxcomp [-w] [-e] <collection.HxC> <output>", the call CompileHelp2x
// makes from the collection's folder. It reads the files that the .HxC names (File attributes, e.g. an
// IncludeFile .HxF, TOCDef .HxT, KeywordIndexDef .HxK) and the topics an .HxF lists (File Url), checks
// that each exists and that each topic has a title, and writes <output> as a zip archive of them
// (not the real Help 2 format). Its messages go to the console, with CRLF line breaks:
//   "HXCMUL3001: <file>(line,col) : warning : text" (left out with -w),
//   "error HXC4001: <file>(line,col) : error : text" (the location only with -e),
// then the summary "Compile time: ..." and the output file's name.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

internal static class Program
{
    private static int Main(string[] args)
    {
        Stopwatch watch = Stopwatch.StartNew();
        bool noWarnings = args.Contains("-w"), extended = args.Contains("-e");
        string[] files = args.Where(a => !a.StartsWith("-")).ToArray();
        if (files.Length != 2)
        {
            Console.WriteLine("Usage: hxcomp [-w] [-e] <collection.HxC> <output>");
            return 1;
        }

        var log = new StringBuilder();
        var content = new List<string>();
        int errors = 0;
        Action<string, IXmlLineInfo, string> error = (file, at, text) =>
        {
            log.AppendFormat("error HXC4001: {0} : error : {1}\r\n",
                extended ? string.Format("{0}({1},{2})", file, at.LineNumber, at.LinePosition) : file, text);
            errors++;
        };
        Action<string, string> warning = (file, text) =>
        {
            if (!noWarnings)
            {
                log.AppendFormat("HXCMUL3001: {0}(1,1) : warning : {1}\r\n", file, text);
            }
        };

        if (!File.Exists(files[0]))
        {
            log.AppendFormat("error HXC4002: {0}(1,1) : error : The collection cannot be opened.\r\n", files[0]);
            Console.Write(log.ToString());
            return 1;
        }

        content.Add(files[0]);
        foreach (XAttribute reference in XDocument.Load(files[0], LoadOptions.SetLineInfo).Descendants().Attributes("File"))
        {
            string file = reference.Value.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(file))
            {
                error(files[0], reference.Parent, "The file " + reference.Value + " cannot be found.");
                continue;
            }

            content.Add(file);
            foreach (XAttribute topic in XDocument.Load(file, LoadOptions.SetLineInfo).Descendants("File").Attributes("Url"))
            {
                string topicFile = topic.Value.Replace('\\', Path.DirectorySeparatorChar);
                if (!File.Exists(topicFile))
                {
                    error(file, topic.Parent, "The topic " + topic.Value + " cannot be found.");
                }
                else if (!content.Contains(topicFile))
                {
                    content.Add(topicFile);
                }
            }
        }

        string[] topics = content.Where(f => Regex.IsMatch(f, @"\.html?$", RegexOptions.IgnoreCase)).ToArray();
        string html = string.Concat(topics.Select(File.ReadAllText));
        foreach (string topic in topics.Where(t => !Regex.IsMatch(File.ReadAllText(t), @"<title>\s*\S", RegexOptions.IgnoreCase)))
        {
            warning(topic, "The topic has no title.");
        }

        string output = files[1];
        if (errors == 0)
        {
            File.Delete(output);
            using (ZipArchive archive = ZipFile.Open(output, ZipArchiveMode.Create))
            {
                content.ForEach(f => archive.CreateEntryFromFile(f, f.Replace(Path.DirectorySeparatorChar, '/')));
            }
        }

        log.AppendFormat("Compile time: {0} minutes, {1} seconds\r\n", (int)watch.Elapsed.TotalMinutes, watch.Elapsed.Seconds);
        log.AppendFormat("{0} Topics\r\n", topics.Length);
        log.AppendFormat("{0} Local links\r\n", Regex.Matches(html, @"href\s*=\s*""(?![a-z]+:)", RegexOptions.IgnoreCase).Count);
        log.AppendFormat("{0} Internet links\r\n", Regex.Matches(html, @"href\s*=\s*""https?:", RegexOptions.IgnoreCase).Count);
        log.AppendFormat("{0} Graphics\r\n\r\n", Regex.Matches(html, @"<img\b", RegexOptions.IgnoreCase).Count);
        log.Append(errors == 0 ? output : "-");
        Console.Write(log.ToString());
        return errors == 0 ? 0 : 1;
    }
}

// Stand-in for the Help Viewer library managers (HelpLibManager.exe of Help Viewer 1.x, HlpCtntMgr.exe of
// 2.x; one program for both): only the calls MergeHelp3Content makes. Its library is the folder "Library"
// beside it.
//   /v2 /addc /c <catalog> /d <locale> /s <folder>    adds the catalog Library/<catalog>/<locale>
//   /v2 [/silent] /u <media.msha>                     installs the book of a Help 3 media source: each
//       package (.mshc, a zip archive) that its package list links is unpacked into
//       Library/<product>/<locale>/<book name>/<package>; without /silent it reports its progress
//   [/silent] /catalogname:<name> /title:<title>      registers a catalog name in Library/catalogs.txt
//   [/silent] /catalogname:<name> /unregister         removes it again; exit code 200 when it is not there
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

internal static class Program
{
    private static readonly string Library = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Library");

    private static int Main(string[] args)
    {
        bool silent = args.Contains("/silent");
        Func<string, string> option = name => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
        Func<string, string> colonOption = name => args.Where(a => a.StartsWith(name + ":")).Select(a => a.Substring(name.Length + 1)).FirstOrDefault();
        string catalogs = Path.Combine(Library, "catalogs.txt");
        try
        {
            if (args.Contains("/addc"))
            {
                string catalog = Path.Combine(Library, option("/c"), option("/d"));
                Directory.CreateDirectory(catalog);
                File.WriteAllText(Path.Combine(catalog, "source.txt"), option("/s"));
                Console.WriteLine("Catalog {0} ({1}) added.", option("/c"), option("/d"));
                return 0;
            }

            if (args.Contains("/u"))
            {
                return Install(option("/u"), silent);
            }

            string name = colonOption("/catalogname");
            string[] registered = File.Exists(catalogs) ? File.ReadAllLines(catalogs) : new string[0];
            if (name != null && args.Contains("/unregister"))
            {
                if (!registered.Any(l => l.Split('\t')[0] == name))
                {
                    Console.WriteLine("The catalog {0} is not registered.", name);
                    return 200;
                }

                File.WriteAllLines(catalogs, registered.Where(l => l.Split('\t')[0] != name));
                return 0;
            }

            if (name != null && colonOption("/title") != null)
            {
                Directory.CreateDirectory(Library);
                File.WriteAllLines(catalogs, registered.Where(l => l.Split('\t')[0] != name).Concat(new[] { name + "\t" + colonOption("/title") }));
                return 0;
            }

            Console.WriteLine("Unknown command: {0}", string.Join(" ", args));
            return 1;
        }
        catch (Exception x)
        {
            Console.WriteLine(x.Message);
            return 1;
        }
    }

    private static int Install(string mediaPath, bool silent)
    {
        XDocument media = XDocument.Load(mediaPath);
        Func<XElement, string, string> span = (parent, name) => parent.Descendants()
            .Where(e => e.Name.LocalName == "span" && (string)e.Attribute("class") == name).Select(e => e.Value.Trim()).FirstOrDefault();
        XElement details = media.Descendants().First(e => (string)e.Attribute("class") == "details");
        string catalog = Path.Combine(Library, span(details, "product"), span(details, "locale"));
        if (!Directory.Exists(catalog))
        {
            Console.WriteLine("The catalog {0} ({1}) does not exist.", span(details, "product"), span(details, "locale"));
            return 1;
        }

        string book = Path.Combine(catalog, span(details, "name"));
        foreach (XElement package in media.Descendants().Where(e => (string)e.Attribute("class") == "package"))
        {
            string file = package.Descendants().First(e => (string)e.Attribute("class") == "current-link").Attribute("href").Value;
            string target = Path.Combine(book, Path.GetFileNameWithoutExtension(file));
            if (!silent)
            {
                Console.WriteLine("Installing {0}: {1}", span(details, "name"), span(package, "name"));
            }

            if (Directory.Exists(target))
            {
                Directory.Delete(target, true);
            }

            ZipFile.ExtractToDirectory(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(mediaPath)), file), target);
        }

        if (!silent)
        {
            Console.WriteLine("{0} installed.", span(details, "name"));
        }

        return 0;
    }
}

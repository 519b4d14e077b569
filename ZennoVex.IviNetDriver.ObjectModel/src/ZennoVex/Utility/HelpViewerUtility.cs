namespace ZennoVex.Utility
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Finds the installed Help Viewer versions and their library managers, and reads Help 3 media
    /// sources (.msha files).
    /// </summary>
    public static class HelpViewerUtility
    {
        /// <summary>
        /// Gets a value indicating whether the library manager of Help Viewer 1.x is installed.
        /// </summary>
        public static bool IsHelpViewer1xInstalled
        {
            get { return File.Exists(Help1xLibManagerPath); }
        }

        /// <summary>
        /// Gets a value indicating whether the library manager of Help Viewer 2.0 is installed.
        /// </summary>
        public static bool IsHelpViewer20Installed
        {
            get { return File.Exists(Help20LibManagerPath); }
        }

        /// <summary>
        /// Gets a value indicating whether the library manager of Help Viewer 2.1 is installed.
        /// </summary>
        public static bool IsHelpViewer21Installed
        {
            get { return File.Exists(Help21LibManagerPath); }
        }

        /// <summary>
        /// Gets the path of the Help Viewer 1.x library manager.
        /// </summary>
        public static string Help1xLibManagerPath
        {
            get { return GetLibManagerPath("v1.0", "HelpLibManager.exe"); }
        }

        /// <summary>
        /// Gets the path of the Help Viewer 2.0 content manager.
        /// </summary>
        public static string Help20LibManagerPath
        {
            get { return GetLibManagerPath("v2.0", "HlpCtntMgr.exe"); }
        }

        /// <summary>
        /// Gets the path of the Help Viewer 2.1 content manager.
        /// </summary>
        public static string Help21LibManagerPath
        {
            get { return GetLibManagerPath("v2.1", "HlpCtntMgr.exe"); }
        }

        /// <summary>
        /// Reads the details of a Help 3 media source: the product's library (catalog) name, its
        /// locale, the folder that holds the packages and the book's title. On failure the
        /// message tells why.
        /// </summary>
        public static bool ParseHelp3MediaSource(string mediaSourcePath, out string devLibName, out string locLibName, out string attachPath,
            out string progressWindowTitle, out string message)
        {
            devLibName = locLibName = attachPath = progressWindowTitle = message = null;
            try
            {
                XDocument details = XDocument.Load(mediaSourcePath);
                devLibName = GetDetail(details, "product");
                locLibName = GetDetail(details, "locale");
                progressWindowTitle = GetDetail(details, "name");
                attachPath = Path.GetDirectoryName(Path.GetFullPath(mediaSourcePath));
                return true;
            }
            catch (Exception x)
            {
                message = x.Message;
                return false;
            }
        }

        /// <summary>
        /// The text of the media source's span of the class, e.g. &lt;span class="locale"&gt;en-us&lt;/span&gt;.
        /// </summary>
        private static string GetDetail(XDocument details, string name)
        {
            XElement span = details.Descendants().FirstOrDefault(e => e.Name.LocalName == "span" && (string)e.Attribute("class") == name);
            if (span == null || span.Value.Trim().Length == 0)
            {
                throw new FormatException(string.Format("The media source gives no {0}.", name));
            }

            return span.Value.Trim();
        }

        private static string GetLibManagerPath(string version, string fileName)
        {
            return Path.Combine(Environment.ExpandEnvironmentVariables("%ProgramFiles%"), "Microsoft Help Viewer", version, fileName);
        }
    }
}

namespace ZennoVex.Utility
{
    using System;
    using System.IO;

    /// <summary>
    /// Locations of the installed tools and templates the generators use.
    /// </summary>
    public static class NimbusPaths
    {
        /// <summary>
        /// Gets the folder of the installed IVI driver help templates: Templates\Help next to this assembly.
        /// </summary>
        public static string IviDriverHelpTemplatesDir
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(NimbusPaths).Assembly.Location), "Templates", "Help"); }
        }

        /// <summary>
        /// Gets the path of the Help 2 viewer (Document Explorer).
        /// </summary>
        public static string DocumentExplorerPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Microsoft Shared", "Help 8", "dexplore.exe"); }
        }

        /// <summary>
        /// Gets the folder of the Help 2 registration tool.
        /// </summary>
        public static string Help20RegistrationPath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(NimbusPaths).Assembly.Location), "H2Reg"); }
        }
    }
}

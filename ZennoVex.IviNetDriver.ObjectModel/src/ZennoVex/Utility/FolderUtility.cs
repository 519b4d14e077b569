namespace ZennoVex.Utility
{
    using System.IO;

    /// <summary>
    /// Folder helpers for the tasks and generators that write files.
    /// </summary>
    public static class FolderUtility
    {
        /// <summary>
        /// Creates the folder, and any missing parent folders, unless it already exists.
        /// </summary>
        public static void EnsureExists(string folderPath)
        {
            Directory.CreateDirectory(folderPath);
        }

        /// <summary>
        /// Creates the folder that will hold the file, unless it already exists.
        /// </summary>
        public static void EnsureContainingFolderExists(string filePath)
        {
            EnsureExists(Path.GetDirectoryName(Path.GetFullPath(filePath)));
        }
    }
}

/*
 * Static helpers for files in the local data folder: path building, existence checks, deletion,
 * reading lines, and writes that first create any missing parent folder.
 */
using System.Collections.Generic;
using System.IO;

namespace Game.DownloadPlugin.Download.Manager
{
    /// <summary>
    /// files under the local data folder (ProjectSystemInfo.LocalPathWrite)
    /// </summary>
    public class FileManager
    {
        /// <summary>
        /// the full path of a file in the local data folder; a full path is returned as it is
        /// </summary>
        public static string PathFormat(string fileName)
        {
            // Plain concatenation without a separator; a path that already starts with
            // LocalPathWrite is returned as is, so calling PathFormat twice gives the same path.
            if (fileName.StartsWith(ProjectSystemInfo.LocalPathWrite))
            {
                return fileName;
            }
            return ProjectSystemInfo.LocalPathWrite + fileName;
        }

        public static bool Exists(string path)
        {
            return File.Exists(path);
        }

        public static bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public static void DeleteFile(string path)
        {
            // Deleting a missing file does nothing.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static void DeleteFolder(string path)
        {
            // Recursive, so everything inside is removed; Directory.Delete throws when the folder
            // does not exist.
            Directory.Delete(path, true);
        }

        public static void AppendAllText(string path, string text)
        {
            CreateFolder(path);
            File.AppendAllText(path, text);
        }

        public static List<string> ReadLines(string path)
        {
            List<string> list = new List<string>();
            foreach (string line in File.ReadAllLines(path))
            {
                // Drops only zero-length lines; lines holding spaces are kept.
                if (line.Length > 0)
                {
                    list.Add(line);
                }
            }
            return list;
        }

        public static void WriteAllBytes(string path, byte[] bytes)
        {
            CreateFolder(path);
            File.WriteAllBytes(path, bytes);
        }

        private static void CreateFolder(string path)
        {
            // GetDirectoryName gives null or empty for a bare file name or a root, and then
            // nothing is created; CreateDirectory does nothing for an existing folder.
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }
    }
}

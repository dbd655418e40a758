// Plain stand-in for the Windows shell's COM object Folder (Shell32), as the client reaches it on
// the recycle bin: Items() and GetDetailsOf() with the recycle bin's columns (0 name, 1 original
// location, 2 date deleted, 3 size, 4 item type, 5 date modified).
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Shell32
{
    public class Folder
    {
        private readonly string _path;

        internal Folder(string path)
        {
            _path = path;
        }

        /// <summary>The deleted entries, one per subfolder of the kept folder that still holds one.</summary>
        public FolderItems Items()
        {
            return new FolderItems(new DirectoryInfo(_path).GetDirectories()
                .Select(x => x.GetFileSystemInfos().FirstOrDefault(y => y.Name != RecycleBin.cInfoFileName))
                .Where(x => x != null)
                .Select(x => new FolderItem(x)));
        }

        /// <summary>The text of a detail column, as the shell writes dates: "yyyy/M/d H:mm".</summary>
        public string GetDetailsOf(object vItem, int iColumn)
        {
            FileSystemInfo tEntry = ((FolderItem)vItem).Entry;
            switch (iColumn)
            {
                case 0:
                    return tEntry.Name;
                case 1:
                    return ReadInfo(tEntry, 0) ?? string.Empty;
                case 2:
                    string tDeleted = ReadInfo(tEntry, 1);
                    DateTime tTime = tDeleted != null ? DateTime.Parse(tDeleted, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                        : Directory.GetCreationTime(Path.GetDirectoryName(tEntry.FullName));
                    return FormatTime(tTime);
                case 3:
                    return tEntry is FileInfo tFile ? tFile.Length.ToString(CultureInfo.InvariantCulture) : string.Empty;
                case 4:
                    return tEntry is FileInfo ? tEntry.Extension.TrimStart('.').ToUpperInvariant() + " 文件" : "文件夹";
                case 5:
                    return FormatTime(tEntry.LastWriteTime);
                default:
                    return string.Empty;
            }
        }

        private static string FormatTime(DateTime time)
        {
            return time.ToString("yyyy/M/d H:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>A line of the entry's information file; null when there is none.</summary>
        private static string ReadInfo(FileSystemInfo entry, int line)
        {
            string tInfoPath = Path.Combine(Path.GetDirectoryName(entry.FullName), RecycleBin.cInfoFileName);
            if (!File.Exists(tInfoPath))
            {
                return null;
            }
            string[] tLines = File.ReadAllLines(tInfoPath);
            return tLines.Length > line ? tLines[line] : null;
        }
    }
}

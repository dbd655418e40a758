// Plain stand-in for the Windows shell's COM object FolderItem (Shell32): an entry of a Folder,
// with its Name and Size (0 for a folder, as the shell answers).
using System.IO;

namespace Shell32
{
    public class FolderItem
    {
        internal FolderItem(FileSystemInfo entry)
        {
            Entry = entry;
        }

        internal FileSystemInfo Entry { get; }

        public string Name
        {
            get { return Entry.Name; }
        }

        public long Size
        {
            get { return Entry is FileInfo tFile ? tFile.Length : 0; }
        }
    }
}

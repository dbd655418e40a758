// Plain stand-in for the Windows recycle bin as Shell32 shows it: a folder kept in the local
// application data. Each deleted entry lies in a subfolder of its own, under its original name,
// beside a text file "$I" that holds the directory it was deleted from (line 1) and the time of
// deletion (line 2, round-trip format).
using System;
using System.IO;

namespace Shell32
{
    internal static class RecycleBin
    {
        /// <summary>The name of the information file beside each deleted entry.</summary>
        internal const string cInfoFileName = "$I";

        /// <summary>%LOCALAPPDATA%\Shell32\RecycleBin, created on first use.</summary>
        internal static string FolderPath
        {
            get
            {
                string tPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Shell32", "RecycleBin");
                Directory.CreateDirectory(tPath);
                return tPath;
            }
        }
    }
}

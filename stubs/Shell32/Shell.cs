// Plain stand-in for the Windows shell's COM object Shell (Shell32, "Shell.Application"), as the
// client reaches it: NameSpace(10), the recycle bin, only.
namespace Shell32
{
    public class Shell
    {
        /// <summary>ssfBITBUCKET: the recycle bin.</summary>
        private const int cBitBucket = 10;

        /// <summary>
        /// The folder of a special-folder number; only the recycle bin (10) is known, any other
        /// answers null as the shell does for a folder it cannot open.
        /// </summary>
        public Folder NameSpace(object vDir)
        {
            if (vDir is int tSpecialFolder && tSpecialFolder == cBitBucket)
            {
                return new Folder(RecycleBin.FolderPath);
            }
            return null;
        }
    }
}

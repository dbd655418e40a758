// Plain stand-in for the Windows Script Host's COM object WshShell (IWshRuntimeLibrary), as the
// client reaches it: CreateShortcut only.
namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        /// <summary>
        /// The shortcut kept in the file at pathLink (an IWshShortcut), read if the file exists, as
        /// the shell opens an existing shortcut.
        /// </summary>
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }
}

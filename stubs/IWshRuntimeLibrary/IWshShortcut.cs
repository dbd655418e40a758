// Plain stand-in for the Windows Script Host's COM interface IWshShortcut (IWshRuntimeLibrary):
// a shortcut is a small text file whose first line is the target path.
using System.IO;
using System.Linq;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        /// <summary>The path the shortcut points to; empty when the file holds none.</summary>
        string TargetPath { get; }
    }

    internal sealed class WshShortcut : IWshShortcut
    {
        private readonly string _pathLink;

        internal WshShortcut(string pathLink)
        {
            _pathLink = pathLink;
        }

        public string TargetPath
        {
            get { return File.Exists(_pathLink) ? File.ReadLines(_pathLink).FirstOrDefault()?.Trim() ?? string.Empty : string.Empty; }
        }
    }
}

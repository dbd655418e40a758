// Stand-in for the maker's Lorrenia.GUI: HFile checks a file title typed by the user and writes a
// file size for people to read.
using System;
using System.Globalization;
using System.Linq;

namespace Lorrenia.GUI
{
    public static class HFile
    {
        private const int cMaxFileTitleLength = 255;

        // The characters Windows refuses in a file name (besides the control characters).
        private const string cInvalidChars = "\\/:*?\"<>|";

        private static readonly string[] ReservedNames =
        {
            "CON", "PRN", "AUX", "NUL",
            "COM1", "COM2", "COM3", "COM4", "COM5", "COM6", "COM7", "COM8", "COM9",
            "LPT1", "LPT2", "LPT3", "LPT4", "LPT5", "LPT6", "LPT7", "LPT8", "LPT9",
        };

        private static readonly string[] SizeUnits = { "KB", "MB", "GB", "TB", "PB" };

        /// <summary>
        /// Checks a file or folder name. Returns the error text that starts with the caption, or
        /// null when the name is valid.
        /// </summary>
        public static string IsFileTitleValid(string title, string caption)
        {
            if (string.IsNullOrWhiteSpace(title))
                return caption + "不能为空！";
            if (title.Length > cMaxFileTitleLength)
                return caption + "不能超过" + cMaxFileTitleLength + "个字符！";
            if (title.Any(ch => ch < ' ' || cInvalidChars.IndexOf(ch) >= 0))
                return caption + "不能包含下列字符：\\ / : * ? \" < > |";
            var name = title.Split('.')[0].TrimEnd();
            if (ReservedNames.Contains(name, StringComparer.OrdinalIgnoreCase))
                return caption + "不能是系统保留的名称“" + name + "”！";
            return null;
        }

        /// <summary>
        /// For example 512 → "512 B", 1258291 → "1.2 MB".
        /// </summary>
        public static string GetSizeForHumanReading(long bytes)
        {
            if (Math.Abs(bytes) < 1024)
                return bytes.ToString(CultureInfo.InvariantCulture) + " B";
            double size = bytes;
            int unit = -1;
            do
            {
                size /= 1024;
                unit++;
            } while (Math.Abs(size) >= 1024 && unit < SizeUnits.Length - 1);
            return size.ToString("0.#", CultureInfo.InvariantCulture) + " " + SizeUnits[unit];
        }
    }
}

/*
 * Chooses an icon for an entry from two bound values: a flag saying whether it is a file, and its
 * name. Directories always get the directory icon. For files, the extension is taken from the name
 * and matched against a set of known extensions first, then against groups of related extensions.
 * A file with no recognised extension gets the generic icon. The chosen image is loaded from the
 * application's resources.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;


namespace C_Client
{
	/// <summary>转文件类型图标的转换器。</summary>
	[ValueConversion(typeof(object[]), typeof(BitmapFrame))]
	public class FileEntryIconMultiConverter : IMultiValueConverter
	{
		#region IMultiValueConverter 接口[实现]

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Returning null while bindings are unset leaves the image empty until real values
			// arrive.
			if (values.Any(x => x == DependencyProperty.UnsetValue))
			{
				return null;
			}
			var isFile = (bool)values[0];
			var name = (string)values[1];
			var ext = (string)null;
			// Only the text after the last dot counts: "archive.tar.gz" gives "gz", and
			// "Report.DOCX" gives "docx" because the result is lowercased.
			var lastDotIndex = name.LastIndexOf('.');
			// With no dot at all, ext stays null; it then matches nothing below, so a file without
			// an extension gets the generic icon.
			if (lastDotIndex != -1)
			{
				ext = name.Substring(lastDotIndex + 1).ToLower();
			}
			var iconUri = (Uri)null;
			if (isFile)
			{
				// This list is checked first. Each of its extensions has its own image named after
				// it, so "pdf" loads "pdf.png".
				if (c_extensions.Contains(ext))
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/" + ext + ".png", UriKind.Relative);
				}
				else if (ext == "eot" || ext == "otf" || ext == "ttf" || ext == "fon" || ext == "font" || ext == "ttc" || ext == "woff")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/font.png", UriKind.Relative);
				}
				else if (ext == "doc" || ext == "docx")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/word.png", UriKind.Relative);
				}
				else if (ext == "xls" || ext == "xlsx")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/excel.png", UriKind.Relative);
				}
				else if (ext == "ppt" || ext == "pptx")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/power_point.png", UriKind.Relative);
				}
				else if (ext == "htm" || ext == "html" || ext == "mht")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/html.png", UriKind.Relative);
				}
				else if (ext == "mhtml" || ext == "mht")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/mhtml.png", UriKind.Relative);
				}
				else if (ext == "txt" || ext == "csv" || ext == "tsv")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/text.png", UriKind.Relative);
				}
				else if (ext == "m" || ext == "mat")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/matlab.png", UriKind.Relative);
				}
				else if (ext == "cfg" || ext == "conf" || ext == "config")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/config.png", UriKind.Relative);
				}
				else if (ext == "cdf1" || ext == "cdf2")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/cdf.png", UriKind.Relative);
				}
				else if (ext == "dll" || ext == "ocx" || ext == "oca")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/dll.png", UriKind.Relative);
				}
				else if (ext == "exe" || ext == "application")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/exe.png", UriKind.Relative);
				}
				else if (ext == "yml" || ext == "yaml")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/yml.png", UriKind.Relative);
				}
				else if (ext == "enl" || ext == "enw")
				{
					iconUri = new Uri("../icons/fileAndDirs/type_icons/en.png", UriKind.Relative);
				}
				else
				{
					// Any file whose extension appears in none of the cases above, including one
					// named ".gitignore" (extension "gitignore"), falls through to here.
					iconUri = new Uri("../icons/fileAndDirs/type_icons/generic.png", UriKind.Relative);
				}
			}
			else
			{
				// The name and extension are ignored for directories.
				iconUri = new Uri("../icons/fileAndDirs/type_icons/directory.png", UriKind.Relative);
			}
			return BitmapFrame.Create(Application.GetResourceStream(iconUri).Stream);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion

		/// <summary>
		/// Extensions that have their own image under type_icons. They are all lowercase, matching
		/// the lowercased ext.
		/// </summary>
		static readonly string[] c_extensions = new[]
		{
			"7z", "adf1", "adf2", "adf3", "avi", "bat", "bib", "bin", "bmp", "c", "cab", "chm", "cmd", "cpp", "cs", "css", "dat", "db", "flac", "gif",
			"gz", "h", "hlp", "ico", "inf", "ini", "ipynb", "iso", "jpeg", "jpg", "js", "json", "lib", "lnk", "log", "lrc", "md", "mid", "midi", "mkv",
			"mov", "mp3", "mp4", "mpeg", "mpg", "msi", "pdf", "pmdb", "png", "psd", "py", "rar", "reg", "sh", "sln", "tar", "tif", "tiff", "toml",
			"vsdx", "wav", "wma", "wmv", "xaml", "xml", "zdf", "zip",
		};
	}
}

/*
 * Formats the label of a recent-file entry. A rename shows the name and target path separated by
 * "│", a move shows them joined by "→", and every other action shows only the name.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Lorrenia.BizComponents;
using Lorrenia.GUI;
using C_Client.ServerServiceReference;


namespace C_Client
{
	/// <summary>转最近文件类型的转换器。</summary>
	[ValueConversion(typeof(FileEntryDTO), typeof(string))]
	public class MapRecentPathConverter : IValueConverter
	{
		#region IValueConverter 接口[实现]

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var dto = (FileEntryDTO)value;
			var text = (string)null;
			if (dto.FileAction == EFileAction.Rename)
			{
				// Example: name "a.txt" renamed to target "b.txt" gives "a.txt │ b.txt".
				text = dto.Name + " │ " + dto.TargetPath;
			}
			else if (dto.FileAction == EFileAction.Move)
			{
				text = dto.Name + " → " + dto.TargetPath;
			}
			else
			{
				text = dto.Name;
			}
			return text;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}

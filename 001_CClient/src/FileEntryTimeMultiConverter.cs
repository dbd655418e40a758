/*
 * Builds the multi-line time tooltip of an entry. It takes creation and access times, plus an
 * optional modification time and file action, and formats each usable time as a labelled line. The
 * action decides how the access time is labelled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;


namespace C_Client
{
	/// <summary>转同时显示创建时间和访问时间的转换器。</summary>
	public class FileEntryTimeMultiConverter : IMultiValueConverter
	{
		#region IMultiValueConverter 接口[实现]

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values.Any(x => x == DependencyProperty.UnsetValue))
			{
				return null;
			}
			// Both times are nullable. A bound null gives no value, and a boxed DateTime unboxes
			// into a DateTime? directly.
			var ctime = (DateTime?)values[0];
			var atime = (DateTime?)values[1];
			var mtime = (DateTime?)null;
			var action = (EFileAction?)null;
			// The third and fourth values are optional, so the same converter serves bindings with
			// two, three or four values.
			if (values.Length >= 3)
			{
				mtime = (DateTime?)values[2];
			}
			if (values.Length >= 4)
			{
				action = (EFileAction?)values[3];
			}
			// With no creation or no access time, the tooltip is empty, even when a modification
			// time exists.
			if (!ctime.HasValue || !atime.HasValue)
			{
				return string.Empty;
			}
			var lines = new List<string>();
			// DateTime.MinValue marks a time that is not set; lines for such times are skipped.
			if (ctime.HasValue && ctime.Value != DateTime.MinValue)
			{
				lines.Add(string.Format("创建时间：{0:yyyy-MM-dd HH:mm:ss}", ctime.Value));
			}
			if (mtime.HasValue && mtime.Value != DateTime.MinValue)
			{
				lines.Add(string.Format("修改时间：{0:yyyy-MM-dd HH:mm:ss}", mtime.Value));
			}
			if (atime.HasValue && atime.Value != DateTime.MinValue)
			{
				// With an action, the access time is relabelled as a remove, rename or move time.
				// For any other action, such as Create, no line is added for it.
				if (action.HasValue)
				{
					if (action.Value == EFileAction.Remove)
					{
						lines.Add(string.Format("移除时间：{0:yyyy-MM-dd HH:mm:ss}", atime.Value));
					}
					else if (action.Value == EFileAction.Rename)
					{
						lines.Add(string.Format("重命名时间：{0:yyyy-MM-dd HH:mm:ss}", atime.Value));
					}
					else if (action.Value == EFileAction.Move)
					{
						lines.Add(string.Format("移动时间：{0:yyyy-MM-dd HH:mm:ss}", atime.Value));
					}
				}
				else
				{
					lines.Add(string.Format("访问时间：{0:yyyy-MM-dd HH:mm:ss}", atime.Value));
				}
			}
			// Example: creation and move times set, modification time MinValue, action Move — the
			// result is two lines, the creation time and then the move time.
			return string.Join(Environment.NewLine, lines);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}

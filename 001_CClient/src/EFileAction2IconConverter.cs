/*
 * Maps a file action value to its icon, for one-way bindings. Convert unboxes the bound value as
 * EFileAction, picks a relative resource path for that action, and loads the image from the
 * application's resource stream into a BitmapFrame. ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;


namespace C_Client
{
	/// <summary>更改文件操作类型转图标的转换器。</summary>
	[ValueConversion(typeof(object), typeof(object))]
	public class EFileAction2IconConverter : IValueConverter
	{
		#region IValueConverter 接口[实现]

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Unboxing assumes the bound value is an EFileAction; a null value throws here instead
			// of yielding an empty icon.
			var action = (EFileAction)value;
			var iconUri = (Uri)null;
			switch (action)
			{
				case EFileAction.Create:
					iconUri = new Uri("../icons/fileActions/create.png", UriKind.Relative);
					break;
				case EFileAction.Modify:
					iconUri = new Uri("../icons/fileActions/modify.png", UriKind.Relative);
					break;
				case EFileAction.Remove:
					iconUri = new Uri("../icons/fileActions/delete.png", UriKind.Relative);
					break;
				case EFileAction.Rename:
					iconUri = new Uri("../icons/fileActions/rename.png", UriKind.Relative);
					break;
				case EFileAction.Move:
					iconUri = new Uri("../icons/fileActions/move.png", UriKind.Relative);
					break;
				// Any action not listed above throws, with the action's name as the message.
				default:
					throw new NotImplementedException(action.ToString());
			}
			// The paths are relative, so they resolve against the application's resources rather
			// than the file system.
			return BitmapFrame.Create(Application.GetResourceStream(iconUri).Stream);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}

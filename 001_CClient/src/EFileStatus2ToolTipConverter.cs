/*
 * Converts an upload or remote-delete status into the Chinese text shown as a tooltip. It works
 * one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using C_Client.ServerServiceReference;

namespace C_Client
{
	/// <summary>
	/// 上传文件的状态（显示为ToolTip）转换器
	/// </summary>
	[ValueConversion(typeof(EFileStatus), typeof(string))]
	class EFileStatus2ToolTipConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The cast assumes the binding source is an EFileStatus. Any other type makes the cast
			// throw.
			EFileStatus efileStatus = (EFileStatus)value;
			switch (efileStatus)
			{
				case EFileStatus.NotBegin:
					return "未开始";
					
				case EFileStatus.InProgress:
					return "进行中";
					
				case EFileStatus.Success:
					return "上传或远程删除成功";

				case EFileStatus.Nonexistent:
					// Nonexistent serves both operations: for an upload it means the target folder
					// is missing, and for a remote delete it means the target file is missing.
					return "上传：目标文件夹不存在\r\n远程删除：目标文件不存在";

				case EFileStatus.Exception:
					return "服务操作异常";
					
				default:
					// An enum value with no case throws, and the exception carries that value's
					// name.
					throw new NotImplementedException(efileStatus.ToString());
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Converting back is unsupported, so bindings that use this converter must be one-way.
			throw new NotImplementedException();
		}
	}
}

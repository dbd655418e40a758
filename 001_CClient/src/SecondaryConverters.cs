/*
 * Turns file-pair and service enum values into tooltip text or relative icon Uris for WPF
 * bindings. Each converter unboxes its input to one enum and maps the listed members through a
 * switch. Any other value throws NotImplementedException carrying that value's name. ConvertBack
 * throws in all four converters, so they support only one-way conversion. The ValueConversion
 * attributes declare source and target types for tools only and do not check values at run time.
 */
using System;
using System.Windows.Data;
using Lorrenia.Windows;

namespace C_Client
{
	/// <summary>
	/// A multi-binding converter: values[0] must be a boxed EFileStatus and values[1] a boxed
	/// ushort, because unboxing to any other type throws InvalidCastException.
	/// </summary>
	internal class EFileStatus2ToolTipMultiConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			var filePairStatus = (EFileStatus)values[0];
			// The schedule is unboxed even when the status is not InProgress, so every binding
			// must still supply a ushort in the second slot.
			var schedule = (ushort)values[1];

			string result = null;
			switch (filePairStatus)
			{
				case EFileStatus.NotBegin:
					result = "未开始";
					break;
				case EFileStatus.InProgress:
					// The schedule is shown per mille, so 375 displays as 进行中（375‰）, which is 37.5
					// percent.
					result = $"进行中（{schedule}‰）";
					break;
				case EFileStatus.Success:
					result = @"远程操作成功";
					break;
				case EFileStatus.Failed:
					result = @"源文件不存在或无权操作";
					break;
				case EFileStatus.Exception:
					result = @"服务端操作异常";
					break;
				default:
					throw new NotImplementedException(filePairStatus.ToString());
			}
			return result;
		} // Convert

		public object[] ConvertBack(object value, Type[] targetTypes,
			object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		} // ConvertBack
	} // class EFileStatus2ToolTipMultiConverter

	/// <summary>
	/// All four pending states share the unknown icon; only Running, Paused and Stopped have icons
	/// of their own.
	/// </summary>
	[ValueConversion(
		typeof(ServerServiceReference.ServiceControllerStatus), typeof(System.Uri))]
	internal class ServiceStatus2IconConverter : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			// Unboxing a null value here throws NullReferenceException before the switch is
			// reached.
			var status = (ServerServiceReference.ServiceControllerStatus)value;

			Uri result = null;
			switch (status)
			{
				case ServerServiceReference.ServiceControllerStatus.ContinuePending:
					result = new Uri("../icons/serviceStatus/serviceUnknown.ico", UriKind.Relative);
					break;
				case ServerServiceReference.ServiceControllerStatus.Paused:
					result = new Uri("../icons/serviceStatus/servicePaused.ico", UriKind.Relative);
					break;
				case ServerServiceReference.ServiceControllerStatus.PausePending:
					result = new Uri("../icons/serviceStatus/serviceUnknown.ico", UriKind.Relative);
					break;
				case ServerServiceReference.ServiceControllerStatus.Running:
					result = new Uri("../icons/serviceStatus/servicerRunning.ico", UriKind.Relative);
					break;
				case ServerServiceReference.ServiceControllerStatus.StartPending:
					result = new Uri("../icons/serviceStatus/serviceUnknown.ico", UriKind.Relative);
					break;
				case ServerServiceReference.ServiceControllerStatus.Stopped:
					result = new Uri("../icons/serviceStatus/serviceStopped.ico", UriKind.Relative);
					break;
				case ServerServiceReference.ServiceControllerStatus.StopPending:
					result = new Uri("../icons/serviceStatus/serviceUnknown.ico", UriKind.Relative);
					break;
				default:
					throw new NotImplementedException(status.ToString());
			}
			return result;
		} // Convert

		public object ConvertBack(object value, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		} // ConvertBack
	} // class ServiceStatus2IconConverter

	[ValueConversion(typeof(EFileStatus), typeof(Uri))]
	internal class EFileStatus2IconConverter : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			var status = (EFileStatus)value;

			Uri result = null;
			switch (status)
			{
				// Although it is listed first, default still matches only values that no case
				// names, because case order does not matter in a C# switch.
				default:
					throw new NotImplementedException(status.ToString());
				case EFileStatus.NotBegin:
					result = new Uri("../icons/filePairStatus/staticStatus.ico", UriKind.Relative);
					break;
				case EFileStatus.InProgress:
					result = new Uri("../icons/filePairStatus/pending.png", UriKind.Relative);
					break;
				case EFileStatus.Success:
					result = new Uri("../icons/filePairStatus/sucessStatus.png", UriKind.Relative);
					break;
				case EFileStatus.Failed:
					result = new Uri("../icons/filePairStatus/failStatus.png", UriKind.Relative);
					break;
				case EFileStatus.Exception:
					result = new Uri("../icons/filePairStatus/exceptionStatus.ico", UriKind.Relative);
					break;
			}
			return result;
		} // Convert

		public object ConvertBack(object value, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		} // ConvertBack
	} // class EFileStatus2IconConverter

	/// <summary>
	/// Starting and Stopping reuse the file-pair pending icon, and Started and Stopped reuse the
	/// service-status icons, so a site and a service in the same state show the same picture.
	/// </summary>
	[ValueConversion(typeof(ServerServiceReference.ObjectState), typeof(System.Uri))]
	internal class SiteState2IconConverter : IValueConverter
	{
		public object Convert(object value, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			var state = (ServerServiceReference.ObjectState)value;

			Uri result = null;
			switch (state)
			{
				case ServerServiceReference.ObjectState.Starting:
					result = new Uri("../icons/filePairStatus/pending.png", UriKind.Relative);
					break;
				case ServerServiceReference.ObjectState.Started:
					result = new Uri("../icons/serviceStatus/servicerRunning.ico", UriKind.Relative);
					break;
				case ServerServiceReference.ObjectState.Stopping:
					result = new Uri("../icons/filePairStatus/pending.png", UriKind.Relative);
					break;
				case ServerServiceReference.ObjectState.Stopped:
					result = new Uri("../icons/serviceStatus/serviceStopped.ico", UriKind.Relative);
					break;
				// Unknown has its own case, so only values outside these five members reach
				// default.
				case ServerServiceReference.ObjectState.Unknown:
					result = new Uri("../icons/serviceStatus/serviceUnknown.ico", UriKind.Relative);
					break;
				default:
					throw new NotImplementedException(state.ToString());
			}
			return result;
		} // Convert

		public object ConvertBack(object value, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		} // ConvertBack
	} // class SiteState2IconConverter
} // namespace C_Client

/*
 * Static helpers for the WPF client that turn service faults into message boxes and decide whether
 * the client should reconnect. They also report failed save, load and delete results, caption
 * service actions, lazily share one SHA-512 hash helper, and bracket IPv6 hosts. Other helpers run
 * a countdown while awaiting a task, check whether the proxy points at the local machine, and
 * compare or parse dates to the second. ShowFaultException and ReportFailure both use
 * BuildFaultExceptionMessage, and its flag leads ReportFailure to call ReconnectAsync on the main
 * window's MainViewModel.
 */
using System;
using System.Data.SqlServerCe;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Lorrenia.CipherLibrary.CryptoApiWrapper;
using Lorrenia.Data.Web;
using Lorrenia.Windows;
using Lorrenia.Windows.Common;

namespace C_Client
{
	public static class HelperFunctions
	{
		/// <summary>
		/// Created on the first read of HashCrypto and reused afterwards; the getter takes no lock.
		/// </summary>
		private static HashCrypto _HashCrypto;

		/// <summary>
		/// Queues the message box on the UI dispatcher without waiting, so it can be called from
		/// any thread; the returned flag tells the caller whether to reconnect.
		/// </summary>
		public static bool ShowFaultException(this FaultException ex, string caption)
		{
			var tuple = BuildFaultExceptionMessage(ex);
			var messageBoxImage = ex is FaultException<ExceptionDetail> ? MessageBoxImage.Error : MessageBoxImage.Warning;
			Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
			{
				MessageBox.Show(tuple.Item1, caption, MessageBoxButton.OK, messageBoxImage, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
			}));
			return tuple.Item2;
		}

		/// <summary>
		/// Item1 is the message text, Item2 whether the fault should lead to a reconnect.
		/// </summary>
		private static Tuple<string, bool> BuildFaultExceptionMessage(FaultException ex)
		{
			string message;
			bool disconnect;

			if (ex is FaultException<ExceptionDetail> fe)
			{
				// Only a detailed fault whose reason is exactly "Catched Exception" leaves the
				// connection alone; any other reason asks for a reconnect.
				disconnect = fe.Reason.ToString() != "Catched Exception";
				message = fe.Detail.Type + "：" + fe.Detail.Message + "\r\n" + fe.Detail.StackTrace;
			}
			else
			{
				string info;
				// The subcode name is preferred when present, falling back to the code name.
				if (ex.Code.SubCode != null)
				{
					info = ex.Code.SubCode.Name;
				}
				else
				{
					info = ex.Code.Name;
				}

				// A code of "0" is dropped, so action "Save" with code "0" gives "[Save]：", a line
				// break, then the message.
				if (info == "0")
				{
					info = string.Empty;
				}

				message = (ex.Action == null ? string.Empty : "[" + ex.Action + "]") + info + "：\r\n" + ex.Message;
				// Faults without ExceptionDetail never request a reconnect.
				disconnect = false;
			}

			return new Tuple<string, bool>(message, disconnect);
		}

		/// <summary>
		/// Only the three shown actions have captions; any other value throws
		/// NotImplementedException naming the value.
		/// </summary>
		public static string GetCaption(this ServerServiceReference.EAction action)
		{
			switch (action)
			{
				case ServerServiceReference.EAction.Start:
					return "启动";
				case ServerServiceReference.EAction.Stop:
					return "停止";
				case ServerServiceReference.EAction.Restart:
					return "重启";
				default:
					throw new NotImplementedException(action.ToString());
			}
		}

		public static HashCrypto HashCrypto
		{
			get
			{
				if (_HashCrypto == null)
				{
					_HashCrypto = new HashCrypto();
					_HashCrypto.Initialize(EHashAlgorithm.SHA512);
				}

				return _HashCrypto;
			}
		}

		/// <summary>
		/// Being async void, callers cannot await it or observe its completion.
		/// </summary>
		public async static void ReportFailure(Tuple<ESaveResult, Exception, IDeletableEntity> result, bool soloEditing = false)
		{
			if (result.Item2 is FaultException)
			{
				// A SQL CE error carried in a fault is rebuilt as a DBException, with the native
				// error number read from HelpLink, and handed to HSaveResult as if it were local;
				// int.Parse throws if HelpLink is not a number.
				if (result.Item2 is FaultException<ExceptionDetail> fe && fe.Detail.Type == "System.Data.SqlServerCe.SqlCeException")
				{
					var detail = fe.Detail;
					var lastError = int.Parse(detail.HelpLink);
					var dbEx = new DBException(detail.Message, lastError, detail.StackTrace);
					result = new Tuple<ESaveResult, Exception, IDeletableEntity>(result.Item1, dbEx, result.Item3);
					HSaveResult.ReportFailure(result, soloEditing);
				}
				else
				{
					string caption;
					// Deleting and loading failures get their own captions; every other result
					// uses the save caption.
					switch (result.Item1)
					{
						case ESaveResult.FailedWhenDeleting:
							caption = "删除失败";
							break;
						case ESaveResult.FailedOnLoading:
							caption = "读取失败";
							break;
						default:
							caption = "保存失败";
							break;
					}

					var tuple = BuildFaultExceptionMessage((FaultException)result.Item2);
					// Unlike ShowFaultException this is modal on the calling thread, so any
					// reconnect starts only after the user closes the box.
					MessageBox.Show(tuple.Item1, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					if (tuple.Item2)
					{
						var mainWindow = Application.Current.MainWindow as MainWindow;
						var viewModel = mainWindow.DataContext as MainViewModel;
						await viewModel.ReconnectAsync();
					}
				}
			}
			else
			{
				// Non-fault failures go straight to HSaveResult; then any exception triggers a
				// reconnect, while a granted operation on an authority entry reloads the entry
				// authority list instead.
				HSaveResult.ReportFailure(result, soloEditing);
				if (result.Item2 != null)
				{
					var mainWindow = Application.Current.MainWindow as MainWindow;
					var viewModel = mainWindow.DataContext as MainViewModel;
					await viewModel.ReconnectAsync();
				}
				else if (result.Item1 == ESaveResult.OperationGranted && result.Item3 is EntryAuthorityEntity)
				{
					var mainWindow = Application.Current.MainWindow as MainWindow;
					var viewModel = mainWindow.DataContext as MainViewModel;
					await ((ReadonlyCollection<EntryAuthorityEntity>)viewModel.AuthorityViewModel.EntryAuthorities).LoadAsync();
				}
			}
		}

		/// <summary>
		/// Any address containing a colon is wrapped in brackets as a URI needs for IPv6 literals,
		/// so "::1" becomes "[::1]" while "server" is returned unchanged.
		/// </summary>
		public static string GetServiceAddress(string rawAddress)
		{
			string serviceAddress;
			if (rawAddress.Contains(":"))
			{
				serviceAddress = "[" + rawAddress + "]";
			}
			else
			{
				serviceAddress = rawAddress;
			}

			return serviceAddress;
		}

		/// <summary>
		/// 显示倒计时，并在超过限时后抛出异常
		/// </summary>
		public static async Task<T> WaitTask<T>(this IDialog dialog, Task<T> task, TimeSpan timeSpan, string operation)
		{
			// Counts down on a pool thread, updating BusyText through the dialog's dispatcher and
			// blocking up to one second per tick on the task.
			await Task.Run(() =>
			{
				// Fractions are truncated, so a span under one second skips the loop and the task
				// is checked at once.
				var seconds = (uint)timeSpan.TotalSeconds;
				while (seconds > 0)
				{
					dialog.Dispatcher.Invoke(() =>
					{
						// Invoke runs the delegate before returning, so the loop sees the
						// decrement; for three seconds the text shows 3, 2, then 1.
						dialog.BusyText = string.Format("正在{0} ({1}s)", operation, seconds--);
					});
					task.Wait(TimeSpan.FromSeconds(1));
				}
			});

			// A faulted or canceled task also counts as completed, and its Result rethrows as an
			// AggregateException.
			if (task.IsCompleted)
			{
				return task.Result;
			}
			else
			{
				throw new InvalidOperationException(operation + "超时！");
			}
		}

		/// <summary>
		/// 是否是本机
		/// </summary>
		public static bool IsLocalHost
		{
			get
			{
				// Uri.Host gives IPv6 hosts in brackets, hence the "[::1]" spelling.
				return App.Proxy.Endpoint.Address.Uri.Host == "localhost" || App.Proxy.Endpoint.Address.Uri.Host == "127.0.0.1" || App.Proxy.Endpoint.Address.Uri.Host == "[::1]";
			}
		}

		/// <summary>
		/// 比较时间，精确到秒
		/// </summary>
		public static bool EqualToOnSecond(this DateTime lhs, DateTime rhs)
		{
			DateTime date1, date2;
			// The later value goes first so the difference is never negative.
			if (rhs > lhs)
			{
				date1 = rhs;
				date2 = lhs;
			}
			else
			{
				date1 = lhs;
				date2 = rhs;
			}

			// Values strictly under one second apart count as equal, so 10:00:00.9 and 10:00:01.5
			// match even though their seconds differ.
			return date1 - date2 < TimeSpan.FromSeconds(1);
		}

		/// <summary>
		/// 解析2016/12/1 11:12或2017-12-1 11:12:13，必须带日期和时间
		/// </summary>
		public static DateTime ParseSpecialDateTime(this string text)
		{
			Console.WriteLine(text);

			// Date and time must be separated by a space; without a time part, indexing
			// dateTime[1] throws.
			var dateTime = text.Split(' ');
			string[] date;
			if (dateTime[0].Contains('-'))
			{
				date = dateTime[0].Split('-');
			}
			else
			{
				date = dateTime[0].Split('/');
			}

			var time = dateTime[1].Split(':');
			// Each part is cut to its first run of digits, so "2017-12-1 11:12:13" gives 2017, 12,
			// 1, 11, 12, 13.
			int year = int.Parse(regDigits.Match(date[0]).Value);
			int month = int.Parse(regDigits.Match(date[1]).Value);
			int day = int.Parse(regDigits.Match(date[2]).Value);
			int hour = int.Parse(regDigits.Match(time[0]).Value);
			int minute = int.Parse(regDigits.Match(time[1]).Value);
			int second = 0;
			// Seconds are optional and default to zero, as in "2016/12/1 11:12".
			if (time.Length == 3)
			{
				second = int.Parse(regDigits.Match(time[2]).Value);
			}

			return new DateTime(year, month, day, hour, minute, second);
		}

		private static Regex regDigits = new Regex(@"\d+");
	}
}

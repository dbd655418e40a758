/*
 * Backs the entry dialog's checks against the server service: it reads service info over WCF,
 * tests connectivity, looks up newer service versions on a web update page, and enforces a minimum
 * build number. GetServiceInfoAsync and cmdCheckConnectivity_Executed share the static App.Proxy.
 * They rebuild it when it is missing, faulted or bound to another address, then await the call
 * through HelperFunctions.WaitTask with App.OpenTimeout. Each async operation sets the dialog's
 * IsBusy and BusyText around its work. Caught errors are shown in message boxes or a tray balloon
 * and become false, null or a "not reachable" result.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lorrenia.BizComponents;
using Lorrenia.CipherLibrary;
using Lorrenia.CRUD;
using System.Media;
using System.Windows.Media.Animation;
using System.Net.Http;
using Lorrenia.Helpers;
using System.Windows.Forms;
using System.Windows.Interop;
using System.ServiceModel;


namespace C_Client
{
	internal class CheckServiceInfoImpl : ICheckServiceInfo
	{
		private const string ServiceDownloadPage = "http://www.onlinedown.net/soft/20268459.htm";

		/// <summary>
		/// Compared against the HResult of the innermost exception; on a match, the error text gets
		/// an extra line telling the user to restart the program.
		/// </summary>
		private const int HRESULT_COR_E_TIMEOUT = -2146233083;

		public CheckServiceInfoImpl(IEntryDialog dialog)
		{
			this.Dialog = dialog;
		}

		private IEntryDialog Dialog { get; set; }

		public void SetServiceInfo(ServerServiceReference.ServiceInfoDTO serviceInfoDTO)
		{
			// Packs path, version and size into one tuple for the dialog, in that order.
			this.Dialog.ServiceDBInfo = new Tuple<string, byte, long>(serviceInfoDTO.DBFilePath, serviceInfoDTO.DBVersion, serviceInfoDTO.DBFileSize);

			this.Dialog.ServiceVersion = serviceInfoDTO.ServiceVersion + " (" + serviceInfoDTO.ServiceBitBase + ")";
		}

		/// <summary>
		/// Returns true when the caller may proceed (already newest, or the user declined), false
		/// when an update was started or the HTTP check failed, and null when HApp reports an
		/// InvalidProgramException.
		/// </summary>
		public async Task<bool?> CheckUpdateForService(ServerServiceReference.ServiceInfoDTO serviceInfoDTO)
		{
			this.Dialog.IsBusy = true;
			this.Dialog.BusyText = "正在检查服务端更新";
			ServerVersionDTO serverVersionDTO;
			try
			{
				serverVersionDTO = await HApp.CheckUpdateFromWebPage1("C_Service", serviceInfoDTO.ServiceVersion, ServiceDownloadPage, HApp.UpdateInfoType.HttpFileServer);
			}
			catch (HttpRequestException ex)
			{
				// 这里无法显示气泡消息，要显示消息框
				HException.ShowAllExceptions(ex, "检查服务端更新", MessageBoxImage.Error);
				return false;
			}
			catch (InvalidProgramException ex)
			{
				HSystemTrayIcon.SystemTrayIcon?.DisplayBalloonText(ex.Message, "服务端", ToolTipIcon.Warning);
				return null;
			}
			finally
			{
				// Runs before any of the notice or update dialogs below, and also on the early
				// returns in the catch blocks, so the busy state never stays on while a message
				// box waits.
				this.Dialog.IsBusy = false;
				this.Dialog.BusyText = string.Empty;
			}

			if (serverVersionDTO.Notification != null)
			{
				System.Windows.MessageBox.Show(serverVersionDTO.Notification, "服务端产品公告", MessageBoxButton.OK, MessageBoxImage.Information);
			}

			Tuple<string, UInt16> clientVersion = HAssembly.SplitVersion(serviceInfoDTO.ServiceVersion);
			Tuple<string, UInt16> currentVersion = HAssembly.SplitVersion(serverVersionDTO.NewestVersion);
			Tuple<string, UInt16> lowestVersion = HAssembly.SplitVersion(serverVersionDTO.LowestVersion);

			bool doUpdate;
			string prompt;
			// Both conditions are needed. The strings must differ, and the UInt16 part from
			// HAssembly.SplitVersion must be lower. Equal numbers with different text, or a local
			// number above the newest, give no update.
			if ((serviceInfoDTO.ServiceVersion != serverVersionDTO.NewestVersion) && (clientVersion.Item2 < currentVersion.Item2))
			{
				// Below the lowest supported version the update is mandatory. The user only gets
				// an OK box, and doUpdate is forced to true.
				if (clientVersion.Item2 < lowestVersion.Item2)
				{
					prompt = "检测到新版本的软件（v" + serverVersionDTO.NewestVersion + "），需要马上下载更新！";
					System.Windows.MessageBox.Show(prompt, "检查服务端更新", MessageBoxButton.OK, MessageBoxImage.Information);
					doUpdate = true;
				}
				else
				{
					prompt = "检测到新版本的软件（v" + serverVersionDTO.NewestVersion + "），您要下载更新吗？";

					SystemSounds.Exclamation.Play();
					if (System.Windows.MessageBox.Show(prompt, "检查服务端更新", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, System.Windows.MessageBoxOptions.DefaultDesktopOnly) == MessageBoxResult.No)
					{
						// Declining an optional update still lets the caller continue.
						return true;
					}
					doUpdate = true;
				}
			}
			else
			{
				doUpdate = false;
			}

			if (doUpdate)
			{
				// Without a download URL from the server, the fixed page is opened in a browser.
				// Otherwise the URL is handed to the user for a manual server-side download.
				if (serverVersionDTO.DownloadURL == null)
				{
					string url;
					// A value with a scheme is used as is; anything else is treated as a path
					// relative to HAssembly.Website. With the current constant, the first branch
					// is taken.
					if (ServiceDownloadPage.Contains("://"))
					{
						url = ServiceDownloadPage;
					}
					else
					{
						url = HAssembly.Website + ServiceDownloadPage;
					}
					HApp.TryOpenURL(url, null);
				}
				else
				{
					CopyDownloadURL(serverVersionDTO.DownloadURL);
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// Copies the URL to the clipboard and then launches the Windows Remote Desktop client
		/// (mstsc.exe from the system folder), so the user can log on to the server and download
		/// there.
		/// </summary>
		private void CopyDownloadURL(string downloadURL)
		{
			try
			{
				System.Windows.Clipboard.Clear();
				System.Windows.Clipboard.SetText(downloadURL);
				System.Windows.MessageBox.Show("以下URL已复制到系统剪贴板，请登录您的服务器下载新版程序。\r\n" + downloadURL, "下载服务端更新", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.Message + "\r\n\r\n复制URL失败，请手动复制以下URL，并登录您的服务器下载新版程序。\r\n" + downloadURL, "下载服务端更新（按【Ctrl + C】可以复制本消息框的文本）", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
			}
			// Kept as a separate try so Remote Desktop is still launched when the clipboard step
			// fails.
			try
			{
				Process.Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mstsc.exe"));
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show(ex.Message, ex.GetType().Name, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		public async Task<ServerServiceReference.ServiceInfoDTO> GetServiceInfoAsync()
		{
			this.Dialog.IsBusy = true;
			try
			{
				string serviceSocket = string.Format("net.tcp://{0}:{1}/ServerService", this.Dialog.ServiceAddress, this.Dialog.ServicePort);
				// Three cases for the shared proxy: create it if absent; Abort then Close it when
				// faulted, because a faulted channel cannot be reused; and await App.CloseProxy
				// when the address changed. A healthy proxy at the same address is reused.
				if (App.Proxy == null)
				{
					App.Proxy = new ServerServiceReference.ServerServiceClient("ServerServiceEndpoint", serviceSocket);
				}
				else if (App.Proxy.State == System.ServiceModel.CommunicationState.Faulted)
				{
					App.Proxy.Abort();
					App.Proxy.Close();
					App.Proxy = new ServerServiceReference.ServerServiceClient("ServerServiceEndpoint", serviceSocket);
				}
				else if (App.Proxy.Endpoint.Address.Uri.AbsoluteUri != serviceSocket)
				{
					this.Dialog.BusyText = "正在关闭前一个连接";
					await App.CloseProxy();
					App.Proxy = new ServerServiceReference.ServerServiceClient("ServerServiceEndpoint", serviceSocket);
				}

				this.Dialog.BusyText = "正在获取服务端信息";
				Task<ServerServiceReference.SSLParm> task = App.Proxy.GetServiceInfoAsync(HSSL.CryptKeyNo);
				// The request carries HSSL.CryptKeyNo, and the SSLParm reply is decrypted into a
				// ServiceInfoDTO after WaitTask applies App.OpenTimeout.
				return HSSL.DecryptDTO<ServerServiceReference.ServiceInfoDTO>(await HelperFunctions.WaitTask<ServerServiceReference.SSLParm>(this.Dialog, task, App.OpenTimeout, "获取服务端信息"), false);
			}
			catch (InvalidOperationException ex)
			{
				System.Windows.MessageBox.Show(ex.Message, "获取服务端信息", MessageBoxButton.OK, MessageBoxImage.Warning);
				return null;
			}
			catch (Exception ex)
			{
				// WCF errors often arrive wrapped, so the innermost exception decides whether to
				// show a service fault or a plain message.
				Exception finalEx = HException.GetInnestException(ex);
				if (finalEx is FaultException)
				{
					HelperFunctions.ShowFaultException(finalEx as FaultException, "获取服务端信息");
				}
				else
				{
					string message = finalEx.Message;
					if (finalEx.HResult == HRESULT_COR_E_TIMEOUT)
					{
						message += "\r\n\r\n请重启程序再试。";
					}
					System.Windows.MessageBox.Show(message, "获取服务端信息", MessageBoxButton.OK, MessageBoxImage.Error);
				}
				return null;
			}
			finally
			{
				this.Dialog.IsBusy = false;
				this.Dialog.BusyText = null;
			}
		}

		public async Task cmdCheckConnectivity_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			if (!HNetwork.IsNICAvailable())
			{
				System.Windows.MessageBox.Show("网络没有连接好！", "检查连通性", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			this.Dialog.IsBusy = true;
			string response = null;
			try
			{
				string serviceSocket = string.Format("net.tcp://{0}:{1}/ServerService", this.Dialog.ServiceAddress, this.Dialog.ServicePort);
				if (App.Proxy == null)
				{
					App.Proxy = new ServerServiceReference.ServerServiceClient("ServerServiceEndpoint", serviceSocket);
				}
				else if (App.Proxy.State == System.ServiceModel.CommunicationState.Faulted)
				{
					App.Proxy.Abort();
					App.Proxy.Close();
					App.Proxy = new ServerServiceReference.ServerServiceClient("ServerServiceEndpoint", serviceSocket);
				}
				else if (App.Proxy.Endpoint.Address.Uri.AbsoluteUri != serviceSocket)
				{
					this.Dialog.BusyText = "正在关闭前一个连接";
					await App.CloseProxy();
					App.Proxy = new ServerServiceReference.ServerServiceClient("ServerServiceEndpoint", serviceSocket);
				}

				Task<string> task = App.Proxy.HelloAsync();
				response = await HelperFunctions.WaitTask<string>(this.Dialog, task, App.OpenTimeout, "检查连通性");
			}
			catch (InvalidOperationException ex)
			{
				// The caption passed to WaitTask is this same text. An InvalidOperationException
				// whose message contains it is not shown here. Execution falls through with
				// response still null, so the "not reachable" box below is shown instead.
				if (!ex.Message.Contains("检查连通性"))
				{
					System.Windows.MessageBox.Show(ex.Message, "检查连通性", MessageBoxButton.OK, MessageBoxImage.Warning);
					return;
				}
			}
			catch (Exception ex)
			{
				Exception finalEx = HException.GetInnestException(ex);
				if (finalEx is FaultException)
				{
					HelperFunctions.ShowFaultException(finalEx as FaultException, "检查连通性");
				}
				else
				{
					string message = finalEx.Message;
					if (finalEx.HResult == HRESULT_COR_E_TIMEOUT)
					{
						message += "\r\n\r\n请重启程序再试。";
					}
					System.Windows.MessageBox.Show(message, "检查连通性", MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
			finally
			{
				this.Dialog.IsBusy = false;
				this.Dialog.BusyText = null;
			}

			// Only the exact reply "Hello!" counts as reachable. Null from any caught error, or
			// any other text, gives the warning.
			if (response == "Hello!")
			{
				System.Windows.MessageBox.Show("此服务端可连通！", "检查连通性", MessageBoxButton.OK, MessageBoxImage.Information);
			}
			else
			{
				System.Windows.MessageBox.Show("此服务端不可连通！", "检查连通性", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		public bool CheckServiceVersion(string vCurrentServiceVersion)
		{
			string vMinimalServiceVersion = "4.0.0.830";
			string[] vMinimalServiceVersion4Parts = vMinimalServiceVersion.Split('.');
			string[] vCurrentServiceVersion4Parts = vCurrentServiceVersion.Split('.');

			int minimalVersion = int.Parse(vMinimalServiceVersion4Parts[3]);
			int currentVersion = int.Parse(vCurrentServiceVersion4Parts[3]);
			if (currentVersion < minimalVersion)
			{
				System.Windows.MessageBox.Show("服务端版本（v" + vCurrentServiceVersion + "）低于客户端要求的最低版本（v" + vMinimalServiceVersion + "），需要更新服务端！", "检查服务端版本", MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}

			return true;
		}
	}
}

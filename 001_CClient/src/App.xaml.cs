/*
 * Runs the WPF startup sequence and owns the client's shared service proxy. Startup passes a
 * deadline check, an optional "/wait" relaunch mode and a client-side check, then a welcome
 * dialog, then a loop of database selection and login that repeats until the login succeeds or the
 * database step is cancelled. Login fields are prefilled by parsing the database file name with
 * three regexes. The main window and its view model are filled from both dialogs' results. Every
 * path that does not reach the main window ends with an explicit Shutdown, because shutdown is
 * manual.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using C_Client.ServerServiceReference;
using Lorrenia.BizComponents;
using Lorrenia.BizComponents.Dialogs;
using Lorrenia.CipherLibrary.CryptoApiWrapper;
using Lorrenia.Data;
using Lorrenia.Data.Common;
using Lorrenia.GUI;
using Lorrenia.Helpers;
namespace C_Client
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		/// <summary>
		/// The application base directory, handed to the database setup as the folder that holds
		/// the raw database file.
		/// </summary>
		private string RawDBDirPath
		{
			get
			{
				return AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
			}
		}

		private void Application_Startup(object sender, StartupEventArgs e)
		{
			// 主窗口之前的各对话框关闭时不退出程序；程序由各处的Shutdown退出
			base.ShutdownMode = ShutdownMode.OnExplicitShutdown;
			HAssembly.InitAttributes();
			// If the deadline check fails, control falls through to Shutdown(1) at the end.
			if (HApp.CheckDeadline(App.cDeadline, null))
			{
				string[] commandLineArgs = Environment.GetCommandLineArgs();
				// Arguments "/wait <ms> [target]" sleep for the given milliseconds, skipping the
				// sleep if the value is not numeric. If a target follows, it is started as a
				// process and this instance exits with code 1. Without a target, normal startup
				// continues.
				if (commandLineArgs.Length >= 3 && commandLineArgs[1] == "/wait")
				{
					int wait;
					if (int.TryParse(commandLineArgs[2], out wait))
					{
						System.Threading.Thread.Sleep(wait);
					}
					if (commandLineArgs.Length > 3)
					{
						string target = commandLineArgs[3];
						ProcessStartInfo startInfo = new ProcessStartInfo(target);
						// A target ending in a backslash is opened in a maximized window.
						if (target.EndsWith("\\"))
						{
							startInfo.WindowStyle = ProcessWindowStyle.Maximized;
						}
						Process.Start(startInfo);
						base.Shutdown(1);
						return;
					}
				}
				string side = CommonCipher.WhatsMySide();
				// Any side other than "Client" shows the error and falls through to Shutdown(1).
				if (side != "Client")
				{
					MessageBox.Show("Erroneous side of client: " + side, HAssembly.Title, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
				}
				else
				{
					// proceed is reused below as the condition of the database and login loop.
					bool proceed = HSSL.InitializeAsymPublicEncoder();
					if (proceed)
					{
						string text3 = ConfigurationManager.AppSettings["UserProfile"] ?? string.Empty;
						// An empty stored profile marks a new customer, and the view model
						// receives this flag later.
						bool isNewCustomer = string.IsNullOrEmpty(text3);
						WelcomeDialog welcomeDialog = new WelcomeDialog();
						welcomeDialog.WelcomePictureSource = new BitmapImage(new Uri("/pictures/welcome.png", UriKind.Relative));
						welcomeDialog.CheckUpdateURL = "http://www.onlinedown.net/soft/20268459.htm";
						welcomeDialog.PricePolicy = "目前两种价格分别为：1角/1月，每次只能购买一个月；49.9元/1年。";
						welcomeDialog.CipherUserProfile = text3;
						bool? flag = welcomeDialog.ShowDialog();
						if (flag.GetValueOrDefault())
						{
							// The config is written only when the dialog changed the encrypted
							// profile.
							if (text3 != welcomeDialog.CipherUserProfile)
							{
								HApp.SaveConfig(welcomeDialog.CipherUserProfile, null, null);
							}
							string dbFilePath;
							// A single command-line argument that names an existing file with the
							// database extension overrides the configured path.
							if (commandLineArgs.Length == 2 && commandLineArgs[1].EndsWith("cdf1") && File.Exists(commandLineArgs[1]))
							{
								dbFilePath = commandLineArgs[1];
							}
							else
							{
								dbFilePath = ConfigurationManager.AppSettings["DBFilePath"];
							}
							LoginDialog loginDialog = null;
							ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
							ConnectDBParm connectDBParm = new ConnectDBParm();
							connectDBParm.DBCaption = "客户端设置库";
							connectDBParm.RawDBName = "C_Client.sdf";
							connectDBParm.RawDBDirPath = RawDBDirPath;
							connectDBParm.DBPostfix = "cdf1";
							// This name pattern is the layout the three regexes below parse back
							// out of a chosen file name.
							connectDBParm.SuggestedFileName = "[机器名]_[帐户名]_[IP地址]-[端口号]";
							connectDBParm.ProductURL = "http://www.onlinedown.net/soft/20268459.htm";
							connectDBParm.ConnectDBFunc = DBConnection.ConnectDB;
							while (proceed)
							{
								// StartupApplication may replace dbFilePath through ref. When it
								// returns false, the data provider factory is cleared and the
								// application exits.
								proceed = HApp.StartupApplication(connectDBParm, ref dbFilePath);
								if (!proceed)
								{
									CommonDataProviderFactory.CreateDataProvider = null;
									base.Shutdown(1);
									return;
								}
								this.ApplyTheme();
								loginDialog = new LoginDialog();
								loginDialog.txtEmail.Text = welcomeDialog.UserProfile.EmailAddress;
								loginDialog.CipherLoginInfo = ProgramSettings.CipherLoginInfo;
								loginDialog.pwbPassword.ToolTip = ProgramSettings.PasswordTip;
								string input = Path.GetFileNameWithoutExtension(dbFilePath);
								Match match = this._regUserName.Match(input);
								if (match.Success)
								{
									int separatorIndex = match.Value.LastIndexOf('_');
									loginDialog.txtUserName.Text = match.Value.Substring(0, separatorIndex) + "\\" + match.Value.Substring(separatorIndex + 1);
								}
								Match addressMatch = this._regIPV4Address.Match(input);
								if (addressMatch.Success)
								{
									loginDialog.txtAddress.Text = addressMatch.Value;
								}
								else
								{
									loginDialog.txtAddress.Text = ProgramSettings.ServiceAddress;
								}
								Match portMatch = this._regPortNumber.Match(input);
								ushort servicePort;
								// A five-digit port above 65535, such as 99999, fails
								// ushort.TryParse and falls back to the stored port.
								if (portMatch.Success && ushort.TryParse(portMatch.Value, out servicePort))
								{
									loginDialog.ServicePort = servicePort;
								}
								else
								{
									loginDialog.ServicePort = (ushort)ProgramSettings.ServicePort;
								}
								flag = loginDialog.ShowDialog();
								// A successful login stores its settings and leaves the loop. A
								// cancelled login clears the path, so the next pass starts with no
								// file.
								if (flag.GetValueOrDefault())
								{
									ProgramSettings.CipherLoginInfo = loginDialog.CipherLoginInfo;
									ProgramSettings.ServiceAddress = loginDialog.txtAddress.Text;
									ProgramSettings.ServicePort = (int)loginDialog.ServicePort;
									break;
								}
								dbFilePath = string.Empty;
							}
							// Persists the database path that finally succeeded.
							HApp.SaveConfig(null, null, dbFilePath);
							string serviceAddress = HelperFunctions.GetServiceAddress(ProgramSettings.ServiceAddress);
							// The "address:port" string is shown in the window title and in the
							// tray icon menu.
							string serviceEndpoint = string.Format("{0}:{1}", serviceAddress, ProgramSettings.ServicePort);
							MainWindow mainWindow = new MainWindow();
							mainWindow.Title = HAssembly.Title + " - " + serviceEndpoint;
							mainWindow.ServiceVersion = loginDialog.ServiceVersion;
							this.MainWindow = mainWindow;
							MainViewModel mainViewModel = this.MainWindow.DataContext as MainViewModel;
							mainViewModel.IsNewCustomer = isNewCustomer;
							mainViewModel.Deadline = welcomeDialog.Deadline;
							mainViewModel.User = loginDialog.User;
							mainViewModel.EntryAuthorities = loginDialog.EntryAuthorities;
							mainViewModel.RememberPassword = loginDialog.chkAutoLogin.IsChecked.Value;
							mainViewModel.DBFilePath = dbFilePath;
							mainViewModel.ServiceDBInfo = loginDialog.ServiceDBInfo;
							HSystemTrayIcon.InstallTrayIconContextMenu(serviceEndpoint, mainViewModel.User.Nickname);
							this.MainWindow.Show();
							// Returning here skips the final Shutdown, so the application keeps
							// running with the main window.
							return;
						}
					}
				}
			}
			base.Shutdown(1);
		}

		private void Application_Exit(object sender, ExitEventArgs e)
		{
			(base.Resources[typeof(NecessaryItemConverter)] as IDisposable).Dispose();
			HSSL.DisposeAsymPublicEncoder();
		}

		private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			// After the exception is handled: with no main window the exit code is 2, and with a
			// loaded but hidden main window it is 3. Otherwise the application keeps running.
			HApp.HandleApplicationFinalException(e);
			if (this.MainWindow == null)
			{
				base.Shutdown(2);
				return;
			}
			if (this.MainWindow.IsLoaded && !this.MainWindow.IsVisible)
			{
				base.Shutdown(3);
			}
		}

		private void Application_SessionEnding(object sender, SessionEndingCancelEventArgs e)
		{
			// Settings are saved only when the Windows session ends by logoff or shutdown.
			if (e.ReasonSessionEnding == ReasonSessionEnding.Logoff || e.ReasonSessionEnding == ReasonSessionEnding.Shutdown)
			{
				if (this.MainWindow is MainWindow)
				{
					(this.MainWindow as MainWindow).SaveSettings();
				}
			}
		}

		public void ApplyTheme()
		{
			try
			{
				// AppTheme is a type name in Lorrenia.GUI. Slot 1 of MergedDictionaries holds the
				// theme, and App.xaml declares two placeholders so that index exists.
				ResourceDictionary resourceDictionary = (ResourceDictionary)AppDomain.CurrentDomain.CreateInstanceAndUnwrap("Lorrenia.GUI", ProgramSettings.AppTheme);
				if (base.Resources.MergedDictionaries[1] == resourceDictionary)
				{
					return;
				}
				(resourceDictionary as IComponentConnector).InitializeComponent();
				base.Resources.MergedDictionaries[1] = resourceDictionary;
			}
			catch (TypeLoadException ex)
			{
				// For an unknown theme type the setting is reset to "Theme0" and slot 1 keeps its
				// previous dictionary. The switch notification below is still raised with that
				// dictionary.
				MessageBox.Show(ex.Message, HAssembly.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				ProgramSettings.AppTheme = "Theme0";
			}
			HTheme.InvokeSwitchedTheme(base.Resources.MergedDictionaries[1]);
		}

		public static ServerServiceClient Proxy
		{
			get
			{
				return App._Proxy;
			}
			set
			{
				App._Proxy = value;
				// The proxy binding is expected to be a NetTcpBinding. Its namespace is aligned
				// with the contract's namespace.
				NetTcpBinding netTcpBinding = App._Proxy.Endpoint.Binding as NetTcpBinding;
				netTcpBinding.Namespace = App._Proxy.Endpoint.Contract.Namespace;
				// SendTimeout is set to ReceiveTimeout, and the proxy's OperationTimeout then
				// takes that same value.
				App._Proxy.InnerChannel.OperationTimeout = (netTcpBinding.SendTimeout = netTcpBinding.ReceiveTimeout);
			}
		}

		/// <summary>
		/// Returns false when no proxy exists or closing times out. The close runs off the calling
		/// thread, and exceptions other than TimeoutException propagate to the caller.
		/// </summary>
		public static async Task<bool> CloseProxy()
		{
			bool result;
			if (App.Proxy == null)
			{
				result = false;
			}
			else
			{
				try
				{
					await Task.Run(delegate()
					{
						if (App._Proxy.State == CommunicationState.Faulted)
						{
							// A faulted channel cannot be closed gracefully, so it is aborted.
							// Aborting leaves it Closed, which skips the Close call below.
							App._Proxy.Abort();
						}
						if (App._Proxy.State != CommunicationState.Closed)
						{
							App._Proxy.Close();
						}
					});
					result = true;
				}
				catch (TimeoutException)
				{
					result = false;
				}
			}
			return result;
		}

		public static TimeSpan OpenTimeout
		{
			get
			{
				// Reads the open timeout from the current proxy's binding, so Proxy must already
				// be set.
				NetTcpBinding netTcpBinding = App.Proxy.Endpoint.Binding as NetTcpBinding;
				return netTcpBinding.OpenTimeout;
			}
		}

		/// <summary>
		/// Matches the extension check on the command-line database path and the extension passed
		/// to the database setup.
		/// </summary>
		public const string DB_POSTFIX = "cdf1";

		public const string cClientDBCaption = "客户端设置库";

		public const string cServiceDBCaption = "服务端配置库";

		private const string DB_RAW_NAME = "C_Client.sdf";

		/// <summary>
		/// Passed to HApp.CheckDeadline at startup.
		/// </summary>
		public static readonly DateTime cDeadline = new DateTime(2025, 12, 31);

		public const string cLowestServiceVersion = "4.0.0.830";

		public const string cEndPointName = "ServerServiceEndpoint";

		public const string cServiceName = "C_Service";

		public const string cProductURL = "http://www.onlinedown.net/soft/20268459.htm";

		public const string cPricePolicy = "目前两种价格分别为：1角/1月，每次只能购买一个月；49.9元/1年。";

		private static ServerServiceClient _Proxy;

		/// <summary>
		/// Matches everything before the final "_IPv4" part, so the machine and account names may
		/// themselves contain underscores.
		/// </summary>
		private Regex _regUserName = new Regex("^.+_.+(?=_(?:\\d{1,3}\\.){3}\\d{1,3})");

		private Regex _regIPV4Address = new Regex("(?:\\d{1,3}\\.){3}\\d{1,3}");

		/// <summary>
		/// Takes one to five digits after a '-' at the very end of the name.
		/// </summary>
		private Regex _regPortNumber = new Regex("(?<=-)\\d{1,5}$");
	}
}

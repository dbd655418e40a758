/*
 * Runs the login window: it restores saved credentials, checks server info and version through
 * CheckServiceInfoImpl, then logs in through App.Proxy and loads the user and their entry
 * authorities. On first activation it decrypts CipherLoginInfo into LoginInfo and fills the
 * fields. When a remembered password checks auto-login and the fields are valid, it starts logging
 * in at once. A successful login sets User, EntryAuthorities and a re-encrypted CipherLoginInfo,
 * then sets DialogResult to true. The register dialog can also write address, port, credentials
 * and service details back into this window.
 */
using C_Client.ServerServiceReference;
using System;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lorrenia.BizComponents;
using Lorrenia.BizComponents.Dialogs;
using Lorrenia.GUI;
using Lorrenia.Helpers;

namespace C_Client
{
	/// <summary>
	/// LoginDialog.xaml 的交互逻辑
	/// </summary>
	public partial class LoginDialog : Window, IEntryDialog
	{
		/// <summary>忘记密码的解决方案</summary>
		public const string
			cForgotPassword =
					"\u3000\u3000" +
					"普通用户忘记密码请找管理员重置；" +
					"管理员忘记密码请找超级管理员重置；" +
					"超级管理员忘记密码请联系本工作室解密。"
			;

		private const ushort cDefaultServicePort = 10102;

		/// <summary>
		/// constructors
		/// </summary>
		public LoginDialog()
		{
			InitializeComponent();
			// Created after InitializeComponent and given this window; it serves both
			// CheckServiceVersionThenLogin and the connectivity command.
			this.CheckServiceInfoImpl = new CheckServiceInfoImpl(this);
		} // constructors

		/// <summary>
		/// public properties
		/// </summary>
		public string CipherLoginInfo { get; set; }

		private LoginInfo LoginInfo { get; set; }

		public Tuple<string, byte, long> ServiceDBInfo { get; set; }

		public string ServiceVersion { get; set; }

		public string ServiceWebsiteURL { get; set; }

		public UserEntity User { get; private set; }

		public Lorrenia.Windows.Common.ReadonlyCollection<EntryAuthorityEntity>
			EntryAuthorities { get; private set; }
		/// <summary>
		/// 这是个依赖项属性
		/// </summary>
		public ushort ServicePort
		{
			get { return (ushort)GetValue(ServicePortProperty); }
			set { SetValue(ServicePortProperty, value); }
		}
		/// <summary>
		/// The default is cDefaultServicePort, so ServicePort reads that value until something sets
		/// it, for example btnRegister_Click.
		/// </summary>
		internal static readonly DependencyProperty ServicePortProperty
			= DependencyProperty.Register("ServicePort", typeof(ushort), typeof(LoginDialog),
			new PropertyMetadata(cDefaultServicePort));

		/// <summary>
		/// private properties
		/// </summary>
		private bool CanLogin
		{
			get
			{
				// True only when an address is entered, the email matches UserEntity.cRegEmail and
				// a password is present; the login command and auto-login both test it.
				return !string.IsNullOrEmpty(txtAddress.Text)
					&& UserEntity.cRegEmail.IsMatch(txtEmail.Text)
					&& !string.IsNullOrEmpty(pwbPassword.Password);
			}
		}
		bool IEntryDialog.IsBusy
		{
			set { bsiRoot.IsBusy = value; }
		}

		string IDialog.BusyText
		{
			set { bsiRoot.BusyText = value; }
		}
		string IEntryDialog.ServiceAddress
		{
			get
			{
				// A null or empty address is returned unchanged; otherwise
				// HelperFunctions.GetServiceAddress builds the address from the text.
				if (string.IsNullOrEmpty(txtAddress.Text))
					return txtAddress.Text;
				return HelperFunctions.GetServiceAddress(txtAddress.Text);
			}
		}

		private CheckServiceInfoImpl CheckServiceInfoImpl { get; set; }

		/// <summary>密码框资源中的水印隐藏动画（资源中的x:Name不生成字段）</summary>
		private System.Windows.Media.Animation.Storyboard stbHideWatermark => (System.Windows.Media.Animation.Storyboard)pwbPassword.Resources["stbHideWatermark"];

		/// <summary>
		/// private methods
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			var systemMenu = this.AppendCommonSystemMenuItems(
				Tuple.Create("（未知）", "https://downloads.example/client-installer.htm"));
			systemMenu.AppendMenuItem("忘记密码");
			systemMenu.OnFireMenuItem += SystemMenu_OnFireMenuItem;

			lblUserName.ToolTip = "域名\\帐户名；从客户端设置库文件标题中读取";
			// ushort.MinValue + 1 and ushort.MaxValue make the shown range 1~65535, leaving out
			// port 0.
			lblPort.ToolTip = @"端口为安装服务端时开放的TCP端口号，"
				+ $@"默认是{cDefaultServicePort}，"
				+ $@"范围是{ushort.MinValue + 1}~{ushort.MaxValue}。";

			Activate();
		} // Window_Loaded

		private void SystemMenu_OnFireMenuItem(object sender, Lorrenia.Windows.Base.DupleEventArgs<Window, object> e)
		{
			// The menu item text arrives as sender, so each case label must equal the text given
			// to AppendMenuItem.
			switch ((string)sender)
			{
				case "忘记密码":
					MessageBox.Show(cForgotPassword, (string)sender,
						MessageBoxButton.OK, MessageBoxImage.Asterisk);
					break;
			}
		} // SystemMenu_OnFireMenuItem

		private async void Window_Activated(object sender, EventArgs e)
		{
			// Unsubscribing first makes the restore and any auto-login run once, not each time the
			// window regains focus, including the activation from Activate in Window_Loaded.
			this.Activated -= Window_Activated;

			txtMachineCode.Text = ValidateRegistrationDlg.MachineCode;

			if (string.IsNullOrEmpty(this.CipherLoginInfo))
				this.LoginInfo = new LoginInfo();
			else this.LoginInfo = HSSL.DecryptModel<LoginInfo>(this.CipherLoginInfo, false);

			txtEmail.Text = this.LoginInfo.Email;
			pwbPassword.Password = this.LoginInfo.Password;

			// Auto-login is inferred from a remembered password, because LoginAsync stores one
			// only when the box was checked.
			chkAutoLogin.IsChecked = !string.IsNullOrEmpty(this.LoginInfo.Password);
			if (chkAutoLogin.IsChecked.Value && this.CanLogin)
			{
				await this.CheckServiceVersionThenLogin();
			}
			else if (UserEntity.cRegEmail.IsMatch(txtEmail.Text)
				&& string.IsNullOrEmpty(pwbPassword.Password))
			{
				pwbPassword.Focus();
			}
		} // Window_Activated

		private void TextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			((TextBox)sender).SelectAll();
		} // TextBox_GotFocus

		private void PasswordBox_GotFocus(object sender, RoutedEventArgs e)
		{
			((PasswordBox)sender).SelectAll();
		} // PasswordBox_GotFocus

		private void cmdLogin_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Before the window is loaded, CanExecute keeps its default of false.
			if (!this.IsLoaded) return;

			e.CanExecute = this.CanLogin && !bsiRoot.IsBusy;
		} // cmdLogin_CanExecute

		private async void cmdLogin_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The limit is 6: a 5-character password is refused here
			// without contacting the server.
			if (pwbPassword.Password.Length < UserEntity.cPwd_Min_Len)
			{
				MessageBox.Show($@"密码长度最小为{UserEntity.cPwd_Min_Len}位。", Title,
					MessageBoxButton.OK, MessageBoxImage.Warning);
				pwbPassword.Focus();
				return;
			}

			await this.CheckServiceVersionThenLogin();
		} // cmdLogin_Executed

		private async Task CheckServiceVersionThenLogin()
		{
			// Stops quietly when no service info comes back or the version check fails;
			// SetServiceInfo stores the info before the check.
			var serviceInfo = await this.CheckServiceInfoImpl.GetServiceInfoAsync();
			if (serviceInfo == null) return;
			this.CheckServiceInfoImpl.SetServiceInfo(serviceInfo);
			if (!this.CheckServiceInfoImpl.CheckServiceVersion(serviceInfo.ServiceVersion)) return;

			// DialogResult is set only while the window is still visible; setting it closes the
			// dialog.
			if (await this.LoginAsync())
				if (this.IsVisible) this.DialogResult = true;
		} // CheckServiceVersionThenLogin

		private async Task<bool> LoginAsync()
		{
			// The finally block clears the busy state on every path, including the failure returns
			// and the catch.
			bsiRoot.IsBusy = true;
			bsiRoot.BusyText = "正在登录服务端";
			try
			{
				var bm = new LoginBM()
				{
					MachineCode = txtMachineCode.Text,
					Email = txtEmail.Text,
					Password = pwbPassword.Password,
				};

				var sslParm = HSSL.EncryptBM<LoginBM, SSLParm>(bm);
				sslParm = await App.Proxy.LoginAsync(sslParm);
				var dto = HSSL.DecryptDTO<LoginDTO>(sslParm, false);

				// PasswordCorrect has three values: null means no such user, or, with
				// MachineDenied, a user not yet authorized; true means a correct password; false
				// means a wrong one.
				if (dto.PasswordCorrect == null)
				{
					MessageBox.Show(dto.MachineDenied ? @"您是新用户，还未获得管理员授权，请先联系管理员授权。"
						: "登录失败！无此用户。", "登录服务端", MessageBoxButton.OK, MessageBoxImage.Warning);
					// The focus change is posted from a pool thread after 100 ms, so it runs on
					// the UI thread after this method's finally block has reset the busy state.
					ThreadPool.QueueUserWorkItem(state =>
					{
						Thread.Sleep(100);
						this.Dispatcher.BeginInvoke(new ThreadStart(() =>
						{
							txtEmail.Focus();
							txtEmail.SelectAll();
						}));
					});
					return false;
				}
				else if ((bool)dto.PasswordCorrect)
				{
					if (dto.MachineDenied)
					{
						MessageBox.Show("登录失败！此机器没被批准登录。", "登录服务端",
							MessageBoxButton.OK, MessageBoxImage.Warning);
						return false;
					}

					bsiRoot.BusyText = "正在读取用户信息";
					this.User = new UserEntity();
					// The user is loaded read-only by the Id the server returned, then its group,
					// and only then is the entered plain password stored on it.
					this.User.Initialize(Lorrenia.Windows.EEntityMode.Readonly, dto.UserId);
					await this.User.LoadAsync(false);
					await this.User.LoadUserGroupLateAsync();
					this.User.PlainPassword = bm.Password;

					this.EntryAuthorities = new Lorrenia.Windows.Common.ReadonlyCollection<EntryAuthorityEntity>();
					this.EntryAuthorities.Initialize(Lorrenia.Windows.EEntityMode.ViewModel, 0);
					// For group 1, authorities are loaded by the user's own Id; every other group
					// loads by UserGroupId.
					if (this.User.GroupId == 1)  // 系统管理员
						this.EntryAuthorities.LoadParameters.Add("UserId", this.User.Id);
					else this.EntryAuthorities.LoadParameters.Add("UserGroupId", this.User.GroupId);
					await this.EntryAuthorities.LoadAsync();

					this.LoginInfo.Email = bm.Email;
					// The email is always remembered, but the password only when auto-login is
					// checked; the result is re-encrypted into CipherLoginInfo.
					if (!(bool)chkAutoLogin.IsChecked) this.LoginInfo.Password = string.Empty;
					else this.LoginInfo.Password = bm.Password;
					this.CipherLoginInfo = HSSL.EncryptModel(this.LoginInfo);

					return true;
				}
				else
				{
					MessageBox.Show("登录失败！请检查您的密码。", "登录服务端", MessageBoxButton.OK, MessageBoxImage.Warning);
					ThreadPool.QueueUserWorkItem(state =>
					{
						Thread.Sleep(100);
						this.Dispatcher.BeginInvoke(new ThreadStart(() =>
						{
							pwbPassword.Focus();
							pwbPassword.SelectAll();
						}));
					});
					return false;
				}
			}
			catch (Exception ex)
			{
				// Unwrapping to the innermost exception lets a FaultException nested inside other
				// exceptions still reach ShowFaultException.
				var e = Lorrenia.Helpers.HException.GetInnestException(ex);
				if (e is System.ServiceModel.FaultException)
					HelperFunctions.ShowFaultException(e as System.ServiceModel.FaultException, "登录服务端");
				else
				{
					var errMsg = e.Message;
					// Only for this HResult is a hint to restart the program appended to the
					// message.
					if (e.HResult == -2146233083)
						errMsg += "\r\n\r\n请重启程序再试。";

					MessageBox.Show(errMsg, "登录服务端", MessageBoxButton.OK, MessageBoxImage.Hand);
				}
				return false;
			}
			finally
			{
				bsiRoot.IsBusy = false;
				bsiRoot.BusyText = null;
			}
		} // LoginAsync

		private void btnRegister_Click(object sender, RoutedEventArgs e)
		{
			RegisterDialog dlg = new RegisterDialog(txtAddress.Text, ServicePort,
				txtEmail.Text, ProgramSettings.PasswordTip)
			{ Owner = this };

			// Nothing is copied back unless the register dialog returns true; a null result counts
			// as false.
			if (!dlg.ShowDialog().GetValueOrDefault()) return;

			this.txtAddress.Text = dlg.txtAddress.Text;
			this.ServicePort = dlg.ServicePort;
			this.txtEmail.Text = dlg.txtEmail.Text;
			this.pwbPassword.Password = dlg.pwbPassword.Password;
			this.pwbPassword.ToolTip = ProgramSettings.PasswordTip = dlg.txtPasswordTip.Text;
			// The watermark-hiding storyboard is started explicitly after code fills the password;
			// hplPassword_Click does the same.
			this.stbHideWatermark.Begin(pwbPassword);

			this.ServiceDBInfo = dlg.ServiceDBInfo;
			this.ServiceVersion = dlg.ServiceVersion;
			this.ServiceWebsiteURL = dlg.ServiceWebsiteURL;
		} // btnRegister_Click

		private void cmdCheckConnectivity_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (!this.IsLoaded) return;

			e.CanExecute = !string.IsNullOrEmpty(txtAddress.Text);
		} // cmdCheckConnectivity_CanExecute

		private async void cmdCheckConnectivity_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			await this.CheckServiceInfoImpl.cmdCheckConnectivity_Executed(sender, e);
		} // cmdCheckConnectivity_Executed

		private void hplPassword_Click(object sender, RoutedEventArgs e)
		{
			// 自动输入口令
			try
			{
				// Fills the password with the part of the email before '@', so 'abc@host' gives
				// 'abc'; with no '@', nothing changes.
				int idx = txtEmail.Text.IndexOf('@');
				if (idx == -1) return;
				string autoPasswd = txtEmail.Text.Substring(startIndex: 0, length: idx);
				pwbPassword.Password = autoPasswd;
				pwbPassword.Focus();
				stbHideWatermark.Begin(pwbPassword);
			}
			catch (Exception ex)
			{
				ex.DebugException("粘贴邮箱帐号", MessageBoxImage.Hand);
			}
		} // hplPassword_Click
	} // class LoginDialog
} // namespace C_Client

/*
 * Collects a server address, port, e-mail, password and nickname, and registers a new user account
 * through the client proxy. The constructor prefills the fields and creates a CheckServiceInfoImpl
 * bound to this window, which both the connectivity command and the register command use to fetch
 * and check service information. The register command validates the passwords locally, fetches and
 * stores the service info, checks the service version, and only then calls RegisterAsync.
 * RegisterAsync encrypts the request, sends it, decrypts the reply and reports the outcome,
 * keeping the busy indicator shown for the whole call.
 */
using Lorrenia.BizComponents;
using Lorrenia.BizComponents.Dialogs;
using Lorrenia.Helpers;
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using C_Client.ServerServiceReference;

namespace C_Client
{
    /// <summary>
    /// 注册对话框。
    /// </summary>
    public partial class RegisterDialog : Window, IEntryDialog
    {
        #region 构造
        /// <summary>
        /// 初始化新实例。
        /// </summary>
        public RegisterDialog(string address, ushort port, string email, string passwordTip)
        {
            // InitializeComponent must run first so that the named controls exist before the
            // constructor writes to them.
            InitializeComponent();

            this.txtAddress.Text = address;
            this.ServicePort = port;
            this.txtEmail.Text = email;
            this.txtPasswordTip.Text = passwordTip;
            // The helper receives this window, so its results are tied to this dialog's fields and
            // busy indicator.
            this.CheckServiceInfoImpl = new CheckServiceInfoImpl(this);
        }
        #endregion

        #region 属性
        #region ServicePort
        /// <summary>
        /// Defaults to ProgramSettings.cServicePort, but the constructor always overwrites it with
        /// the port it is given.
        /// </summary>
        internal static readonly DependencyProperty ServicePortProperty
            = DependencyProperty.Register(nameof(ServicePort), typeof(ushort), typeof(RegisterDialog),
                  new PropertyMetadata(ProgramSettings.cServicePort)
              );

        /// <summary>
        /// 服务器使用的端口。
        /// </summary>
        public ushort ServicePort
        {
            get => (ushort)GetValue(ServicePortProperty);
            set => SetValue(ServicePortProperty, value);
        }
        #endregion

        public Tuple<string, byte, long> ServiceDBInfo { get; set; }
        public string ServiceVersion { get; set; }
        public string ServiceWebsiteURL { get; set; }

        /// <summary>
        /// Shared by the register and connectivity commands, so both check the service in the same
        /// way.
        /// </summary>
        private CheckServiceInfoImpl CheckServiceInfoImpl { get; set; }
        #endregion

        #region IEntryDialog 成员
        /// <summary>
        /// Setting this shows or hides the busy overlay; cmdRegister_CanExecute reads the same
        /// overlay state to disable registration while a call is running.
        /// </summary>
        bool IEntryDialog.IsBusy
        {
            set => this.bsiRoot.IsBusy = value;
        }

        string IDialog.BusyText
        {
            set => this.bsiRoot.BusyText = value;
        }

        string IEntryDialog.ServiceAddress
        {
            get
            {
                // An empty or null address is returned unchanged, so
                // HelperFunctions.GetServiceAddress only ever receives non-empty text.
                if (string.IsNullOrEmpty(this.txtAddress.Text))
                    return this.txtAddress.Text;

                return HelperFunctions.GetServiceAddress(this.txtAddress.Text);
            }
        }
        #endregion

        #region 事件
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HSystemMenu.AppendCommonSystemMenuItems(this,
                new Tuple<string, string>("（未知）",
                    "http://www.onlinedown.net/soft/20268459.htm")
            );

            // The tooltip shows the same default port that ServicePortProperty uses.
            this.lblPort.ToolTip = string.Format("端口为安装服务端时开放的TCP端口号，默认是{0}，范围是1~65535。", ProgramSettings.cServicePort);
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // The handler unsubscribes itself, so the machine code is filled in only on the first
            // activation and later activations leave the field alone.
            this.Activated -= Window_Activated;

            this.txtMachineCode.Text = Lorrenia.BizComponents.Dialogs.ValidateRegistrationDlg.MachineCode;
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void PasswordBox_GotFocus(object sender, RoutedEventArgs e)
        {
            ((PasswordBox)sender).SelectAll();
        }

        private void cmdRegister_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecute starts out false, so returning early keeps the command disabled before
            // the window has loaded and while a request is running.
            if (!this.IsLoaded || this.bsiRoot.IsBusy)
                return;

            // The e-mail must match UserEntity.cRegEmail, and the other four fields only need to
            // be non-empty; password length and matching are checked when the command runs.
            e.CanExecute = !string.IsNullOrEmpty(this.txtAddress.Text)
                            && UserEntity.cRegEmail.IsMatch(this.txtEmail.Text)
                            && !string.IsNullOrEmpty(this.pwbPassword.Password)
                            && !string.IsNullOrEmpty(this.pwbConfirmPassword.Password)
                            && !string.IsNullOrEmpty(this.txtNickname.Text);
        }

        private async void cmdRegister_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The length check runs before the match check, so a short password is reported even
            // if the confirmation differs.
            if (this.pwbPassword.Password.Length < UserEntity.cPwd_Min_Len)
            {
                MessageBox.Show(string.Format("密码长度最小为{0}位。", UserEntity.cPwd_Min_Len), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.pwbPassword.Focus();
                return;
            }

            if (this.pwbPassword.Password != this.pwbConfirmPassword.Password)
            {
                MessageBox.Show("两次输入的密码不一致。", this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.pwbConfirmPassword.Focus();
                return;
            }

            // A null result means no usable service info was obtained, and registration stops
            // without sending anything.
            var info = await this.CheckServiceInfoImpl.GetServiceInfoAsync();
            if (info == null)
                return;

            // The info is stored before the version check, so it is kept even when the version is
            // rejected.
            this.CheckServiceInfoImpl.SetServiceInfo(info);

            if (!this.CheckServiceInfoImpl.CheckServiceVersion(info.ServiceVersion))
                return;


            // DialogResult is set only on success, which closes a window shown with ShowDialog;
            // after a failure the dialog stays open for another try.
            if (await RegisterAsync())
            {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// 执行用户注册。
        /// </summary>
        /// <returns>如果注册成功则为true，否则为false。</returns>
        private async Task<bool> RegisterAsync()
        {
            ((IEntryDialog)this).IsBusy = true;
            ((IDialog)this).BusyText = "正在" + this.Title;

            try
            {
                RegisterBM regBM = new RegisterBM();
                // A machine code is sent only when the box is checked; otherwise MachineCode keeps
                // its default value.
                if (this.chkOnlyThisMachine.IsChecked == true)
                    regBM.MachineCode = this.txtMachineCode.Text;
                regBM.Email = this.txtEmail.Text;
                regBM.Password = this.pwbPassword.Password;
                regBM.Nickname = this.txtNickname.Text;

                // The request is encrypted into an SSLParm before the proxy call, and the reply is
                // decrypted back into a RegisterDTO.
                var sslParmBM = HSSL.EncryptBM<RegisterBM, SSLParm>(regBM);

                var sslParmDTO = await App.Proxy.RegisterAsync(sslParmBM);

                var regDTO = HSSL.DecryptDTO<RegisterDTO>(sslParmDTO, false);

                if (regDTO.Success)
                {
                    var strSuccess = "注册成功！";
                    // The contact hint is added when either the returned admin nickname or the
                    // admin e-mail differs from what was entered.
                    if(regDTO.AdminNickname != regBM.Nickname || regDTO.AdminEmail != regBM.Email)
                    {
                        strSuccess += "\r\n请联系管理员" + regDTO.AdminNickname + "（" + regDTO.AdminEmail + "）给您授予访问权限。";
                    }
                    MessageBox.Show(strSuccess, this.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return true;
                }
                else
                {
                    var strFailed = "注册失败！";
                    // Server detail is appended only when the DTO carries a non-empty message.
                    if (!string.IsNullOrEmpty(regDTO.ExceptionMessage))
                        strFailed += "\r\n" + regDTO.ExceptionMessage;

                    MessageBox.Show(strFailed, this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The innermost exception is used, so a FaultException wrapped in other exceptions
                // is still recognised.
                var finalEx = HException.GetInnestException(ex);

                if (finalEx is FaultException)
                {
                    HelperFunctions.ShowFaultException(finalEx as FaultException, this.Title);
                }
                else
                {
                    string msg = finalEx.Message;
                    // Only this one HResult adds the hint to restart the program; every other
                    // error shows just its message.
                    if (finalEx.HResult == -2146233083)
                        msg += "\r\n\r\n请重启程序再试。";

                    MessageBox.Show(msg, this.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                return false;
            }
            finally
            {
                ((IEntryDialog)this).IsBusy = false;
                ((IDialog)this).BusyText = null;
            }
        }

        private void cmdCheckConnectivity_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Busy state is not checked here, so the connectivity check is not disabled by the
            // busy overlay.
            if (!this.IsLoaded)
                return;

            e.CanExecute = !string.IsNullOrEmpty(this.txtAddress.Text);
        }

        private async void cmdCheckConnectivity_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Delegates to the shared helper, which uses this window's address and port.
            await this.CheckServiceInfoImpl.cmdCheckConnectivity_Executed(sender, e);
        }
        #endregion

        /// <summary>
        /// Exposes the window's own dispatcher through IDialog.
        /// </summary>
        Dispatcher IDialog.Dispatcher { get => this.Dispatcher; }

    }
}

using System;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using C_Client.ServerServiceReference;
using Lorrenia.BizComponents;
using Lorrenia.BizComponents.Dialogs;
using Lorrenia.Windows;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;

namespace C_Client
{
    /// <summary>
    /// 主界面视图模型：登录会话（用户、条目权限、期限、数据库信息）、保持连接的定时器和各页面的视图模型。
    /// 重连时它充当CheckServiceInfoImpl的IEntryDialog，沿用登录对话框获取服务端信息的同一流程。
    /// </summary>
    public class MainViewModel : ViewModelBase, IEntryDialog
    {
        #region 字段
        private UserEntity _User;
        private DateTime? _Deadline;
        private bool _RememberPassword;
        private Tuple<string, byte, long> _ServiceDBInfo;
        private bool _IsBusy;
        private string _BusyText;
        private Task _ReconnectingTask;
        #endregion

        #region 构造
        public MainViewModel()
        {
            // 各页面的视图模型由本视图模型创建，页面以绑定取得它们作DataContext
            IISViewModel = new IISViewModel();
            WSViewModel = new WSViewModel();
            FS1ViewModel = new FS1ViewModel() { MainViewModel = this };
            FS2ViewModel = new FS2ViewModel();
            SettingsViewModel = new SettingsViewModel() { MainViewModel = this };
            AuthorityViewModel = new AuthorityViewModel();
        }
        #endregion

        #region 页面视图模型
        public IISViewModel IISViewModel { get; set; }
        public WSViewModel WSViewModel { get; set; }
        public FS1ViewModel FS1ViewModel { get; set; }
        public FS2ViewModel FS2ViewModel { get; set; }
        public SettingsViewModel SettingsViewModel { get; set; }
        public AuthorityViewModel AuthorityViewModel { get; set; }
        #endregion

        #region 登录会话
        /// <summary>当前登录的用户</summary>
        public UserEntity User
        {
            get { return _User; }
            set
            {
                if (_User != value)
                {
                    _User = value;
                    OnPropertyChanged("User");
                }
            }
        }

        /// <summary>当前用户（系统管理员组）或其用户组的条目权限</summary>
        public ReadonlyCollection<EntryAuthorityEntity> EntryAuthorities { get; set; }

        /// <summary>注册期限；未购买为null</summary>
        public DateTime? Deadline
        {
            get { return _Deadline; }
            set
            {
                if (_Deadline != value)
                {
                    _Deadline = value;
                    OnPropertyChanged("Deadline");
                }
            }
        }

        public bool IsNewCustomer { get; set; }

        /// <summary>自动登录，即记住密码（设置页可改）</summary>
        public bool RememberPassword
        {
            get { return _RememberPassword; }
            set
            {
                if (_RememberPassword != value)
                {
                    _RememberPassword = value;
                    OnPropertyChanged("RememberPassword");
                }
            }
        }

        /// <summary>客户端设置库路径</summary>
        public string DBFilePath { get; set; }

        /// <summary>服务端配置库的路径、版本和大小</summary>
        public Tuple<string, byte, long> ServiceDBInfo
        {
            get { return _ServiceDBInfo; }
            set
            {
                if (_ServiceDBInfo != value)
                {
                    _ServiceDBInfo = value;
                    OnPropertyChanged("ServiceDBInfo");
                }
            }
        }

        /// <summary>服务端版本（含位数）</summary>
        public string ServiceVersion { get; set; }

        /// <summary>保持连接的定时器，由主窗口加载时创建并启动</summary>
        public DispatcherTimer ConnectTimer { get; set; }

        /// <summary>正在重连服务端</summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }

        public string BusyText
        {
            get { return _BusyText; }
            set
            {
                if (_BusyText != value)
                {
                    _BusyText = value;
                    OnPropertyChanged("BusyText");
                }
            }
        }

        /// <summary>代理存在且未关闭、未出错</summary>
        public bool IsProxyAvailable
        {
            get
            {
                return App.Proxy != null
                    && (App.Proxy.State == CommunicationState.Created || App.Proxy.State == CommunicationState.Opening || App.Proxy.State == CommunicationState.Opened);
            }
        }

        /// <summary>
        /// 文件块的最大字节数：MaxFileBlockSize × 1024^MaxFileBlockSizeUnit（0：字节；1：KB；2：MB）
        /// </summary>
        public int MaxBlockSize
        {
            get { return ProgramSettings.MaxFileBlockSize << (10 * ProgramSettings.MaxFileBlockSizeUnit); }
        }
        #endregion

        #region IEntryDialog 成员
        // 重连期间IsBusy由ReconnectAsync自己维护，不随获取服务端信息的起止而变
        bool IEntryDialog.IsBusy
        {
            set { }
        }

        Dispatcher IDialog.Dispatcher
        {
            get { return Application.Current.Dispatcher; }
        }

        /// <summary>与当前代理相同的地址</summary>
        string IEntryDialog.ServiceAddress
        {
            get { return App.Proxy.Endpoint.Address.Uri.Host; }
        }

        ushort IEntryDialog.ServicePort
        {
            get { return (ushort)App.Proxy.Endpoint.Address.Uri.Port; }
        }
        #endregion

        #region 连接
        /// <summary>
        /// 以同一地址新建代理并重新登录；重连进行中时，再次调用等待同一次重连
        /// </summary>
        public Task ReconnectAsync()
        {
            if (_ReconnectingTask == null || _ReconnectingTask.IsCompleted)
                _ReconnectingTask = ReconnectCoreAsync();

            return _ReconnectingTask;
        }

        private async Task ReconnectCoreAsync()
        {
            const string caption = "重新连接服务";
            IsBusy = true;
            ConnectTimer?.Stop();
            try
            {
                string serviceSocket = App.Proxy.Endpoint.Address.Uri.AbsoluteUri;
                BusyText = "正在关闭前一个连接";
                try
                {
                    await App.CloseProxy();
                }
                catch (CommunicationException)
                {
                    App.Proxy.Abort();
                }
                App.Proxy = new ServerServiceClient(App.cEndPointName, serviceSocket);

                // 与登录对话框相同：获取服务端信息并检查版本
                var checkServiceInfoImpl = new CheckServiceInfoImpl(this);
                var serviceInfo = await checkServiceInfoImpl.GetServiceInfoAsync();
                if (serviceInfo == null)
                    return;
                checkServiceInfoImpl.SetServiceInfo(serviceInfo);
                if (!checkServiceInfoImpl.CheckServiceVersion(serviceInfo.ServiceVersion))
                    return;

                // 与登录对话框相同：以当前用户重新登录，再重读用户信息和条目权限
                BusyText = "正在登录服务端";
                var bm = new LoginBM()
                {
                    MachineCode = ValidateRegistrationDlg.MachineCode,
                    Email = User.Email,
                    Password = User.PlainPassword,
                };
                var sslParm = await App.Proxy.LoginAsync(HSSL.EncryptBM<LoginBM, SSLParm>(bm));
                var dto = HSSL.DecryptDTO<LoginDTO>(sslParm, false);
                if (dto.PasswordCorrect != true || dto.MachineDenied)
                {
                    string message;
                    if (dto.PasswordCorrect == null)
                        message = dto.MachineDenied ? "您是新用户，还未获得管理员授权，请先联系管理员授权。" : "登录失败！无此用户。";
                    else if ((bool)dto.PasswordCorrect)
                        message = "登录失败！此机器没被批准登录。";
                    else
                        message = "登录失败！请检查您的密码。";
                    MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                BusyText = "正在读取用户信息";
                await User.LoadAsync(false);
                await User.LoadUserGroupLateAsync();
                User.PlainPassword = bm.Password;
                if (EntryAuthorities != null)
                    await EntryAuthorities.LoadAsync();

                ConnectTimer?.Start();
            }
            catch (Exception ex)
            {
                var e = Lorrenia.Helpers.HException.GetInnestException(ex);
                if (e is FaultException)
                    HelperFunctions.ShowFaultException(e as FaultException, caption);
                else
                    MessageBox.Show(e.Message, caption, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                IsBusy = false;
                BusyText = null;
            }
        }

        /// <summary>
        /// 停止保持连接的定时器并关闭代理
        /// </summary>
        public async Task DisconnectAsync()
        {
            ConnectTimer?.Stop();
            try
            {
                await App.CloseProxy();
            }
            catch (CommunicationException)
            {
                App.Proxy.Abort();
            }
        }
        #endregion
    }
}

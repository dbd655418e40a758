/*
 * Code-behind for the client's main window, which wires the child views' view models into the main
 * view model, restores and saves window size and the last selected tab, and gates the tabs by the
 * user's rights. The connection to the server is checked every two minutes while the window is
 * visible and active. If it isn't, the check waits until the window is next activated, and a reply
 * other than the expected greeting triggers a reconnect. On unload, the settings are saved, the
 * proxy is closed unless the close was forced, and the application shuts down.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Threading;
using Lorrenia.BizComponents;
using Lorrenia.BizComponents.Dialogs;
using Lorrenia.Helpers;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;
using Lorrenia.GUI;
using System.ServiceModel;
using System.Configuration;

namespace C_Client
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        MainViewModel ViewModel { get; set; }

        public string ServiceVersion { private get; set; }

        bool RequireTestingConnection { get; set; }

        /// <summary>
        /// The child views' view models are only reachable once the window is loaded, so all wiring
        /// happens here. Every other handler that touches ViewModel assumes this has run.
        /// </summary>
        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel = DataContext as MainViewModel;

            SystemMenu systemMenu = HSystemMenu.AppendCommonSystemMenuItems(this, new Tuple<string, string>(ServiceVersion, "http://www.onlinedown.net/soft/20268459.htm"));
            systemMenu.AppendMenuItem("取消注册");
            systemMenu.AppendMenuItem("权限功能生效说明");
            systemMenu.OnFireMenuItem += new EventHandler<DupleEventArgs<Window, object>>(SystemMenu_OnFireMenuItem);

            // A stored size of zero means the window was maximized when settings were saved (see
            // SaveSettings). A size larger than the current work area is also dropped in favour of
            // maximizing.
            if (ProgramSettings.WindowWidth == 0 || ProgramSettings.WindowHeight == 0
                || (ProgramSettings.WindowWidth > SystemParameters.WorkArea.Width || ProgramSettings.WindowHeight > SystemParameters.WorkArea.Height))
                WindowState = WindowState.Maximized;
            else
            {
                Width = ProgramSettings.WindowWidth;
                Height = ProgramSettings.WindowHeight;
                // Centres the restored window in the work area, e.g. a 1920x1040 work area and a
                // saved 1280x720 give Left 320 and Top 160.
                Left = (SystemParameters.WorkArea.Width - Width) / 2;
                Top = (SystemParameters.WorkArea.Height - Height) / 2;
            }

            // LastTabIndex is used directly as an index into the tab strip, so it must be within
            // the number of tabs. Each tab's Tag holds the UserControl it shows.
            ToggleButton tab = (wpTabItems.Children[ProgramSettings.LastTabIndex] as BulletDecorator).Child as ToggleButton;
            tab.IsChecked = true;
            (tab.Tag as UserControl).Visibility = Visibility.Visible;

            ViewModel.IISViewModel = iisView.DataContext as IISViewModel;
            ViewModel.WSViewModel = wsView.DataContext as WSViewModel;
            ViewModel.FS1ViewModel = fs1View.DataContext as FS1ViewModel;
            // FS1ViewModel gets a back reference to the main view model, which the other child
            // view models are not given here.
            ViewModel.FS1ViewModel.MainViewModel = ViewModel;
            ViewModel.FS2ViewModel = fs2View.DataContext as FS2ViewModel;
            ViewModel.SettingsViewModel = settingsView.DataContext as SettingsViewModel;
            ViewModel.AuthorityViewModel = authorityView.DataContext as AuthorityViewModel;
            authorityView.User = settingsView.User = ViewModel.User;
            // For non-admins, views they lack rights for are disabled, and the authority view is
            // always disabled.
            if (!ViewModel.User.IsAdmin)
            {
                if (!ViewModel.User.CanManageIIS)
                    iisView.IsEnabled = false;
                if (!ViewModel.User.CanManageWS)
                    wsView.IsEnabled = false;
                authorityView.IsEnabled = false;
            }

            // The timer runs on this window's Dispatcher, so OnTimer executes on the UI thread.
            ViewModel.ConnectTimer = new DispatcherTimer(TimeSpan.FromMinutes(2), DispatcherPriority.Normal, new EventHandler(OnTimer), Dispatcher);
            ViewModel.ConnectTimer.Start();

            // The initial loads run on pool threads so the window appears without waiting. The
            // user groups are only loaded for admins.
            ThreadPool.QueueUserWorkItem(state =>
            {
                if (!ViewModel.FS1ViewModel.HasLoaded)
                    ViewModel.FS1ViewModel.LoadSync();
            });

            ThreadPool.QueueUserWorkItem(state =>
            {
                if (!ViewModel.AuthorityViewModel.UserGroups.HasLoaded && ViewModel.User.IsAdmin)
                    ViewModel.AuthorityViewModel.UserGroups.LoadSync();
            });
        }

        async void MainWindow_Activated(object sender, EventArgs e)
        {
            // Activated can fire before Loaded, when ViewModel is not yet set.
            if (!IsLoaded)
                return;

            // The flag is set by OnTimer when a tick found the window hidden or inactive. It is
            // cleared before the await so a second activation does not start another check.
            if (RequireTestingConnection)
            {
                RequireTestingConnection = false;
                string response = null;
                try
                {
                    response = await App.Proxy.HelloAsync();
                }
                catch (CommunicationException)
                { }
                catch (TimeoutException)
                { }
                // A communication or timeout failure leaves response null, which also counts as a
                // failed check and leads to a reconnect.
                if (response != "Hello!")
                    await ViewModel.ReconnectAsync();
            }
        }

        public bool IsAnyBusy
        {
            get
            {
                // True if the main view model or any child view model reports work in progress.
                // For FS1 this means any of its items has busy file pairs.
                if (ViewModel.IsBusy || ViewModel.IISViewModel.IsBusy || ViewModel.WSViewModel.IsBusy
                        || ViewModel.FS1ViewModel.Any(s => s.FilePairs.IsBusy) || ViewModel.FS2ViewModel.IsLocalBusy || ViewModel.FS2ViewModel.IsRemoteBusy
                        || ViewModel.AuthorityViewModel.IsBusy)
                    return true;

                return false;
            }
        }

        public bool ForceClosing { private get; set; }

        void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Answering No cancels this close. Answering Yes sets ForceClosing, so Unloaded skips
            // CloseProxy while the background work still runs.
            if (IsAnyBusy && !ForceClosing)
            {
                if (MessageBox.Show("后台还在工作，您坚持要退出吗？", HAssembly.Title, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.DefaultDesktopOnly) == MessageBoxResult.No)
                    e.Cancel = true;
                else
                    ForceClosing = true;
            }
        }

        public void SaveSettings()
        {
            // Maximized is stored as a zero size, which Loaded turns back into a maximized window.
            if (WindowState == WindowState.Maximized)
                ProgramSettings.WindowWidth = ProgramSettings.WindowHeight = 0;
            else
            {
                ProgramSettings.WindowWidth = (float)Width;
                ProgramSettings.WindowHeight = (float)Height;
            }

            // Records the first checked tab. If none is checked, the previously stored index is
            // kept.
            for (byte i = 0; i != wpTabItems.Children.Count; i++)
            {
                ToggleButton tabItem = (wpTabItems.Children[i] as BulletDecorator).Child as ToggleButton;
                if (tabItem?.IsChecked ?? false)
                {
                    ProgramSettings.LastTabIndex = i;
                    break;
                }
            }

            LoginInfo loginInfo = new LoginInfo();
            loginInfo.Email = ViewModel.User.Email;
            // The password is only placed into the saved login info when the user chose to
            // remember it. The whole model is encrypted before it is stored.
            if (ViewModel.RememberPassword)
                loginInfo.Password = ViewModel.User.PlainPassword;
            ProgramSettings.CipherLoginInfo = HSSL.EncryptModel(loginInfo);

            // A valid block size and unit still being edited reach the settings before they are saved.
            settingsView.stpMaxFileBlockSize.BindingGroup.CommitEdit();
            // Each view saves its own settings before the parameters are written out in one call.
            iisView.SaveSettings();
            wsView.SaveSettings();
            fs1View.SaveSettings();
            fs2View.SaveSettings();

            ProgramSettings.SaveParameters();
        }

        async void MainWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Settings are saved before the proxy is closed and the application shut down.
            SaveSettings();
            if (!ForceClosing)
                await App.CloseProxy();
            (Application.Current as App).Shutdown();
        }

        void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            ToggleButton tab = sender as ToggleButton;
            // Clicking an already checked tab unchecks it, so it is re-checked to keep exactly one
            // tab selected.
            if (!tab.IsChecked.Value)    //must have a button checked
                tab.IsChecked = true;
            else
            {
                // Leaving the settings tab is refused while its data fails validation, and the
                // settings tab is selected again instead.
                if (tab != tgbSettings && !settingsView.ValidateSettingData())
                {
                    tab.IsChecked = false;
                    tgbSettings.IsChecked = true;
                    return;
                }

                foreach (BulletDecorator b in wpTabItems.Children)
                {
                    ToggleButton t = b.Child as ToggleButton;
                    if (t != tab)
                    {
                        t.IsChecked = false;
                        UserControl userControl = t.Tag as UserControl;
                        userControl.Visibility = Visibility.Collapsed;
                    }
                }

                UserControl us = tab.Tag as UserControl;
                us.Visibility = Visibility.Visible;

                // The filter popups of the IIS and Windows services views are closed on any tab
                // switch.
                iisView.popFilterIds.IsOpen = false;
                wsView.popFilterNames.IsOpen = false;

                // Non-admins are only told they cannot manage the chosen page. The views were
                // already disabled in Loaded.
                if (!ViewModel.User.IsAdmin)
                {
                    if (us == iisView)
                        MessageBox.Show("您不是管理员，不能管理IIS网站。", "IIS网站", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    if (us == wsView)
                        MessageBox.Show("您不是管理员，不能管理Windows服务。", "Windows服务", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    if (us == authorityView)
                    {
                        MessageBox.Show("您不是管理员，不能使用权限页面。", "权限管理", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                }
                else if (ViewModel.User.Id != 1)    //超级管理员
                {
                    if (us == iisView)
                        if (!ViewModel.User.CanManageIIS)
                            MessageBox.Show("您没有权限管理IIS网站。", "IIS网站", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    if (us == wsView)
                        if (!ViewModel.User.CanManageWS)
                            MessageBox.Show("您没有权限管理Windows服务。", "Windows服务", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        async void OnTimer(object sender, EventArgs e)
        {
            // The server is only pinged while the user can see the window; otherwise the check is
            // deferred to MainWindow_Activated.
            if (Visibility == Visibility.Visible && IsActive)
            {
                string response = null;
                try
                {
                    response = await App.Proxy.HelloAsync();
                }
                catch (CommunicationException)
                { }
                catch (TimeoutException)
                { }

                if (response != "Hello!")
                    await ViewModel.ReconnectAsync();
            }
            else
                RequireTestingConnection = true;
        }

        void SystemMenu_OnFireMenuItem(object sender, DupleEventArgs<Window, object> e)
        {
            // The menu raises this event with the clicked item's text as sender, so the item is
            // identified by that text.
            string menuItemText = (string)sender;
            if (menuItemText == "取消注册")
            {
                if (MessageBox.Show("你确定要取消注册吗？取消后会退出程序，但可以重新注册。", menuItemText, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                    return;

                // Unregistering clears the stored user profile in the exe configuration and closes
                // the window, which runs the normal closing path.
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config.AppSettings.Settings["UserProfile"].Value = null;
                config.Save(ConfigurationSaveMode.Modified);

                Close();
            }

            if (menuItemText == "权限功能生效说明")
            {
                MessageBox.Show("　　管理多用户对服务端电脑各目录的访问权限是高级功能，请支付50元后联系我们获取高级版本的下载链接。", menuItemText, MessageBoxButton.OK, MessageBoxImage.Information);

                // The registration dialog is prefilled with the current user's email. Only on a
                // true result are the new deadline and the encrypted profile stored.
                var dialog = new ValidateRegistrationDlg();
                dialog.Owner = this;
                dialog.UserProfile = new UserProfile();
                dialog.UserProfile.EmailAddress = ViewModel.User.Email;
                dialog.ProductPageURL = "http://www.onlinedown.net/soft/20268459.htm";
                if (dialog.ShowDialog() ?? false)
                {
                    ViewModel.SettingsViewModel.Deadline = dialog.Deadline;
                    string cipher = HSSL.EncryptModel(dialog.UserProfile);
                    Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    config.AppSettings.Settings["UserProfile"].Value = cipher;
                    config.Save(ConfigurationSaveMode.Modified);
                }
            }
        }
    }
}

/*
 * Backs the settings panel, reading its state from a SettingsViewModel taken from DataContext on
 * first load and its current user from the User dependency property. Button handlers open modal
 * dialogs, show database file details, store a registration profile in the executable's
 * configuration, switch to another client settings file by restarting the executable, and ask the
 * server to move its configuration database. Block-size inputs are validated as the user edits
 * them, but their values only reach the view model when ValidateSettingData commits them.
 * ViewModel is null until the Loaded handler has run, and every handler that uses it depends on
 * that.
 */
using C_Client.ServerServiceReference;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Lorrenia.BizComponents;
using Lorrenia.BizComponents.Dialogs;
using Lorrenia.GUI;
using Lorrenia.GUI.Dialogs;
using Lorrenia.Helpers;
namespace C_Client
{
    /// <summary>
    /// 设置界面
    /// </summary>
    public partial class SettingsView : UserControl
    {
        // Using a DependencyProperty as the backing store for User.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty UserProperty = DependencyProperty.Register("User", typeof(UserEntity), typeof(SettingsView));

        public SettingsView()
        {
            InitializeComponent();
        }
        private SettingsViewModel ViewModel { get; set; }
        public UserEntity User { private get { return (UserEntity)GetValue(UserProperty); } set { SetValue(UserProperty, value); } }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first means that if the control is loaded again, the ViewModel lookup
            // and the label setup run only once.
            this.Loaded -= UserControl_Loaded;
            ViewModel = DataContext as SettingsViewModel;
            // The label depends on ServiceDBInfo, which is the same value btnCurrentDBInfo_Click
            // checks to decide between one or two database sections.
            if (ViewModel.MainViewModel.ServiceDBInfo == null)
                txbDBInfo.Text = "客户端设置库信息";
            else
                txbDBInfo.Text = "两端数据库信息";
            txbMoveServiceDBFile.Text = "移动服务端配置库";

            // 2^4 gives 16, so the tooltip tells the user that parallel transfer uses between 2
            // and 16 threads.
            var maxThreadCount = (int)Math.Pow(2, 4);
            chkParallelIntelligently.ToolTip = string.Format("程序根据每层目录的文件数量和大小动态决定使用串行还是并行传输模式；并行传输时，线程数在2~{0}之间动态调整；线程数越大，每个线程的网速越小。", maxThreadCount);
        }
        private void btnChangeUserInfo_Click(object sender, RoutedEventArgs e)
        {
            var outBtn = sender as Button;
            // The button's Content must be a BulletDecorator whose Child is a TextBlock; any other
            // layout makes this cast throw. The caption is then used as the dialog title.
            var inTxb = (TextBlock)((BulletDecorator)outBtn.Content).Child;
            var title = inTxb.Text;

            var win = new UserInfoDialog
            {
                Owner = Application.Current.MainWindow,
                Title = title,
                User = User,
            };
            // The click is marked handled only when the user confirms the dialog; cancelling lets
            // it keep routing.
            if (win.ShowDialog() == true)
                e.Handled = true;
        }
        private void btnCurrentDBInfo_Click(object sender, RoutedEventArgs e)
        {
            var outBtn = sender as Button;
            var inTxb = (TextBlock)((BulletDecorator)outBtn.Content).Child;
            var title = inTxb.Text;
            // FileInfo.Length throws FileNotFoundException if the client database file is not at
            // DBFilePath.
            var dbFileInfo = new FileInfo(ViewModel.MainViewModel.DBFilePath);
            var sizeStr = HFile.GetSizeForHumanReading(dbFileInfo.Length);

            string text;
            // ServiceDBInfo holds path, version and size in bytes as Item1 to Item3; when it is
            // null, only the client database is described.
            if (ViewModel.MainViewModel.ServiceDBInfo == null)
                text = string.Format("当前路径：\r\n{0}\r\n\r\n当前版本：[{1}]\r\n\r\n文件大小：{2}", ViewModel.MainViewModel.DBFilePath, ProgramSettings.DBVersion, sizeStr);
            else
                text = string.Format("【{0}】\r\n文件路径：\r\n{1}\r\n文件版本：[{2}]\r\n文件大小：{3}\r\n\r\n【{4}】\r\n文件路径：\r\n{5}\r\n文件版本：[{6}]\r\n文件大小：{7}",
                                                             "客户端设置库", ViewModel.MainViewModel.DBFilePath, ProgramSettings.DBVersion, sizeStr,
                                                             "服务端配置库", ViewModel.MainViewModel.ServiceDBInfo.Item1, ViewModel.MainViewModel.ServiceDBInfo.Item2, HFile.GetSizeForHumanReading(ViewModel.MainViewModel.ServiceDBInfo.Item3));
            MessageBox.Show(text, title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }
        private void hplBuy_Click(object sender, RoutedEventArgs e)
        {
            var hl = sender as System.Windows.Documents.Hyperlink;
            // The hyperlink's first inline must be a Run, or this line throws.
            var text = (hl.Inlines.FirstInline as System.Windows.Documents.Run).Text;

            var app = Application.Current as App;
            var win = new ValidateRegistrationDlg
            {
                Owner = app.MainWindow,
                UserProfile = new UserProfile
                {
                    EmailAddress = User.Email
                },
                ProductPageURL = "http://www.onlinedown.net/soft/20268459.htm",
                PricePolicy = "目前两种价格分别为：1角/1月，每次只能购买一个月；49.9元/1年。",
            };
            var isDialogOK = win.ShowDialog();
            if (isDialogOK == true)
            {
                // Changes are applied only after a confirmed dialog; cancelling leaves the
                // deadline and the config file untouched.
                ViewModel.Deadline = win.Deadline;

                // The profile is written encrypted under the existing UserProfile appSettings key;
                // that key must already exist, because indexing a missing key yields null. Saving
                // with Modified writes only the changed entries.
                var encryptProfile = HSSL.EncryptModel(win.UserProfile);
                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config.AppSettings.Settings["UserProfile"].Value = encryptProfile;
                config.Save(ConfigurationSaveMode.Modified);
            }
        }
        private void nudMaxFileBlockSize_ValueChanged(object sender, RoutedEventArgs e)
        {
            // Runs the group's validation rules without pushing values to the source, so errors
            // show while editing and the view model keeps its old values until ValidateSettingData
            // commits them.
            stpMaxFileBlockSize.BindingGroup.ValidateWithoutUpdate();
        }

        private void cbbMaxFileBlockSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            stpMaxFileBlockSize.BindingGroup.ValidateWithoutUpdate();
        }

        /// <summary>
        /// Called before settings are saved. A valid block size and unit are committed to the view
        /// model; only the first block-size error is shown, prefixed with the group header; false
        /// means saving should not go ahead.
        /// </summary>
        public bool ValidateSettingData()
        {
            // CommitEdit runs validation and, if it passes, writes the pending block-size values
            // into the bound source.
            stpMaxFileBlockSize.BindingGroup.CommitEdit();
            if (stpMaxFileBlockSize.BindingGroup.HasValidationError)
            {
                // Only the first error is shown, even if both the size and the unit fail.
                var validationError = stpMaxFileBlockSize.BindingGroup.ValidationErrors.First();
                MessageBox.Show((string)gpbMaxFileBlockSize.Header + (string)validationError.ErrorContent, HAssembly.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            return !stpMaxFileBlockSize.BindingGroup.HasValidationError;
        }

        private void btnSwitchAccount_Click(object sender, RoutedEventArgs e)
        {
            // Candidate accounts are the *.cdf1 files in the same folder as the current database.
            // They are listed without an extension, in the same order as paths, so SelectedIndex
            // maps straight back to a full path.
            var paths = Directory.GetFiles(Path.GetDirectoryName(ViewModel.MainViewModel.DBFilePath), "*.cdf1");
            var dialog = new SingleSelectionDialog(new SingleSelectionDialogParm(paths.Select(x => Path.GetFileNameWithoutExtension(x)).ToArray())
            {
                Owner = Application.Current.MainWindow,
                Title = txbSwitchAccount.Text,
                Caption = "请选择要切换的客户端设置库：",
                Width = 280,
                Height = 300,
                IsModal = true
            });
            dialog.ResizeMode = System.Windows.ResizeMode.CanResize;
            if (dialog.ShowDialog() != true)
                return;

            var win = Application.Current.MainWindow as MainWindow;
            // If background work is running and the user answers Yes, ForceClosing is set so the
            // window will close anyway.
            if (win.IsAnyBusy)
            {
                if (MessageBox.Show("后台还在工作，您坚持要切换帐户吗？", HAssembly.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
                else
                    win.ForceClosing = true;
            }
            // A new instance of this executable is started with the chosen file as its quoted
            // argument, so paths with spaces stay one argument; then the current window closes.
            Process.Start(System.Windows.Forms.Application.ExecutablePath, "\"" + paths[dialog.SelectedIndex] + "\"");
            win.Close();
        }

        private async void btnMoveServiceDBFile_Click(object sender, RoutedEventArgs e)
        {
            // Only the user whose Id is 1 may move the server database.
            if (User.Id != 1)
            {
                MessageBox.Show("非超级管理员不能移动服务端配置库！", txbMoveServiceDBFile.Text, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            var app = Application.Current as App;
            // The dialog starts with the current server path, needs at least 9 characters and
            // rejects the unchanged default.
            var dialog = new InputDialog
            {
                Owner = app.MainWindow,
                Width = 400,
                Title = txbMoveServiceDBFile.Text,
                Question = "请输入新的服务端配置库路径：",
                Answer = ViewModel.MainViewModel.ServiceDBInfo.Item1,
                MinLength = 9,
                AcceptDefaultAnswer = false,
            };
            if (dialog.ShowDialog() != true)
                return;

            // The busy indicator is cleared in finally, whatever the outcome of the request.
            bsiRoot.IsBusy = true;
            try
            {
                FaultException faultException = null;
                var faultCaught = 0;
                try
                {
                    // The path is encrypted before it is sent. ServiceDBInfo is rebuilt only after
                    // the server call succeeds, keeping the old version and size but using the new
                    // path.
                    var newDBPath = HSSL.EncryptString<SSLParm>(dialog.Answer);
                    await App.Proxy.MoveDBFileAsync(newDBPath);
                    var tuple = ViewModel.MainViewModel.ServiceDBInfo;
                    ViewModel.MainViewModel.ServiceDBInfo = new Tuple<string, byte, long>(dialog.Answer, tuple.Item2, tuple.Item3);
                }
                catch (FaultException ex)
                {
                    // The fault is stored and handled after the try block, so the reconnect await
                    // below runs outside the catch.
                    faultException = ex;
                    faultCaught = 1;
                }
                catch (Exception ex)
                {
                    ex.ShowAllExceptions(txbMoveServiceDBFile.Text);
                }
                // ShowFaultException's result decides whether the main view model reconnects the
                // proxy; other exceptions are only shown.
                if (faultCaught == 1 && faultException.ShowFaultException(txbMoveServiceDBFile.Text))
                    await ((MainViewModel)app.MainWindow.DataContext).ReconnectAsync();
            }
            finally
            {
                bsiRoot.IsBusy = false;
            }
        }
    }
}

// Stand-in for the maker's business components (Lorrenia.BizComponents), client only: HApp is the
// program's plumbing: the deadline check, the appSettings of the exe's config file, the start-up
// flow that opens (or creates from the shipped empty one) the local database, the last-chance
// exception report, opening a web page and the update check against the product's download page.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Lorrenia.CRUD;
using Lorrenia.Helpers;
using Microsoft.Win32;

namespace Lorrenia.BizComponents
{
    public static class HApp
    {
        /// <summary>
        /// What kind of page CheckUpdateFromWebPage1 reads.
        /// </summary>
        public enum UpdateInfoType
        {
            /// <summary>A file list (such as an HTTP File Server page) linking the product's release files.</summary>
            HttpFileServer,
        }

        #region Private
        private static readonly HttpClient _HttpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private static readonly Regex _Href = new Regex(@"href\s*=\s*[""']([^""']+)[""']", RegexOptions.IgnoreCase);
        private static readonly Regex _Version = new Regex(@"(?<![\d.])\d+\.\d+\.\d+\.\d+(?![\d.])");

        /// <summary>
        /// Lets the user create a new database from the shipped one or choose an existing one;
        /// null when the user gives up.
        /// </summary>
        private static string ChooseDBFile(ConnectDBParm parm)
        {
            string tFilter = $"{parm.DBCaption}（*.{parm.DBPostfix}）|*.{parm.DBPostfix}";
            while (true)
            {
                MessageBoxResult tChoice = MessageBox.Show(
                    $"请选择{parm.DBCaption}：{Environment.NewLine}　　“是”：新建{parm.DBCaption}；{Environment.NewLine}　　“否”：打开已有的{parm.DBCaption}；{Environment.NewLine}　　“取消”：退出程序。",
                    parm.DBCaption, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (tChoice == MessageBoxResult.Yes)
                {
                    string tRawDBPath = Path.Combine(parm.RawDBDirPath ?? string.Empty, parm.RawDBName);
                    if (!File.Exists(tRawDBPath))
                    {
                        MessageBox.Show($"没有找到空白的{parm.DBCaption}（{tRawDBPath}），请从{parm.ProductURL}重新下载安装本程序。",
                            parm.DBCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                        continue;
                    }
                    SaveFileDialog tDialog = new SaveFileDialog
                    {
                        Title = "新建" + parm.DBCaption,
                        Filter = tFilter,
                        DefaultExt = parm.DBPostfix,
                        AddExtension = true,
                        FileName = parm.SuggestedFileName,
                        InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                    };
                    if (tDialog.ShowDialog() == true)
                    {
                        try
                        {
                            File.Copy(tRawDBPath, tDialog.FileName, true);
                            File.SetAttributes(tDialog.FileName, File.GetAttributes(tDialog.FileName) & ~FileAttributes.ReadOnly);
                            return tDialog.FileName;
                        }
                        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                        {
                            ex.ShowAllExceptions("新建" + parm.DBCaption, MessageBoxImage.Error);
                        }
                    }
                }
                else if (tChoice == MessageBoxResult.No)
                {
                    OpenFileDialog tDialog = new OpenFileDialog
                    {
                        Title = "打开" + parm.DBCaption,
                        Filter = tFilter,
                        CheckFileExists = true,
                    };
                    if (tDialog.ShowDialog() == true)
                    {
                        return tDialog.FileName;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Asks the password of the database; null when the user cancels.
        /// </summary>
        private static string AskPassword(ConnectDBParm parm, string dbFilePath)
        {
            Window tWindow = new Window
            {
                Title = "连接" + parm.DBCaption,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowInTaskbar = true,
            };
            PasswordBox tPassword = new PasswordBox { Width = 300, Margin = new Thickness(0, 6, 0, 10) };
            Button tOK = new Button { Content = "确定", IsDefault = true, Width = 80, Margin = new Thickness(0, 0, 8, 0) };
            Button tCancel = new Button { Content = "取消", IsCancel = true, Width = 80 };
            tOK.Click += (sender, e) => tWindow.DialogResult = true;
            StackPanel tButtons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            tButtons.Children.Add(tOK);
            tButtons.Children.Add(tCancel);
            StackPanel tPanel = new StackPanel { Margin = new Thickness(12) };
            tPanel.Children.Add(new TextBlock { Text = $"请输入{parm.DBCaption}的密码：" });
            tPanel.Children.Add(new TextBlock { Text = dbFilePath, TextWrapping = TextWrapping.Wrap, MaxWidth = 300, Margin = new Thickness(0, 4, 0, 0) });
            tPanel.Children.Add(tPassword);
            tPanel.Children.Add(tButtons);
            tWindow.Content = tPanel;
            tWindow.Loaded += (sender, e) => tPassword.Focus();
            return tWindow.ShowDialog() == true ? tPassword.Password : null;
        }
        #endregion

        #region Public
        /// <summary>
        /// True while now is before the deadline. When it has passed and expiredMessage is given,
        /// that message is shown.
        /// </summary>
        public static bool CheckDeadline(DateTime deadline, string expiredMessage)
        {
            bool tInForce = DateTime.Now < deadline;
            if (!tInForce && expiredMessage != null)
            {
                MessageBox.Show(expiredMessage, HAssembly.Title, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
            return tInForce;
        }

        /// <summary>
        /// Writes the given (non-null) values into the appSettings of the exe's config file:
        /// "UserProfile", the entries of otherSettings (key, value) and "DBFilePath".
        /// </summary>
        public static void SaveConfig(string cipherUserProfile, IDictionary<string, string> otherSettings, string dbFilePath)
        {
            Dictionary<string, string> tSettings = new Dictionary<string, string>();
            if (cipherUserProfile != null)
            {
                tSettings["UserProfile"] = cipherUserProfile;
            }
            if (otherSettings != null)
            {
                foreach (KeyValuePair<string, string> tSetting in otherSettings.Where(s => s.Value != null))
                {
                    tSettings[tSetting.Key] = tSetting.Value;
                }
            }
            if (dbFilePath != null)
            {
                tSettings["DBFilePath"] = dbFilePath;
            }
            if (tSettings.Count == 0)
            {
                return;
            }
            Configuration tConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            foreach (KeyValuePair<string, string> tSetting in tSettings)
            {
                if (tConfig.AppSettings.Settings[tSetting.Key] == null)
                {
                    tConfig.AppSettings.Settings.Add(tSetting.Key, tSetting.Value);
                }
                else
                {
                    tConfig.AppSettings.Settings[tSetting.Key].Value = tSetting.Value;
                }
            }
            tConfig.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// Opens the program's database: the file dbFilePath names, or else one the user creates
        /// (a copy of the shipped empty database) or chooses; then asks its password and connects
        /// with parm.ConnectDBFunc until that succeeds. Cancelling the password goes back to the
        /// choice of file; cancelling that returns false. On success dbFilePath is the file opened.
        /// </summary>
        public static bool StartupApplication(ConnectDBParm parm, ref string dbFilePath)
        {
            string tPath = dbFilePath;
            while (true)
            {
                if (string.IsNullOrEmpty(tPath) || !File.Exists(tPath))
                {
                    tPath = ChooseDBFile(parm);
                    if (tPath == null)
                    {
                        return false;
                    }
                }
                string tPassword = AskPassword(parm, tPath);
                if (tPassword == null)
                {
                    tPath = null;
                    continue;
                }
                if (parm.ConnectDBFunc(tPath, tPassword))
                {
                    dbFilePath = tPath;
                    return true;
                }
            }
        }

        /// <summary>
        /// The last-chance report of an exception nobody caught: it is traced and shown, and marked
        /// handled so the application decides whether to go on.
        /// </summary>
        public static void HandleApplicationFinalException(DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            Trace.TraceError("Unhandled exception: {0}", e.Exception);
            e.Exception.ShowAllExceptions(HAssembly.Title + " - 未处理的异常", MessageBoxImage.Error);
        }

        /// <summary>
        /// Opens the URL in the default browser; false when that failed. When it fails and a
        /// caption is given, the URL is shown in a message box with that caption.
        /// </summary>
        public static bool TryOpenURL(string url, string caption = null)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                return true;
            }
            catch (Exception ex) when (ex is System.ComponentModel.Win32Exception || ex is InvalidOperationException || ex is FileNotFoundException || ex is ArgumentException)
            {
                Trace.TraceWarning("Cannot open {0}: {1}", url, ex.Message);
                if (caption != null)
                {
                    MessageBox.Show("无法打开网址：" + url, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                return false;
            }
        }

        /// <summary>
        /// Reads the newest and the lowest version of the product from its download page
        /// (HttpFileServer: a file list). Each link whose file name starts with the product name and
        /// holds a version a.b.c.d is a release; when the page links none, each "product … a.b.c.d"
        /// in its text is. NewestVersion is the highest release and DownloadURL its link (null when
        /// taken from the text); LowestVersion is the lowest release still listed, the oldest
        /// version supported. Throws HttpRequestException when the page cannot be fetched and
        /// InvalidProgramException when it lists no release of the product.
        /// </summary>
        public static async Task<ServerVersionDTO> CheckUpdateFromWebPage1(string product, string currentVersion, string pageUrl, UpdateInfoType type)
        {
            Uri tPage = new Uri(pageUrl);
            string tHtml;
            try
            {
                using (HttpRequestMessage tRequest = new HttpRequestMessage(HttpMethod.Get, tPage))
                {
                    tRequest.Headers.UserAgent.ParseAdd($"{product}/{currentVersion}");
                    using (HttpResponseMessage tResponse = await _HttpClient.SendAsync(tRequest))
                    {
                        tResponse.EnsureSuccessStatusCode();
                        tHtml = await tResponse.Content.ReadAsStringAsync();
                    }
                }
            }
            catch (TaskCanceledException ex)
            {
                throw new HttpRequestException($"读取{pageUrl}超时。", ex);
            }

            List<Tuple<Version, string>> tReleases = new List<Tuple<Version, string>>();
            foreach (Match tHref in _Href.Matches(tHtml))
            {
                string tLink = System.Net.WebUtility.HtmlDecode(tHref.Groups[1].Value);
                string tFileName = Uri.UnescapeDataString(tLink.Split('?', '#')[0].TrimEnd('/'));
                tFileName = tFileName.Substring(tFileName.LastIndexOf('/') + 1);
                Match tVersion = _Version.Match(tFileName);
                if (tFileName.StartsWith(product, StringComparison.OrdinalIgnoreCase) && tVersion.Success
                    && Version.TryParse(tVersion.Value, out Version tRelease) && Uri.TryCreate(tPage, tLink, out Uri tUrl))
                {
                    tReleases.Add(Tuple.Create(tRelease, tUrl.AbsoluteUri));
                }
            }
            if (tReleases.Count == 0)
            {
                string tText = Regex.Replace(tHtml, "<[^>]*>", " ");
                foreach (Match tMatch in Regex.Matches(tText, Regex.Escape(product) + @"[^\d<>]{0,20}?(\d+\.\d+\.\d+\.\d+)(?![\d.])", RegexOptions.IgnoreCase))
                {
                    if (Version.TryParse(tMatch.Groups[1].Value, out Version tRelease))
                    {
                        tReleases.Add(Tuple.Create(tRelease, (string)null));
                    }
                }
            }
            if (tReleases.Count == 0)
            {
                throw new InvalidProgramException($"在{pageUrl}上没有找到{product}的可用版本。");
            }
            Tuple<Version, string> tNewest = tReleases.OrderByDescending(r => r.Item1).First();
            return new ServerVersionDTO
            {
                NewestVersion = tNewest.Item1.ToString(),
                LowestVersion = tReleases.Min(r => r.Item1).ToString(),
                DownloadURL = tNewest.Item2,
            };
        }
        #endregion
    }
}

/*
 * Runs two startup checks against the service: an update check whose outcome is cached in static
 * state, then an authorization call that depends on that check. CheckUpdateAsync stores the
 * service title and the decision to continue. AuthorizeAsync returns false without contacting the
 * service while no title is stored, so it must follow a successful update check. Both methods
 * report service faults and other errors in message boxes and return a result instead of throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using C_Client.ServerServiceReference;
using Lorrenia.BizComponents;
using Lorrenia.Helpers;

namespace C_Client
{
    static class SessionInitializer
    {
        /// <summary>
        /// Outcome of the last update check. It defaults to false, so a check that fails before
        /// setting it yields false.
        /// </summary>
        static bool CanContinue { get; set; }
        /// <summary>
        /// Taken from the server's reply. A non-null value marks the update check as done and also
        /// serves as the caption of authorization messages.
        /// </summary>
        static string ServiceTitle { get; set; }

        public static Task<bool> CheckUpdateAsync(ServerServiceClient proxy)
        {
            // Once a title is known, the server is not asked again and the cached decision is
            // returned. A reply with a null title leaves the check open, so the next call asks
            // again.
            if (ServiceTitle != null) return Task.FromResult(CanContinue);
            return proxy.CheckUpdateAsync().ContinueWith(t =>
            {
                try
                {
                    ServiceTitle = t.Result.ServiceTitle;
                    // CheckUpdate shows dialogs and may set the clipboard, which needs the UI
                    // thread. It therefore runs through the application dispatcher rather than on
                    // the continuation's thread.
                    System.Windows.Application.Current.Dispatcher.Invoke(new ThreadStart(() => CanContinue = CheckUpdate(t.Result)));
                }
                catch (Exception ex)
                {
                    // t.Result rethrows a failed call wrapped in an AggregateException. The
                    // exception that GetInnestException returns decides between the fault dialog
                    // and a plain error box.
                    Exception innerEx = ex.GetInnestException();
                    if (innerEx is FaultException)
                    {
                        HelperFunctions.ShowFaultException(innerEx as FaultException, "检查更新");
                    }
                    else MessageBox.Show(innerEx.Message, "检查更新", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                }
                return CanContinue;
            });
        }

        /// <summary>
        /// Returns whether startup may go on: false when the update is compulsory or the user
        /// agrees to update, true when the user declines or there is no update. A null VersionNo
        /// means no new version; a non-empty DownloadUrl then holds announcement text, shown under
        /// a site-announcement caption.
        /// </summary>
        static bool CheckUpdate(ServerVersionDTO dto)
        {
            if (dto.VersionNo != null)
            {
                string caption = dto.ServiceTitle + " 检查更新";
                if (dto.CompulsoryUpdate)
                {
                    MessageBox.Show("服务端检测到新版本的《" + dto.ServiceTitle + "》（v" + dto.VersionNo + "），需要登录服务器下载更新！", caption, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    CopyDownloadURL(dto.DownloadUrl);
                    return false;
                }
                else
                {
                    string message = "检测到新版本的《" + dto.ServiceTitle + "》（v" + dto.VersionNo + "），您要登录服务器下载更新吗？";
                    System.Media.SystemSounds.Exclamation.Play();
                    if (MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, MessageBoxOptions.DefaultDesktopOnly) == MessageBoxResult.Yes)
                    {
                        CopyDownloadURL(dto.DownloadUrl);
                        return false;
                    }
                    else return true;
                }
            }
            else if (!string.IsNullOrEmpty(dto.DownloadUrl))
            {
                MessageBox.Show(dto.DownloadUrl, "网站公告 - " + dto.ServiceTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                return true;
            }
            else return true;
        }
        static void CopyDownloadURL(string downloadURL)
        {
            try
            {
                Clipboard.Clear();
                Clipboard.SetText(downloadURL);
                MessageBox.Show("以下URL已复制到系统剪贴板，请登录您的服务器下载新版程序。\r\n" + downloadURL, "下载更新", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
            }
            catch (Exception ex)
            {
                // If the clipboard can't be set, the URL is placed in the message text instead,
                // and the caption tells the user that Ctrl+C copies it.
                MessageBox.Show(ex.Message + "\r\n\r\n复制URL失败，请手动复制以下URL，并登录您的服务器下载新版程序。\r\n" + downloadURL, "下载更新（按【Ctrl +\u3000C】可以复制本消息框的文本）", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
            }
            // After the URL is handed over, Remote Desktop Connection is started from the system
            // folder so the user can log on to the server. A failure to start it is ignored.
            try
            {
                Process.Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "mstsc.exe"));
            }
            catch { }
        }

        public static Task<bool> AuthorizeAsync(ServerServiceClient proxy, CookieBM cookieBM)
        {
            // Without a completed update check no request is sent and the result is false.
            if (ServiceTitle == null) return Task.FromResult(false);
            // HSSL.EncryptBM turns the cookie into the SSLParm that the service takes, and
            // HSSL.DecryptDTO turns the reply into a LoginDTO.
            SSLParm sslParm = HSSL.EncryptBM<CookieBM, SSLParm>(cookieBM) as SSLParm;
            return proxy.AuthorizeAsync(sslParm).ContinueWith(t =>
            {
                try
                {
                    LoginDTO dto = HSSL.DecryptDTO<LoginDTO>(t.Result);
                    return CheckAuthorization(dto);
                }
                catch (Exception ex)
                {
                    Exception innerEx = ex.GetInnestException();
                    if (innerEx is FaultException)
                    {
                        HelperFunctions.ShowFaultException(innerEx as FaultException, "获取授权");
                    }
                    else MessageBox.Show(innerEx.Message, "获取授权", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    return false;
                }
            });
        }

        /// <summary>
        /// Maps the server's instruction to a message and a result, and only Welcome returns true.
        /// For LoginFailed and LockedOut, Parameter is the message text; the other refusal cases
        /// show a fixed message and open Parameter as a URL. Supplement and any unlisted value
        /// reach the default branch and throw; AuthorizeAsync catches that, shows it and returns
        /// false.
        /// </summary>
        private static bool CheckAuthorization(LoginDTO dto)
        {
            switch (dto.Instruction)
            {
                case EInstruction.LoginFailed:
                case EInstruction.LockedOut:
                    MessageBox.Show(dto.Parameter, ServiceTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    return dto.Instruction == EInstruction.Welcome;
                case EInstruction.ConfirmEmail:
                    MessageBox.Show("请先登入网站确认您的邮箱地址。", ServiceTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    HApp.TryOpenURL(dto.Parameter);
                    return dto.Instruction == EInstruction.Welcome;
                case EInstruction.CompleteProfile:
                    MessageBox.Show("请先登入网站完善您的个人资料。", ServiceTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    HApp.TryOpenURL(dto.Parameter);
                    return dto.Instruction == EInstruction.Welcome;
                case EInstruction.AuditTimeout:
                    MessageBox.Show("您的资料审核超时，请与我们联系。", ServiceTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    HApp.TryOpenURL(dto.Parameter);
                    return dto.Instruction == EInstruction.Welcome;
                case EInstruction.UsedOut:
                    MessageBox.Show("你的次数已用完或已到期，请重新领取。", ServiceTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    HApp.TryOpenURL(dto.Parameter);
                    return dto.Instruction == EInstruction.Welcome;
                case EInstruction.Unauthorized:
                    MessageBox.Show("你的服务器还未被授权，请前往主网站的“我的产品”页面填写授权服务器地址。", ServiceTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                    HApp.TryOpenURL(dto.Parameter);
                    return dto.Instruction == EInstruction.Welcome;
                case EInstruction.Welcome:
                    return dto.Instruction == EInstruction.Welcome;
                default: throw new NotImplementedException(dto.Instruction.ToString());
            } //switch (dto.Instruction)
        }
    }
}

// Stand-in for the maker's business components (Lorrenia.BizComponents), client only: the
// program's icon in the notification area (System.Windows.Forms.NotifyIcon), with a menu to show
// the main window or quit, and balloon messages.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Lorrenia.Helpers;

namespace Lorrenia.BizComponents
{
    public static class HSystemTrayIcon
    {
        /// <summary>
        /// The icon; null until InstallTrayIconContextMenu.
        /// </summary>
        public static SystemTrayIcon SystemTrayIcon { get; private set; }

        /// <summary>
        /// Shows the icon, its tip naming the program, the user's nickname and text (the service
        /// address), and a menu to show the main window or quit. It goes when the application exits.
        /// </summary>
        public static void InstallTrayIconContextMenu(string text, string nickname)
        {
            SystemTrayIcon?.Dispose();
            SystemTrayIcon = new SystemTrayIcon($"{HAssembly.Title}{Environment.NewLine}{nickname}@{text}");
            System.Windows.Application.Current.Exit += (sender, e) =>
            {
                SystemTrayIcon?.Dispose();
                SystemTrayIcon = null;
            };
        }
    }

    public class SystemTrayIcon : IDisposable
    {
        private const int cMaxTipLength = 63; //NotifyIcon.Text allows at most 63 characters.
        private readonly NotifyIcon _NotifyIcon;

        private static void ShowMainWindow()
        {
            System.Windows.Window tWindow = System.Windows.Application.Current?.MainWindow;
            if (tWindow == null)
            {
                return;
            }
            tWindow.Show();
            if (tWindow.WindowState == System.Windows.WindowState.Minimized)
            {
                tWindow.WindowState = System.Windows.WindowState.Normal;
            }
            tWindow.Activate();
        }

        internal SystemTrayIcon(string tip)
        {
            string tExePath = Assembly.GetEntryAssembly()?.Location;
            Icon tIcon = string.IsNullOrEmpty(tExePath) ? null : Icon.ExtractAssociatedIcon(tExePath);
            ContextMenuStrip tMenu = new ContextMenuStrip();
            tMenu.Items.Add("显示主窗口", null, (sender, e) => ShowMainWindow());
            tMenu.Items.Add("退出", null, (sender, e) => System.Windows.Application.Current?.MainWindow?.Close());
            this._NotifyIcon = new NotifyIcon
            {
                Icon = tIcon ?? SystemIcons.Application,
                Text = tip.Length > cMaxTipLength ? tip.Substring(0, cMaxTipLength) : tip,
                ContextMenuStrip = tMenu,
                Visible = true,
            };
            this._NotifyIcon.DoubleClick += (sender, e) => ShowMainWindow();
        }

        /// <summary>
        /// Shows a balloon message at the icon for a few seconds.
        /// </summary>
        public void DisplayBalloonText(string text, string title, ToolTipIcon icon)
        {
            this._NotifyIcon.ShowBalloonTip(5000, title, string.IsNullOrEmpty(text) ? title : text, icon);
        }

        public void Dispose()
        {
            this._NotifyIcon.Visible = false;
            this._NotifyIcon.ContextMenuStrip?.Dispose();
            this._NotifyIcon.Dispose();
        }
    }
}

// Stand-in for the maker's business components (Lorrenia.BizComponents), client only: SystemMenu
// adds items to the Win32 system menu of a window (user32 GetSystemMenu/AppendMenu) and reports a
// click on one of them (WM_SYSCOMMAND, caught by a hook on the window's message loop).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using Lorrenia.Windows.Base;

namespace Lorrenia.BizComponents
{
    public class SystemMenu
    {
        #region Private
        private const int WM_SYSCOMMAND = 0x0112;
        private const uint MF_STRING = 0x0000;
        private const uint MF_SEPARATOR = 0x0800;
        private const int cFirstItemId = 0x1000; //Item ids step by 0x10: Windows uses the low 4 bits of WM_SYSCOMMAND.
        private static int _LastItemId = cFirstItemId;

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool AppendMenu(IntPtr hMenu, uint uFlags, UIntPtr uIDNewItem, string lpNewItem);

        private readonly Window _Window;
        private readonly IntPtr _Menu;
        private readonly Dictionary<int, string> _Items = new Dictionary<int, string>();

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SYSCOMMAND && this._Items.TryGetValue((int)(wParam.ToInt64() & 0xFFF0), out string tText))
            {
                handled = true;
                this.OnFireMenuItem?.Invoke(tText, new DupleEventArgs<Window, object>(this._Window, this.Tag));
            }
            return IntPtr.Zero;
        }
        #endregion

        #region Public
        /// <summary>
        /// onFireMenuItem is the first handler of OnFireMenuItem.
        /// </summary>
        public SystemMenu(Window window, EventHandler<DupleEventArgs<Window, object>> onFireMenuItem)
        {
            this._Window = window;
            this.OnFireMenuItem += onFireMenuItem;
            IntPtr tHandle = new WindowInteropHelper(window).EnsureHandle();
            this._Menu = GetSystemMenu(tHandle, false);
            HwndSource.FromHwnd(tHandle).AddHook(this.WndProc);
        }

        /// <summary>
        /// Raised when an appended item is clicked: the sender is the item's text, First the
        /// window, Second the Tag.
        /// </summary>
        public event EventHandler<DupleEventArgs<Window, object>> OnFireMenuItem;

        public object Tag { get; set; }

        /// <summary>
        /// Appends an item with this text; an empty text appends a separator.
        /// </summary>
        public void AppendMenuItem(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                AppendMenu(this._Menu, MF_SEPARATOR, UIntPtr.Zero, null);
                return;
            }
            int tId = Interlocked.Add(ref _LastItemId, 0x10);
            if (AppendMenu(this._Menu, MF_STRING, (UIntPtr)(uint)tId, text))
            {
                this._Items[tId] = text;
            }
        }
        #endregion
    }
}

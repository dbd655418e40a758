/*
 * Shows a window listing local or remote file entries that could not be accessed. From it the user
 * can open Explorer at an entry, copy its path, or set the read-only, hidden and archive
 * attributes of the selected entries. The caller sets FileEntries and Local_Remote before the
 * window loads, and Window_Loaded puts the entry count in the title. Each command's CanExecute
 * handler checks IsLoaded and the list selection. Attribute changes run on a worker task that
 * writes either to the local file system or through the server proxy, then updates each entry's
 * cached attributes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Lorrenia.BizComponents;
using Lorrenia.Helpers;

namespace C_Client
{
    /// <summary>
    /// UnauthorizedFileEntriesDlg.xaml 的交互逻辑
    /// </summary>
    public partial class UnauthorizedFileEntriesDlg : Window
    {
        public UnauthorizedFileEntriesDlg()
        {
            InitializeComponent();
        }

        #region 依赖属性“FileEntries”
        /// <summary>
        /// Must be non-null before the window loads, because Window_Loaded reads its Count.
        /// </summary>
        public List<ServerServiceReference.FileEntryDTO> FileEntries
        {
            get { return (List<ServerServiceReference.FileEntryDTO>)GetValue(FileEntriesProperty); }
            set { SetValue(FileEntriesProperty, value); }
        }
        public static readonly DependencyProperty FileEntriesProperty =
            DependencyProperty.Register("FileEntries", typeof(List<ServerServiceReference.FileEntryDTO>), typeof(UnauthorizedFileEntriesDlg), new PropertyMetadata(null));
        #endregion

        #region 属性“Local_Remote”
        /// <summary>
        /// True means the entries are remote and false means local. It picks the caption text and
        /// decides whether attribute changes go through the server.
        /// </summary>
        public bool Local_Remote
        {
            private get;
            set;
        }
        #endregion

        #region 实现功能
        /// <summary>
        /// For example, a local list of 3 entries gives a title built from "本地" and the count 3.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string s = Local_Remote ? "远端" : "本地";
            Title = string.Format("无权访问的{0}文件项（共{1}个）", s, FileEntries.Count);
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) Close();
        }

        /// <summary>
        /// CanExecute keeps its default of false when the window is not loaded or nothing is
        /// selected. Remote entries can only be located when HelperFunctions.IsLocalHost is true,
        /// since Explorer is started on this machine.
        /// </summary>
        private void cmdLocateFileEntry_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!IsLoaded) return;
            if (lsvFileEntries.SelectedItem == null) return;
            e.CanExecute = !Local_Remote || HelperFunctions.IsLocalHost;
        }

        private void cmdLocateFileEntry_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ServerServiceReference.FileEntryDTO fileEntry = (ServerServiceReference.FileEntryDTO)lsvFileEntries.SelectedItem;
            string fn = fileEntry.FullPath;
            // Here Directory_File true marks a file, checked against the file length limit, and
            // false marks a directory, checked against the directory limit. A path longer than its
            // limit gets cVL_Prefix prepended before both the existence check and the Explorer
            // call.
            if (fileEntry.Directory_File)
            {
                if (fn.Length > FS2ViewModel.cMaxFilePathLength) fn = FS2ViewModel.cVL_Prefix + fn;
            }
            else
            {
                if (fn.Length > FS2ViewModel.cMaxDirPathLength) fn = FS2ViewModel.cVL_Prefix + fn;
            }
            // The check matches the entry kind, so a file entry whose path now names a directory
            // is reported as missing.
            if (fileEntry.Directory_File ? File.Exists(fn) : Directory.Exists(fn))
            {
                // The path is quoted so that spaces in it do not split the /select argument.
                Process.Start("explorer.exe", @"/select,""" + fn + @"""");
            }
            else
            {
                MessageBox.Show("文件项不存在！", "定位文件项", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void cmdCopyPath_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!IsLoaded) return;
            e.CanExecute = lsvFileEntries.SelectedItem != null;
        }

        private void cmdCopyPath_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ServerServiceReference.FileEntryDTO fileEntry = (ServerServiceReference.FileEntryDTO)lsvFileEntries.SelectedItem;
            try
            {
                // Any clipboard failure lands in the catch below. The sound plays only after the
                // text was set.
                Clipboard.Clear();
                Clipboard.SetText(fileEntry.FullPath);
                System.Media.SystemSounds.Asterisk.Play();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "复制路径", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void cmdSetAttributes_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!IsLoaded) return;
            e.CanExecute = lsvFileEntries.SelectedItems.Count > 0;
        }

        /// <summary>
        /// An async void handler, so every exception is caught inside rather than left to escape to
        /// the dispatcher.
        /// </summary>
        private async void cmdSetAttributes_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            System.ServiceModel.FaultException faultException = null;
            string s = Local_Remote ? "远端" : "本地";
            string caption = "设置" + s + "文件项属性";
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            SetAttributesDlg dlg = new SetAttributesDlg();
            dlg.Owner = this;
            // Only a single selection pre-fills the dialog. With several entries the dialog keeps
            // its own defaults, and the chosen values are applied to all of them.
            if (lsvFileEntries.SelectedItems.Count == 1)
            {
                ServerServiceReference.FileEntryDTO fileEntry = lsvFileEntries.SelectedItems[0] as ServerServiceReference.FileEntryDTO;
                dlg.IsReadonly = (fileEntry.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                dlg.IsHidden = (fileEntry.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
                dlg.IsArchive = (fileEntry.Attributes & FileAttributes.Archive) == FileAttributes.Archive;
            }
            // A cancel returns before the busy indicator is raised, so nothing needs resetting.
            if (dlg.ShowDialog() != true) return;
            bsiRoot.IsBusy = true;
            bsiRoot.BusyText = "正在" + caption;
            try
            {
                try
                {
                    await Task.Run(() =>
                    {
                        // Entries are processed in selection order. The first exception ends the
                        // loop, and entries already processed keep their new attributes and
                        // updated cached values.
                        for (int i = 0; i != lsvFileEntries.SelectedItems.Count; ++i)
                        {
                            // The loop variable is shared across iterations, so it is copied.
                            // Otherwise a queued progress update could show a later index.
                            int current = i + 1;
                            // BeginInvoke queues the text update on the UI thread and does not
                            // wait for it.
                            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
                            {
                                bsiRoot.BusyText = string.Format("正在{0}（{1}/{2}）", caption, current, lsvFileEntries.SelectedItems.Count);
                            }));
                            ServerServiceReference.FileEntryDTO fileEntry = (ServerServiceReference.FileEntryDTO)lsvFileEntries.SelectedItems[i];
                            FileAttributes fa;
                            // Locally, each assignment to fsi.Attributes writes to the file system
                            // at once. fa is read back after all three flags, so it holds what the
                            // file system reports.
                            if (!Local_Remote)
                            {
                                FileSystemInfo fsi;
                                if (!fileEntry.Directory_File)
                                {
                                    fsi = new DirectoryInfo(fileEntry.FullPath);
                                }
                                else
                                {
                                    fsi = new FileInfo(fileEntry.FullPath);
                                }
                                if ((bool)dlg.IsReadonly)
                                    fsi.Attributes |= FileAttributes.ReadOnly;
                                else
                                    fsi.Attributes &= ~FileAttributes.ReadOnly;
                                if ((bool)dlg.IsHidden)
                                    fsi.Attributes |= FileAttributes.Hidden;
                                else
                                    fsi.Attributes &= ~FileAttributes.Hidden;
                                if ((bool)dlg.IsArchive)
                                    fsi.Attributes |= FileAttributes.Archive;
                                else
                                    fsi.Attributes &= ~FileAttributes.Archive;
                                fa = fsi.Attributes;
                            }
                            else
                            {
                                // Remotely, the cached attributes are the starting point, so bits
                                // other than the three flags are kept. For example,
                                // ReadOnly|System with only Hidden chosen becomes Hidden|System.
                                fa = fileEntry.Attributes;
                                if ((bool)dlg.IsReadonly)
                                    fa |= FileAttributes.ReadOnly;
                                else
                                    fa &= ~FileAttributes.ReadOnly;
                                if ((bool)dlg.IsHidden)
                                    fa |= FileAttributes.Hidden;
                                else
                                    fa &= ~FileAttributes.Hidden;
                                if ((bool)dlg.IsArchive)
                                    fa |= FileAttributes.Archive;
                                else
                                    fa &= ~FileAttributes.Archive;
                                ServerServiceReference.SetFileEntryAttributesBM bm = new ServerServiceReference.SetFileEntryAttributesBM()
                                {
                                    FullPath = fileEntry.FullPath,
                                    Attributes = fa
                                };
                                // The request is encrypted by HSSL into an SSLParm, and only that
                                // wrapped form is sent to the proxy.
                                ServerServiceReference.SSLParm parm = HSSL.EncryptBM<ServerServiceReference.SetFileEntryAttributesBM, ServerServiceReference.SSLParm>(bm);
                                App.Proxy.SetFileEntryAttributes(parm);
                            }
                            // Updating the cached value lets a later single-selection run pre-fill
                            // the dialog with the new flags.
                            fileEntry.Attributes = fa;
                        }
                    });
                    // Returning from inside the try still runs the finally block, which clears the
                    // busy indicator.
                    return;
                }
                catch (System.ServiceModel.FaultException ex) { faultException = ex; }
                catch (Exception ex) { HException.DebugException(ex, caption, MessageBoxImage.Error); }
                // The fault is kept from its catch block and handled here. The main view model
                // reconnects only when ShowFaultException returns true.
                if (faultException != null)
                {
                    if (HelperFunctions.ShowFaultException(faultException, caption))
                        await ((MainViewModel)mw.DataContext).ReconnectAsync();
                }
            }
            finally
            {
                // Runs on success, on failure and after a reconnect, so the busy overlay never
                // stays up.
                bsiRoot.IsBusy = false;
                bsiRoot.BusyText = null;
            }
        }
        #endregion
    }
}

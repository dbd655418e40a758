/*
 * Navigates the local pane of a two-pane file browser to the directory in LocalDirectoryPath, or
 * to the list of ready drives when the path is empty. It first saves the current selection into
 * the history entry being left, then normalises the path, syncs the favorite flag and checks that
 * the directory exists. Entries are read on a worker thread, folder sizes come from a cache or a
 * parallel pass, and the sorted result is added to LocalFileEntries on the dispatcher. Afterwards
 * it updates back/forward history and can mirror the path onto the remote pane through RemoteGoTo.
 * Busy flags and the taskbar indicator are reset in the finally block.
 */
using Lorrenia.GUI;
using Lorrenia.Helpers;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;
using C_Client.ServerServiceReference;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using System.ServiceModel;

namespace C_Client
{
    public partial class FS2ViewModel : ViewModelBase
    {
        #region Local Features

        /// <summary>
        /// 跳转到本地目录
        /// <para>如果路径为空，则列出驱动器</para>
        /// <para>委派任务假设了只能有一个任务正在进行</para>
        /// </summary>
        /// <param name="addHistory">是否要记录本次跳转的历史记录</param>
        /// <param name="synchronizeRemote">是否也要同步跳转服务端</param>
        public async Task<bool> LocalGoTo(bool addHistory, bool synchronizeRemote)
        {
            // Only drive-letter paths are accepted: the character at index 1 must be ':', so a
            // path such as "\\server\share" returns false before anything else happens.
            if (!string.IsNullOrEmpty(LocalDirectoryPath))
            {
                if (LocalDirectoryPath.Length < 2 || LocalDirectoryPath[1] != ':')
                    return false;
            }

            // Before leaving, the current history entry is rebuilt with the same path and the
            // current selection, so going back can restore the selection. Tuples are immutable, so
            // the entry is replaced rather than edited.
            if (LocalHistoryCurrentIndex >= 0)
            {
                var prevHistoryEntry = LocalDirectoryHistory[LocalHistoryCurrentIndex];
                var prevSelectedItems = GetSelectedItems(false);
                var prevIndex = LocalHistoryCurrentIndex;
                LocalDirectoryHistory[LocalHistoryCurrentIndex]
                    = new Tuple<string, List<string>>(prevHistoryEntry.Item1, prevSelectedItems);
                LocalHistoryCurrentIndex = prevIndex;
            }

            // Normalisation drops one trailing backslash except on a drive root and upper-cases a
            // lower-case drive letter, e.g. "c:\Windows\" becomes "C:\Windows" while "C:\" stays
            // as it is.
            string tLocalDirectoryPath = LocalDirectoryPath;
            if (tLocalDirectoryPath.Length > 3 && tLocalDirectoryPath.EndsWith(@"\"))
            {
                tLocalDirectoryPath = tLocalDirectoryPath.Remove(tLocalDirectoryPath.Length - 1, 1);
            }
            if (tLocalDirectoryPath.Length > 0 && 'a' <= tLocalDirectoryPath[0] && tLocalDirectoryPath[0]  <= 'z')
            {
                tLocalDirectoryPath = char.ToUpper(tLocalDirectoryPath[0]) + tLocalDirectoryPath.Substring(1);
            }

            // The normalised path is written back and the path display refreshed only when
            // normalisation changed something.
            if (tLocalDirectoryPath != LocalDirectoryPath)
            {
                LocalDirectoryPath = tLocalDirectoryPath;
                UpdateLocalDirectoryPath(false);
            }

            // SingleOrDefault throws if two favorites share the same path, so favorite paths must
            // be unique.
            var tEntry = LocalFavorites.SingleOrDefault(x => x.Path == LocalDirectoryPath);
            IsLocalFavorite = (tEntry != null);
            if (IsLocalFavorite)
            {
                LocalFavorites.SelectedItem = tEntry;
            }

            // From here on tLocalDirectoryPath may carry cVL_Prefix. It is used only for the
            // existence check and DirectoryInfo; LocalDirectoryPath, history and favorites keep
            // the unprefixed form.
            if (tLocalDirectoryPath.Length > cMaxDirPathLength)
            {
                tLocalDirectoryPath = cVL_Prefix + tLocalDirectoryPath;
            }

            // A missing directory returns before the busy state is set, so the finally block does
            // not run for this case. A favorite pointing at it is removed.
            if (!string.IsNullOrEmpty(LocalDirectoryPath) && !Directory.Exists(tLocalDirectoryPath))
            {
                MessageBox.Show("目录 " + LocalDirectoryPath + " 不存在！", "跳转本地目录", MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                if (IsLocalFavorite)
                {
                    LocalFavorites.Remove(tEntry);
                    IsLocalFavorite = false;
                }
                return false;
            }

            IsLocalBusy = true;
            LocalBusyText = "正在跳转本地目录";
            _stopLocalOperation = false;
            IsLocalOperating = true;
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            mw.TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Indeterminate;
            try
            {
                // An empty path means the drive list: only drives reporting IsReady are listed.
                if (string.IsNullOrEmpty(LocalDirectoryPath))
                {
                    var drives = DriveInfo.GetDrives().Where(x => x.IsReady).ToArray();
                        LocalDrives.Clear();
                        foreach (var di in drives)
                        {
                            var driveDTO = new DriveDTO()
                            {
                                Name = di.Name,
                                VolumeLabel = di.VolumeLabel,
                                TotalFreeSpace = di.TotalFreeSpace,
                                TotalSize = di.TotalSize
                            };
                            LocalDrives.Add(driveDTO);
                        }
                }
                else
                {
                    // The list is cleared before the worker starts, so the grid stays empty while
                    // entries are read, and the delete command is told to re-evaluate against the
                    // empty list.
                    LocalFileEntries.Clear();
                    LocalDeleteEntriesCommand.InvalidateCanExecute(true);
                    // Reading runs off the UI thread and returns a pair: all visible entries, and
                    // the directory entries whose size still has to be computed.
                    var tResultPair = await Task.Factory.StartNew(() =>
                    {
                        List<FileEntryDTO> tLocalSizeLazyEntries = new List<FileEntryDTO>();
                        int tOrderNo = 0;
                        int tTotalCount = 0;
						DirectoryInfo tLocalDirectoryInfo = new DirectoryInfo(tLocalDirectoryPath);

						LocalBusyText = "正在计数此目录下的条目";
                        var directories = tLocalDirectoryInfo.GetDirectories();
                        var files = tLocalDirectoryInfo.GetFiles();

                        List<FileEntryDTO> tLocalFileEntries = new List<FileEntryDTO>();

                        // The total counts every entry, including hidden ones skipped below, so
                        // the progress text can end short, e.g. 5 folders and 10 files with 2
                        // hidden ends at "13/15".
                        tTotalCount = directories.Length + files.Length;
                        // Directories are numbered first, then files, each group in name order, so
                        // OrderNo sorting reproduces the folders-first listing.
                        foreach (var di in directories.OrderBy(x => x.Name))
                        {
                            if (_stopLocalOperation)
                                break;

                            // An entry is skipped when it is hidden and hidden entries are off;
                            // the inner test also skips any entry that is both hidden and system,
                            // whatever the setting.
                            if (LocalShowHiddenEntries || !di.Attributes.HasFlag(FileAttributes.Hidden))
                            {
                                if (!di.Attributes.HasFlag(FileAttributes.Hidden) || !di.Attributes.HasFlag(FileAttributes.System))
                                {
                                    LocalBusyText = string.Format("正在读取条目（{0}/{1}）", ++tOrderNo, tTotalCount);
                                    FileEntryDTO tFileEntry = new FileEntryDTO()
                                    {
                                        OrderNo = tOrderNo,
                                        Attributes = di.Attributes,
                                        Name = di.Name,
                                        LastWriteTime = di.LastWriteTime,
                                        LastAccessTime = di.LastAccessTime,
                                        CreationTime = di.CreationTime,
                                    };
                                    tLocalFileEntries.Add(tFileEntry);

                                    // A folder size comes from LocalSizesCache keyed by full path;
                                    // otherwise, with automatic sizing on, the entry is queued for
                                    // the parallel pass and keeps its default size.
                                    if (LocalSizesCache.ContainsKey(di.FullName))
                                    {
                                        tFileEntry.Size = LocalSizesCache[di.FullName];
                                    }
                                    else if (LocalAutoCalculateSizes)
                                    {
                                        tLocalSizeLazyEntries.Add(tFileEntry);
                                    }
                                }
                            }
                        }

                        foreach (var fi in files.OrderBy(x => x.Name))
                        {
                            if (_stopLocalOperation)
                                break;

                            if (LocalShowHiddenEntries || !fi.Attributes.HasFlag(FileAttributes.Hidden))
                            {
                                if (!fi.Attributes.HasFlag(FileAttributes.Hidden) || !fi.Attributes.HasFlag(FileAttributes.System))
                                {
                                    LocalBusyText = string.Format("正在读取条目（{0}/{1}）", ++tOrderNo, tTotalCount);
                                    FileEntryDTO tFileEntry = new FileEntryDTO()
                                    {
                                        OrderNo = tOrderNo,
                                        Attributes = fi.Attributes,
                                        Name = fi.Name,
                                        Size = fi.Length,
                                        CreationTime = fi.CreationTime,
                                        LastWriteTime = fi.LastWriteTime,
                                        LastAccessTime = fi.LastAccessTime,
                                    };
                                    tLocalFileEntries.Add(tFileEntry);
                                }
                            }
                        }
                        return new Tuple<List<FileEntryDTO>, List<FileEntryDTO>>(tLocalFileEntries, tLocalSizeLazyEntries);
                    });
                    List<FileEntryDTO> tFileEntries = tResultPair.Item1;
                    List<FileEntryDTO> tSizesLazyEntries = tResultPair.Item2;
                    // The queued list is passed as the task state to LocalParallelCalculateSizes,
                    // which sets the sizes on the same FileEntryDTO objects already held in
                    // tFileEntries.
                    if (tSizesLazyEntries.Count > 0)
                    {
                        LocalBusyText = "正在计算文件夹大小";
                        await Task.Factory.StartNew(LocalParallelCalculateSizes, tSizesLazyEntries);
                    }

                    IEnumerable<FileEntryDTO> localEntries = tFileEntries;
                    // Keys are applied in reverse with plain OrderBy calls. Because LINQ ordering
                    // is stable, the last sort applied, the first key, becomes the primary order
                    // and earlier passes act as tie-breakers. Keys not listed in the switch are
                    // ignored.
                    if (LocalSortingColumns.Count > 0)
                    {
                        string[] tKeys = new string[LocalSortingColumns.Count];
                        LocalSortingColumns.Keys.CopyTo(tKeys, 0);
                        foreach (var key in tKeys.Reverse())
                        {
                            bool isReversed = (bool)LocalSortingColumns[key];
                            switch (key)
                            {
                                case "OrderNo":
                                    if (!isReversed)
                                        localEntries = localEntries.OrderBy(x => x.OrderNo);
                                    else
                                        localEntries = localEntries.OrderByDescending(x => x.OrderNo);
                                    break;
                                case "Name":
                                    if (!isReversed)
                                        localEntries = localEntries.OrderBy(x => x.Name);
                                    else
                                        localEntries = localEntries.OrderByDescending(x => x.Name);
                                    break;
                                case "Size":
                                    if (!isReversed)
                                        localEntries = localEntries.OrderBy(x => x.Size);
                                    else
                                        localEntries = localEntries.OrderByDescending(x => x.Size);
                                    break;
                                case "ExtensionName":
                                    if (!isReversed)
                                        localEntries = localEntries.OrderBy(x => x.ExtensionName);
                                    else
                                        localEntries = localEntries.OrderByDescending(x => x.ExtensionName);
                                    break;
                                case "Attributes":
                                    if (!isReversed)
                                        localEntries = localEntries.OrderBy(x => x.Attributes);
                                    else
                                        localEntries = localEntries.OrderByDescending(x => x.Attributes);
                                    break;
                                case "LastWriteTime":
                                    if (!isReversed)
                                        localEntries = localEntries.OrderBy(x => x.LastWriteTime);
                                    else
                                        localEntries = localEntries.OrderByDescending(x => x.LastWriteTime);
                                    break;
                            }
                        }
                    }

                    // If a stop was requested, the list stays empty or partial, though history and
                    // remote sync below still run.
                    if (!_stopLocalOperation)
                    {
                        IsLocalOperating = true;
                        LocalBusyText = "正在装填列表";

                        // The sort is deferred, so it actually runs here on the dispatcher thread
                        // while the entries are added; the loop stops early when
                        // _stopLocalOperation is set.
                        await Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
                        {
                            foreach (var fileEntry in localEntries)
                            {
                                if (_stopLocalOperation)
                                    return;
                                LocalFileEntries.Add(fileEntry);
                            }
                        }));
                    }
                }

                // A new history entry is added only when the path differs from the current entry's
                // path, so refreshing the same directory adds nothing.
                if (addHistory)
                {
                    bool doAdd = true;
                    if (LocalHistoryCurrentIndex >= 0 && LocalDirectoryHistory[LocalHistoryCurrentIndex].Item1 == LocalDirectoryPath)
                    {
                        doAdd = false;
                    }
                    if (doAdd)
                    {
                        // Navigating from the middle of the history discards the forward entries,
                        // e.g. [A,B,C] at index 0 going to D becomes [A,D] with index 1.
                        if (LocalHistoryCurrentIndex < LocalDirectoryHistory.Count - 1)
                        {
                            for (int i = LocalDirectoryHistory.Count - 1; i > LocalHistoryCurrentIndex; --i)
                            {
                                LocalDirectoryHistory.RemoveAt(i);
                            }
                        }
                        // New entries start with a null selection list; it is filled in when this
                        // directory is left.
                        LocalDirectoryHistory.Add(new Tuple<string, List<string>>(LocalDirectoryPath, null));
                        LocalHistoryCurrentIndex = LocalDirectoryHistory.Count - 1;
                    }
                    // Once the history exceeds cMaxHistoryNumber, the oldest entry is dropped and
                    // the index shifted down by one, so it still points at the same entry.
                    if (LocalDirectoryHistory.Count > cMaxHistoryNumber)
                    {
                        LocalDirectoryHistory.RemoveAt(0);
                        LocalHistoryCurrentIndex--;
                    }
                }

                // The remote pane is only synchronised when it is not busy. An empty local path
                // gives an empty remote path; otherwise the remote drive letter is kept and the
                // rest of the local path copied, e.g. local "D:\Work\src" with remote "E:\Backup"
                // gives "E:\Work\src".
                if (!IsRemoteBusy && synchronizeRemote)
                {
                    if (string.IsNullOrEmpty(LocalDirectoryPath))
                    {
                        RemoteDirectoryPath = LocalDirectoryPath;
                    }
                    else
                    {
                        // If either path is only a drive designator or shorter, the method returns
                        // true without remote navigation; the finally block still resets the local
                        // state.
                        if (LocalDirectoryPath.Length <= 2 || RemoteDirectoryPath.Length <= 2)
                        {
                            return true;
                        }
                        string tRemoteDrivePrefix = RemoteDirectoryPath.Substring(0, 2);
                        RemoteDirectoryPath = tRemoteDrivePrefix + LocalDirectoryPath.Substring(2);
                    }
                    UpdateRemoteDirectoryPath(false);

                    await RemoteGoTo(addHistory, false);
                }
                if (!RemoteSynchronizeLocal)
                    FocusDataGrid(false);
                return true;
            }
            catch (IOException ex)
            {
                // Only this one HResult is shown as a plain message; any other IOException goes to
                // HException.DebugException.
                if (ex.HResult == -2147024864)
                {
                    MessageBox.Show(ex.Message, "IOException", MessageBoxButton.OK,
                        MessageBoxImage.Exclamation);
                    return false;
                }
                HException.DebugException(ex, "跳转本地目录", MessageBoxImage.Hand);
                return false;
            }
            catch (UnauthorizedAccessException ex)
            {
                MessageBox.Show(ex.Message, "UnauthorizedAccessException", MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                return false;
            }
            finally
            {
                // The taskbar indicator is cleared only when the remote pane is idle, so a running
                // remote operation keeps its indeterminate progress state.
                IsLocalOperating = false;
                IsLocalBusy = false;
                LocalBusyText = null;
                _stopLocalOperation = false;
                if (!IsRemoteBusy)
                {
                    mw.TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.None;
                }
            }
        }
        #endregion
	}
}

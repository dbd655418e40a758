#nullable enable annotations
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Shell;
using C_Client.ServerServiceReference;
using Lorrenia.BizComponents;
using Lorrenia.Helpers;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;

namespace C_Client;

public partial class FS2ViewModel : ViewModelBase
{
    /// <summary>
    /// 远程端目录跳转
    /// </summary>
    public async Task<bool> RemoteGoTo(bool addHistory, bool synchronizeLocal)
    {
        #region 前提判定

        if (!string.IsNullOrEmpty(RemoteDirectoryPath))
        {
            // A non-empty path must look like "X:..." or the jump is refused. An empty path means
            // the drive list.
            if (RemoteDirectoryPath.Length < 2 || RemoteDirectoryPath[1] != ':')
            {
                return false;
            }
        }

        #endregion

        // 设置记录Remote当前CurrentIndex位置的元组中的选中项和选中行
        if (RemoteHistoryCurrentIndex >= 0)
        {
            var lastItem = RemoteDirectoryHistory[RemoteHistoryCurrentIndex];
            var lastSelectedItems = GetSelectedItems(true);
            var currentIndex = RemoteHistoryCurrentIndex;
            // Saves the current selection into the history slot before leaving, so going back or
            // forward can restore it. The index is read and written back around the assignment
            // because replacing an element may move RemoteHistoryCurrentIndex through a change
            // handler.
            RemoteDirectoryHistory[RemoteHistoryCurrentIndex] = new(lastItem.Item1, lastSelectedItems);
            RemoteHistoryCurrentIndex = currentIndex;
        }


        // 修正路径
        var newRemoteDirectoryPath = RemoteDirectoryPath;
        // Drops a trailing backslash except on a root: "C:\Data\" becomes "C:\Data", while "C:\"
        // (length 3) stays as it is.
        if (newRemoteDirectoryPath.Length > 3 && newRemoteDirectoryPath.EndsWith("\\"))
        {
            newRemoteDirectoryPath = newRemoteDirectoryPath.Remove(newRemoteDirectoryPath.Length - 1, 1);
        }
        // Upper-cases a lowercase drive letter so "c:\data" and "C:\data" match the same history
        // entry, favourite and size-cache key.
        if (newRemoteDirectoryPath.Length > 0 && 'a' <= newRemoteDirectoryPath[0] && newRemoteDirectoryPath[0] <= 'z')
        {
            newRemoteDirectoryPath = char.ToUpper(newRemoteDirectoryPath[0]) + newRemoteDirectoryPath.Substring(1);
        }
        // Writes the path back only when normalising changed it, to avoid an extra path update.
        if (newRemoteDirectoryPath != RemoteDirectoryPath)
        {
            RemoteDirectoryPath = newRemoteDirectoryPath;
            UpdateRemoteDirectoryPath(false);
        }


        //修正选中的路径并判定是否属于收藏
        var favorite = RemoteFavorites.SingleOrDefault(x => x.Path == RemoteDirectoryPath);
        IsRemoteFavorite = favorite != null;
        if (IsRemoteFavorite)
        {
            RemoteFavorites.SelectedItem = favorite;
        }

        IsRemoteOperating = true;
        // The stop flag is cleared before work starts so that an earlier stop request does not
        // cancel this jump.
        _stopRemoteOperation = false;
        IsRemoteBusy = true;
        RemoteBusyText = "正在跳转远端目录";
        var mw = (MainWindow)Application.Current.MainWindow;
        mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
        try
        {
            if (string.IsNullOrEmpty(RemoteDirectoryPath))
            {
                RemoteDrives.Clear();
                foreach (var item in HSSL.DecryptDTO<DriveDTO[]>(await Proxy.ListDrivesAsync(string.Empty), false))
                {
                    RemoteDrives.Add(item);
                }
            }
            else
            {
                RemoteFileEntries.Clear();
                RemoteDeleteEntriesCommand.InvalidateCanExecute(true);

                var (fileEntries, dirEntries) = await ObtainRemoteEntriesAsync(RemoteDirectoryPath, favorite);
                // 开始计算所有目录的大小
                if (dirEntries.Count > 0)
                {
                    RemoteBusyText = "正在计算文件夹大小";
                    // Folder sizes are filled in before sorting, so sorting by Size uses the
                    // computed values. Folders found in the cache were already given their size
                    // while listing.
                    await Task.Factory.StartNew(RemoteParallelCalculateSizes, dirEntries);
                }


                var remoteEntries = fileEntries as IEnumerable<FileEntryDTO>;


                // 在主线程上执行排序
                if (RemoteSortingColumns.Count > 0)
                {
                    var keys = new string[RemoteSortingColumns.Count];
                    RemoteSortingColumns.Keys.CopyTo(keys, 0);
                    // Keys are applied last-to-first, so the first key in RemoteSortingColumns is
                    // the last OrderBy and becomes the primary order. Each later OrderBy replaces
                    // the earlier order rather than refining it, so only the first column decides
                    // the result.
                    foreach (var columnName in keys.Reverse())
                    {
                        var isDesc = (bool)RemoteSortingColumns[columnName]!;
                        switch (columnName)
                        {
                            case nameof(FileEntryDTO.OrderNo):
                                remoteEntries = isDesc
                                    ? remoteEntries.OrderByDescending(x => x.OrderNo) :
                                    remoteEntries.OrderBy(x => x.OrderNo);
                                break;
                            case nameof(FileEntryDTO.Name):
                                remoteEntries = isDesc ? remoteEntries.OrderByDescending(x => x.Name) :
                                    remoteEntries.OrderBy(x => x.Name);
                                break;
                            case nameof(FileEntryDTO.Size):
                                remoteEntries = isDesc ? remoteEntries.OrderByDescending(x => x.Size) :
                                    remoteEntries.OrderBy(x => x.Size);
                                break;
                            case nameof(FileEntryDTO.ExtensionName):
                                remoteEntries = isDesc ? remoteEntries.OrderByDescending(x => x.ExtensionName) :
                                    remoteEntries.OrderBy(x => x.ExtensionName);
                                break;
                            case nameof(FileEntryDTO.Attributes):
                                remoteEntries = isDesc ? remoteEntries.OrderByDescending(x => x.Attributes) :
                                    remoteEntries.OrderBy(x => x.Attributes);
                                break;
                            case nameof(FileEntryDTO.LastWriteTime):
                                remoteEntries = isDesc
                                    ? remoteEntries.OrderByDescending(x => x.LastWriteTime) :
                                    remoteEntries.OrderBy(x => x.LastWriteTime);
                                break;
                        }
                    }
                }

                // 在主线程中填装文件列表
                if (!_stopRemoteOperation)
                {
                    IsRemoteOperating = true;
                    RemoteBusyText = "正在装填列表";
                    await Application.Current.Dispatcher.BeginInvoke((ThreadStart)(() =>
                    {
                        foreach (var item in remoteEntries)
                        {
                            // The stop flag is checked for each item, so filling a large list can
                            // be stopped partway through.
                            if (_stopRemoteOperation)
                            {
                                return;
                            }
                            RemoteFileEntries.Add(item);
                        }
                    }));
                }

            }
            // 最后操作：记录远端历史记录
            if (addHistory)
            {
                var shouldAdd = true;
                // Jumping to the path already at the current history position adds no duplicate
                // entry.
                if (RemoteHistoryCurrentIndex >= 0 &&
                    RemoteDirectoryHistory[RemoteHistoryCurrentIndex].Item1 == RemoteDirectoryPath)
                {
                    shouldAdd = false;
                }

                if (shouldAdd)
                {
                    // A new jump made after going back removes the forward entries, as a browser
                    // does. For example, with history [A,B,C] at index 0, jumping to D gives
                    // [A,D].
                    if (RemoteHistoryCurrentIndex < RemoteDirectoryHistory.Count - 1)
                    {
                        for (var i = RemoteDirectoryHistory.Count - 1; i > RemoteHistoryCurrentIndex; i--)
                        {
                            RemoteDirectoryHistory.RemoveAt(i);
                        }
                    }
                    RemoteDirectoryHistory.Add(new(RemoteDirectoryPath, null));
                    RemoteHistoryCurrentIndex = RemoteDirectoryHistory.Count - 1;
                }

                // 管理历史记录不超过50个
                if (RemoteDirectoryHistory.Count > cMaxHistoryNumber)
                {
                    RemoteDirectoryHistory.RemoveAt(0);
                    RemoteHistoryCurrentIndex--;
                }
            }

            if (!IsLocalBusy && synchronizeLocal)
            {
                if (string.IsNullOrEmpty(RemoteDirectoryPath))
                {
                    LocalDirectoryPath = RemoteDirectoryPath;
                }
                else
                {
                    // With a path of "X:" or shorter on either side there is nothing to join, so
                    // syncing is skipped. This returns true early, before the grid focus step
                    // below.
                    if (RemoteDirectoryPath.Length <= 2 || LocalDirectoryPath.Length <= 2)
                    {
                        return true;
                    }
                    var drive = LocalDirectoryPath.Substring(0, 2);
                    // Keeps the local drive letter and takes the rest of the path from the remote
                    // side. For example, local "D:\x" with remote "C:\a\b" gives "D:\a\b".
                    LocalDirectoryPath = drive + RemoteDirectoryPath.Substring(2);
                }

                UpdateLocalDirectoryPath(false);
                // false here stops the local jump from syncing back to the remote side, which
                // would loop.
                await LocalGoTo(addHistory, false);
            }

            if (!LocalSynchronizeRemote)
            {
                FocusDataGrid(true);
            }

            return true;
        }
        catch (FaultException ex)
        {
            if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
            {
                await MainViewModel.ReconnectAsync();
            }
        }
        catch (CommunicationObjectFaultedException cex)
        {
            MessageBox.Show(cex.Message + "\r\n请重试。", "跳转远端目录", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            await MainViewModel.ReconnectAsync();
        }
        catch (DirectoryNotFoundException dex)
        {
            MessageBox.Show(dex.Message, "跳转远端目录", MessageBoxButton.OK, MessageBoxImage.Exclamation);

        }
        finally
        {
            IsRemoteOperating = false;
            IsRemoteBusy = false;
            RemoteBusyText = null;
            _stopRemoteOperation = false;
            if (!IsLocalBusy)
            {
                mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
            }
        }

        // Reached only after a caught exception, so callers know to restore the previous path.
        return false;
    }
    private async Task<Tuple<List<FileEntryDTO>, List<FileEntryDTO>>> ObtainRemoteEntriesAsync(string remoteDirectoryPath, FavoriteDirectoryEntity? favorite)
    {
        // 开始列出所有远程目录下所有条目
        RemoteBusyText = "正在计数远端目录下的条目";

        var fileEntries = new List<FileEntryDTO>();
        var dirEntries = new List<FileEntryDTO>();


        try
        {
            // 先判断目录是否存在
            var sslParm = HSSL.EncryptBM<CountDirectoryEntriesBM, SSLParm>(new CountDirectoryEntriesBM
            {
                DirectoryPath = remoteDirectoryPath,
                ShowHiddenEntries = RemoteShowHiddenEntries,
                ListType = EDirectoryListType.Directory | EDirectoryListType.File
            });
            var totalCount = await Proxy.CountDirectoryEntriesAsync(sslParm);
            // -1 means the directory is missing, and a favourite pointing to it is removed. -2
            // gives an empty listing with no error.
            if (totalCount == -1)
            {
                if (IsRemoteFavorite && favorite != null)
                {
                    RemoteFavorites.Remove(favorite);
                    IsRemoteFavorite = false;
                }
                throw new DirectoryNotFoundException("远端目录“" + remoteDirectoryPath + "”不存在！");
            }
            if (totalCount == -2)
            {
                return new(fileEntries, dirEntries);
            }

            var bm = new ListDirectoryBM
            {
                DirectoryPath = remoteDirectoryPath,
                ShowHiddenEntries = RemoteShowHiddenEntries,
                ListType = EDirectoryListType.Directory | EDirectoryListType.File,
                ListingNumber = cEntryNumber
            };
            var orderCount = 0;
            // Entries are fetched in pages of cEntryNumber. For example, with 250 entries and a
            // page size of 100, the start indexes are 0, 100 and 200.
            for (var i = 0; i < totalCount; i += cEntryNumber)
            {
                if (_stopRemoteOperation || CancelTransferring) break;

                RemoteBusyText = $"正在获取远端条目（{i + 1}/{totalCount}）";
                bm.StartIndex = i;
                sslParm = HSSL.EncryptBM<ListDirectoryBM, SSLParm>(bm);
                sslParm = await Proxy.ListDirectoryAsync(sslParm);
                if (sslParm == null)
                {
                    throw new DirectoryNotFoundException("远端目录“" + remoteDirectoryPath + "”不存在！");
                }

                foreach (var fe in HSSL.DecryptDTO<FileEntryDTO[]>(sslParm, false))
                {
                    ++orderCount;
                    // OrderNo is numbered across all pages, counting from 1, and records the
                    // server's order so the OrderNo column can bring it back.
                    fe.OrderNo = orderCount;
                    fe.LastWriteTime = fe.LastWriteTime.ToLocalTime();
                    fe.LastAccessTime = fe.LastAccessTime.ToLocalTime();
                    fe.CreationTime = fe.CreationTime.ToLocalTime();
                    fileEntries.Add(fe);
                    // Directory_File being false marks a directory. Only directories are looked up
                    // in the size cache or queued for size calculation.
                    if (!fe.Directory_File)
                    {
                        //下面的判断是提高效率
                        var dirPath = Path.Combine(remoteDirectoryPath, fe.Name);
                        if (RemoteSizesCache.ContainsKey(dirPath))
                        {
                            fe.Size = RemoteSizesCache[dirPath];
                        }
                        else if (RemoteAutoCalculateSizes)
                        {
                            dirEntries.Add(fe);
                        }
                    }

                }
            }
        }
        finally
        {
            RemoteBusyText = null!;
        }
        return new(fileEntries, dirEntries);
    }
    private bool RemoteCalculateSizesCommand_CanExecute(IList selections)
    {
        // 如果当前目录不合法，返回false
        if (string.IsNullOrEmpty(RemoteDirectoryPath) || RemoteDirectoryPath.Length < 2 || RemoteDirectoryPath[1] != ':')
        {
            return false;
        }
        // With no selection, the whole list is used.
        return (selections.Count != 0 ? selections : RemoteFileEntries).Count > 0;
    }
    private async Task RemoteCalculateSizesCommand_Execute(IList selections)
    {
        var fileEntries = (selections.Count != 0 ? selections : RemoteFileEntries).OfType<FileEntryDTO>().ToArray();

        IsRemoteBusy = true;
        RemoteBusyText = "正在计算文件（夹）大小";
        _stopRemoteOperation = false;
        IsRemoteOperating = true;

        var mw = Application.Current.MainWindow as MainWindow;
        mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
        mw.TaskbarItemInfo.Description = RemoteBusyText;

        try
        {
            await Task.Factory.StartNew(RemoteParallelCalculateSizes, fileEntries);
        }
        catch (FaultException ex)
        {
            if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
            {
                await MainViewModel.ReconnectAsync();
            }
        }
        catch (Exception ex)
        {
            HException.DebugException(ex, "计算文件（夹）大小", MessageBoxImage.Error);
        }
        finally
        {
            IsRemoteOperating = false;
            IsRemoteBusy = false;
            RemoteBusyText = null!;
            if (!IsLocalBusy)
            {
                mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                mw.TaskbarItemInfo.Description = RemoteBusyText;
            }
        }
    }
    private void RemoteParallelCalculateSizes(object? state)
    {
        Parallel.ForEach((state as IEnumerable<FileEntryDTO>)!, fileEntry =>
        {
            if (_stopRemoteOperation) return;

            string fullPath;
            // Names holding "://" are treated as full paths on their own and are not added to the
            // cache.
            if(!fileEntry.Name.Contains("://")) fullPath = Path.Combine(RemoteDirectoryPath, fileEntry.Name);
            else fullPath = fileEntry.Name;

            var sslParm = HSSL.EncryptString<SSLParm>(fullPath);
            if (!fileEntry.Directory_File)
            {
                // Proxy calls run at the same time from several threads. The lock is needed only
                // because the cache is written from many threads at once.
                fileEntry.Size = Proxy.GetDirectorySize(sslParm);
                if (fileEntry.Size != null && !fileEntry.Name.Contains("://"))
                {
                    lock (_remoteLockObject)
                    {
                        RemoteSizesCache[fullPath] = fileEntry.Size.Value;
                    }
                }
            }
            else
            {
                fileEntry.Size = Proxy.GetFileSize(sslParm);
            }
        });
    }
    private void LocalParallelCalculateSizes2(object? state)
    {
        Parallel.ForEach((state as IEnumerable<FileEntryDTO>)!, fileEntry =>
        {
            if (_stopRemoteOperation) return;
            // Size comes from the local file system through cVL_Prefix, but it stops on the remote
            // stop flag.
            var fullPath = cVL_Prefix + fileEntry.Name;
            if (!fileEntry.Directory_File)
            {
                var di = new DirectoryInfo(fullPath);
                if (di.Exists)
                {
                    fileEntry.Size = CalculateSizeOfLocalDirectory(di);
                }
            }
            else
            {
                var fi = new FileInfo(fullPath);
                if (fi.Exists)
                {
                    fileEntry.Size = fi.Length;
                }
            }
        });
    }
    private bool RemoteGoUpCommand_CanExecute(object parameter)
    {
        // 如果当前目录不合法，返回false
        return !string.IsNullOrEmpty(RemoteDirectoryPath) &&
            RemoteDirectoryPath.Length >= 2 && RemoteDirectoryPath[1] == ':';
    }

    private async Task RemoteGoUpCommand_Execute(object parameter)
    {
        var oldDirPath = RemoteDirectoryPath;
        // Going up from a root such as "C:\" gives null, which becomes empty, meaning the drive
        // list.
        RemoteDirectoryPath = Path.GetDirectoryName(RemoteDirectoryPath) ?? string.Empty;
        if (!(await RemoteGoTo(true, RemoteSynchronizeLocal)))
        {
            RemoteDirectoryPath = oldDirPath;
        }
        UpdateRemoteDirectoryPath(true);
    }

    private bool RemoteGoBackCommand_CanExecute(object parameter)
    {
        return RemoteDirectoryHistory.Count > 0 && RemoteHistoryCurrentIndex > 0;
    }

    private async Task RemoteGoBackCommand_Execute(object parameter)
    {
        var orgPath = RemoteDirectoryPath;
        var prevTuple = RemoteDirectoryHistory[RemoteHistoryCurrentIndex - 1];
        RemoteDirectoryPath = prevTuple.Item1;
        if (!await RemoteGoTo(false, RemoteSynchronizeLocal))
        {
            RemoteDirectoryPath = orgPath;
            // A back target that cannot be opened is removed from history, and the index moves
            // down one so it stays on the current entry.
            RemoteDirectoryHistory.RemoveAt(RemoteHistoryCurrentIndex - 1);
            RemoteHistoryCurrentIndex--;
        }
        else
        {
            RemoteHistoryCurrentIndex--;

            // Selection is restored only after the list has been filled.
            SelectItemsByNames(true, prevTuple.Item2!);// 选择先前的选项
        }
        UpdateRemoteDirectoryPath(true);
    }

    private bool RemoteGoForwardCommand_CanExecute(object parameter)
    {
        return RemoteDirectoryHistory.Count > 0 && RemoteHistoryCurrentIndex < RemoteDirectoryHistory.Count - 1;
    }

    private async Task RemoteGoForwardCommand_Execute(object parameter)
    {
        var orgPath = RemoteDirectoryPath;
        var nextTuple = RemoteDirectoryHistory[RemoteHistoryCurrentIndex + 1];
        RemoteDirectoryPath = nextTuple.Item1;
        if (!await RemoteGoTo(false, RemoteSynchronizeLocal))
        {
            RemoteDirectoryPath = orgPath;
            // A forward target that fails is removed, and the current index stays where it was.
            RemoteDirectoryHistory.RemoveAt(RemoteHistoryCurrentIndex + 1);
        }
        else
        {
            RemoteHistoryCurrentIndex++;
            SelectItemsByNames(true, nextTuple.Item2!);// 选择先前的选项
        }
        UpdateRemoteDirectoryPath(true);
    }

    private bool RemoteGoHomeCommand_CanExecute(object parameter)
    {
        return !string.IsNullOrEmpty(RemoteDirectoryPath);
    }

    private async Task RemoteGoHomeCommand_Execute(object parameter)
    {
        RemoteDirectoryPath = string.Empty;
        await RemoteGoTo(true, RemoteSynchronizeLocal);
        UpdateRemoteDirectoryPath(true);
    }

    private bool RemoteStopOperatingCommand_CanExecute(object parameter)
    {
        return IsRemoteOperating;
    }

    private async Task RemoteStopOperatingCommand_Execute(object parameter)
    {
        // The flag is set first so that local loops stop even if the server call fails. The
        // finally block clears it, so it only affects work that checks it in the meantime.
        _stopRemoteOperation = true;
        try
        {
            await Proxy.StopFSOperationAsync();
        }
        catch (FaultException ex)
        {
            if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
            {
                await MainViewModel.ReconnectAsync();
            }
        }
        catch (Exception ex)
        {
            HException.DebugException(ex, "停止操作", MessageBoxImage.Error);
        }
        finally
        {
            IsRemoteOperating = false;
            _stopRemoteOperation = false;
        }
    }
    private async Task RemoteSortEntriesCommand_Execute(string? columnName)
    {
        ArrangeRemoteSortingColumns(columnName!);
        // This reloads the listing in place to apply the new sort, with no history entry and no
        // local sync.
        await RemoteGoTo(false, false);
    }
}

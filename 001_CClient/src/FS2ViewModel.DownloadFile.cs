using C_Client.ServerServiceReference;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Shell;
using Lorrenia.BizComponents;
using Lorrenia.Helpers;
using Lorrenia.Windows.Base;
using FAttributes = System.IO.FileAttributes;

namespace C_Client
{
    public partial class FS2ViewModel : ViewModelBase
    {
        private async Task<Tuple<List<FileEntryDTO>, List<FileEntryDTO>>> TryDeleteLocalEntries(string remoteDirPath, string localDirPath, List<FileEntryDTO> unauthorizedAccessFiles, bool download_map)
        {
            // A pause blocks on a pool thread, so the UI thread stays responsive, and cancel is
            // checked only after the pause ends.
            await Task.Run(ResumeTransferringSignal.WaitOne);
            if (CancelTransferring)
            {
                return null;
            }
            var mw = (MainWindow)Application.Current.MainWindow;
            mw.TaskbarItemInfo.Description = LocalBusyText = "正在计数远端目录下的条目：\r\n" + remoteDirPath;
            mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
            var sslParm = HSSL.EncryptBM<CountDirectoryEntriesBM, SSLParm>(new CountDirectoryEntriesBM
            {
                DirectoryPath = remoteDirPath,
                ShowHiddenEntries = RemoteShowHiddenEntries,
                ListType = EDirectoryListType.Directory | EDirectoryListType.File
            });
            var totalCount = await Proxy.CountDirectoryEntriesAsync(sslParm);
            mw.TaskbarItemInfo.Description = null;
            mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Normal;
            // A count of -1 means the remote folder does not exist, which aborts the whole run
            // through the exception.
            if (totalCount == -1)
            {
                throw new SystemException($"远端目录“{remoteDirPath}”不存在！");
            }
            // A count of -2 returns null, the same result as a cancel, so callers treat it as a
            // stop.
            if (totalCount == -2)
            {
                return null;
            }
            var remoteDirectories = new List<FileEntryDTO>();
            var remoteFiles = new List<FileEntryDTO>();
            var bm = new ListDirectoryBM
            {
                DirectoryPath = remoteDirPath,
                ShowHiddenEntries = RemoteShowHiddenEntries,
                ListType = EDirectoryListType.Directory | EDirectoryListType.File,
                ListingNumber = cEntryNumber,
            };
            // The listing is fetched in pages of cEntryNumber entries. With 250 entries and a page
            // size of 100, StartIndex takes the values 0, 100 and 200.
            for (int i = 0; i < totalCount; i += cEntryNumber)
            {
                await Task.Run(ResumeTransferringSignal.WaitOne);
                if (CancelTransferring)
                {
                    return null;
                }
                LocalBusyText = $"正在获取远端条目（{i}/{totalCount}）";
                bm.StartIndex = i;
                sslParm = HSSL.EncryptBM<ListDirectoryBM, SSLParm>(bm);
                sslParm = await Proxy.ListDirectoryAsync(sslParm);
                FileEntryDTO[] pageEntries = HSSL.DecryptDTO<FileEntryDTO[]>(sslParm, false);
                foreach (var remoteFileEntry in pageEntries)
                {
                    await Task.Run(ResumeTransferringSignal.WaitOne);
                    if (CancelTransferring)
                    {
                        return null;
                    }
                    // Remote times are shifted to local time so they compare directly with local
                    // FileInfo times in the skip and delete checks.
                    remoteFileEntry.LastWriteTime = TimeZone.CurrentTimeZone.ToLocalTime(remoteFileEntry.LastWriteTime);
                    remoteFileEntry.LastAccessTime = TimeZone.CurrentTimeZone.ToLocalTime(remoteFileEntry.LastAccessTime);
                    remoteFileEntry.CreationTime = TimeZone.CurrentTimeZone.ToLocalTime(remoteFileEntry.CreationTime);
                    // Directory_File is false for folders and true for files, so entries without
                    // the flag go to the folder list.
                    if (!remoteFileEntry.Directory_File)
                    {
                        remoteDirectories.Add(remoteFileEntry);
                    }
                    else
                    {
                        remoteFiles.Add(remoteFileEntry);
                    }
                }
            }
            if (localDirPath.Length > cMaxDirPathLength && !localDirPath.StartsWith(cVL_Prefix))
            {
                localDirPath = cVL_Prefix + localDirPath;
            }
            if (download_map && Directory.Exists(localDirPath))
            {
                var di = new DirectoryInfo(localDirPath);
                List<FileInfo> localFiles = null;
                List<DirectoryInfo> localDirs = null;
                // This is the overall progress shown while reading local items. For example, 30 of
                // 120 units transferred gives 250‰.
                double processPermillage = _totalTransferredSize / _totalTransferringSize * 1000;
                LocalBusyText = "正在获取本地条目";
                RemoteBusyText = $"{processPermillage:F1}‰";
                // The local listing runs off the UI thread because a large folder can take a long
                // time to enumerate.
                await Task.Run(() =>
                {
                    ResumeTransferringSignal.WaitOne();
                    localFiles = di.GetFiles().ToList();
                    localDirs = di.GetDirectories().ToList();
                });
                LocalBusyText = null;
                if (CancelTransferring)
                {
                    return null;
                }
                // This value stays MinValue unless the mode is size-and-time, and it is only read
                // in that mode.
                var latestModifiedTime = DateTime.MinValue;
                if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.FileSizeAndModifiedTime)
                {
                    DateTime latestModifiedFileTime = DateTime.MinValue;
                    if (remoteFiles.Count > 0)
                    {
                        latestModifiedFileTime = remoteFiles.Max(x => x.LastWriteTime);
                    }
                    DateTime latestModifiedDirectoryTime = DateTime.MinValue;
                    if (remoteDirectories.Count > 0)
                    {
                        latestModifiedDirectoryTime = remoteDirectories.Max(x => x.LastWriteTime);
                    }
                    latestModifiedTime = latestModifiedFileTime > latestModifiedDirectoryTime ? latestModifiedFileTime : latestModifiedDirectoryTime;
                }
                // The loop walks backwards so that RemoveAt(i) only shifts items that have already
                // been visited.
                for (int i = localFiles.Count - 1; i != -1; i--)
                {
                    await Task.Run(ResumeTransferringSignal.WaitOne);
                    if (CancelTransferring)
                    {
                        return null;
                    }
                    var localFile = localFiles[i];
                    // A local file is a delete candidate only when no remote file has the same
                    // name. The name comparison is case-sensitive.
                    var toDelete = remoteFiles.All(x => x.Name != localFile.Name);
                    if (toDelete && MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.FileSizeAndModifiedTime)
                    {
                        // In size-and-time mode, a missing item is deleted only if it is older
                        // than the newest remote write time in this folder. When the remote folder
                        // is empty, that time stays MinValue and nothing is deleted.
                        toDelete = localFile.LastWriteTime < latestModifiedTime;
                    }
                    if (toDelete)
                    {
                        // Read-only is cleared first because Delete fails on a read-only file.
                        if (localFile.Attributes.HasFlag(FAttributes.ReadOnly))
                        {
                            localFile.Attributes &= ~FAttributes.ReadOnly;
                        }
                        try
                        {
                            localFile.Delete();
                            localFiles.RemoveAt(i);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            var fd = new FileEntryDTO
                            {
                                Attributes = localFile.Attributes,
                                Name = localFile.Name,
                                Size = localFile.Length,
                                CreationTime = localFile.CreationTime,
                                LastWriteTime = localFile.LastWriteTime,
                                LastAccessTime = localFile.LastAccessTime,
                                FullPath = localFile.FullName,
                            };
                            unauthorizedAccessFiles.Add(fd);
                        }
                    }
                }
                for (int i = localDirs.Count - 1; i != -1; i--)
                {
                    await Task.Run(ResumeTransferringSignal.WaitOne);
                    if (CancelTransferring)
                    {
                        return null;
                    }
                    var localDir = localDirs[i];
                    var toDelete = remoteDirectories.All(x => x.Name != localDir.Name);
                    if (toDelete && MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.FileSizeAndModifiedTime)
                    {
                        toDelete = localDir.LastWriteTime < latestModifiedTime;
                    }
                    if (toDelete)
                    {
                        try
                        {
                            localDir.Delete(true);
                            localDirs.RemoveAt(i);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            // If the recursive delete is refused, the folder is emptied item by
                            // item, and files that still fail are recorded. The folder delete is
                            // then retried; if a recorded file still blocks it, the folder stays.
                            DeleteDirectoryRecursively(localDir, unauthorizedAccessFiles);
                            try
                            {
                                localDir.Delete(true);
                            }
                            catch (UnauthorizedAccessException)
                            {
                            }
                        }
                    }
                }
            }
            return new Tuple<List<FileEntryDTO>, List<FileEntryDTO>>(remoteDirectories, remoteFiles);
        }

        /// <summary>
        /// Deletes every file under the folder, depth first, and records files that refuse
        /// deletion. Folders themselves are left for the caller to remove. A cancel returns at
        /// once, leaving the tree partly deleted.
        /// </summary>
        private void DeleteDirectoryRecursively(DirectoryInfo directoryInfo, List<FileEntryDTO> unauthorizedAccessFiles)
        {
            var files = directoryInfo.GetFiles();
            // Files are visited in reverse order, which matches the order used by the caller's
            // loops.
            for (int i = files.Length - 1; i >= 0; i--)
            {
                if (CancelTransferring)
                {
                    return;
                }
                var file = files[i];
                if (file.Attributes.HasFlag(FAttributes.ReadOnly))
                {
                    file.Attributes &= ~FAttributes.ReadOnly;
                }
                try
                {
                    file.Delete();
                }
                catch (UnauthorizedAccessException)
                {
                    var fd = new FileEntryDTO
                    {
                        Attributes = file.Attributes,
                        Name = file.Name,
                        Size = file.Length,
                        CreationTime = file.CreationTime,
                        LastWriteTime = file.LastWriteTime,
                        LastAccessTime = file.LastAccessTime,
                        FullPath = file.FullName,
                    };
                    unauthorizedAccessFiles.Add(fd);
                }
            }
            var dirs = directoryInfo.GetDirectories();
            for (int i = dirs.Length - 1; i >= 0; i--)
            {
                if (CancelTransferring)
                {
                    return;
                }
                var dir = dirs[i];
                DeleteDirectoryRecursively(dir, unauthorizedAccessFiles);
            }
        }

        /// <summary>
        /// Returns false only when the file was skipped without any local change: either it comes
        /// before the resume point or it is unchanged by size and time. Every other outcome returns
        /// true, including an MD5 match, a cancel, an unsafe name and an access failure.
        /// </summary>
        private async Task<bool> DownloadFileAsync(string remoteDirectoryPath, string localDirectoryPath, FileEntryDTO remoteFileEntry, List<FileEntryDTO> unauthorizedAccessFiles, string caption)
        {
            ProgressPermillage = 0;
            CurrentTransferingEntry = System.IO.Path.Combine(remoteDirectoryPath, remoteFileEntry.Name);
            // While resuming, each entry before the recorded one counts its full size toward
            // progress. Once the recorded entry is reached, resuming is switched off and normal
            // transfer continues from there.
            if (TransferFromLastEntry)
            {
                if (LastTransferringEntry.CurrentTransferingEntry != CurrentTransferingEntry)
                {
                    RemoteUpdateTransferringProgress(remoteFileEntry.Size.Value, caption);
                    return false;
                }
                TransferFromLastEntry = false;
            }
            else
            {
                // The resume point is recorded before any transfer, so an interrupted run can
                // restart at this file.
                LastTransferringEntry = new LastTransferringEntry(LocalDirectoryPath, RemoteDirectoryPath, CurrentTransferingEntry, true, LocalShowHiddenEntries, RemoteShowHiddenEntries);
            }
            // Names that are empty, "." or "..", or that contain invalid characters, are never
            // joined onto the local path. They are reported instead, so no write can leave the
            // target folder.
            if (!IsPlainEntryName(remoteFileEntry.Name))
            {
                remoteFileEntry.FullPath = CurrentTransferingEntry;
                unauthorizedAccessFiles.Add(remoteFileEntry);
                RemoteUpdateTransferringProgress(remoteFileEntry.Size.Value, caption);
                return true;
            }
            var localFilePath = System.IO.Path.Combine(localDirectoryPath, remoteFileEntry.Name);
            if (localFilePath.Length > cMaxFilePathLength && !localFilePath.StartsWith(cVL_Prefix))
            {
                localFilePath = cVL_Prefix + localFilePath;
            }
            var localFileDir = System.IO.Path.GetDirectoryName(localFilePath);
            if (!Directory.Exists(localFileDir))
            {
                Directory.CreateDirectory(localFileDir);
            }
            var succeeded = true;
            var bm = new DownloadFileBM();
            bm.FilePath = CurrentTransferingEntry;
            SSLParm sslParm;
            try
            {
                if (File.Exists(localFilePath))
                {
                    var localFileInfo = new FileInfo(localFilePath);
                    if (localFileInfo.Attributes.HasFlag(FAttributes.ReadOnly))
                    {
                        localFileInfo.Attributes &= ~FAttributes.ReadOnly;
                    }
                    // Every comparison mode ordered below MD5Code first compares size alone.
                    if (MainViewModel.SettingsViewModel.FileOverwriteComparison < EFileOverwriteComparison.MD5Code)
                    {
                        var unchanged = localFileInfo.Length == remoteFileEntry.Size.Value;
                        if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.FileSizeAndModifiedTime)
                        {
                            // In size-and-time mode, a file is skipped only if the remote copy is
                            // not newer than the local one.
                            unchanged = unchanged && remoteFileEntry.LastWriteTime <= localFileInfo.LastWriteTime;
                        }
                        if (unchanged)
                        {
                            RemoteUpdateTransferringProgress(remoteFileEntry.Size.Value, caption);
                            return false;
                        }
                    }
                    else if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.MD5Code)
                    {
                        RemoteUpdateTransferringProgress(0, "计算本地MD5散列码");
                        string localMD5Code = await HSSL.CalculateFileMD5Async(localFilePath);
                        RemoteUpdateTransferringProgress(0, "计算远端MD5散列码");
                        sslParm = HSSL.EncryptString<SSLParm>(bm.FilePath);
                        string remoteMD5Code = await Proxy.CalculateFileMD5Async(sslParm);
                        // An empty remote hash means the server could not read the file, so it is
                        // handled as an access failure.
                        if (remoteMD5Code == string.Empty)
                        {
                            throw new UnauthorizedAccessException();
                        }
                        if (localMD5Code == remoteMD5Code)
                        {
                            RemoteUpdateTransferringProgress(remoteFileEntry.Size.Value, caption);
                            return true;
                        }
                    }
                    // The old file is deleted before a fresh FileMode.Create, with its read-only
                    // flag already cleared above.
                    localFileInfo.Delete();
                }
                using (var fileStream = new FileStream(localFilePath, FileMode.Create))
                {
                    bm.Offset = 0;
                    // The file is requested in chunks of at most MaxBlockSize bytes. For example,
                    // with a size of 10,000 and a block size of 4,096, the requests are 4,096,
                    // then 4,096, then 1,808.
                    while (bm.Offset < remoteFileEntry.Size.Value)
                    {
                        await Task.Run(ResumeTransferringSignal.WaitOne);
                        if (CancelTransferring)
                        {
                            return true;
                        }
                        var overFlow = remoteFileEntry.Size.Value - bm.Offset;
                        if (overFlow >= MainViewModel.MaxBlockSize)
                        {
                            bm.Count = MainViewModel.MaxBlockSize;
                        }
                        else
                        {
                            // The cast cannot overflow here, because overFlow is smaller than
                            // MaxBlockSize, which is an int.
                            bm.Count = (int)overFlow;
                        }
                        sslParm = HSSL.EncryptBM<DownloadFileBM, SSLParm>(bm);
                        byte[] bytes = await Proxy.DownloadFileAsync(sslParm);
                        // A null reply stops the loop and keeps what was written so far. Only an
                        // empty file is removed afterwards.
                        if (bytes == null)
                        {
                            succeeded = false;
                            break;
                        }
                        // An empty chunk is the server's signal that it was refused access.
                        if (bytes.Length == 0)
                        {
                            succeeded = false;
                            throw new UnauthorizedAccessException();
                        }
                        await fileStream.WriteAsync(bytes, 0, bytes.Length);
                        bm.Offset += bm.Count;
                        // For example, 4,096 bytes of a 10,000-byte file gives 409.6, which is
                        // stored as 409‰.
                        double processPermillage = (double)bm.Offset / remoteFileEntry.Size.Value * 1000;
                        // The value is capped so that ProgressPermillage never goes past 1000.
                        if (processPermillage > 1000)
                        {
                            processPermillage = 1000;
                        }
                        ProgressPermillage = (short)processPermillage;
                        RemoteUpdateTransferringProgress(bm.Count, caption);
                    }
                }
                // Attributes are copied only after the stream is closed. A read-only attribute set
                // earlier would have blocked the writes.
                if (File.GetAttributes(localFilePath) != remoteFileEntry.Attributes)
                {
                    File.SetAttributes(localFilePath, remoteFileEntry.Attributes);
                }
            }
            catch (UnauthorizedAccessException)
            {
                remoteFileEntry.FullPath = bm.FilePath;
                unauthorizedAccessFiles.Add(remoteFileEntry);
                RemoteUpdateTransferringProgress(remoteFileEntry.Size.Value, caption);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Any communication failure cancels the whole transfer, not only this file.
                CancelTransferring = true;
                string feMessage = ex is System.ServiceModel.FaultException<System.ServiceModel.ExceptionDetail> fe ? fe.Detail.Message : ex.Message;
                MessageBox.Show(feMessage, "异步下载文件", MessageBoxButton.OK, icon: MessageBoxImage.Hand);
            }
            // After a failed transfer that was not cancelled, a zero-length leftover is removed so
            // it cannot later match by size.
            if (!succeeded && !CancelTransferring)
            {
                var localFileInfo = new FileInfo(localFilePath);
                if (localFileInfo.Exists && localFileInfo.Length == 0)
                {
                    File.Delete(localFilePath);
                }
            }
            return true;
        }

        /// <summary>
        /// This is the thread-pool worker. The state argument must be a seven-item tuple in the
        /// order unpacked below. The finally block frees the worker's task slot and releases its
        /// semaphore on every path, early returns included.
        /// </summary>
        private void DownloadFileSync(object state)
        {
            var args = (Tuple<int, int, string, string, FileEntryDTO, string, List<FileEntryDTO>>)state;
            var semaphoreIndex = args.Item1;
            var taskIndex = args.Item2;
            var localDirectoryPath = args.Item3;
            var remoteDirectoryPath = args.Item4;
            var remoteFileEntry = args.Item5;
            var caption = args.Item6;
            var unauthorizedAccessFiles = args.Item7;
            var sLocalFilePath = System.IO.Path.Combine(localDirectoryPath, remoteFileEntry.Name);
            if (sLocalFilePath.Length > cMaxFilePathLength && !sLocalFilePath.StartsWith(cVL_Prefix))
            {
                sLocalFilePath = cVL_Prefix + sLocalFilePath;
            }
            var succeeded = true;
            SSLParm sslParm;
            var bm = new DownloadFileBM
            {
                FilePath = System.IO.Path.Combine(remoteDirectoryPath, remoteFileEntry.Name)
            };
            try
            {
                if (!IsPlainEntryName(remoteFileEntry.Name))
                {
                    remoteFileEntry.FullPath = bm.FilePath;
                    unauthorizedAccessFiles.Add(remoteFileEntry);
                    RemoteUpdateTransferringProgress(remoteFileEntry.Size.Value, caption);
                    return;
                }
                if (File.Exists(sLocalFilePath))
                {
                    var localFileInfo = new FileInfo(sLocalFilePath);
                    if (localFileInfo.Attributes.HasFlag(FAttributes.ReadOnly))
                    {
                        localFileInfo.Attributes &= ~FAttributes.ReadOnly;
                    }
                    if (MainViewModel.SettingsViewModel.FileOverwriteComparison < EFileOverwriteComparison.MD5Code)
                    {
                        var unchanged = localFileInfo.Length == remoteFileEntry.Size.Value;
                        if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.FileSizeAndModifiedTime)
                        {
                            unchanged = unchanged && remoteFileEntry.LastWriteTime <= localFileInfo.LastWriteTime;
                        }
                        if (unchanged)
                        {
                            RemoteUpdateTransferringProgress(remoteFileEntry.Size.Value, caption);
                            return;
                        }
                    }
                    else if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.MD5Code)
                    {
                        string localMD5Code = HSSL.CalculateFileMD5(sLocalFilePath);
                        sslParm = HSSL.EncryptString<SSLParm>(bm.FilePath);
                        string remoteMD5Code = Proxy.CalculateFileMD5(sslParm);
                        if (remoteMD5Code == string.Empty)
                        {
                            throw new UnauthorizedAccessException(string.Empty);
                        }
                        if (localMD5Code == remoteMD5Code)
                        {
                            RemoteUpdateTransferringProgress(remoteFileEntry.Size.Value, caption);
                            return;
                        }
                    }
                    localFileInfo.Delete();
                }
                using (var fileStream = new FileStream(sLocalFilePath, FileMode.Create))
                {
                    bm.Offset = 0;
                    while (bm.Offset < remoteFileEntry.Size.Value)
                    {
                        // A pause does not wait here; only a cancel stops the loop between chunks.
                        if (CancelTransferring)
                        {
                            return;
                        }
                        var overFlow = remoteFileEntry.Size.Value - bm.Offset;
                        // Each semaphore index has its own block size, held in _maxBlockSizes.
                        if (overFlow >= _maxBlockSizes[semaphoreIndex])
                        {
                            bm.Count = _maxBlockSizes[semaphoreIndex];
                        }
                        else
                        {
                            bm.Count = (int)overFlow;
                        }
                        sslParm = HSSL.EncryptBM<DownloadFileBM, SSLParm>(bm);
                        byte[] bytes = Proxy.DownloadFile(sslParm);
                        if (bytes == null)
                        {
                            succeeded = false;
                            break;
                        }
                        if (bytes.Length == 0)
                        {
                            succeeded = false;
                            throw new UnauthorizedAccessException(string.Empty);
                        }
                        fileStream.Write(bytes, 0, bytes.Length);
                        bm.Offset += bm.Count;
                        RemoteUpdateTransferringProgress(bm.Count, caption);
                    }
                }
                if (File.GetAttributes(sLocalFilePath) != remoteFileEntry.Attributes)
                {
                    File.SetAttributes(sLocalFilePath, remoteFileEntry.Attributes);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                if (ex.Message != string.Empty)
                {
                    HException.DebugException(ex, caption, MessageBoxImage.Hand);
                }
                else
                {
                    remoteFileEntry.FullPath = bm.FilePath;
                    unauthorizedAccessFiles.Add(remoteFileEntry);
                    RemoteUpdateTransferringProgress(remoteFileEntry.Size.Value, caption);
                }
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                CancelTransferring = true;
                string feMessage = ex is System.ServiceModel.FaultException<System.ServiceModel.ExceptionDetail> fe ? fe.Detail.Message : ex.Message;
                MessageBox.Show(feMessage, "同步下载文件", MessageBoxButton.OK, icon: MessageBoxImage.Hand);
            }
            finally
            {
                if (!succeeded && !CancelTransferring)
                {
                    var localFileInfo = new FileInfo(sLocalFilePath);
                    if (localFileInfo.Exists && localFileInfo.Length == 0)
                    {
                        File.Delete(sLocalFilePath);
                    }
                }
                // The slot is cleared before Release, so a waiter that takes the semaphore finds
                // the slot already free.
                _transferringTasks[semaphoreIndex][taskIndex] = null;
                _emptySlots[semaphoreIndex].Release();
            }
        }

        /// <summary>
        /// A name is accepted only if it is a single valid file name that cannot point outside the
        /// folder it is joined to.
        /// </summary>
        private static bool IsPlainEntryName(string name)
        {
            return !string.IsNullOrEmpty(name)
                && name != "."
                && name != ".."
                && name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// The update runs on the UI dispatcher, so the shared counter and bound text change on one
        /// thread even when workers call this method concurrently.
        /// </summary>
        private void RemoteUpdateTransferringProgress(long length, string caption)
        {
            Application.Current.Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                _totalTransferredSize += length;
                // The ratio runs from 0 to 1, which is the range TaskbarItemInfo.ProgressValue
                // expects. The text shows the same ratio in permille.
                var totalProcess = _totalTransferredSize / _totalTransferringSize;
                var processPermillage = totalProcess * 1000;
                RemoteBusyText = $"{processPermillage:F1}‰";
                LocalBusyText = "正在" + caption;
                var mw = Application.Current.MainWindow as MainWindow;
                // The caption decides whether the taskbar describes the work as mapping or as
                // downloading.
                var subCaption = caption.Contains("映射") ? "映射" : "下载";
                mw.TaskbarItemInfo.Description = $"正在远程{subCaption}（{processPermillage:F1}‰）";
                mw.TaskbarItemInfo.ProgressValue = totalProcess;
            }));
        }

        private bool RemoteMapRecentFilesCommand_CanExecute(object parameter)
        {
            return !IsLocalBusy;
        }

        /// <summary>
        /// Overwrites the entry's metadata with the local item's metadata at fullPath. Folders get
        /// no size. If nothing exists at the path, the entry is left unchanged.
        /// </summary>
        private void TrySetFileEntryInfo(FileEntryDTO fileEntry, string fullPath)
        {
            if (!fileEntry.Directory_File)
            {
                var di = new DirectoryInfo(fullPath);
                if (di.Exists)
                {
                    fileEntry.Attributes = di.Attributes;
                    fileEntry.CreationTime = di.CreationTime;
                    fileEntry.LastAccessTime = di.LastAccessTime;
                    fileEntry.LastWriteTime = di.LastWriteTime;
                    return;
                }
            }
            else
            {
                var fi = new FileInfo(fullPath);
                if (fi.Exists)
                {
                    fileEntry.Size = fi.Length;
                    fileEntry.Attributes = fi.Attributes;
                    fileEntry.CreationTime = fi.CreationTime;
                    fileEntry.LastAccessTime = fi.LastAccessTime;
                    fileEntry.LastWriteTime = fi.LastWriteTime;
                }
            }
        }
    }
}

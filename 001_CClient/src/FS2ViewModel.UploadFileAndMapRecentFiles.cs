using Shell32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using IWshRuntimeLibrary;
using Lorrenia.BizComponents;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;

namespace C_Client
{
    public partial class FS2ViewModel : ViewModelBase
    {
        #region Upload Methods

        #region Async

        /// <summary>
        /// Uploads one file in blocks, or skips it when the remote copy matches under the chosen
        /// comparison. The return value is false only for a resume skip or a size or date skip.
        /// </summary>
        private async Task<bool> UploadFileAsync(string localDirectoryPath, string remoteDirectoryPath, ServerServiceReference.FileEntryDTO localFileEntry,
            List<ServerServiceReference.FileEntryDTO> unauthorizedAccessFiles, string caption)
        {
            ProgressPermillage = 0;

            // The display name keeps the path without the long-path prefix, while the path used
            // for I/O gains the prefix once it exceeds the length limit. Resume matching compares
            // display names, so it never depends on the prefix.
            string localFilePath = CurrentTransferingEntry = Path.Combine(localDirectoryPath, localFileEntry.Name);
            if(CurrentTransferingEntry.StartsWith(cVL_Prefix))
            {
                CurrentTransferingEntry = CurrentTransferingEntry.Substring(cVL_Prefix.Length);
            }
            else if(localFilePath.Length > cMaxFilePathLength)
            {
                localFilePath = cVL_Prefix + localFilePath;
            }

            // When resuming, every entry before the remembered one is skipped and only counted as
            // done. Matching the entry turns resume mode off, so later files upload normally.
            if (TransferFromLastEntry)
            {
                if (LastTransferringEntry.CurrentTransferingEntry != CurrentTransferingEntry)
                {
                    // A skipped file still adds its full size, so the overall progress total stays
                    // consistent.
                    LocalUpdateTransferringProgress(localFileEntry.Size.Value, caption);
                    return false;
                }
                TransferFromLastEntry = false;
            }
            else
            {
                // Outside resume mode, the current entry is recorded first so an interrupted run
                // can restart from this file.
                LastTransferringEntry = new LastTransferringEntry(LocalDirectoryPath, RemoteDirectoryPath, CurrentTransferingEntry, false, LocalShowHiddenEntries, RemoteShowHiddenEntries);
            }
            
            string remoteFilePath = Path.Combine(remoteDirectoryPath, localFileEntry.Name);
            var sslRemoteFilePath = HSSL.EncryptString<ServerServiceReference.SSLParm>(remoteFilePath);

            var remoteResult = await Proxy.GetFileAttributesAsync(sslRemoteFilePath);
            ServerServiceReference.FileEntryDTO remoteFileDTO = null;
            string remoteMD5Code = null;
            string localMD5Code = null;
            if(remoteResult != null)
            {
                remoteFileDTO = HSSL.DecryptDTO<ServerServiceReference.FileEntryDTO>(remoteResult, false);
                // Remote times are converted to local time here, before the modified-time skip
                // check compares them with the local entry.
                remoteFileDTO.LastWriteTime = TimeZone.CurrentTimeZone.ToLocalTime(remoteFileDTO.LastWriteTime);
                remoteFileDTO.LastAccessTime = TimeZone.CurrentTimeZone.ToLocalTime(remoteFileDTO.LastAccessTime);
                remoteFileDTO.CreationTime = TimeZone.CurrentTimeZone.ToLocalTime(remoteFileDTO.CreationTime);

                if(MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.MD5Code)
                {
                    LocalUpdateTransferringProgress(0, "计算远端文件的MD5散列码");

                    remoteMD5Code = await Proxy.CalculateFileMD5Async(sslRemoteFilePath);
                    // An empty checksum from the server is treated as an access failure and raised
                    // as UnauthorizedAccessException. It is thrown before the try block below, so
                    // it is not caught there.
                    if(remoteMD5Code == string.Empty)
                    {
                        throw new UnauthorizedAccessException(remoteFilePath);
                    }
                    if(CancelTransferring)
                    {
                        return true;
                    }
                }
            }
            
            // The attributes are read once and kept, so the finally block can restore them after
            // the read-only flag is cleared for the upload.
            FileAttributes localFileAttributes = File.GetAttributes(localFilePath);
            if(localFileAttributes.HasFlag(FileAttributes.ReadOnly))
            {
                var attributes = localFileAttributes & ~FileAttributes.ReadOnly;
                File.SetAttributes(localFilePath, attributes);
            }

            ServerServiceReference.UploadFileBM bm = new ServerServiceReference.UploadFileBM();
            bm.FullPath = remoteFilePath;
            try
            {
                if(MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.MD5Code && remoteFileDTO != null)
                {
                    LocalUpdateTransferringProgress(0, "计算本地文件的MD5散列码");

                    localMD5Code = await HSSL.CalculateFileMD5Async(localFilePath);
                    if(CancelTransferring)
                    {
                        return true;
                    }
                }

                using (FileStream fileStream = new FileStream(localFilePath, FileMode.Open, FileAccess.Read))
                {
                    if (remoteFileDTO != null)
                    {
                        // This comparison relies on the enum order: every setting up to
                        // FileSizeAndModifiedTime uses size-based skipping.
                        if (MainViewModel.SettingsViewModel.FileOverwriteComparison <= EFileOverwriteComparison.FileSizeAndModifiedTime)
                        {
                            bool need2Skip = fileStream.Length == remoteFileDTO.Size.Value;
                            if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.FileSizeAndModifiedTime)
                            {
                                // A file is skipped only when its size is equal and the local copy
                                // is not newer than the remote one.
                                need2Skip = need2Skip && localFileEntry.LastWriteTime <= remoteFileDTO.LastWriteTime;
                            }
                            if (need2Skip)
                            {
                                LocalUpdateTransferringProgress(fileStream.Length, caption);
                                return false;
                            }
                        }
                        else if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.MD5Code && localMD5Code == remoteMD5Code)
                        {
                            LocalUpdateTransferringProgress(fileStream.Length, caption);
                            // An unchanged file in checksum mode returns true, while a size or
                            // date skip returns false. The caller can tell these two results
                            // apart.
                            return true;
                        }
                    }

                    long uploaded = 0;
                    while (uploaded < fileStream.Length)
                    {
                        // Each block first waits on the resume signal on a pool thread, so a pause
                        // blocks here between blocks without freezing the UI thread; cancellation
                        // is checked only after the wait returns.
                        await Task.Run(ResumeTransferringSignal.WaitOne);
                        if (CancelTransferring)
                        {
                            return true;
                        }

                        int readCount;
                        if (uploaded + MainViewModel.MaxBlockSize <= fileStream.Length)
                        {
                            readCount = MainViewModel.MaxBlockSize;
                        }
                        else
                        {
                            readCount = (int)(fileStream.Length - uploaded);
                        }
                        byte[] data = new byte[readCount];
                        await fileStream.ReadAsync(data, 0, readCount);
                        // Only the first block creates or overwrites the remote file; every later
                        // block appends to it, so blocks must go out in file order.
                        bm.Create_Append = uploaded > 0;
                        var ssl = HSSL.EncryptBM<ServerServiceReference.UploadFileBM, ServerServiceReference.SSLParm>(bm);
                        await Proxy.UploadFileAsync(ssl, data);
                        // The counter advances by a full block even for the short last block, so
                        // it can pass the file length; the loop still ends, and the permillage
                        // below is clamped for that case.
                        uploaded += MainViewModel.MaxBlockSize;

                        double permillage = uploaded / (double)fileStream.Length * 1000d;
                        // Example: a 2,500-byte file with 1,000-byte blocks gives 1000, 2000 and
                        // then 3000 for the counter, which is 1200‰ before the clamp.
                        if (permillage > 1000d) permillage = 1000d;
                        ProgressPermillage = (Int16)permillage;

                        // Overall progress grows by the bytes actually read, not by the block
                        // size, so totals stay exact even when the counter overshoots.
                        LocalUpdateTransferringProgress(readCount, caption);
                    }

                    // The loop never runs for an empty file, so one empty create call is still
                    // needed for the remote file to exist.
                    if (fileStream.Length == 0)
                    {
                        bm.Create_Append = false;
                        byte[] data = new byte[0];
                        var ssl = HSSL.EncryptBM<ServerServiceReference.UploadFileBM, ServerServiceReference.SSLParm>(bm);
                        await Proxy.UploadFileAsync(ssl, data);
                    }
                }

                // A new remote file is assumed to carry only Archive, so attributes are sent only
                // when they differ from that, or from the existing remote attributes.
                if ((remoteFileDTO == null && localFileAttributes != FileAttributes.Archive) || 
                    (remoteFileDTO != null && localFileAttributes != remoteFileDTO.Attributes))
                {
                    var ssl = HSSL.EncryptBM<ServerServiceReference.SetFileEntryAttributesBM, ServerServiceReference.SSLParm>(new ServerServiceReference.SetFileEntryAttributesBM
                    {
                        Attributes = localFileAttributes,
                        FullPath = remoteFilePath
                    });
                    await Proxy.SetFileEntryAttributesAsync(ssl);
                }
            }
            catch (UnauthorizedAccessException)
            {
                localFileEntry.FullPath = localFilePath;
                lock (unauthorizedAccessFiles)
                {
                    unauthorizedAccessFiles.Add(localFileEntry);
                }

                FileInfo localFileInfo = new FileInfo(localFilePath);
                // The file is counted as done so the overall progress still reaches the total when
                // this file is left out.
                LocalUpdateTransferringProgress(localFileInfo.Length, caption);
            }
            catch(CommunicationException ex)
            {
                // Any communication failure stops the whole transfer, not just this file.
                CancelTransferring = true;
                var faultEx = ex as FaultException<ExceptionDetail>;
                string message = faultEx != null ? faultEx.Detail.Message : ex.Message;
                MessageBox.Show(message, "异步上传文件", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // The original attributes, including read-only, are put back even when the upload
                // fails or is cancelled.
                if (localFileAttributes.HasFlag(FileAttributes.ReadOnly))
                {
                    File.SetAttributes(localFilePath, localFileAttributes);
                }
            }

            return true;
        }
        #endregion
        #region Sync

        /// <summary>
        /// Runs on a worker for one task slot. The state tuple holds the slot type, slot number,
        /// local and remote directories, the entry, the caption and the shared list of files that
        /// failed with access errors.
        /// </summary>
        private void UploadFileSync(object state)
        {
            var tuple = (Tuple<int, int, string, string, ServerServiceReference.FileEntryDTO, string, List<ServerServiceReference.FileEntryDTO>>)state;
            int slotTypeIndex = tuple.Item1;
            int taskSlotNo = tuple.Item2;
            string localDirectoryPath = tuple.Item3;
            string remoteDirectoryPath = tuple.Item4;
            ServerServiceReference.FileEntryDTO localFileEntry = tuple.Item5;
            string caption = tuple.Item6;
            List<ServerServiceReference.FileEntryDTO> unauthorizedAccessFiles = tuple.Item7;

            string localFilePath = Path.Combine(localDirectoryPath, localFileEntry.Name);
            if(localFilePath.Length > cMaxFilePathLength && !localFilePath.StartsWith(cVL_Prefix))
            {
                localFilePath = cVL_Prefix + localFilePath;
            }

            string remoteFilePath = Path.Combine(remoteDirectoryPath, localFileEntry.Name);
            var sslRemoteFilePath = HSSL.EncryptString<ServerServiceReference.SSLParm>(remoteFilePath);

            try
            {
            var remoteResult = Proxy.GetFileAttributes(sslRemoteFilePath);
            ServerServiceReference.FileEntryDTO remoteFileDTO = null;
            string remoteMD5Code = null;
            string localMD5Code = null;
            if (remoteResult != null)
            {
                remoteFileDTO = HSSL.DecryptDTO<ServerServiceReference.FileEntryDTO>(remoteResult, false);
                remoteFileDTO.LastWriteTime = TimeZone.CurrentTimeZone.ToLocalTime(remoteFileDTO.LastWriteTime);
                remoteFileDTO.LastAccessTime = TimeZone.CurrentTimeZone.ToLocalTime(remoteFileDTO.LastAccessTime);
                remoteFileDTO.CreationTime = TimeZone.CurrentTimeZone.ToLocalTime(remoteFileDTO.CreationTime);

                if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.MD5Code)
                {
                    remoteMD5Code = Proxy.CalculateFileMD5(sslRemoteFilePath);
                    if (remoteMD5Code == string.Empty)
                    {
                        throw new UnauthorizedAccessException(remoteFilePath);
                    }
                    if (CancelTransferring)
                    {
                        return;
                    }
                }
            }

            // This path uses the attributes stored in the entry, not the ones on disk, both for
            // clearing read-only and for restoring it.
            if (localFileEntry.Attributes.HasFlag(FileAttributes.ReadOnly))
            {
                var attributes = localFileEntry.Attributes & ~FileAttributes.ReadOnly;
                File.SetAttributes(localFilePath, attributes);
            }

            ServerServiceReference.UploadFileBM bm = new ServerServiceReference.UploadFileBM();
            bm.FullPath = remoteFilePath;
                if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.MD5Code && remoteFileDTO != null)
                {
                    localMD5Code = HSSL.CalculateFileMD5(localFilePath);
                    if (CancelTransferring)
                    {
                        return;
                    }
                }

                using (FileStream fileStream = new FileStream(localFilePath, FileMode.Open, FileAccess.Read))
                {
                    if (remoteFileDTO != null)
                    {
                        if (MainViewModel.SettingsViewModel.FileOverwriteComparison <= EFileOverwriteComparison.FileSizeAndModifiedTime)
                        {
                            bool need2Skip = fileStream.Length == remoteFileDTO.Size.Value;
                            if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.FileSizeAndModifiedTime)
                            {
                                need2Skip = need2Skip && localFileEntry.LastWriteTime <= remoteFileDTO.LastWriteTime;
                            }
                            if (need2Skip)
                            {
                                LocalUpdateTransferringProgress(fileStream.Length, caption);
                                return;
                            }
                        }
                        else if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.MD5Code && localMD5Code == remoteMD5Code)
                        {
                            LocalUpdateTransferringProgress(fileStream.Length, caption);
                            return;
                        }
                    }

                    long uploaded = 0;
                    while (uploaded < fileStream.Length)
                    {
                        if (CancelTransferring)
                        {
                            return;
                        }
                        
                        int readCount;
                        // The block size depends on the slot type, so each kind of slot can use
                        // its own size.
                        if(uploaded + _maxBlockSizes[slotTypeIndex] <= fileStream.Length)
                        {
                            readCount = _maxBlockSizes[slotTypeIndex];
                        }
                        else
                        {
                            readCount = (int)(fileStream.Length - uploaded);
                        }

                        byte[] data = new byte[readCount];
                        fileStream.Read(data, 0, readCount);
                        bm.Create_Append = uploaded > 0;
                        var ssl = HSSL.EncryptBM<ServerServiceReference.UploadFileBM, ServerServiceReference.SSLParm>(bm);
                        Proxy.UploadFile(ssl, data);
                        uploaded += _maxBlockSizes[slotTypeIndex];
                        LocalUpdateTransferringProgress(readCount, caption);
                    }

                    if (fileStream.Length == 0)
                    {
                        bm.Create_Append = false;
                        byte[] data = new byte[0];
                        var ssl = HSSL.EncryptBM<ServerServiceReference.UploadFileBM, ServerServiceReference.SSLParm>(bm);
                        Proxy.UploadFile(ssl, data);
                    }
                }

                if ((remoteFileDTO == null && localFileEntry.Attributes != FileAttributes.Archive) ||
                    (remoteFileDTO != null && localFileEntry.Attributes != remoteFileDTO.Attributes))
                {
                    var ssl = HSSL.EncryptBM<ServerServiceReference.SetFileEntryAttributesBM, ServerServiceReference.SSLParm>(new ServerServiceReference.SetFileEntryAttributesBM
                    {
                        Attributes = localFileEntry.Attributes,
                        FullPath = remoteFilePath
                    });
                    Proxy.SetFileEntryAttributes(ssl);
                }
            }
            catch (UnauthorizedAccessException)
            {
                localFileEntry.FullPath = localFilePath;
                lock (unauthorizedAccessFiles)
                {
                    unauthorizedAccessFiles.Add(localFileEntry);
                }
                LocalUpdateTransferringProgress(localFileEntry.Size.Value, caption);
            }
            catch (CommunicationException ex)
            {
                CancelTransferring = true;
                var faultEx = ex as FaultException<ExceptionDetail>;
                string message = faultEx != null ? faultEx.Detail.Message : ex.Message;
                MessageBox.Show(message, "同步上传文件", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                if (localFileEntry.Attributes.HasFlag(FileAttributes.ReadOnly))
                {
                    File.SetAttributes(localFilePath, localFileEntry.Attributes);
                }

                // The slot is freed and its semaphore released on every exit path, including early
                // returns, so a waiting task can take the slot.
                _transferringTasks[slotTypeIndex][taskSlotNo] = null;
                _emptySlots[slotTypeIndex].Release();
            }
        }

        #endregion
        #endregion

        #region Map Recent Files Methods

        private bool LocalMapRecentFilesCommand_CanExecute(object parameters)
        {
            if (string.IsNullOrEmpty(RemoteDirectoryPath) || IsRemoteBusy)
            {
                return false;
            }
            return true;
        }

        private void GetRecentModifiedFiles(List<ServerServiceReference.FileEntryDTO> recentFiles)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Recent));
            FileInfo[] lnkFiles = dirInfo.GetFiles("*.lnk");
            WshShell wshShell = new WshShell();

            HashSet<string> recentFileEntries = new HashSet<string>();
            HashSet<string> recentDirEntries = new HashSet<string>();

            // An item counts as recent if it was created or written after this cutoff. For
            // folders, a recent access time also counts.
            DateTime endTime = DateTime.Now - TimeSpan.FromDays(MainViewModel.SettingsViewModel.RecentMappingDays);
            foreach(FileInfo lnkFile in lnkFiles)
            {
                string realFilePath;  
                try
                {
                    realFilePath = ((IWshShortcut)(wshShell.CreateShortcut(lnkFile.FullName))).TargetPath;
                }
                catch
                {
                    continue;
                }
                if (File.Exists(realFilePath))
                {
                    FileInfo realFileInfo = new FileInfo(realFilePath);
                    // Files are skipped when they are old, when they are the application's
                    // database, or when their names start with this prefix.
                    if ((realFileInfo.CreationTime < endTime && realFileInfo.LastWriteTime < endTime) ||
                        realFilePath == MainViewModel.DBFilePath || 
                        realFileInfo.Name.StartsWith("最近文件项"))
                    {
                        continue;
                    }
                    ServerServiceReference.FileEntryDTO fileEntryDTO = new ServerServiceReference.FileEntryDTO
                    {
                        Attributes = realFileInfo.Attributes,
                        Name = realFilePath,
                        CreationTime = realFileInfo.CreationTime,
                        LastAccessTime = realFileInfo.LastAccessTime,
                        LastWriteTime = realFileInfo.LastWriteTime,
                        Size = realFileInfo.Length
                    };
                    fileEntryDTO.InitFileAction();
                    // The key joins the path and the action, so one path can appear once for each
                    // action. Files and folders are deduplicated separately.
                    string recentFileEntryKey = fileEntryDTO.Name + ":" + fileEntryDTO.FileAction.ToString();
                    if (!recentFileEntries.Contains(recentFileEntryKey))
                    {
                        recentFileEntries.Add(recentFileEntryKey);
                        recentFiles.Add(fileEntryDTO);
                    }
                }
                else if(Directory.Exists(realFilePath) && realFilePath.Length > 3)
                {
                    DirectoryInfo realDirInfo = new DirectoryInfo(realFilePath);
                    if (realDirInfo.CreationTime < endTime && realDirInfo.LastWriteTime < endTime && realDirInfo.LastAccessTime < endTime)
                    {
                        continue;
                    }
                    ServerServiceReference.FileEntryDTO fileEntryDTO = new ServerServiceReference.FileEntryDTO
                    {
                        Attributes = realDirInfo.Attributes,
                        Name = realFilePath,
                        CreationTime = realDirInfo.CreationTime,
                        LastAccessTime = realDirInfo.LastAccessTime,
                        LastWriteTime = realDirInfo.LastWriteTime
                    };
                    fileEntryDTO.InitFileAction();
                    string recentDirEntryKey = fileEntryDTO.Name + ":" + fileEntryDTO.FileAction.ToString();
                    if (!recentDirEntries.Contains(recentDirEntryKey))
                    {
                        recentDirEntries.Add(recentDirEntryKey);
                        recentFiles.Add(fileEntryDTO);
                    }
                }
            }
        }

        private void GetRecentDeletedFiles(List<ServerServiceReference.FileEntryDTO> recentFiles)
        {
            Shell shell = new Shell();

            Folder recycleBinFolder = shell.NameSpace(10);
            foreach (Shell32.FolderItem item in recycleBinFolder.Items())
            {
                // A deleted item is kept only when its deletion time falls inside the
                // recent-mapping window.
                DateTime deleteTime = HelperFunctions.ParseSpecialDateTime(recycleBinFolder.GetDetailsOf(item, 2));
                if (deleteTime < DateTime.Now - TimeSpan.FromDays(MainViewModel.SettingsViewModel.RecentMappingDays))
                {
                    continue;
                }

                string originalLocation = recycleBinFolder.GetDetailsOf(item, 1);
                string entryType = recycleBinFolder.GetDetailsOf(item, 4);
                DateTime lastModifiedTime = HelperFunctions.ParseSpecialDateTime(recycleBinFolder.GetDetailsOf(item, 5));
                var fileEntryDTO = new ServerServiceReference.FileEntryDTO
                {
                    Name = Path.Combine(originalLocation, item.Name),
                    LastAccessTime = deleteTime,
                    LastWriteTime = lastModifiedTime,
                    Size = item.Size,
                    FileAction = EFileAction.Remove
                };
                // Recycle bin paths can carry the long-path prefix; it is removed so that Name
                // matches the other sources.
                if(fileEntryDTO.Name.StartsWith(cVL_Prefix))
                {
                    fileEntryDTO.Name = fileEntryDTO.Name.Substring(cVL_Prefix.Length);
                }
                // The type text is compared in both languages so folders are detected on either UI
                // language.
                if (entryType == "文件夹" || entryType == "Directory")
                {
                    fileEntryDTO.Attributes = FileAttributes.Directory;
                }
                else
                {
                    fileEntryDTO.Attributes = FileAttributes.Normal;
                }
                recentFiles.Add(fileEntryDTO);
            }
        }

        private void GetRecentMovedFiles(List<ServerServiceReference.FileEntryDTO> recentFiles)
        {
            foreach(MoveOperationEntity moveOperation in MoveOperations)
            {
                var fileEntryDTO = new ServerServiceReference.FileEntryDTO
                {
                    Attributes = moveOperation.Directory_File ? FileAttributes.Normal : FileAttributes.Directory,
                    Name = moveOperation.OldPath,
                    TargetPath = moveOperation.NewPart,
                    LastAccessTime = moveOperation.OperationTime
                };
                // A drive-letter colon in the second character means the new value is a full path,
                // so the entry counts as a move; otherwise it is only a new name.
                if (moveOperation.NewPart.Length > 1 && moveOperation.NewPart[1] == ':')
                {
                    fileEntryDTO.FileAction = EFileAction.Move;
                }
                else
                {
                    fileEntryDTO.FileAction = EFileAction.Rename;
                }
                recentFiles.Add(fileEntryDTO);
            }
        }

        private void GetRecentCreatedFiles(List<ServerServiceReference.FileEntryDTO> recentFiles)
        {
            foreach (CreateOperationEntity createOperation in CreateOperations)
            {
                var fileEntryDTO = new ServerServiceReference.FileEntryDTO
                {
                    Attributes = createOperation.Directory_File ? FileAttributes.Archive : FileAttributes.Directory,
                    Name = createOperation.FullPath,
                    CreationTime = createOperation.OperationTime,
                    FileAction = EFileAction.Create
                };
                recentFiles.Add(fileEntryDTO);
            }
        }

        private void LocalSetPaths(ServerServiceReference.FileEntryDTO[] selectedEntries, string targetRoot)
        {
            int orderNo = 0;
            foreach(ServerServiceReference.FileEntryDTO entry in selectedEntries)
            {
                entry.OrderNo = ++orderNo;
                // Substring(3) removes a drive root such as "C:\" so the local path is placed
                // under the target root. This requires every Name to start with a three-character
                // root.
                string localTargetPath = Path.Combine(targetRoot, entry.Name.Substring(3));
                
                switch(entry.FileAction)
                {
                    case EFileAction.Create:
                    case EFileAction.Modify:
                        entry.TargetPath = localTargetPath;
                        break;
                    case EFileAction.Rename:
                    case EFileAction.Move:
                        {
                            string remoteTargetPath;
                            if (entry.FileAction == EFileAction.Rename)
                            {
                                // A rename target is only a name, so it is placed in the same
                                // remote directory as the source.
                                remoteTargetPath = Path.Combine(Path.GetDirectoryName(localTargetPath), entry.TargetPath);
                            }
                            else
                            {
                                remoteTargetPath = Path.Combine(targetRoot, entry.TargetPath.Substring(3));
                            }
                            // For move and rename, Name becomes the remote source path and
                            // TargetPath the remote destination.
                            entry.Name = localTargetPath;
                            entry.TargetPath = remoteTargetPath;
                        }
                        break;
                    case EFileAction.Remove:
                        entry.Name = localTargetPath;
                        break;
                }
            }
        }

        private async Task LocalMapRecentFilesCommand_Execute(object parameters)
        {
            var mapRecentFilesDlg = new MapRecentFileEntriesDlg();
            mapRecentFilesDlg.Owner = Application.Current.MainWindow;
            mapRecentFilesDlg.TargetRoot = RemoteDirectoryPath;
            mapRecentFilesDlg.RecentMappingDays = MainViewModel.SettingsViewModel.RecentMappingDays;
            List<ServerServiceReference.FileEntryDTO> recentFiles = new List<ServerServiceReference.FileEntryDTO>();
            GetRecentModifiedFiles(recentFiles);
            GetRecentDeletedFiles(recentFiles);
            GetRecentMovedFiles(recentFiles);
            GetRecentCreatedFiles(recentFiles);
            // Entries from all four sources are merged and listed newest first.
            mapRecentFilesDlg.RecentFileEntries = new ObservableCollection<ServerServiceReference.FileEntryDTO>(recentFiles.OrderByDescending(x => x.ActionTime));

            if (mapRecentFilesDlg.ShowDialog() != true)
            {
                return;
            }

            var selectedEntries = mapRecentFilesDlg.lsvRecentFileEntries.SelectedItems.OfType<ServerServiceReference.FileEntryDTO>().ToArray();
            // Remote paths must be set before mapping, since mapping reads Name and TargetPath as
            // remote paths.
            LocalSetPaths(selectedEntries, mapRecentFilesDlg.TargetRoot);
            await LocalMapRecentFilesAsync(selectedEntries, mapRecentFilesDlg.TargetRoot);

            string saveFileDirPath = Path.GetDirectoryName(mapRecentFilesDlg.SaveFilePath);
            // The remote view refreshes when it is below a drive root or is the directory of the
            // save file.
            if (RemoteDirectoryPath.Length > 3 || RemoteDirectoryPath == saveFileDirPath)
            {
                await RemoteGoTo(false, false);
            }
        }
        #endregion
    }
}

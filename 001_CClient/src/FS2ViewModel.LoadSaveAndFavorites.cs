using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Shell;
using C_Client.ServerServiceReference;
using Lorrenia.BizComponents;
using Lorrenia.Helpers;
using Lorrenia.Windows;
using Lorrenia.Windows.Base;

namespace C_Client
{
    // 文件页面
    public partial class FS2ViewModel : ViewModelBase
    {
        /// <summary>
        /// Separate lock objects let local and remote browsing be serialized independently, so a
        /// slow server listing never blocks the local pane.
        /// </summary>
        private static readonly object _localLockObject = new object();
        private static readonly object _remoteLockObject = new object();

        // 更改远端浏览的排序列标记时
        private void ArrangeRemoteSortingColumns(string columnName)
        {
            switch (columnName)
            {
                case "OrderNo":
                    if (!_RemoteSortOrderNo.HasValue)
                        _RemoteSortOrderNo = false;
                    else if (_RemoteSortOrderNo == false)
                        _RemoteSortOrderNo = true;
                    else
                        _RemoteSortOrderNo = null;
                    break;

                case "Name":
                    if (!_RemoteSortName.HasValue)
                        _RemoteSortName = false;
                    else if (_RemoteSortName == false)
                        _RemoteSortName = true;
                    else
                        _RemoteSortName = null;
                    break;

                case "Size":
                    if (!_RemoteSortSize.HasValue)
                        _RemoteSortSize = false;
                    else if (_RemoteSortSize == false)
                        _RemoteSortSize = true;
                    else
                        _RemoteSortSize = null;
                    break;

                case "ExtensionName":
                    if (!_RemoteSortExtensionName.HasValue)
                        _RemoteSortExtensionName = false;
                    else if (_RemoteSortExtensionName == false)
                        _RemoteSortExtensionName = true;
                    else
                        _RemoteSortExtensionName = null;
                    break;

                case "Attributes":
                    if (!_RemoteSortAttributes.HasValue)
                        _RemoteSortAttributes = false;
                    else if (_RemoteSortAttributes == false)
                        _RemoteSortAttributes = true;
                    else
                        _RemoteSortAttributes = null;
                    break;

                case "LastWriteTime":
                    if (!_RemoteSortLastWriteTime.HasValue)
                        _RemoteSortLastWriteTime = false;
                    else if (_RemoteSortLastWriteTime == false)
                        _RemoteSortLastWriteTime = true;
                    else
                        _RemoteSortLastWriteTime = null;
                    break;

                // An unknown column name throws rather than being ignored. A new sortable column
                // needs a case here, a matching arm in the switch below, and a RemoteSort property
                // whose name is "RemoteSort" plus the column name, because View_Loaded restores
                // settings by that name.
                default:
                    throw new NotImplementedException(columnName);
            }

            var sortType = columnName switch
            {
                "OrderNo" => _RemoteSortOrderNo,
                "Name" => _RemoteSortName,
                "Size" => _RemoteSortSize,
                "ExtensionName" => _RemoteSortExtensionName,
                "Attributes" => _RemoteSortAttributes,
                "LastWriteTime" => _RemoteSortLastWriteTime,
                _ => throw new NotImplementedException(columnName),
            };

            // RemoteSortingColumns mirrors the non-null sort flags: a column is added or updated
            // when it has a direction and removed when it returns to unsorted. SaveSettings
            // persists this dictionary, not the flags.
            if (sortType.HasValue)
            {
                if (!RemoteSortingColumns.Keys.OfType<string>().Contains(columnName))
                    RemoteSortingColumns.Add(columnName, sortType.Value);
                else
                    RemoteSortingColumns[columnName] = sortType.Value;
            }
            else
            {
                if (RemoteSortingColumns.Keys.OfType<string>().Contains(columnName))
                    RemoteSortingColumns.Remove(columnName);
            }

            // All six properties are raised, not only the changed one, so every header refreshes
            // its indicator after any click.
            OnPropertyChanged(nameof(RemoteSortOrderNo));
            OnPropertyChanged(nameof(RemoteSortName));
            OnPropertyChanged(nameof(RemoteSortSize));
            OnPropertyChanged(nameof(RemoteSortExtensionName));
            OnPropertyChanged(nameof(RemoteSortAttributes));
            OnPropertyChanged(nameof(RemoteSortLastWriteTime));
        }

        // 设置远端项属性
        private async Task RemoteSetAttributesCommand_Execute(IList selections)
        {
            // With nothing selected, the dialog applies to every entry in the current remote
            // folder.
            var selectedItems = selections.Count != 0 ? selections
                : RemoteFileEntries;

            MainWindow mw = (MainWindow)Application.Current.MainWindow;

            SetAttributesDlg dlg = new SetAttributesDlg();
            dlg.Owner = mw;
            // The checkboxes are prefilled only for a single entry. With several entries the
            // dialog starts from its own defaults, and the chosen values then overwrite those
            // three flags on every entry.
            if (selectedItems.Count == 1)
            {
                FileEntryDTO fileEntryDTO = selectedItems[0] as FileEntryDTO;
                dlg.IsReadonly = (fileEntryDTO.Attributes & FileAttributes.ReadOnly) != 0;
                dlg.IsHidden = (fileEntryDTO.Attributes & FileAttributes.Hidden) != 0;
                dlg.IsArchive = (fileEntryDTO.Attributes & FileAttributes.Archive) != 0;
            }
            if (dlg.ShowDialog() != true)
                return;

            RemoteBusyText = "正在设置远端文件项属性";
            IsRemoteBusy = true;
            // The stop flag is cleared before the loop starts, so a stop request left over from an
            // earlier operation cannot end this one immediately.
            _stopRemoteOperation = false;

            IsRemoteOperating = true;

            // The taskbar shows an indeterminate state because progress is reported only as a
            // count in RemoteBusyText.
            mw.TaskbarItemInfo.Description = RemoteBusyText;
            mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;

            try
            {
                for (int index = 0; index != selectedItems.Count; ++index)
                {
                    // The stop request is checked between items, so the item already sent to the
                    // server still completes.
                    if (_stopRemoteOperation)
                        break;

                    RemoteBusyText = $"正在设置远端文件项属性（{index + 1}/{selectedItems.Count}）";

                    FileEntryDTO fileEntryDTO = selectedItems[index] as FileEntryDTO;
                    string remoteFileEntryPath = Path.Combine(RemoteDirectoryPath, fileEntryDTO.Name);

                    // Starting from the entry's current attributes keeps every flag other than
                    // ReadOnly, Hidden and Archive. For example, Directory|Hidden with only
                    // ReadOnly ticked becomes Directory|ReadOnly.
                    FileAttributes fileAttributes = fileEntryDTO.Attributes;
                    if (dlg.IsReadonly.Value)
                        fileAttributes |= FileAttributes.ReadOnly;
                    else
                        fileAttributes &= ~FileAttributes.ReadOnly;
                    if (dlg.IsHidden.Value)
                        fileAttributes |= FileAttributes.Hidden;
                    else
                        fileAttributes &= ~FileAttributes.Hidden;
                    if (dlg.IsArchive.Value)
                        fileAttributes |= FileAttributes.Archive;
                    else
                        fileAttributes &= ~FileAttributes.Archive;

                    await Proxy.SetFileEntryAttributesAsync(HSSL.EncryptBM<SetFileEntryAttributesBM, SSLParm>(new SetFileEntryAttributesBM()
                    {
                        Attributes = fileAttributes,
                        FullPath = remoteFileEntryPath
                    }));
                    // The local copy is updated only after the server call returns. If an item
                    // fails, the items before it have already changed and the rest are left as
                    // they were.
                    fileEntryDTO.Attributes = fileAttributes;
                }
            }
            catch (FaultException ex)
            {
                // ShowFaultException's result decides whether the connection is re-established
                // after a server fault.
                if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
                    await MainViewModel.ReconnectAsync();
            }
            catch (Exception ex)
            {
                HException.DebugException(ex, "设置远端文件项属性", MessageBoxImage.Hand);
            }
            finally
            {
                IsRemoteOperating = false;

                IsRemoteBusy = false;
                RemoteBusyText = null;
                _stopRemoteOperation = false;

                // The taskbar is shared with local operations. It is reset only when the local
                // side is idle, so a running local task keeps its display.
                if (!IsLocalBusy)
                {
                    mw.TaskbarItemInfo.Description = RemoteBusyText;
                    mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                }
            }
        }

        // 收藏当前本地目录
        public void LocalAddFavorite(string title)
        {
            FavoriteDirectoryEntity fav = new FavoriteDirectoryEntity();
            fav.Title = title;
            fav.Path = LocalDirectoryPath;
            fav.Local_Remote = false;

            LocalFavorites.Add(fav);
            LocalFavorites.SelectedItem = fav;
        }
        // 取消收藏当前本地目录
        public void LocalRemoveFavorite()
        {
            // Single throws if there is no favourite for the current path, or if there are
            // several. Callers must offer removal only when exactly one matches.
            FavoriteDirectoryEntity fav = LocalFavorites.Single(x => x.Path == LocalDirectoryPath);
            LocalFavorites.Remove(fav);
        }
        // 收藏当前远端目录
        public void RemoteAddFavorite(string title)
        {
            FavoriteDirectoryEntity fav = new FavoriteDirectoryEntity();
            fav.Title = title;
            fav.Path = RemoteDirectoryPath;
            fav.Local_Remote = true;

            RemoteFavorites.Add(fav);
            RemoteFavorites.SelectedItem = fav;
        }
        // 取消收藏当前远端目录
        public void RemoteRemoveFavorite()
        {
            FavoriteDirectoryEntity fav = RemoteFavorites.Single(x => x.Path == RemoteDirectoryPath);
            RemoteFavorites.Remove(fav);
        }

        /// <summary>
        /// 保存本地收藏路径命令
        /// </summary>
        public RelayAsyncCommand LocalFavoritePaths_SaveCommand { get; private set; }
        /// <summary>
        /// 加载本地收藏路径命令
        /// </summary>
        public RelayAsyncCommand LocalFavoritePaths_LoadCommand { get; private set; }
        /// <summary>
        /// 保存远端收藏路径命令
        /// </summary>
        public RelayAsyncCommand RemoteFavoritePaths_SaveCommand { get; private set; }
        /// <summary>
        /// 加载远端收藏路径命令
        /// </summary>
        public RelayAsyncCommand RemoteFavoritePaths_LoadCommand { get; private set; }

        // 保存本地收藏路径
        private async Task LocalFavoritePaths_SaveCommand_Execute(object parameter)
        {
            var tuple = await LocalFavorites.SaveAsync();
            if (!tuple.Check())
                tuple.ReportFailure();
        }
        // 保存收藏远端路径
        private async Task RemoteFavoritePaths_SaveCommand_Execute(object parameter)
        {
            var tuple = await RemoteFavorites.SaveAsync();
            if (!tuple.Check())
                tuple.ReportFailure();
        }
        // 加载本地收藏路径
        private async Task LocalFavoritePaths_LoadCommand_Execute(object parameter)
        {
            await LocalFavorites.LoadAsync();

            // After reloading, the favourite flag is cleared when the current path is no longer
            // stored. SingleOrDefault still throws if the same path was stored twice.
            FavoriteDirectoryEntity entity = LocalFavorites.SingleOrDefault(x => x.Path == LocalDirectoryPath);
            if (entity == null)
            {
                IsLocalFavorite = false;
                return;
            }
            LocalFavorites.SelectedItem = entity;
        }
        // 加载远端收藏路径
        private async Task RemoteFavoritePaths_LoadCommand_Execute(object parameter)
        {
            await RemoteFavorites.LoadAsync();

            FavoriteDirectoryEntity entity = RemoteFavorites.SingleOrDefault(x => x.Path == RemoteDirectoryPath);
            if (entity == null)
            {
                IsRemoteFavorite = false;
                return;
            }
            RemoteFavorites.SelectedItem = entity;
        }

        // 取消文件传输命令是否可用
        private bool Cancel_PauseTransferingCommand_CanExecute(object parameter)
        {
            return IsTransferringFiles;
        }
        // 取消文件传输
        private void CancelTransferingCommand_Execute(object parameter)
        {
            // If the transfer is paused, the resume signal must also be set. Otherwise the
            // transfer stays blocked on the signal and never sees the cancel flag.
            CancelTransferring = true;
            if (PausedTransferring)
            {
                ResumeTransferringSignal.Set();
                PausedTransferring = false;
            }
        }
        // 暂停/继续文件
        private void Pause_ResumeTransferingCommand_Execute(object parameter)
        {
            MainWindow mw = Application.Current.MainWindow as MainWindow;

            // Resetting the signal pauses transfer workers that wait on it. Setting it releases
            // them.
            if (!PausedTransferring)
            {
                ResumeTransferringSignal.Reset();
                PausedTransferring = true;
                MainViewModel.SettingsViewModel.IsTransferringFiles = false;
                // ProgressPermillage -1 appears to be an indeterminate state. While paused it is
                // swapped to 1001, outside the 0–1000 range, and swapped back on resume; a real
                // progress value is left untouched.
                if (ProgressPermillage == -1)
                    ProgressPermillage = 1001;
                mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Paused;
            }
            else
            {
                ResumeTransferringSignal.Set();
                PausedTransferring = false;
                MainViewModel.SettingsViewModel.IsTransferringFiles = true;
                if (ProgressPermillage == 1001)
                    ProgressPermillage = -1;
                mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Normal;
            }
        }

        // 视图加载
        public async Task View_Loaded()
        {
            // This subscription is removed in SaveSettings, so View_Loaded and SaveSettings must
            // be called as a pair.
            MainViewModel.SettingsViewModel.PropertyChanged += SettingsViewModel_PropertyChanged;

            Type t = GetType();

            if (!string.IsNullOrEmpty(ProgramSettings.FS2LocalSortingColumns))
            {
                // Sort settings are stored as "Name,True;Size,False". An entry with no comma makes
                // kvp[1] throw. Unparsable values and names with no matching LocalSort property
                // are skipped.
                foreach (string item in ProgramSettings.FS2LocalSortingColumns.Split(';'))
                {
                    string[] kvp = item.Split(',');
                    string key = kvp[0];
                    if (bool.TryParse(kvp[1], out bool value))
                    {
                        PropertyInfo pi = t.GetProperty("LocalSort" + key);
                        if (pi != null)
                        {
                            // Add throws on a duplicate key, so a stored string that repeats a
                            // column stops loading at that point.
                            LocalSortingColumns.Add(key, value);
                            pi.SetValue(this, value);
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(ProgramSettings.FS2RemoteSortingColumns))
            {
                foreach (string item in ProgramSettings.FS2RemoteSortingColumns.Split(';'))
                {
                    string[] kvp = item.Split(',');
                    string key = kvp[0];
                    if (bool.TryParse(kvp[1], out bool value))
                    {
                        PropertyInfo pi = t.GetProperty("RemoteSort" + key);
                        if (pi != null)
                        {
                            RemoteSortingColumns.Add(key, value);
                            pi.SetValue(this, value);
                        }
                    }
                }
            }

            LastTransferringEntry = HSSL.JSONSerializer.Deserialize<LastTransferringEntry>(ProgramSettings.LastTransferringEntry);

            // SynchronizeJumping: 1 means local follows remote, 2 means remote follows local, any
            // other value means neither. SaveSettings writes the same codes.
            if (ProgramSettings.SynchronizeJumping == 1)
                LocalSynchronizeRemote = true;
            else if (ProgramSettings.SynchronizeJumping == 2)
                RemoteSynchronizeLocal = true;

            // Each slot pool index has a factor of 2^(index+1): 2, 4, 8 and so on. The semaphore
            // and the task array have that many slots, and each block size is MaxBlockSize divided
            // by the factor, never below 10. For example, with MaxBlockSize 1000 the sizes are
            // 500, 250, 125 and so on.
            for (int index = 0; index != _maxBlockSizes.Length; ++index)
            {
                int factor = (int)Math.Pow(2, index + 1);
                _emptySlots[index] = new Semaphore(factor, factor);
                _transferringTasks[index] = new Task[factor];

                _maxBlockSizes[index] = MainViewModel.MaxBlockSize / factor;
                if (_maxBlockSizes[index] < 10)
                    _maxBlockSizes[index] = 10;
            }

            await MoveOperations.LoadAsync();
            // The loop runs backwards so that RemoveAt does not shift entries that are still to be
            // checked. Entries older than MaxRecentDays are dropped.
            for (int index = MoveOperations.Count - 1; index != -1; --index)
            {
                MoveOperationEntity moveOperationEntity = MoveOperations[index];
                if (DateTime.Now - moveOperationEntity.OperationTime > TimeSpan.FromDays(MainViewModel.SettingsViewModel.MaxRecentDays))
                    MoveOperations.RemoveAt(index);
            }

            await CreateOperations.LoadAsync();
            for (int index = CreateOperations.Count - 1; index != -1; --index)
            {
                CreateOperationEntity createOperationEntity = CreateOperations[index];
                if (DateTime.Now - createOperationEntity.OperationTime > TimeSpan.FromDays(MainViewModel.SettingsViewModel.MaxRecentDays))
                    CreateOperations.RemoveAt(index);
            }

            bool localFavoriteRemoved = false;
            bool remoteFavoriteRemoved = false;
            await LocalFavorites.LoadAsync();
            // Only the last favourite with an empty path is removed, because of the break. Any
            // further empty entries stay until a later load.
            for (int index = LocalFavorites.Count - 1; index != -1; --index)
            {
                if (LocalFavorites[index].Path == string.Empty)
                {
                    LocalFavorites.RemoveAt(index);
                    localFavoriteRemoved = true;
                    break;
                }
            }
            await RemoteFavorites.LoadAsync();
            for (int index = RemoteFavorites.Count - 1; index != -1; --index)
            {
                if (RemoteFavorites[index].Path == string.Empty)
                {
                    RemoteFavorites.RemoveAt(index);
                    remoteFavoriteRemoved = true;
                    break;
                }
            }
            // A favourite list is saved again only if an entry was removed from it.
            if (localFavoriteRemoved)
                await LocalFavorites.SaveAsync();
            if (remoteFavoriteRemoved)
                await RemoteFavorites.SaveAsync();

            // The initial navigation runs after the favourites are loaded, so each pane's
            // favourite flag can match its starting folder.
            await LocalGoTo(true, false);
            await RemoteGoTo(true, false);
        }

        public void SaveSettings()
        {
            // This must run once per View_Loaded. It also disposes the semaphores, so transfers
            // must not use them afterwards.
            MainViewModel.SettingsViewModel.PropertyChanged -= SettingsViewModel_PropertyChanged;

            // The dictionary is written back in the same "Key,Bool;..." form that View_Loaded
            // parses. An empty dictionary is saved as an empty string, which loading skips.
            string[] keys = new string[LocalSortingColumns.Count];
            LocalSortingColumns.Keys.CopyTo(keys, 0);
            string[] pairs = new string[LocalSortingColumns.Count];
            for (int index = 0; index != keys.Length; ++index)
            {
                string key = keys[index];
                pairs[index] = $"{key},{(bool)LocalSortingColumns[key]}";
            }
            ProgramSettings.FS2LocalSortingColumns = string.Join(";", pairs);

            keys = new string[RemoteSortingColumns.Count];
            RemoteSortingColumns.Keys.CopyTo(keys, 0);
            pairs = new string[RemoteSortingColumns.Count];
            for (int index = 0; index != keys.Length; ++index)
            {
                string key = keys[index];
                pairs[index] = $"{key},{(bool)RemoteSortingColumns[key]}";
            }
            ProgramSettings.FS2RemoteSortingColumns = string.Join(";", pairs);

            ProgramSettings.LastTransferringEntry = HSSL.JSONSerializer.Serialize(LastTransferringEntry);

            if (LocalSynchronizeRemote)
                ProgramSettings.SynchronizeJumping = 1;
            else if (RemoteSynchronizeLocal)
                ProgramSettings.SynchronizeJumping = 2;
            else
                ProgramSettings.SynchronizeJumping = 0;

            // Only the semaphores need disposing; the task arrays hold no unmanaged handles.
            for (int index = 0; index != _maxBlockSizes.Length; ++index)
            {
                _emptySlots[index].Dispose();
            }

            // Saving is synchronous because this runs during shutdown, when an awaited save might
            // not finish.
            var tuple = MoveOperations.SaveSync();
            if (!tuple.Check())
                tuple.ReportFailure();
            tuple = CreateOperations.SaveSync();
            if (!tuple.Check())
                tuple.ReportFailure();
        }

        // 属性值更改后
        private void FS2ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LocalDirectoryPath))
            {
                LocalFindCommand.InvalidateCanExecute();
                LocalRenameCommand.InvalidateCanExecute();
                LocalUploadCommand.InvalidateCanExecute();
                LocalPasteCommand.InvalidateCanExecute();
                LocalRemoveEntriesCommand.InvalidateCanExecute();
                LocalDeleteEntriesCommand.InvalidateCanExecute();
                LocalCutCommand.InvalidateCanExecute();
                LocalCopyCommand.InvalidateCanExecute();
                LocalSetAttributesCommand.InvalidateCanExecute();
                LocalGoUpCommand.InvalidateCanExecute();
                LocalCalculateSizesCommand.InvalidateCanExecute();

                // Download depends on both panes, so it is refreshed when the local path changes
                // too.
                RemoteDownloadCommand.InvalidateCanExecute(true);
            }
            else if (e.PropertyName == nameof(LocalCut_CopyDirPath))
            {
                LocalPasteCommand.InvalidateCanExecute(true);
            }
            else if (e.PropertyName == nameof(RemoteDirectoryPath))
            {
                RemoteFindCommand.InvalidateCanExecute();
                RemoteRenameCommand.InvalidateCanExecute();
                RemoteDownloadCommand.InvalidateCanExecute();
                RemotePasteCommand.InvalidateCanExecute();
                RemoteRemoveEntriesCommand.InvalidateCanExecute();
                RemoteDeleteEntriesCommand.InvalidateCanExecute();
                RemoteCutCommand.InvalidateCanExecute();
                RemoteCopyCommand.InvalidateCanExecute();
                RemoteSetAttributesCommand.InvalidateCanExecute();
                RemoteCalculateSizesCommand.InvalidateCanExecute();
                RemoteGoUpCommand.InvalidateCanExecute();


                // Upload and the recent-file mapping depend on the remote path and on the remote
                // side being idle, so they are refreshed on both changes.
                LocalUploadCommand.InvalidateCanExecute();
                LocalMapRecentFilesCommand.InvalidateCanExecute();
                LocalMapRecentFilesAgainCommand.InvalidateCanExecute(true);
            }
            else if (e.PropertyName == nameof(RemoteCut_CopyDirPath))
            {
                RemotePasteCommand.InvalidateCanExecute(true);
            }
            else if (e.PropertyName == nameof(LocalLastSubDirPath))
            {
                LocalFindNextCommand.InvalidateCanExecute(true);
            }
            else if (e.PropertyName == nameof(RemoteLastSubDirPath))
            {
                RemoteFindNextCommand.InvalidateCanExecute(true);
            }

            else if (e.PropertyName == nameof(IsRemoteBusy))
            {
                LocalUploadCommand.InvalidateCanExecute();
                LocalMapRecentFilesCommand.InvalidateCanExecute();
                LocalMapRecentFilesAgainCommand.InvalidateCanExecute(true);
            }
            else if (e.PropertyName == nameof(IsLocalBusy))
            {
                RemoteDownloadCommand.InvalidateCanExecute(true);
            }
        }

        private void SettingsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When the block size setting changes, the per-pool sizes are recomputed with the same
            // formula as in View_Loaded. The semaphore counts stay fixed.
            if (e.PropertyName == "MaxFileBlockSize"
                || e.PropertyName == "MaxFileBlockSizeUnit")
            {
                for (int index = 0; index != _maxBlockSizes.Length; ++index)
                {
                    int factor = (int)Math.Pow(2, index + 1);
                    _maxBlockSizes[index] = MainViewModel.MaxBlockSize / factor;
                    if (_maxBlockSizes[index] < 10)
                        _maxBlockSizes[index] = 10;
                }
            }
        }

        // 当本地条目集合属性“Count”更改后
        private void LocalFileEntries_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Count")
            {
                LocalFindCommand.InvalidateCanExecute();
                LocalUploadCommand.InvalidateCanExecute();

                LocalRenameCommand.InvalidateCanExecute();
                LocalRemoveEntriesCommand.InvalidateCanExecute();
                LocalDeleteEntriesCommand.InvalidateCanExecute();
                LocalCutCommand.InvalidateCanExecute();
                LocalCopyCommand.InvalidateCanExecute();
                LocalSetAttributesCommand.InvalidateCanExecute();

                LocalCalculateSizesCommand.InvalidateCanExecute(true);
            }
        }
        // 当远端条目集合属性“Count”更改后
        private void RemoteFileEntries_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Count")
            {
                RemoteFindCommand.InvalidateCanExecute();
                RemoteDownloadCommand.InvalidateCanExecute();

                RemoteRenameCommand.InvalidateCanExecute();
                RemoteRemoveEntriesCommand.InvalidateCanExecute();
                RemoteDeleteEntriesCommand.InvalidateCanExecute();
                RemoteCutCommand.InvalidateCanExecute();
                RemoteCopyCommand.InvalidateCanExecute();
                RemoteSetAttributesCommand.InvalidateCanExecute();

                RemoteCalculateSizesCommand.InvalidateCanExecute(true);
            }
        }
    }

    // 登录信息
    public class LoginInfo
    {
        public string Email;
        public string Password;
    }
}

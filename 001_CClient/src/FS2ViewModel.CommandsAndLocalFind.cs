/*
 * Wires the view model's local, remote, favorite-path and transfer commands to their execute and
 * can-execute handlers, and implements the local find and find-next commands. A find shows a
 * dialog seeded from ProgramSettings, saves the choices back, marks the local pane busy, and runs
 * LocalFindFileEntry on a worker thread with a FindEntryBM that describes the search. Find-next
 * rebuilds that FindEntryBM from the saved settings plus the last sub-directory path and entry
 * name, so the search resumes after the previous hit. FindFileOrDirectory does the walk: it tests
 * a directory's entries through IsTargetHit, descends into sub-directories, then climbs back to
 * the parent to continue with later siblings, never to a parent shorter than the searched root.
 * Both commands share the _stopLocalOperation flag, which the walk polls so it can end early.
 */
using C_Client.Properties;
using C_Client.ServerServiceReference;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Lorrenia.Windows.Base;

namespace C_Client
{
    public partial class FS2ViewModel : ViewModelBase
    {
        /// <summary>
        /// Builds every command object exposed by this view model. Several commands reuse another
        /// command's can-execute predicate, so they are enabled and disabled together: Map with
        /// Upload or Download, map-again with map-recent, and create-file with create-directory.
        /// </summary>
        private void SetupCommands()
        {
            #region 本地

            LocalFindCommand = new RelayAsyncCommand(LocalFindCommand_Execute, LocalFindCommand_CanExecute);
            LocalFindNextCommand = new RelayAsyncCommand(LocalFindNextCommand_Execute, LocalFindNextCommand_CanExecute);
            LocalRenameCommand = new RelayAsyncCommand<IList>(LocalRenameCommand_Execute, LocalRenameCommand_CanExecute);
            LocalUploadCommand = new RelayAsyncCommand<IList>(LocalUploadCommand_Execute, LocalUploadCommand_CanExecute);
            // Map is given LocalUploadCommand_CanExecute, so it follows exactly the same enabling
            // rule as Upload.
            LocalMapCommand = new RelayAsyncCommand<IList>(LocalMapCommand_Execute, LocalUploadCommand_CanExecute);
            LocalMapRecentFilesCommand = new RelayAsyncCommand(
                LocalMapRecentFilesCommand_Execute, LocalMapRecentFilesCommand_CanExecute);
            // Reuses the map-recent predicate, so "map again" is available under exactly the same
            // condition as the first mapping.
            LocalMapRecentFilesAgainCommand = new RelayAsyncCommand(
                LocalMapRecentFilesAgainCommand_Execute, LocalMapRecentFilesCommand_CanExecute);
            LocalRemoveEntriesCommand = new RelayAsyncCommand<IList>(
                LocalRemoveEntriesCommand_Execute, LocalOperations_CanExecute);
            LocalDeleteEntriesCommand = new RelayAsyncCommand<IList>(
                LocalDeleteEntriesCommand_Execute, LocalOperations_CanExecute);
            LocalCutCommand = new RelayCommand<IList>(LocalCutCommand_Execute, LocalOperations_CanExecute);
            LocalCopyCommand = new RelayCommand<IList>(LocalCopyCommand_Execute, LocalOperations_CanExecute);
            LocalPasteCommand = new RelayAsyncCommand(
                LocalPasteCommand_Execute, LocalPasteCommand_CanExecute);
            LocalClearClipboardCommand = new DelegateCommand(LocalClearClipboardCommand_Execute, LocalClearClipboardCommand_CanExecute);
            LocalCreateDirectoryCommand = new DelegateCommand(LocalCreateDirectoryCommand_Execute, LocalCreateDirectoryCommand_CanExecute);
            // Creating a file uses the create-directory predicate, so both items enable under one
            // rule.
            LocalCreateFileCommand = new DelegateCommand(LocalCreateFileCommand_Execute, LocalCreateDirectoryCommand_CanExecute);
            LocalCalculateSizesCommand = new RelayAsyncCommand<IList>(
                LocalCalculateSizesCommand_Execute, LocalCalculateSizesCommand_CanExecute);
            LocalGoUpCommand = new RelayAsyncCommand(LocalGoUpCommand_Execute, LocalGoUpCommand_CanExecute);
            LocalGoBackCommand = new DelegateAsyncCommand(LocalGoBackCommand_Execute, LocalGoBackCommand_CanExecute);
            LocalGoForwardCommand = new DelegateAsyncCommand(LocalGoForwardCommand_Execute, LocalGoForwardCommand_CanExecute);
            LocalGoHomeCommand = new DelegateAsyncCommand(LocalGoHomeCommand_Execute, LocalGoHomeCommand_CanExecute);
            LocalStopOperatingCommand = new DelegateCommand(LocalStopOperatingCommand_Execute, LocalStopOperatingCommand_CanExecute);

            // A null predicate is passed here, unlike the other local commands.
            LocalSortEntriesCommand = new DelegateAsyncCommand<string>(LocalSortEntriesCommand_Execute, null);
            LocalSetAttributesCommand = new RelayAsyncCommand<IList>(
                LocalSetAttributesCommand_Execute, LocalOperations_CanExecute);

            // Upload's SameCommands holds Map, and Remove's holds Delete, Cut, Copy and
            // SetAttributes. These are the commands that share each one's predicate: Map uses
            // Upload's, and the other four use LocalOperations_CanExecute like Remove.
            LocalUploadCommand.SameCommands = new ISameRelayCommand[] { LocalMapCommand };
            LocalRemoveEntriesCommand.SameCommands = new ISameRelayCommand[]
            {
                LocalDeleteEntriesCommand, LocalCutCommand, LocalCopyCommand, LocalSetAttributesCommand
            };

            #endregion

            #region 远程

            RemoteFindCommand = new RelayAsyncCommand(RemoteFindCommand_Execute, RemoteFindCommand_CanExecute);
            RemoteFindNextCommand = new RelayAsyncCommand(RemoteFindNextCommand_Execute, RemoteFindNextCommand_CanExecute);

            RemoteDownloadCommand = new RelayAsyncCommand<IList>(
                RemoteDownloadCommand_Execute, RemoteDownloadCommand_CanExecute);
            RemoteMapCommand = new RelayAsyncCommand<IList>(
                RemoteMapCommand_Execute, RemoteDownloadCommand_CanExecute);
            RemoteMapRecentFilesCommand = new RelayAsyncCommand(
                RemoteMapRecentFilesCommand_Execute, RemoteMapRecentFilesCommand_CanExecute);
            RemoteRemoveEntriesCommand = new RelayAsyncCommand<IList>(
                RemoteRemoveEntriesCommand_Execute, RemoteOperations_CanExecute);
            RemoteDeleteEntriesCommand = new RelayAsyncCommand<IList>(
                RemoteDeleteEntriesCommand_Execute, RemoteOperations_CanExecute);
            RemoteRenameCommand = new RelayAsyncCommand<IList>(RemoteRenameCommand_Execute, RemoteRenameCommand_CanExecute);
            RemoteCutCommand = new RelayCommand<IList>(RemoteCutCommand_Execute, RemoteOperations_CanExecute);
            RemoteCopyCommand = new RelayCommand<IList>(RemoteCopyCommand_Execute, RemoteOperations_CanExecute);
            RemotePasteCommand = new RelayAsyncCommand(
                RemotePasteCommand_Execute, RemotePasteCommand_CanExecute);
            RemoteClearClipboardCommand = new DelegateCommand(RemoteClearClipboardCommand_Execute, RemoteClearClipboardCommand_CanExecute);
            RemoteCreateDirectoryCommand = new DelegateAsyncCommand(RemoteCreateDirectoryCommand_Execute, RemoteCreateDirectoryCommand_CanExecute);
            // The remote create-file command likewise reuses the create-directory predicate.
            RemoteCreateFileCommand = new DelegateAsyncCommand(RemoteCreateFileCommand_Execute, RemoteCreateDirectoryCommand_CanExecute);
            RemoteCalculateSizesCommand = new RelayAsyncCommand<IList>(
                RemoteCalculateSizesCommand_Execute, RemoteCalculateSizesCommand_CanExecute);
            RemoteGoUpCommand = new RelayAsyncCommand(RemoteGoUpCommand_Execute, RemoteGoUpCommand_CanExecute);
            RemoteGoBackCommand = new DelegateAsyncCommand(RemoteGoBackCommand_Execute, RemoteGoBackCommand_CanExecute);
            RemoteGoForwardCommand = new DelegateAsyncCommand(RemoteGoForwardCommand_Execute, RemoteGoForwardCommand_CanExecute);
            RemoteGoHomeCommand = new DelegateAsyncCommand(RemoteGoHomeCommand_Execute, RemoteGoHomeCommand_CanExecute);
            RemoteStopOperatingCommand = new DelegateAsyncCommand(RemoteStopOperatingCommand_Execute, RemoteStopOperatingCommand_CanExecute);

            // As on the local side, remote sorting is created with a null predicate.
            RemoteSortEntriesCommand = new DelegateAsyncCommand<string>(RemoteSortEntriesCommand_Execute, null);
            RemoteSetAttributesCommand = new RelayAsyncCommand<IList>(
                RemoteSetAttributesCommand_Execute, RemoteOperations_CanExecute);

            // Mirrors the local grouping: Map joins Download, and Delete, Cut, Copy and
            // SetAttributes join Remove, matching the predicates they share.
            RemoteDownloadCommand.SameCommands = new ISameRelayCommand[] { RemoteMapCommand };
            RemoteRemoveEntriesCommand.SameCommands = new ISameRelayCommand[]
            {
                RemoteDeleteEntriesCommand, RemoteCutCommand, RemoteCopyCommand, RemoteSetAttributesCommand
            };

            #endregion

            #region 收藏

            // The four favorite-path commands are created without a can-execute predicate.
            LocalFavoritePaths_SaveCommand = new RelayAsyncCommand(LocalFavoritePaths_SaveCommand_Execute);
            LocalFavoritePaths_LoadCommand = new RelayAsyncCommand(LocalFavoritePaths_LoadCommand_Execute);
            RemoteFavoritePaths_SaveCommand = new RelayAsyncCommand(RemoteFavoritePaths_SaveCommand_Execute);
            RemoteFavoritePaths_LoadCommand = new RelayAsyncCommand(RemoteFavoritePaths_LoadCommand_Execute);

            #endregion

            #region 传输

            // Cancel and pause/resume share one predicate, so both are enabled under the same
            // condition.
            CancelTransferingCommand = new DelegateCommand(CancelTransferingCommand_Execute, Cancel_PauseTransferingCommand_CanExecute);
            Pause_ResumeTransferingCommand = new DelegateCommand(Pause_ResumeTransferingCommand_Execute, Cancel_PauseTransferingCommand_CanExecute);

            #endregion
        }

        #region 本地命令

        /// <summary>
        /// 本地查找命令
        /// </summary>
        public RelayAsyncCommand LocalFindCommand { get; private set; }
        /// <summary>
        /// 本地显示下一个查找结果命令
        /// </summary>
        public RelayAsyncCommand LocalFindNextCommand { get; private set; }
        /// <summary>
        /// 本地上传命令
        /// </summary>
        public RelayAsyncCommand<IList> LocalUploadCommand { get; private set; }
        /// <summary>
        /// 本地映射命令
        /// </summary>
        public RelayAsyncCommand<IList> LocalMapCommand { get; private set; }
        /// <summary>
        /// 本地映射最近使用的文件命令
        /// </summary>
        public RelayAsyncCommand LocalMapRecentFilesCommand { get; private set; }
        /// <summary>
        /// 本地再次映射最近使用的文件命令
        /// </summary>
        public RelayAsyncCommand LocalMapRecentFilesAgainCommand { get; private set; }
        /// <summary>
        /// 本地移除命令
        /// </summary>
        public RelayAsyncCommand<IList> LocalRemoveEntriesCommand { get; private set; }
        /// <summary>
        /// 本地删除命令
        /// </summary>
        public RelayAsyncCommand<IList> LocalDeleteEntriesCommand { get; private set; }
        /// <summary>
        /// 本地重命名命令
        /// </summary>
        public RelayAsyncCommand<IList> LocalRenameCommand { get; private set; }
        /// <summary>
        /// 本地剪切命令
        /// </summary>
        public RelayCommand<IList> LocalCutCommand { get; private set; }
        /// <summary>
        /// 本地复制命令
        /// </summary>
        public RelayCommand<IList> LocalCopyCommand { get; private set; }
        /// <summary>
        /// 本地粘贴命令
        /// </summary>
        public RelayAsyncCommand LocalPasteCommand { get; private set; }
        /// <summary>
        /// 本地清除剪贴板命令
        /// </summary>
        public DelegateCommand LocalClearClipboardCommand { get; private set; }
        /// <summary>
        /// 本地新建文件夹命令
        /// </summary>
        public DelegateCommand LocalCreateDirectoryCommand { get; private set; }
        /// <summary>
        /// 本地新建文本文件命令
        /// </summary>
        public DelegateCommand LocalCreateFileCommand { get; private set; }
        /// <summary>
        /// 本地获取项目大小命令
        /// </summary>
        public RelayAsyncCommand<IList> LocalCalculateSizesCommand { get; private set; }
        /// <summary>
        /// 本地向上一级目录命令
        /// </summary>
        public RelayAsyncCommand LocalGoUpCommand { get; private set; }
        /// <summary>
        /// 本地后退命令
        /// </summary>
        public DelegateAsyncCommand LocalGoBackCommand { get; private set; }
        /// <summary>
        /// 本地前进命令
        /// </summary>
        public DelegateAsyncCommand LocalGoForwardCommand { get; private set; }
        /// <summary>
        /// 本地返回到主目录命令
        /// </summary>
        public DelegateAsyncCommand LocalGoHomeCommand { get; private set; }
        /// <summary>
        /// 本地停止操作命令
        /// </summary>
        public DelegateCommand LocalStopOperatingCommand { get; private set; }
        /// <summary>
        /// 本地排序命令
        /// </summary>
        public DelegateAsyncCommand<string> LocalSortEntriesCommand { get; private set; }
        /// <summary>
        /// 本地设置属性命令
        /// </summary>
        public RelayAsyncCommand<IList> LocalSetAttributesCommand { get; private set; }

        #endregion

        #region 远程命令

        /// <summary>
        /// 远程查找命令
        /// </summary>
        public RelayAsyncCommand RemoteFindCommand { get; private set; }
        /// <summary>
        /// 远程显示下一个查找结果命令
        /// </summary>
        public RelayAsyncCommand RemoteFindNextCommand { get; private set; }
        /// <summary>
        /// 远程下载命令
        /// </summary>
        public RelayAsyncCommand<IList> RemoteDownloadCommand { get; private set; }
        /// <summary>
        /// 远程映射命令
        /// </summary>
        public RelayAsyncCommand<IList> RemoteMapCommand { get; private set; }
        /// <summary>
        /// 远程映射最近使用的文件命令
        /// </summary>
        public RelayAsyncCommand RemoteMapRecentFilesCommand { get; private set; }
        /// <summary>
        /// 远程移除命令
        /// </summary>
        public RelayAsyncCommand<IList> RemoteRemoveEntriesCommand { get; private set; }
        /// <summary>
        /// 远程删除命令
        /// </summary>
        public RelayAsyncCommand<IList> RemoteDeleteEntriesCommand { get; private set; }
        /// <summary>
        /// 远程重命名命令
        /// </summary>
        public RelayAsyncCommand<IList> RemoteRenameCommand { get; private set; }
        /// <summary>
        /// 远程剪切命令
        /// </summary>
        public RelayCommand<IList> RemoteCutCommand { get; private set; }
        /// <summary>
        /// 远程复制命令
        /// </summary>
        public RelayCommand<IList> RemoteCopyCommand { get; private set; }
        /// <summary>
        /// 远程粘贴命令
        /// </summary>
        public RelayAsyncCommand RemotePasteCommand { get; private set; }
        /// <summary>
        /// 远程清除剪贴板命令
        /// </summary>
        public DelegateCommand RemoteClearClipboardCommand { get; private set; }
        /// <summary>
        /// 远程新建文件夹命令
        /// </summary>
        public DelegateAsyncCommand RemoteCreateDirectoryCommand { get; private set; }
        /// <summary>
        /// 远程新建文本文件命令
        /// </summary>
        public DelegateAsyncCommand RemoteCreateFileCommand { get; private set; }
        /// <summary>
        /// 远程获取项目大小命令
        /// </summary>
        public RelayAsyncCommand<IList> RemoteCalculateSizesCommand { get; private set; }
        /// <summary>
        /// 远程向上一级目录命令
        /// </summary>
        public RelayAsyncCommand RemoteGoUpCommand { get; private set; }
        /// <summary>
        /// 远程后退命令
        /// </summary>
        public DelegateAsyncCommand RemoteGoBackCommand { get; private set; }
        /// <summary>
        /// 远程前进命令
        /// </summary>
        public DelegateAsyncCommand RemoteGoForwardCommand { get; private set; }
        /// <summary>
        /// 远程返回到主目录命令
        /// </summary>
        public DelegateAsyncCommand RemoteGoHomeCommand { get; private set; }
        /// <summary>
        /// 远程停止操作命令
        /// </summary>
        public DelegateAsyncCommand RemoteStopOperatingCommand { get; private set; }
        /// <summary>
        /// 远程排序命令
        /// </summary>
        public DelegateAsyncCommand<string> RemoteSortEntriesCommand { get; private set; }
        /// <summary>
        /// 远程设置属性命令
        /// </summary>
        public RelayAsyncCommand<IList> RemoteSetAttributesCommand { get; private set; }

        #endregion

        #region 传输命令

        /// <summary>
        /// 取消传输命令
        /// </summary>
        public DelegateCommand CancelTransferingCommand { get; private set; }
        /// <summary>
        /// 暂停/继续传输命令
        /// </summary>
        public DelegateCommand Pause_ResumeTransferingCommand { get; private set; }

        #endregion

        #region 本地查找

        /// <summary>
        /// Requires a drive-letter path: "D:" or "C:\data" passes, while an empty path or one whose
        /// second character is not ':' (such as "\\host\share") fails.
        /// </summary>
        private bool LocalFindCommand_CanExecute(object parameter) => LocalDirectoryPath.Length >= 2 && LocalDirectoryPath[1] == ':';

        private async Task LocalFindCommand_Execute(object parameter)
        {
            // Seeds the dialog from the last search's values stored in ProgramSettings.
            FindFileEntryDialog dlg = new FindFileEntryDialog
            {
                Owner = Application.Current.MainWindow,
                FindingContent = ProgramSettings.LocalFindingContent,
                FindingPosition = (EFindingPosition)ProgramSettings.LocalFindingPosition,
                CaseSensitive = ProgramSettings.LocalFindCaseSensitive,
                FindFile = ProgramSettings.LocalFindFile,
                FindDirectory = ProgramSettings.LocalFindDirectory
            };
            // ShowDialog returns a nullable bool; both null and false count as cancel, and in that
            // case nothing is saved or searched.
            if (!dlg.ShowDialog().GetValueOrDefault())
            {
                return;
            }
            // Choices are saved before searching, because find-next rebuilds its parameters from
            // ProgramSettings rather than from the dialog. The position enum is stored as a byte.
            ProgramSettings.LocalFindingContent = dlg.FindingContent;
            ProgramSettings.LocalFindingPosition = (byte)dlg.FindingPosition;
            ProgramSettings.LocalFindCaseSensitive = dlg.CaseSensitive;
            ProgramSettings.LocalFindFile = dlg.FindFile;
            ProgramSettings.LocalFindDirectory = dlg.FindDirectory;

            // Busy flags and the stop flag are set before the worker starts; the finally block
            // always resets them.
            IsLocalOperating = true;
            _stopLocalOperation = false;
            IsLocalBusy = true;
            string ci = dlg.CaseSensitive ? "区分大小写" : "不区分大小写";
            // The busy text's first line, ending in '\n', is a fixed header. IsTargetHit keeps
            // that header and rewrites everything after it with the path being examined.
            LocalBusyText = $"按“{dlg.FindingContent}”（{ci}）本地查找\n";
            MainWindow window = (MainWindow)Application.Current.MainWindow;
            window.TaskbarItemInfo.Description = "正在本地查找";
            window.TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Indeterminate;

            FindEntryResult result = null;
            try
            {
                // Clearing both resume fields makes the walk start at the top of the current
                // directory instead of resuming. Because find-next's predicate tests
                // LocalLastSubDirPath, find-next also stays disabled until something sets that
                // field again.
                _localLastEntryName = null;
                LocalLastSubDirPath = null;
                // The current directory becomes the search root. Find-next reuses it, and
                // FindFileOrDirectory uses its length to stop climbing.
                LocalFindedDirectory = LocalDirectoryPath;
                FindEntryBM bm = new FindEntryBM
                {
                    FindedDirectory = LocalFindedDirectory,
                    FindingContent = dlg.FindingContent,
                    FindingPosition = dlg.FindingPosition,
                    CaseSensitive = dlg.CaseSensitive,
                    FindFile = dlg.FindFile,
                    FindDirectory = dlg.FindDirectory,
                    FindHiddenItems = LocalShowHiddenEntries,
                    LastSubDirPath = LocalLastSubDirPath,
                    LastEntryName = _localLastEntryName
                };
                // The walk runs on the thread pool; awaiting it resumes this method on the
                // captured UI context.
                result = await Task.Run(() => LocalFindFileEntry(bm));
                // When the user stopped the search, the method returns here. The finally block
                // still clears the busy state, and no result is displayed.
                if (_stopLocalOperation)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // An exception is only reported. Execution then continues past the finally block,
                // and result, still null, is handed to LocalDisplayFindResult.
                Lorrenia.Helpers.HException.DebugException(ex, "本地查找", MessageBoxImage.Error);
            }
            finally
            {
                IsLocalOperating = false;
                IsLocalBusy = false;
                LocalBusyText = null;
                _stopLocalOperation = false;
                // The taskbar progress is left alone while IsRemoteBusy is true and cleared
                // otherwise.
                if (!IsRemoteBusy)
                {
                    window.TaskbarItemInfo.Description = null;
                    window.TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.None;
                }
            }

            // The false argument marks a first search; find-next passes true.
            await LocalDisplayFindResult("本地查找", result, false);
        }

        /// <summary>
        /// Enabled only while a resume position exists. The first search clears it, so find-next is
        /// available only after something records a position.
        /// </summary>
        private bool LocalFindNextCommand_CanExecute(object parameter) => LocalLastSubDirPath != null;

        /// <summary>
        /// Works like LocalFindCommand_Execute but shows no dialog: its parameters come from the
        /// saved settings, and the root and resume fields come from the previous search.
        /// </summary>
        private async Task LocalFindNextCommand_Execute(object parameter)
        {
            IsLocalOperating = true;
            _stopLocalOperation = false;
            IsLocalBusy = true;
            string ci = ProgramSettings.LocalFindCaseSensitive ? "区分大小写" : "不区分大小写";
            LocalBusyText = $"按“{ProgramSettings.LocalFindingContent}”（{ci}）本地查找\n";
            MainWindow window = (MainWindow)Application.Current.MainWindow;
            window.TaskbarItemInfo.Description = "正在本地查找";
            window.TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Indeterminate;

            FindEntryResult result = null;
            try
            {
                // LocalFindedDirectory, LocalLastSubDirPath and _localLastEntryName are carried
                // over unchanged, so the walk continues after the last hit rather than starting
                // over.
                FindEntryBM bm = new FindEntryBM
                {
                    FindedDirectory = LocalFindedDirectory,
                    FindingContent = ProgramSettings.LocalFindingContent,
                    FindingPosition = (EFindingPosition)ProgramSettings.LocalFindingPosition,
                    CaseSensitive = ProgramSettings.LocalFindCaseSensitive,
                    FindFile = ProgramSettings.LocalFindFile,
                    FindDirectory = ProgramSettings.LocalFindDirectory,
                    FindHiddenItems = LocalShowHiddenEntries,
                    LastSubDirPath = LocalLastSubDirPath,
                    LastEntryName = _localLastEntryName
                };
                result = await Task.Run(() => LocalFindFileEntry(bm));
                if (_stopLocalOperation)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Lorrenia.Helpers.HException.DebugException(ex, "本地查找", MessageBoxImage.Error);
                // Unlike the first search, an error here returns at once, so nothing is displayed.
                return;
            }
            finally
            {
                IsLocalOperating = false;
                IsLocalBusy = false;
                LocalBusyText = null;
                _stopLocalOperation = false;
                if (!IsRemoteBusy)
                {
                    window.TaskbarItemInfo.Description = null;
                    window.TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.None;
                }
            }

            await LocalDisplayFindResult("本地查找", result, true);
        }

        /// <summary>
        /// Runs on the worker thread for each candidate entry. Besides returning the match, it
        /// updates the busy text with the entry's path.
        /// </summary>
        private bool IsTargetHit(System.IO.FileSystemInfo fileEntryInfo, FindEntryBM bm)
        {
            // Keeps the text up to and including the first '\n', then appends FullName with its
            // first cVL_Prefix.Length characters removed. If the text has no '\n', IndexOf returns
            // -1, Substring(0, 0) is empty, and only the path remains.
            int index = LocalBusyText.IndexOf('\n');
            LocalBusyText = LocalBusyText.Substring(0, index + 1) + fileEntryInfo.FullName.Substring(cVL_Prefix.Length);

            string name = fileEntryInfo.Name;
            // Only the entry name is lowered. FindingContent is compared as it was given, so in
            // case-insensitive mode an upper-case letter in the search text can never match.
            if (!bm.CaseSensitive)
            {
                name = name.ToLower();
            }
            bool isTargetHit;
            // Arbitrary means the text may appear anywhere in the name. Start and any other position
            // compare only the beginning or the end of the name.
            if (bm.FindingPosition == EFindingPosition.Arbitrary)
            {
                // Example: with case-insensitive search and content "rep", the name "Report.txt"
                // becomes "report.txt". Arbitrary and Start both match it, while the remaining
                // position (EndsWith "rep") does not.
                isTargetHit = name.Contains(bm.FindingContent);
            }
            else if (bm.FindingPosition == EFindingPosition.Start)
            {
                isTargetHit = name.StartsWith(bm.FindingContent);
            }
            else
            {
                isTargetHit = name.EndsWith(bm.FindingContent);
            }

            return isTargetHit;
        }

        /// <summary>
        /// A resumable depth-first walk. The returned Path is null when nothing matched,
        /// string.Empty when stopped, or the full path of the hit. If prevSubDirName is non-null,
        /// the call is climbing back from that child. lastEntryName holds the resume point when
        /// non-empty; string.Empty marks a descent that must not climb.
        /// </summary>
        private FindEntryResult FindFileOrDirectory(
            System.IO.DirectoryInfo currentDirectory, FindEntryBM bm, string lastEntryName, string prevSubDirName)
        {
            FindEntryResult result = new FindEntryResult();
            // Climbing mode: the entries of currentDirectory were already examined on an earlier
            // pass, so only the sub-directories listed after the child just left are searched.
            if (prevSubDirName != null)
            {
                bool found = false;
                System.IO.DirectoryInfo[] diSubDirs;
                try
                {
                    // An access error here returns no hit and also ends climbing, because the
                    // parent is never reached.
                    diSubDirs = currentDirectory.GetDirectories();
                }
                catch (UnauthorizedAccessException)
                {
                    return result;
                }
                // Skips sub-directories up to and including prevSubDirName, then searches each
                // later one fully. If that name is not in the listing, no sibling is searched.
                foreach (System.IO.DirectoryInfo di in diSubDirs)
                {
                    if (!found)
                    {
                        if (di.Name == prevSubDirName)
                        {
                            found = true;
                        }
                    }
                    else
                    {
                        // string.Empty means no resume point and keeps the descent from climbing
                        // on its own, since this call already handles the climb.
                        result = FindFileOrDirectory(di, bm, string.Empty, null);
                        if (result.Path != null)
                        {
                            break;
                        }
                    }
                }
                // Climbs only while the parent, with cVL_Prefix removed, is at least as long as
                // the root. Example: with root "C:\a" (4 characters), the parent "C:\a" is still
                // visited, but its parent "C:\" (3 characters) is not.
                if (result.Path == null && currentDirectory.Parent != null && currentDirectory.Parent.FullName.Length - cVL_Prefix.Length >= bm.FindedDirectory.Length)
                {
                    // Passing this directory's name makes the parent resume with the siblings
                    // after it. lastEntryName is not used in climbing mode.
                    result = FindFileOrDirectory(currentDirectory.Parent, bm, null, currentDirectory.Name);
                }
                return result;
            }

            // Listing mode: the directory's own files and directories are tested first, and only
            // afterwards are its sub-directories descended.
            System.IO.FileSystemInfo[] fileSystemInfos;
            try
            {
                fileSystemInfos = currentDirectory.GetFileSystemInfos();
            }
            catch (System.IO.IOException ex)
            {
                // This one HResult value is shown to the user as a warning box; any other
                // IOException goes to DebugException. Either way the call returns no hit and does
                // not climb.
                if (ex.HResult == -2147024864)
                {
                    MessageBox.Show(ex.Message, "本地查找", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                else
                {
                    Lorrenia.Helpers.HException.DebugException(ex, "本地查找", MessageBoxImage.Error);
                }
                return result;
            }
            catch (UnauthorizedAccessException)
            {
                return result;
            }

            // A null or empty lastEntryName means matching starts with the first entry. Otherwise
            // matching begins after the entry with that name.
            bool lastEntryFound = string.IsNullOrEmpty(lastEntryName);
            List<System.IO.DirectoryInfo> subDirs = new List<System.IO.DirectoryInfo>();
            foreach (System.IO.FileSystemInfo fileSystemInfo in fileSystemInfos)
            {
                if (fileSystemInfo is System.IO.FileInfo)
                {
                    if (bm.FindFile)
                    {
                        System.IO.FileInfo fileInfo = fileSystemInfo as System.IO.FileInfo;
                        // Because && binds tighter than ||, a file is skipped when it is hidden
                        // and hidden items are off, or whenever it is both hidden and system.
                        if (!bm.FindHiddenItems && fileInfo.Attributes.HasFlag(System.IO.FileAttributes.Hidden)
                            || fileInfo.Attributes.HasFlag(System.IO.FileAttributes.Hidden)
                            && fileInfo.Attributes.HasFlag(System.IO.FileAttributes.System))
                        {
                            continue;
                        }
                        // Only entries that would be tested count toward the resume point. The
                        // entry with the resume name is itself skipped, so the previous hit is not
                        // found again.
                        if (!lastEntryFound)
                        {
                            if (fileInfo.Name != lastEntryName)
                            {
                                continue;
                            }
                            lastEntryFound = true;
                            continue;
                        }
                        if (IsTargetHit(fileInfo, bm))
                        {
                            result.Path = fileInfo.FullName;
                            // Directory_File is true for a file hit and false for a directory hit.
                            result.Directory_File = true;
                            break;
                        }
                    }
                }
                else
                {
                    System.IO.DirectoryInfo di = fileSystemInfo as System.IO.DirectoryInfo;
                    // Hidden-plus-system directories are neither tested nor descended into.
                    if (di.Attributes.HasFlag(System.IO.FileAttributes.Hidden)
                        && di.Attributes.HasFlag(System.IO.FileAttributes.System))
                    {
                        continue;
                    }
                    // Every other directory is queued for descent before any test is applied. As a
                    // result, hidden directories are still walked when FindHiddenItems is off, and
                    // directories are walked even when FindDirectory is false.
                    subDirs.Add(di);
                    if (bm.FindDirectory)
                    {
                        if (!bm.FindHiddenItems && di.Attributes.HasFlag(System.IO.FileAttributes.Hidden))
                        {
                            continue;
                        }
                        if (!lastEntryFound)
                        {
                            if (di.Name != lastEntryName)
                            {
                                continue;
                            }
                            lastEntryFound = true;
                            continue;
                        }
                        if (IsTargetHit(fileSystemInfo, bm))
                        {
                            result.Path = fileSystemInfo.FullName;
                            result.Directory_File = false;
                            break;
                        }
                    }
                }
                // Setting Path to a non-null empty string makes each caller's Path != null check
                // stop further descents and climbs. Entries that leave the loop body through
                // continue skip this check.
                if (_stopLocalOperation)
                {
                    result.Path = string.Empty;
                    break;
                }
            }
            // Descends only after no entry of this directory matched. subDirs holds every queued
            // directory of the listing, whether it came before or after the resume point.
            if (result.Path == null)
            {
                foreach (System.IO.DirectoryInfo subDir in subDirs)
                {
                    result = FindFileOrDirectory(subDir, bm, string.Empty, null);
                    if (result.Path != null)
                    {
                        break;
                    }
                }
            }
            // Only a non-descent call climbs, because descents pass string.Empty. Example:
            // resuming in "C:\a\b" after a hit there, with no further hit, moves to "C:\a" to
            // search the siblings after "b".
            if (lastEntryName != string.Empty && result.Path == null && currentDirectory.Parent != null
                && currentDirectory.Parent.FullName.Length - cVL_Prefix.Length >= bm.FindedDirectory.Length)
            {
                result = FindFileOrDirectory(currentDirectory.Parent, bm, null, currentDirectory.Name);
            }
            return result;
        }
        #endregion
    }
}

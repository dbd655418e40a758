using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Shell;
using Lorrenia.BizComponents;
using Lorrenia.Helpers;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;
using C_Client.ServerServiceReference;

namespace C_Client
{
    public partial class FS2ViewModel : ViewModelBase
    {
        #region 命令

        async Task RemoteFindCommand_Execute(object parameter)
        {
            SSLParm sslParm = null;
            FindFileEntryDialog dialog = new FindFileEntryDialog();
            dialog.Owner = Application.Current.MainWindow;
            dialog.FindingContent = ProgramSettings.RemoteFindingContent;
            dialog.FindingPosition = (EFindingPosition)ProgramSettings.RemoteFindingPosition;
            dialog.CaseSensitive = ProgramSettings.RemoteFindCaseSensitive;
            dialog.FindFile = ProgramSettings.RemoteFindFile;
            dialog.FindDirectory = ProgramSettings.RemoteFindDirectory;
            if (!dialog.ShowDialog().GetValueOrDefault()) return;
            ProgramSettings.RemoteFindingContent = dialog.FindingContent;
            ProgramSettings.RemoteFindingPosition = (byte)dialog.FindingPosition;
            ProgramSettings.RemoteFindCaseSensitive = dialog.CaseSensitive;
            ProgramSettings.RemoteFindFile = dialog.FindFile;
            ProgramSettings.RemoteFindDirectory = dialog.FindDirectory;
            IsRemoteOperating = true;
            _stopRemoteOperation = false;
            IsRemoteBusy = true;
            string sCaseSensitive = dialog.CaseSensitive ? "区分大小写" : "不区分大小写";
            RemoteBusyText = "按“" + dialog.FindingContent + "”（" + sCaseSensitive + "）远程查找";
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            mw.TaskbarItemInfo.Description = "正在远程查找";
            mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
            try
            {
                // A new search clears the continuation cursor, so the server starts from the
                // beginning of the current folder.
                _remoteLastEntryName = null;
                RemoteLastSubDirPath = null;
                RemoteFindedDirectory = RemoteDirectoryPath;
                FindEntryBM bizModel = new FindEntryBM()
                {
                    FindedDirectory = RemoteFindedDirectory,
                    FindingContent = dialog.FindingContent,
                    FindingPosition = dialog.FindingPosition,
                    CaseSensitive = dialog.CaseSensitive,
                    FindFile = dialog.FindFile,
                    FindDirectory = dialog.FindDirectory,
                    FindHiddenItems = RemoteShowHiddenEntries,
                    LastSubDirPath = RemoteLastSubDirPath,
                    LastEntryName = _remoteLastEntryName
                };
                sslParm = HSSL.EncryptBM<FindEntryBM, SSLParm>(bizModel);
                sslParm = await Proxy.FindFileEntryAsync(sslParm);
                // After a stop, result display is skipped but the finally block still resets the
                // state. The line after try is still reached, with sslParm already set.
                if (_stopRemoteOperation) return;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
                    await MainViewModel.ReconnectAsync();
                return;
            }
            catch (Exception ex) { HException.DebugException(ex, "远程查找", MessageBoxImage.Error); return; }
            finally
            {
                IsRemoteOperating = false;
                IsRemoteBusy = false;
                RemoteBusyText = null;
                _stopRemoteOperation = false;
                if (!IsLocalBusy)
                {
                    mw.TaskbarItemInfo.Description = null;
                    mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                }
            }
            await RemoteDisplayFindResult("远程查找", sslParm, false);
        }
        
        bool RemoteFindNextCommand_CanExecute(object parameter)
        {
            // Find-next works only while a cursor from a previous hit exists. The last-result and
            // not-found paths clear it.
            return RemoteLastSubDirPath != null;
        }

        async Task RemoteFindNextCommand_Execute(object parameter)
        {
            SSLParm sslParm = null;
            IsRemoteOperating = true;
            _stopRemoteOperation = false;
            IsRemoteBusy = true;
            string sCaseSensitive = ProgramSettings.RemoteFindCaseSensitive ? "区分大小写" : "不区分大小写";
            RemoteBusyText = "按“" + ProgramSettings.RemoteFindingContent + "”（" + sCaseSensitive + "）远程查找";
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            mw.TaskbarItemInfo.Description = "正在远程查找";
            mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
            try
            {
                FindEntryBM bizModel = new FindEntryBM()
                {
                    FindedDirectory = RemoteFindedDirectory,
                    FindingContent = ProgramSettings.RemoteFindingContent,
                    FindingPosition = (EFindingPosition)ProgramSettings.RemoteFindingPosition,
                    CaseSensitive = ProgramSettings.RemoteFindCaseSensitive,
                    FindFile = ProgramSettings.RemoteFindFile,
                    FindDirectory = ProgramSettings.RemoteFindDirectory,
                    FindHiddenItems = RemoteShowHiddenEntries,
                    LastSubDirPath = RemoteLastSubDirPath,
                    LastEntryName = _remoteLastEntryName
                };
                sslParm = HSSL.EncryptBM<FindEntryBM, SSLParm>(bizModel);
                sslParm = await Proxy.FindFileEntryAsync(sslParm);
                if (_stopRemoteOperation) return;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
                    await MainViewModel.ReconnectAsync();
                return;
            }
            catch (Exception ex) { HException.DebugException(ex, "远程查找", MessageBoxImage.Error); return; }
            finally
            {
                IsRemoteOperating = false;
                IsRemoteBusy = false;
                RemoteBusyText = null;
                _stopRemoteOperation = false;
                if (!IsLocalBusy)
                {
                    mw.TaskbarItemInfo.Description = null;
                    mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                }
            }
            await RemoteDisplayFindResult("远程查找", sslParm, true);
        }

        async Task RemoteDisplayFindResult(string caption, SSLParm sslParm, bool first_next)
        {
            // A null reply is taken to mean the searched folder no longer exists.
            if (sslParm == null) MessageBox.Show("远端目录不存在！", caption, MessageBoxButton.OK, MessageBoxImage.Error);
            else
            {
                FindEntryResult result = HSSL.DecryptDTO<FindEntryResult>(sslParm);
                // A null Path means no further match. The cursor is cleared, so find-next is
                // disabled. An empty Path shows nothing and keeps the cursor.
                if (result.Path == null)
                {
                    MessageBox.Show((first_next ? "此结果已是最后一个。" : "查找不到结果！"), caption, MessageBoxButton.OK, MessageBoxImage.Warning);
                    _remoteLastEntryName = null;
                    RemoteLastSubDirPath = null;
                    RemoteFindedDirectory = null;
                }
                else if (result.Path != string.Empty)
                {
                    string path = Path.GetDirectoryName(result.Path);
                    _remoteLastEntryName = Path.GetFileName(result.Path);
                    // The hit's folder becomes both the browse location and the cursor for the
                    // next search.
                    RemoteLastSubDirPath = RemoteDirectoryPath = path;
                    UpdateRemoteDirectoryPath(false);
                    if (await RemoteGoTo(true, false))
                    {
                        string name = Path.GetFileName(result.Path);
                        foreach (FileEntryDTO entry in RemoteFileEntries)
                            if (entry.Directory_File == result.Directory_File && entry.Name == name)
                            {
                                RemoteFileEntries.SelectedItem = entry;
                                ScrollFileEntryIntoView(true, entry);
                                break;
                            }
                    }
                }
            }
        }

        bool RemoteOperations_CanExecute(IList selections)
        {
            if (string.IsNullOrEmpty(RemoteDirectoryPath)) return false;
            // Remote operations require a drive-letter path such as "C:\..."; shorter or root-less
            // paths are refused.
            if (RemoteDirectoryPath.Length < 2 || RemoteDirectoryPath[1] != ':') return false;
            IList collection;
            if (selections.Count != 0) collection = selections;
            else collection = RemoteFileEntries;
            return collection.Count > 0;
        }

        bool RemoteDownloadCommand_CanExecute(IList selections)
        {
            if (string.IsNullOrEmpty(LocalDirectoryPath) || IsLocalBusy) return false;
            return RemoteOperations_CanExecute(selections);
        }

        async Task RemoteDownloadCommand_Execute(IList selections)
        {
            await RemoteDownloadAsync(selections, false);
        }

        async Task RemoteMapCommand_Execute(IList selections)
        {
            await RemoteDownloadAsync(selections, true);
        }

        async Task RemoteDownloadAsync(IList selections, bool download_map)
        {
            string action = (download_map) ? "映射" : "下载", caption = "远程" + action + "文件（夹）";
            MessageBoxResult result = MessageBox.Show((selections.Count == 0 ?
                "即将" + action + "远端目录下的全部文件（夹）" : $"即将{action}所选的{selections.Count}个远端文件（夹）") + "，确定继续？", caption, MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.Cancel) return;
            // Resume is offered only when the same local and remote folders are involved and the
            // saved record is a download.
            if (LastTransferringEntry != null && LastTransferringEntry.LocalDirectoryPath == LocalDirectoryPath && LastTransferringEntry.RemoteDirectoryPath == RemoteDirectoryPath && LastTransferringEntry.Upload_Download)
            {
                result = MessageBox.Show("上次传输到远端条目“" + LastTransferringEntry.CurrentTransferingEntry +
                    "”，是否从此条目起继续下载？", "断点续传", MessageBoxButton.YesNo, MessageBoxImage.Question);
                // Assignment within the condition: TransferFromLastEntry takes the user's answer.
                // On resume, the hidden-entry settings are restored so the entry list matches the
                // one the breakpoint was recorded against.
                if (TransferFromLastEntry = result == MessageBoxResult.Yes)
                {
                    LocalShowHiddenEntries = LastTransferringEntry.LocalShowHiddenEntries;
                    RemoteShowHiddenEntries = LastTransferringEntry.RemoteShowHiddenEntries;
                }
            }
            else TransferFromLastEntry = false;
            MainWindow mw = Application.Current.MainWindow as MainWindow;
            var tUnauthorizedAccessFiles = new List<FileEntryDTO>();
            CurrentTransferingEntry = null;
            CancelTransferring = false;
            try
            {
                IList items = selections.Count != 0 ? selections : RemoteFileEntries;
                FileEntryDTO[] fileEntries = items.OfType<FileEntryDTO>().ToArray();
                // Every name is validated before any transfer starts. One bad name aborts the
                // whole operation through the catch below.
                Array.ForEach(fileEntries, x => EnsureEntryName(x.Name));
                FileEntryDTO[] directoryEntries = fileEntries.Where(x => x.Size == null).ToArray();
                if (directoryEntries.Length != 0)
                {
                    RemoteBusyText = "正在计算文件夹大小";
                    mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
                    mw.TaskbarItemInfo.Description = RemoteBusyText;
                    // Folder sizes must be known before the total below is summed. Otherwise
                    // progress would count only top-level files.
                    await Task.Factory.StartNew(RemoteParallelCalculateSizes, directoryEntries);
                }
                if (_stopRemoteOperation) return;
                SettingsViewModel s = MainViewModel.SettingsViewModel;
                IsRemoteBusy = IsLocalBusy = true;
                s.IsTransferringFiles = IsTransferringFiles = true;
                RemoteBusyText = "正在" + caption + "\r\n0‰";
                mw.TaskbarItemInfo.ProgressValue = 0;
                mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Normal;
                mw.TaskbarItemInfo.Description = "正在远程" + action + "（0‰）";
                _totalTransferringSize = _totalTransferredSize = 0;
                Array.ForEach(fileEntries, x => { if (x.Size != null) _totalTransferringSize += x.Size.Value; });
                // Uses non-short-circuit &. This is a mirror of the whole folder, so local entries
                // are deleted before copying.
                if (selections.Count == 0 & download_map)
                    await TryDeleteLocalEntries(RemoteDirectoryPath, LocalDirectoryPath, tUnauthorizedAccessFiles, download_map);
                byte workCount = 0;
                foreach (FileEntryDTO entry in fileEntries)
                {
                    if (CancelTransferring) break;
                    if (!entry.Directory_File)
                    {
                        await DownloadDirectoryAsync(RemoteDirectoryPath, LocalDirectoryPath,
                            entry.Name, tUnauthorizedAccessFiles, caption);
                    }
                    else
                    {
                        // workCount counts consecutive DownloadFileAsync calls that return false.
                        // Every cEntryNumber such calls, a 1 ms delay lets the UI thread run.
                        if (await DownloadFileAsync(RemoteDirectoryPath, LocalDirectoryPath,
                            entry, tUnauthorizedAccessFiles, caption))
                            workCount = 0;
                        else if (++workCount == cEntryNumber)
                        {
                            workCount = 0;
                            await Task.Delay(1);
                        }
                    }
                }
                // The breakpoint is cleared only after a complete run. A cancelled or failed run
                // keeps it for the next resume prompt.
                if (!CancelTransferring) LastTransferringEntry = null;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Error;
                if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
                    await MainViewModel.ReconnectAsync();
            }
            catch (Exception ex) { HException.DebugException(ex, caption, MessageBoxImage.Error); }
            finally 
            {
                LocalBusyText = "正在排空并发任务";
                // Every scheduled parallel task is awaited before the busy flags are cleared. Task
                // exceptions are swallowed here so clean-up always finishes.
                await Task.Run(() =>
                {
                    try
                    {
                        for (int i = 0; i < _maxBlockSizes.Length; ++i)
                        {
                            for (int j = 0; j != _transferringTasks[i].Length; ++j)
                                try { _transferringTasks[i][j]?.Wait(); }
                                catch { }
                        }
                    }
                    catch { }
                });
                LocalBusyText = null;
                // Whether the run stopped during size calculation is read before RemoteBusyText is
                // cleared. In that case the local refresh and report are skipped.
                bool calc = RemoteBusyText == "正在计算文件夹大小";
                RemoteBusyText = null;
                SettingsViewModel s = MainViewModel.SettingsViewModel;
                IsRemoteBusy = IsLocalBusy = false;
                s.IsTransferringFiles = IsTransferringFiles = false;
                _stopRemoteOperation = false;
                mw.TaskbarItemInfo.Description = null;
                mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                if (CancelTransferring)
                    CurrentTransferingEntry = "已取消" + caption;
                else CurrentTransferingEntry = null;
                CancelTransferring = false;
                if (!calc)
                {
                    await LocalGoTo(false, false);
                    SynchronizeOppositeSelectedEntries(true);
                    ShowUnauthorizedAccessFilesIfAny(true, tUnauthorizedAccessFiles);
                }
            }
        }

        #endregion
        #region 方法

        // 返回元组的Item1 = slot 索引, Item2 = 大文件集合, Item3 = 小文件集合
        Tuple<int, List<FileEntryDTO>, List<FileEntryDTO>> DivideFilesThenDeterminSlotIndex(List<FileEntryDTO> files)
        {
            // A -1 slot index means "no parallel slot". The caller then downloads every file one
            // by one and leaves ProgressPermillage untouched.
            if (!ParallelIntelligently || files.Count <= 1)
                return new Tuple<int, List<FileEntryDTO>, List<FileEntryDTO>>(-1, files, null);

            // More than 100,000 files skip the fast/slow split. All of them go to the last
            // (widest) slot as parallel files, so sizing each file and choosing a slot is not done
            // for very large folders.
            if (files.Count > Math.Pow(10, 5))
                return new Tuple<int, List<FileEntryDTO>, List<FileEntryDTO>>(_emptySlots.Length - 1, null, files);

            List<FileEntryDTO> slowFiles = new List<FileEntryDTO>();
            List<FileEntryDTO> fastFiles = new List<FileEntryDTO>();

            // 把文件分为“快的”和“慢的”
            foreach (FileEntryDTO file in files)
            {
                // Size.Value is read without a null check. Only file entries may be passed here; a
                // directory entry (null Size) would throw.
                if (file.Size.Value < MainViewModel.MaxBlockSize)
                    fastFiles.Add(file);
                else
                    slowFiles.Add(file);
            }

            int i = 0;
            for (; i != _emptySlots.Length; ++i)
            {
                // Slot i takes a fast-file count in [2^(i+1), 2^(i+2)). For example, 5 fast files
                // give 4 ≤ 5 < 8, so slot 1. Counts below 2 fit no range and, like counts past the
                // last range, end in the last slot.
                int range1 = (int)Math.Pow(2, i + 1), range2 = (int)Math.Pow(2, i + 2);
                if (range1 <= fastFiles.Count && fastFiles.Count < range2) break;
            }
            if (i == _emptySlots.Length) i = _emptySlots.Length - 1;
            return new Tuple<int, List<FileEntryDTO>, List<FileEntryDTO>>(i, slowFiles, fastFiles);
        }

        private static void EnsureEntryName(string name)
        {
            if (string.IsNullOrEmpty(name) || name == "." || name == ".." || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new InvalidDataException("远端条目名称“" + name + "”无效！");
        }

        async Task DownloadDirectoryAsync(string remoteParentDirPath, string localParentDirPath, string dirName, List<FileEntryDTO> unauthorizedAccessFiles, string caption)
        {
            EnsureEntryName(dirName);
            string remoteDirPath = Path.Combine(remoteParentDirPath, dirName);
            // The trailing backslash marks a directory in the breakpoint record, so a folder and a
            // file with the same path never match each other.
            CurrentTransferingEntry = remoteDirPath + "\\";
            // While resuming, each entry is compared with the saved breakpoint. Once it is
            // reached, normal recording starts again with the next entry.
            if (TransferFromLastEntry)
            {
                if (LastTransferringEntry.CurrentTransferingEntry == CurrentTransferingEntry)
                    TransferFromLastEntry = false;
            }
            else LastTransferringEntry = new LastTransferringEntry(LocalDirectoryPath, RemoteDirectoryPath, CurrentTransferingEntry, true, LocalShowHiddenEntries, RemoteShowHiddenEntries);
            string localDirPath = Path.Combine(localParentDirPath, dirName);
            // Paths longer than cMaxDirPathLength get cVL_Prefix. The prefix is added only once,
            // even when this method recurses into already-prefixed parents.
            if (localDirPath.Length > cMaxDirPathLength && !localDirPath.StartsWith(cVL_Prefix))
                localDirPath = cVL_Prefix + localDirPath;
            if (!Directory.Exists(localDirPath))
                Directory.CreateDirectory(localDirPath);
            var sslParm = HSSL.EncryptString<SSLParm>(remoteDirPath);
            sslParm = await Proxy.GetDirectoryAttributesAsync(sslParm);
            if (sslParm == null)
                throw new SystemException("远端目录“" + remoteDirPath + "”不存在！");
            FileEntryDTO remoteDirEntry = HSSL.DecryptDTO<FileEntryDTO>(sslParm);
            // The server's times are turned into local time before they are applied.
            remoteDirEntry.LastWriteTime = TimeZone.CurrentTimeZone.ToLocalTime(remoteDirEntry.LastWriteTime);
            remoteDirEntry.LastAccessTime = TimeZone.CurrentTimeZone.ToLocalTime(remoteDirEntry.LastAccessTime);
            remoteDirEntry.CreationTime = TimeZone.CurrentTimeZone.ToLocalTime(remoteDirEntry.CreationTime);
            DirectoryInfo di = new DirectoryInfo(localDirPath);
            // Attributes are written only when they differ, which avoids a needless file-system
            // write.
            if (di.Attributes != remoteDirEntry.Attributes)
                di.Attributes = remoteDirEntry.Attributes;
            var tuple = await TryDeleteLocalEntries(remoteDirPath, localDirPath, unauthorizedAccessFiles, caption.Contains("映射"));
            // A null tuple ends this directory early, without downloading its files or subfolders.
            if (tuple == null) return;
            List<FileEntryDTO> directories = tuple.Item1, files = tuple.Item2;
            files.ForEach(x => EnsureEntryName(x.Name));

            #region 并发优化算法（数据集划分 + 并发任务调度）

            byte workCount = 0;
            var slotDivision = DivideFilesThenDeterminSlotIndex(files);
            int slotIndex = slotDivision.Item1;
            List<FileEntryDTO> serialFiles = slotDivision.Item2, parallelFiles = slotDivision.Item3;
            // -1 puts the progress display in a special state while parallel tasks run out of
            // order. It is set back to 0 once scheduling ends.
            if (slotIndex != -1) ProgressPermillage = -1;

            if (serialFiles != null)
            {
                for (int i = 0; i != serialFiles.Count; ++i)
                {
                    FileEntryDTO file = serialFiles[i];
                    // Pause is a wait on ResumeTransferringSignal on a pool thread. Cancel is
                    // checked only after the wait returns, so a paused transfer must be resumed
                    // before a cancel takes effect.
                    await Task.Run(ResumeTransferringSignal.WaitOne);  // 响应暂停
                    if (CancelTransferring) return;
                    else if (await DownloadFileAsync(remoteDirPath, localDirPath, file, unauthorizedAccessFiles, caption))
                        workCount = 0;
                    else if (++workCount == cEntryNumber)
                    {
                        workCount = 0;
                        await Task.Delay(1);
                    }
                }
            }

            if (parallelFiles != null)
            {
                for (var i = 0; i != parallelFiles.Count; ++i)
                {
                    FileEntryDTO file = parallelFiles[i];
                    await Task.Run(ResumeTransferringSignal.WaitOne);  // 响应暂停
                    if (CancelTransferring) return;
                    string remoteFilePath = Path.Combine(remoteDirPath, file.Name);
                    if (TransferFromLastEntry)
                    {
                        // During a resume, files before the breakpoint are not transferred. Their
                        // sizes still go into the progress so the permillage stays correct against
                        // the precomputed total.
                        if (LastTransferringEntry.CurrentTransferingEntry != remoteFilePath)
                        {
                            RemoteUpdateTransferringProgress(file.Size.Value, caption);
                            // Yields once every cEntryNumber skipped files, so a long skip run
                            // does not freeze the UI.
                            if (i % cEntryNumber == 0) await Task.Delay(1);
                            continue;  // 断点续传（跳过断点之前的文件）
                        }
                        else TransferFromLastEntry = false;  // 抵达断点，从此文件起继续传输
                    }
                    else LastTransferringEntry = new LastTransferringEntry(LocalDirectoryPath, RemoteDirectoryPath, remoteFilePath, true, LocalShowHiddenEntries, RemoteShowHiddenEntries);
                    // Waits on a worker thread until this slot has a free task position, so the UI
                    // thread is never blocked. The slot signal must be released when a task
                    // finishes, or the scan below finds no null entry.
                    await Task.Run(_emptySlots[slotIndex].WaitOne);
                    var taskIndex = -1;
                    for (var j = 0; j != _transferringTasks[slotIndex].Length; ++j)
                        if (_transferringTasks[slotIndex][j] == null)
                        {
                            taskIndex = j;
                            break;
                        }
                    // Reaching here means the slot signal allowed entry while every task position
                    // was still taken. The signal and the task array have got out of step.
                    if (taskIndex == -1)
                        throw new InvalidProgramException($"taskIndex == -1!\r\nlocalDirPath: {localDirPath}\r\nremoteDirPath: {remoteDirPath}\r\ndirName: {dirName}");
                    var taskState = new Tuple<int, int, string, string, FileEntryDTO, string, List<FileEntryDTO>>(slotIndex, taskIndex, localDirPath, remoteDirPath, file, caption, unauthorizedAccessFiles);
                    var task = new Task(DownloadFileSync, taskState);
                    // The task is stored before it starts. This lets the drain loop in
                    // RemoteDownloadAsync wait on it even if it finishes at once.
                    _transferringTasks[slotIndex][taskIndex] = task;
                    task.Start();
                }
            }

            if (slotIndex != -1) ProgressPermillage = 0;
            #endregion

            // Subfolders are handled after this folder's parallel tasks have been scheduled, not
            // after they finish. Tasks from several folders can therefore overlap.
            foreach (FileEntryDTO directory in directories)
            {
                await Task.Run(ResumeTransferringSignal.WaitOne);  // 响应暂停
                if (CancelTransferring) return;
                await DownloadDirectoryAsync(remoteDirPath, localDirPath,
                    directory.Name, unauthorizedAccessFiles, caption);
            }
        }
        #endregion
    }
}

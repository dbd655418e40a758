using C_Client.ServerServiceReference;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Shell;

using Microsoft.VisualBasic.FileIO;

using Lorrenia.BizComponents;
using Lorrenia.GUI;
using Lorrenia.GUI.Dialogs;
using Lorrenia.Helpers;
using Lorrenia.Windows.Base;

namespace C_Client
{
    public partial class FS2ViewModel : ViewModelBase
    {
        #region RemoteRenameCommand

        private async Task RemoteRenameCommand_Execute(IList selections)
        {
            FaultException tFaultException = null;

            string tEntryType = this.RemoteDirectoryPath.Length == 0 ? "磁盘" : "文件（夹）";
            string tCaption = "重命名远端" + tEntryType;

            var list = this.RemoteDirectoryPath.Length == 0
                ? (selections.Count == 0 ? this.RemoteDrives : selections)
                : (selections.Count == 0 ? this.RemoteFileEntries : selections);

            bool tContains_File = false;
            bool tContains_Directory = false;
            foreach (DiskEntryDTO iDiskEntryDTO in list)
            {
                // A drive list holds only drives, so the file/directory mix check does not apply
                // and the loop stops at once.
                if (iDiskEntryDTO is DriveDTO) break;

                if (!((FileEntryDTO)iDiskEntryDTO).Directory_File) tContains_File = true;
                else tContains_Directory = true;

                if (tContains_File && tContains_Directory) break;
            }
            if (tContains_File && tContains_Directory)
            {
                MessageBox.Show("不能同时重命名目录和文件！", tCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            App tApp = Application.Current as App;
            InputDialog tInputDialog = new InputDialog
            {
                Owner = tApp.MainWindow,
                Width = 400,
                Title = tCaption,
                Question = "请输入新的名称，文件名应包含后缀名，多个条目以“{0}”占位符为序号；在“0”后补0可设置序号最小位数，如“{0:000}”为最小3位数字：",
                AcceptDefaultAnswer = false
            };
            tInputDialog.SetIcon("../icons/common/rename.png");

            #region 初始化输入框

            if (this.RemoteDirectoryPath.Length == 0)
            {
                if (list.Count == 1)
                {
                    DriveDTO tSelectedDrive = (DriveDTO)list[0];
                    tInputDialog.Answer = tSelectedDrive.VolumeLabel;
                    tInputDialog.SelectLength = tInputDialog.Answer.Length;
                }
                tInputDialog.MinLength = 0;
                tInputDialog.MaxLength = 32;
            }
            else
            {
                if (list.Count == 1)
                {
                    FileEntryDTO tSelectedFile = (FileEntryDTO)list[0];
                    tInputDialog.Answer = tSelectedFile.Name;
                    // For a file (Directory_File true), only the name before the extension is
                    // preselected, so typing over the selection keeps the extension.
                    tInputDialog.SelectLength = tSelectedFile.Directory_File ? Path.GetFileNameWithoutExtension(tSelectedFile.Name).Length : tInputDialog.Answer.Length;
                }
                tInputDialog.MinLength = 1;
                tInputDialog.MaxLength = 255;
            }

            #endregion

            if (tInputDialog.ShowDialog() != true) return;

            // Name validation would reject the format part of a placeholder, so "{0:" is reduced
            // to "{0". For example, "a{0:000}.txt" is checked as "a{0000}.txt".
            string tMessage = HFile.IsFileTitleValid(tInputDialog.Answer.Replace("{0:", "{0"), tEntryType + "名称");
            if (!string.IsNullOrEmpty(tMessage))
            {
                MessageBox.Show(tMessage, tCaption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            #region 有效性检查

            // Without a placeholder, every entry would get the same name. With one, entries are
            // numbered from 1, for example "x{0:000}" gives "x001", "x002".
            if (list.Count > 1 && !(tInputDialog.Answer.Contains("{0}") || tInputDialog.Answer.Contains("{0:")))
            {
                MessageBox.Show("重命名多个" + tEntryType + "时，名称应包含序号占位符！", tCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The mixed check above ensures every entry is the same kind, so testing the first
            // entry is enough.
            if (this.RemoteDirectoryPath.Length > 0 && ((FileEntryDTO)list[0]).Directory_File && !tInputDialog.Answer.Contains(".")
                && MessageBox.Show("您没有输入文件后缀名，确定继续？", tCaption, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel) return;

            #endregion

            MainWindow tMainWindow = (MainWindow)tApp.MainWindow;

            IsRemoteBusy = true;
            RemoteBusyText = "正在" + tCaption;

            // The stop flag is reset before starting, so an old stop request does not cancel this
            // run. The finally block resets it again.
            _stopRemoteOperation = false;
            IsRemoteOperating = true;

            tMainWindow.TaskbarItemInfo.Description = RemoteBusyText;
            tMainWindow.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;

            List<FileEntryDTO> tUnauthorizedAccessFiles = new List<FileEntryDTO>();

            try
            {
                try
                {
                    if (this.RemoteDirectoryPath.Length == 0)
                    {
                        for (int i = 0; i != list.Count; i++)
                        {
                            if (_stopRemoteOperation) break;

                            RemoteBusyText = string.Format("正在{0}（{1}/{2}）", tCaption, i + 1, list.Count);

                            DriveDTO tDriveDTO = (DriveDTO)list[i];

                            // Each label is formatted with the 1-based index. A name with other
                            // braces makes string.Format throw, which ends the batch in the
                            // general catch.
                            SSLParm tSSLParm = HSSL.EncryptBM<RenameDriveBM, SSLParm>(new RenameDriveBM { Name = tDriveDTO.Name, NewLabel = string.Format(tInputDialog.Answer, i + 1) });
                            await Proxy.RenameDriveAsync(tSSLParm);

                            tDriveDTO.VolumeLabel = string.Format(tInputDialog.Answer, i + 1);
                        }
                        // Labels were changed on the server, so the drive list is reloaded. When
                        // the server is this machine, the local drive list changes too.
                        await RemoteRefreshDrives();
                        if (HelperFunctions.IsLocalHost)
                        {
                            LocalRefreshDrives();
                        }
                    }
                    else
                    {
                        for (int i = 0; i != list.Count; i++)
                        {
                            if (_stopRemoteOperation) break;

                            FileEntryDTO tFileEntry = (FileEntryDTO)list[i];

                            string tOldRemotePath = Path.Combine(this.RemoteDirectoryPath, tFileEntry.Name);
                            // Rename stays inside the current directory. Only the last part of the
                            // path changes.
                            string tNewRemotePath = Path.Combine(this.RemoteDirectoryPath, string.Format(tInputDialog.Answer, i + 1));

                            if (tFileEntry.Directory_File)
                            {
                                // A file is renamed as a move (Move_Copy false) from the old path
                                // to the new path.
                                SSLParm tSSLParm = HSSL.EncryptBM<Move_CopyBM, SSLParm>(new Move_CopyBM { OldPath = tOldRemotePath, NewPath = tNewRemotePath, Move_Copy = false });
                                var tResult = await Proxy.Move_CopyFileAsync(tSSLParm);
                                // The result is three-valued. False means access was denied and
                                // the entry is reported at the end. Null leaves the entry
                                // unchanged and unreported.
                                if (tResult == true)
                                {
                                    tFileEntry.Name = string.Format(tInputDialog.Answer, i + 1);
                                }
                                else if (tResult == false)
                                {
                                    tFileEntry.FullPath = tOldRemotePath;
                                    tUnauthorizedAccessFiles.Add(tFileEntry);
                                }
                            }
                            else
                            {
                                SSLParm tSSLParm = HSSL.EncryptBM<RenameDirectoryBM, SSLParm>(new RenameDirectoryBM { FullPath = tOldRemotePath, NewName = string.Format(tInputDialog.Answer, i + 1) });
                                if (await Proxy.RenameDirectoryAsync(tSSLParm))
                                {
                                    tFileEntry.Name = string.Format(tInputDialog.Answer, i + 1);
                                }
                            }

                            // When the server is the local host, the change is recorded in
                            // MoveOperations so the local pane can follow the same path change.
                            if (HelperFunctions.IsLocalHost)
                            {
                                MoveOperationEntity tMoveOperationEntity = new MoveOperationEntity
                                {
                                    Directory_File = tFileEntry.Directory_File,
                                    OldPath = tOldRemotePath.Replace(cVL_Prefix, string.Empty), NewPart = tNewRemotePath.Replace(cVL_Prefix, string.Empty)
                                };
                                this.MoveOperations.Add(tMoveOperationEntity);
                            }
                        }
                    }
                }
                catch (FaultException ex)
                {
                    // The fault is only stored here and handled after the try/catch, so the dialog
                    // and the reconnect run after the catch block.
                    tFaultException = ex;
                }
                catch (System.Exception ex)
                {
                    HException.DebugException(ex, tCaption, MessageBoxImage.Error);
                }

                // ShowFaultException returns true when the connection should be rebuilt.
                if (tFaultException != null && HelperFunctions.ShowFaultException(tFaultException, "服务端错误"))
                    await MainViewModel.ReconnectAsync();
            }
            finally
            {
                //结束重命名后，不显示正在重命名的文件名
                IsRemoteOperating = false;
                IsRemoteBusy = false;
                RemoteBusyText = string.Empty;

                _stopRemoteOperation = false;

                // The taskbar item is shared with the local pane, so it is cleared only when the
                // local side is idle.
                if (!IsLocalBusy)
                {
                    tMainWindow.TaskbarItemInfo.Description = string.Empty;
                    tMainWindow.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                }

                ShowUnauthorizedAccessFilesIfAny(true, tUnauthorizedAccessFiles);
            }
        }

        #endregion

        #region Copy、Cut、Paste

        private void RemoteCut_CopyCommand(IList selections)
        {
            IList list = selections.Count != 0 ? selections : this.RemoteFileEntries;

            RemoteClipboard.Clear();
            // Directory_File false means a directory, so directories come first and then files,
            // each in list order. Paste handles them in this order.
            foreach (FileEntryDTO iFileEntryDTO in list.OfType<FileEntryDTO>().OrderBy(x => x.Directory_File).ThenBy(x => x.OrderNo))
                RemoteClipboard.Add(iFileEntryDTO);
            // The source directory is remembered because paste rebuilds the old full paths from it
            // and the stored names.
            RemoteCut_CopyDirPath = this.RemoteDirectoryPath;
        }

        private void RemoteCutCommand_Execute(IList selections)
        {
            RemoteCut_CopyCommand(selections);

            RemoteCut_Copy = false;
            string tDirectoryPath = RemoteCut_CopyDirPath.EndsWith("\\") ? RemoteCut_CopyDirPath : RemoteCut_CopyDirPath + "\\";
            CurrentTransferingEntry = "已从此目录剪切：" + tDirectoryPath;
        }

        private void RemoteCopyCommand_Execute(IList selections)
        {
            // Copy fills the clipboard through Cut, then overrides the flag and the status text.
            RemoteCutCommand_Execute(selections);

            RemoteCut_Copy = true;
            string tDirectoryPath = RemoteCut_CopyDirPath.EndsWith("\\") ? RemoteCut_CopyDirPath : RemoteCut_CopyDirPath + "\\";
            CurrentTransferingEntry = "已从此目录复制：" + tDirectoryPath;
        }

        private bool RemotePasteCommand_CanExecute(object paramter)
        {
            // Paste needs a path inside a drive, such as "C:\...". The drive list (empty path) and
            // non-drive paths are refused.
            if (string.IsNullOrEmpty(RemoteDirectoryPath) == true || RemoteDirectoryPath.Length<2 || RemoteDirectoryPath[1] != ':') return false;
            if (RemoteClipboard.Count == 0) return false;

            // Pasting into the source directory is refused, because the old and new paths would be
            // the same.
            return this.RemoteCut_CopyDirPath != this.RemoteDirectoryPath;
        }

        private async Task RemotePasteCommand_Execute(object paramter)
        {
            FaultException tFaultException = null;

            //“移动”或“复制”
            string tOperationType = RemoteCut_Copy == false ? "移动" : "复制";
            string tCaption = tOperationType + "远端文件（夹）";

            IsRemoteBusy = true;
            RemoteBusyText = "正在" + tCaption;

            _stopRemoteOperation = false;
            IsRemoteOperating = true;

            MainWindow tMainWindow = (MainWindow)Application.Current.MainWindow;
            tMainWindow.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
            tMainWindow.TaskbarItemInfo.Description = RemoteBusyText;

            //在复制文件时服务端安全策略不允许复制只读文件（夹）
            List<FileEntryDTO> tUnauthorizedAccessFiles = new List<FileEntryDTO>();
            List<string> names = new List<string>();

            try
            {
                try
                {
                    for (int i = 0; i != RemoteClipboard.Count; i++)
                    {
                        if (_stopRemoteOperation) break;

                        FileEntryDTO tFileEntry = RemoteClipboard[i];
                        names.Add(tFileEntry.Name);

                        RemoteBusyText = string.Format("正在{0}（{1}/{2}）", tCaption, i + 1, RemoteClipboard.Count);
                        string tOldFullPath = CurrentTransferingEntry = Path.Combine(RemoteCut_CopyDirPath, tFileEntry.Name);
                        string tNewFullPath = Path.Combine(this.RemoteDirectoryPath, tFileEntry.Name);

                        SSLParm tSSLParm = HSSL.EncryptBM<Move_CopyBM, SSLParm>(new Move_CopyBM { OldPath = tOldFullPath, NewPath = tNewFullPath, Move_Copy = RemoteCut_Copy });

                        // Directory_File false means a directory, so directories go to
                        // Move_CopyDirectoryAsync.
                        if (!tFileEntry.Directory_File)
                        {
                            bool? tResult = await Proxy.Move_CopyDirectoryAsync(tSSLParm);
                            if (tResult == null)
                            {
                                MessageBox.Show("原目录“" + tOldFullPath + "”不存在！", tCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                                // Returning here still runs the finally block, so the view is
                                // refreshed. The clipboard is kept, because clearing happens only
                                // after the loop finishes.
                                return;
                            }
                            if (tResult == false)
                            {
                                MessageBox.Show("无权限复制原目录“" + tOldFullPath + "”到新目录！", tCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                                return;
                            }
                            if (!RemoteCut_Copy)
                            {
                                tFileEntry.Name = tNewFullPath;
                            }

                            //“移动”目录后，目录内所有文件大小不变
                            if (RemoteSizesCache.ContainsKey(tOldFullPath))
                            {
                                long tSize = RemoteSizesCache[tOldFullPath];
                                if (!RemoteCut_Copy)
                                    RemoteSizesCache.Remove(tOldFullPath);
                                RemoteSizesCache[tNewFullPath] = tSize;
                            }
                        }
                        else
                        {
                            bool? tResult = await Proxy.Move_CopyFileAsync(tSSLParm);

                            if (tResult == null)
                            {
                                MessageBox.Show("原文件“" + tOldFullPath + "”不存在！", tCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
                                return;
                            }
                            if (tResult == false)
                            {
                                // Files the server refuses are collected and shown at the end
                                // instead of stopping the paste.
                                tFileEntry.FullPath = tOldFullPath;
                                tUnauthorizedAccessFiles.Add(tFileEntry);
                            }
                        }

                        if (HelperFunctions.IsLocalHost)
                        {
                            // For a local server, a move is recorded as a move and a copy is
                            // recorded as a creation at the new path.
                            if (!RemoteCut_Copy)
                            {
                                MoveOperationEntity tMoveOperationEntity = new MoveOperationEntity
                                {
                                    Directory_File = tFileEntry.Directory_File,
                                    OldPath = tOldFullPath.Replace(cVL_Prefix, string.Empty),
                                    NewPart = tNewFullPath.Replace(cVL_Prefix, string.Empty)
                                };
                                this.MoveOperations.Add(tMoveOperationEntity);
                            }
                            else
                            {
                                CreateOperationEntity tCreateOperationEntity = new CreateOperationEntity
                                {
                                    Directory_File = tFileEntry.Directory_File,
                                    FullPath = tNewFullPath.Replace(cVL_Prefix, string.Empty)
                                };
                                this.CreateOperations.Add(tCreateOperationEntity);
                            }
                        }
                    }
                    // The clipboard is cleared only when every entry was handled. After a stop, it
                    // keeps its entries and the source path.
                    if (!_stopRemoteOperation)
                    {
                        RemoteClipboard.Clear();
                        RemoteCut_CopyDirPath = CurrentTransferingEntry = null;
                    }
                }
                catch (FaultException ex)
                {
                    tFaultException = ex;
                }
                catch (System.Exception ex)
                {
                    HException.DebugException(ex, tCaption, MessageBoxImage.Error);
                }

                if (tFaultException != null && HelperFunctions.ShowFaultException(tFaultException, "服务端错误"))
                    await MainViewModel.ReconnectAsync();
            }
            finally
            {
                //结束粘贴操作后，不显示正在传输的文件名
                RemoteBusyText = null;
                IsRemoteBusy = false;
                IsRemoteOperating = false;
                _stopRemoteOperation = false;

                if (!IsLocalBusy)
                {
                    tMainWindow.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                    tMainWindow.TaskbarItemInfo.Description = null;
                }

                // The remote directory is reloaded before the pasted names are selected, so the
                // new entries exist in the list.
                await RemoteGoTo(false, false);

                SelectItemsByNames(true, names);

                ShowUnauthorizedAccessFilesIfAny(true, tUnauthorizedAccessFiles);
            }
        }

        #endregion

        #region RemoteClearClipboardCommand

        private bool RemoteClearClipboardCommand_CanExecute(object parameter)
        {
            return RemoteClipboard.Count > 0;
        }

        private void RemoteClearClipboardCommand_Execute(object parameter)
        {
            RemoteClipboard.Clear();
            RemoteCut_CopyDirPath = CurrentTransferingEntry = null;
        }

        #endregion

        #region LocalCreateDirectoryCommand

        private bool LocalCreateDirectoryCommand_CanExecute(object parameter)
        {
            return !string.IsNullOrWhiteSpace( this.LocalDirectoryPath);
        }

        private void LocalCreateDirectoryCommand_Execute(object parameter)
        {
            App tApp = Application.Current as App;
            InputDialog tInputDialog = new InputDialog { Owner = tApp.MainWindow, Width = 400, Height = 110, Title = "创建本地目录", Question = "请输入新的目录名：", MinLength = 1 };
            if (tInputDialog.ShowDialog() != true) return;

            try
            {
                string tRealDirectoryPath = Path.Combine(this.LocalDirectoryPath, tInputDialog.Answer);
                // Paths longer than cMaxDirPathLength get cVL_Prefix so that creation still works.
                // The prefix is stripped again where the path is recorded.
                if (tRealDirectoryPath.Length > cMaxDirPathLength) tRealDirectoryPath = cVL_Prefix + tRealDirectoryPath;
                if (Directory.Exists(tRealDirectoryPath))
                {
                    MessageBox.Show("已有相同目录！", "创建本地目录", MessageBoxButton.OK, MessageBoxImage.Warning);
                    SelectItemsByNames(false, new List<string> { tInputDialog.Answer });
                    this.LocalDeleteEntriesCommand.InvalidateCanExecute(true);
                    return;
                }

                DirectoryInfo tDirectoryInfo = Directory.CreateDirectory(tRealDirectoryPath);
                if (tDirectoryInfo == null)
                {
                    MessageBox.Show("创建本地目录失败！", "创建本地目录", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // The new entry is numbered after the highest OrderNo. An empty list gives 1.
                int tOrderNo = this.LocalFileEntries.Count == 0 ? 0 : this.LocalFileEntries.Max(x => x.OrderNo);
                FileEntryDTO tFileEntryDTO = new FileEntryDTO
                {
                    OrderNo = tOrderNo + 1,
                    Attributes = tDirectoryInfo.Attributes, Name = tInputDialog.Answer, Size = 0,
                    CreationTime = tDirectoryInfo.CreationTime, LastWriteTime = tDirectoryInfo.LastWriteTime, LastAccessTime = tDirectoryInfo.LastAccessTime
                };
                this.LocalFileEntries.Add(tFileEntryDTO);

                CreateOperationEntity tCreateOperationEntity = new CreateOperationEntity
                {
                    Directory_File = false,
                    FullPath = tRealDirectoryPath.Replace(cVL_Prefix, string.Empty)
                };
                CreateOperations.Add(tCreateOperationEntity);

                SelectItemsByNames(false, new List<string> { tFileEntryDTO.Name });

                LocalDeleteEntriesCommand.InvalidateCanExecute(true);
            }
            catch (System.Exception ex)
            {
                HException.DebugException(ex, "创建本地目录", MessageBoxImage.Error);
            }
        }

        #endregion

        #region LocalCreateFileCommand

        private void LocalCreateFileCommand_Execute(object parameter)
        {
            App tApp = Application.Current as App;
            InputDialog tInputDialog = new InputDialog { Owner = tApp.MainWindow, Width = 400, Height = 110, Title = "创建本地文件", Question = "请输入新的文件名：", MinLength = 1 };
            if (tInputDialog.ShowDialog() != true) return;

            try
            {
                string tRealFilePath = Path.Combine(this.LocalDirectoryPath, tInputDialog.Answer);
                // Files use the cMaxFilePathLength limit for the prefix.
                if (tRealFilePath.Length > cMaxFilePathLength) tRealFilePath = cVL_Prefix + tRealFilePath;
                if (File.Exists(tRealFilePath))
                {
                    MessageBox.Show("已有相同文件！", "创建本地文件", MessageBoxButton.OK, MessageBoxImage.Warning);
                    SelectItemsByNames(false, new List<string> { tInputDialog.Answer });
                    this.LocalDeleteEntriesCommand.InvalidateCanExecute(true);
                    return;
                }

                // CreateText creates an empty file. Because existence was checked just before, no
                // existing file is truncated here.
                using (StreamWriter tStreamWriter = File.CreateText(tRealFilePath))
                {
                    tStreamWriter.Close();
                }
                FileInfo tFileInfo = new FileInfo(tRealFilePath);
                if (tFileInfo == null)
                {
                    MessageBox.Show("创建本地文件失败！", "创建本地文件", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                int tOrderNo = this.LocalFileEntries.Count == 0 ? 0 : this.LocalFileEntries.Max(x => x.OrderNo);
                FileEntryDTO tFileEntryDTO = new FileEntryDTO
                {
                    OrderNo = tOrderNo + 1,
                    Attributes = tFileInfo.Attributes, Name = tInputDialog.Answer, Size = 0,
                    CreationTime = tFileInfo.CreationTime, LastWriteTime = tFileInfo.LastWriteTime, LastAccessTime = tFileInfo.LastAccessTime
                };
                this.LocalFileEntries.Add(tFileEntryDTO);

                CreateOperationEntity tCreateOperationEntity = new CreateOperationEntity
                {
                    Directory_File = true,
                    FullPath = tRealFilePath.Replace(cVL_Prefix, string.Empty)
                };
                CreateOperations.Add(tCreateOperationEntity);

                SelectItemsByNames(false, new List<string> { tFileEntryDTO.Name });

                LocalDeleteEntriesCommand.InvalidateCanExecute(true);
            }
            catch (System.Exception ex)
            {
                HException.DebugException(ex, "创建本地文件", MessageBoxImage.Error);
            }
        }

        #endregion

        //Commands and Common functions for DeleteCommand and RemoveCommand

        #region LocalDeleteEntriesAsync

        private async Task LocalDeleteEntriesAsync(bool remove_delete, IList selections)
        {
            string tOperationType = remove_delete == false ? "移除" : "删除";
            string tCaption = tOperationType + "本地文件（夹）";

            // An empty selection means every entry in the local directory, so the user must
            // confirm it first.
            if (selections.Count == 0 && MessageBox.Show("即将" + tOperationType + "本地目录下的全部文件（夹），确定继续？", tCaption, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel) return;

            IList list = selections.Count != 0 ? selections : this.LocalFileEntries;

            _stopLocalOperation = false;

            IsLocalOperating = true;
            IsLocalBusy = true;
            LocalBusyText = "正在" + tCaption;

            MainWindow tMainWindow = (MainWindow)Application.Current.MainWindow;
            tMainWindow.TaskbarItemInfo.Description = LocalBusyText;
            tMainWindow.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;

            //在Win7系统中或组策略，即使具有管理权限也不能删除某些目录和文件（通常是Recycle.Bin目录）
            List<FileEntryDTO> tUnauthorizedAccessFiles = new List<FileEntryDTO>();

            try
            {
                await Task.Run(() =>
                {
                    // Walk the list backwards. When the selection is empty, the list is
                    // LocalFileEntries itself, and RemoveFileEntry takes entries out of it, so
                    // counting down keeps the remaining indices valid.
                    for (int i = list.Count - 1; i != -1; i--)
                    {
                        if (_stopLocalOperation) break;

                        FileEntryDTO tFileEntry = list[i] as FileEntryDTO;
                        string tFullPath = Path.Combine(LocalDirectoryPath, tFileEntry.Name);
                        string tPath = null;
                        try
                        {
                            if (!tFileEntry.Directory_File)
                            {
                                // Directory paths longer than cMaxDirPathLength only work with the
                                // cVL_Prefix form. The recycle-bin path ("移除") is used without the
                                // prefix, so an over-long directory cannot be moved to the recycle
                                // bin and the whole operation stops.
                                if (tFullPath.Length > cMaxDirPathLength)
                                {
                                    // This exception is not caught inside the loop. It leaves
                                    // Task.Run and ends the whole batch, and the message is shown
                                    // by the outer catch. Entries already handled stay handled.
                                    if (!remove_delete) throw new System.ArgumentOutOfRangeException(null, string.Format("目录路径“{0}”超过{1}个字符，不能在本程序中移除！您可以重命名为较短路径后再移除，或直接删除。", tFullPath, cMaxDirPathLength));
                                    tPath = cVL_Prefix + tFullPath;
                                }
                                else if (!remove_delete) tPath = tFullPath;
                                else tPath = cVL_Prefix + tFullPath;

                                if (remove_delete)
                                {
                                    Directory.Delete(tPath, true);
                                }
                                else
                                {
                                    FileSystem.DeleteDirectory(tPath, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                                }

                                // The cache is keyed by tPath, so for a permanent delete the key
                                // carries cVL_Prefix.
                                LocalSizesCache.Remove(tPath);
                            }
                            else
                            {
                                // Files use the same rule as directories, but with the
                                // cMaxFilePathLength limit.
                                if (tFullPath.Length > cMaxFilePathLength)
                                {
                                    if (remove_delete) tPath = cVL_Prefix + tFullPath;
                                    else throw new System.ArgumentOutOfRangeException(null, string.Format("文件路径“{0}”超过{1}个字符，不能在本程序中移除！您可以重命名为较短路径后再移除，或直接删除。", tFullPath, cMaxFilePathLength));
                                }
                                else tPath = tFullPath;

                                if (remove_delete)
                                {
                                    //清除只读属性
                                    FileAttributes tFileAttributes = File.GetAttributes(tPath);
                                    if (tFileAttributes.HasFlag(FileAttributes.ReadOnly))
                                    {
                                        tFileAttributes &= ~FileAttributes.ReadOnly;
                                        File.SetAttributes(tPath, tFileAttributes);
                                    }

                                    File.Delete(tPath);
                                }
                                else
                                {
                                    FileSystem.DeleteFile(tPath, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                                }
                            }

                            RemoveFileEntry(tFileEntry, tFullPath);
                        }
                        catch (OperationCanceledException)
                        {
                        }
                        catch (UnauthorizedAccessException)
                        {
                            // Here Directory_File false means a directory. When a directory cannot
                            // be deleted, its deletable children are removed one by one and the
                            // ones that fail are collected. The directory itself is then deleted
                            // again; if a collected file still blocks it, the directory is kept.
                            if (!tFileEntry.Directory_File)
                            {
                                /*在Win7系统中或组策略，即使具有管理权限也不能删除某些目录和文件（通常是Recycle.Bin目录）
                                  可是我们将这些不能删除的目录和内部文件显示到界面上的意义何在？
                                  因此，在删除操作抛出异常时递归的在抛出异常的地方删除能够删除的子文件（夹），然后再删除该目录并更新界面。*/
                                DirectoryInfo tDirectoryInfo = new DirectoryInfo(tPath);
                                DeleteDirectoryRecursively(tDirectoryInfo, tUnauthorizedAccessFiles);
                                try
                                {
                                    tDirectoryInfo.Delete(true);
                                    RemoveFileEntry(tFileEntry, tFullPath);
                                }
                                catch (UnauthorizedAccessException)
                                {
                                }
                            }
                            else
                            {
                                // Files that still cannot be deleted are reported at the end with
                                // their full path, instead of stopping the loop.
                                tFileEntry.FullPath = tFullPath;
                                tUnauthorizedAccessFiles.Add(tFileEntry);
                            }
                        }
                    }
                });
            }
            catch (System.ArgumentOutOfRangeException ex)
            {
                MessageBox.Show(ex.Message, tCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (System.Exception ex)
            {
                HException.DebugException(ex, tCaption, MessageBoxImage.Error);
            }
            finally
            {
                IsLocalOperating = false;
                IsLocalBusy = false;
                LocalBusyText = null;
                _stopLocalOperation = false;

                // The taskbar is reset only when the remote side is idle, because both panes share
                // it.
                if (!IsRemoteBusy)
                {
                    tMainWindow.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                    tMainWindow.TaskbarItemInfo.Description = LocalBusyText;
                }

                ShowUnauthorizedAccessFilesIfAny(false, tUnauthorizedAccessFiles);
            }
        }

        private void RemoveFileEntry(FileEntryDTO entryDTO, string fullPath)
        {
            // This runs on the Task.Run worker thread, but LocalFileEntries and LocalClipboard
            // belong to the UI, so the removal is queued on the dispatcher. It does not wait, so
            // the entry may still be listed for a moment after the file is gone.
            Application.Current.Dispatcher.BeginInvoke((ThreadStart)delegate
            {
                LocalFileEntries.Remove(entryDTO);

                // The clipboard is scanned backwards and stops at the first match, so only one
                // clipboard entry with the deleted path is dropped.
                for (int j = LocalClipboard.Count - 1; j != -1; j--)
                {
                    FileEntryDTO iFileEntryDTO = LocalClipboard[j];
                    // Clipboard entries store only names, so the path is rebuilt from the
                    // directory they were cut or copied from and compared with the deleted path.
                    if (Path.Combine(LocalCut_CopyDirPath, iFileEntryDTO.Name) == fullPath)
                    {
                        LocalClipboard.RemoveAt(j);
                        break;
                    }
                }
            });
        }

        #endregion
    }
}

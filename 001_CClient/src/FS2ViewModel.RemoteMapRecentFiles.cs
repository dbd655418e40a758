using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Shell;
using C_Client.Properties;
using C_Client.ServerServiceReference;
using Microsoft.VisualBasic.FileIO;
using Microsoft.Win32;
using Lorrenia.BizComponents;
using Lorrenia.GUI;
using Lorrenia.GUI.Dialogs;
using Lorrenia.Helpers;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;


namespace C_Client
{
    public partial class FS2ViewModel : ViewModelBase
    {
        private async Task<Tuple<ObservableCollectionEx<FileEntryDTO>, string>> LoadRecentFileEntries(string caption,
                                                                                                       bool fromLocal_OR_Remote)
        {
            OpenFileDialog openRecentFileEntriesDlg = new OpenFileDialog
            {
                Title = "打开最近文件项列表 v2.1",
                Filter = "文本文件|*.txt|所有文件|*.*",
                DefaultExt = "txt",
                FileName = "最近文件项",
                CheckPathExists = true
            };

            // Closing the file dialog without choosing a file cancels the whole mapping, so
            // callers must treat a null result as "stop quietly".
            if (openRecentFileEntriesDlg.ShowDialog() != true)
            {
                return null;
            }

            var recentFiles = new ObservableCollectionEx<FileEntryDTO>();
            int no = 0;
            string targetRootPath = null;

            using (StreamReader sr = new StreamReader(openRecentFileEntriesDlg.FileName))
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    if (string.IsNullOrEmpty(line))
                    {
                        continue;
                    }

                    if (line.StartsWith("# "))
                    {
                        // A line starting with "# " counts as the version header only if it holds
                        // both the list name and " v". Any other "# " line is skipped as a
                        // comment.
                        if (!line.Contains("最近文件项") || !line.Contains(" v"))
                        {
                            continue;
                        }

                        // IndexOf finds the first " v", and everything after it is the version.
                        // For example "# 最近文件项 v2.1" gives "2.1". Any text after the version makes
                        // the check fail.
                        int versionIndex = line.IndexOf(" v");
                        string version = line.Substring(versionIndex + 2);
                        // Only an exact "2.1" is accepted. A mismatch aborts before any entry is
                        // built, so older and newer list formats are never half-parsed.
                        if (version != "2.1")
                        {
                            MessageBox.Show($"最近文件项列表版本（v{version}）与程序要求的版本（v2.1）不匹配！",
                                            caption,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Warning);
                            return null;
                        }
                    }
                    else
                    {
                        string[] parts = line.Split('\t');
                        // The root-path line is handled before the two-field check. It holds no
                        // tab, so checking it afterwards would reject it as a malformed pair.
                        if (line.StartsWith("默认远端根路径："))
                        {
                            // A remote path that is already open takes priority over the default
                            // written in the file. The user still confirms or edits it in the
                            // dialog below.
                            if (!string.IsNullOrEmpty(RemoteDirectoryPath))
                            {
                                targetRootPath = RemoteDirectoryPath;
                            }
                            else
                            {
                                targetRootPath = line.Substring("默认远端根路径：".Length);
                            }

                            InputDialog idlg = new InputDialog()
                            {
                                Owner = Application.Current.MainWindow,
                                Title = caption,
                                Question = "请确定远端根路径：",
                                Answer = targetRootPath,
                                Height = 110.0
                            };
                            if (idlg.ShowDialog() != true)
                            {
                                return null;
                            }

                            targetRootPath = idlg.Answer;
                            // An empty answer aborts parsing. Entries after this line are built on
                            // targetRootPath, so an empty root would silently produce relative
                            // paths.
                            if (!string.IsNullOrEmpty(targetRootPath))
                            {
                                // 根路径以“\”结尾，才能与去掉盘符的路径直接相连
                                if (!targetRootPath.EndsWith(@"\")) targetRootPath += @"\";
                                continue;
                            }
                            else
                            {
                                return null;
                            }
                        }

                        // Every entry line must split on tabs into exactly two fields: the source
                        // path and a marker or target. Extra tabs in a name make the line fail
                        // here.
                        if (parts.Length != 2)
                        {
                            MessageBox.Show($"文件路径对格式有误！\r\n{parts[0]}",
                                            caption,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Warning);
                            return null;
                        }

                        // OrderNo counts only the entry lines that are kept, starting at 1.
                        // Header, blank and root lines do not use up a number.
                        FileEntryDTO fileEntry = new FileEntryDTO
                        {
                            OrderNo = ++no
                        };
                        // A trailing backslash marks a directory. It is stripped so that later
                        // GetDirectoryName and GetFileName calls see the folder itself, not an
                        // empty last segment.
                        if (parts[0].EndsWith("\\"))
                        {
                            parts[0] = parts[0].Remove(parts[0].Length - 1);
                            fileEntry.Attributes = FileAttributes.Directory;
                        }
                        else
                        {
                            fileEntry.Attributes = FileAttributes.Normal;
                        }

                        // The " *" marker means new or changed content. Whether the target already
                        // exists decides Create versus Modify, so the same list line can map to
                        // either action.
                        if (parts[1] == " *")
                        {
                            bool isModifying;
                            if (!fromLocal_OR_Remote)
                            {
                                fileEntry.Name = parts[0];
                                // Substring(3) drops the first three characters of the listed path
                                // and rebases the rest onto the chosen root. A source path shorter
                                // than three characters throws here.
                                fileEntry.TargetPath = targetRootPath + parts[0].Substring(3);
                                // The target path is passed to the service only in encrypted form.
                                // CheckDirectoryExisted and CheckFileExisted receive the SSLParm,
                                // never the plain path.
                                SSLParm sslParm = HSSL.EncryptString<SSLParm>(fileEntry.TargetPath);
                                // Directory_File is false for directories and true for files,
                                // matching the Attributes set just above.
                                if (fileEntry.Directory_File == false)
                                {
                                    isModifying = await Proxy.CheckDirectoryExistedAsync(sslParm);
                                }
                                else
                                {
                                    isModifying = await Proxy.CheckFileExistedAsync(sslParm);
                                }
                            }
                            else
                            {
                                // For a local mapping, Name is the remote source and TargetPath is
                                // the local destination. With no local folder open, the listed
                                // path is used as it stands.
                                fileEntry.Name = targetRootPath + parts[0].Substring(3);
                                if (!string.IsNullOrEmpty(LocalDirectoryPath))
                                {
                                    fileEntry.TargetPath = Path.Combine(LocalDirectoryPath, parts[0].Substring(3));
                                }
                                else
                                {
                                    fileEntry.TargetPath = parts[0];
                                }
                                if (fileEntry.Directory_File == false)
                                {
                                    isModifying = Directory.Exists(fileEntry.TargetPath);
                                }
                                else
                                {
                                    isModifying = File.Exists(fileEntry.TargetPath);
                                }
                            }
                            fileEntry.FileAction = isModifying ? EFileAction.Modify : EFileAction.Create;
                        }
                        else if (parts[1].StartsWith(" │ ") || parts[1].StartsWith(" → "))
                        {
                            if (!fromLocal_OR_Remote)
                            {
                                fileEntry.Name = targetRootPath + parts[0].Substring(3);
                            }
                            else if (!string.IsNullOrEmpty(LocalDirectoryPath))
                            {
                                fileEntry.Name = Path.Combine(LocalDirectoryPath, parts[0].Substring(3));
                            }
                            else
                            {
                                fileEntry.Name = parts[0];
                            }
                            if (parts[1].StartsWith(" │ "))
                            {
                                string dirName = Path.GetDirectoryName(fileEntry.Name);
                                // The new name is joined to the source's parent folder. For
                                // example "D:\a\b.txt" with " │ c.txt" becomes "D:\a\c.txt".
                                fileEntry.TargetPath = dirName + parts[1].Replace(" │ ", @"\");
                                fileEntry.FileAction = EFileAction.Rename;
                            }
                            else
                            {
                                fileEntry.TargetPath = parts[1].Replace(" → ", string.Empty);
                                if (!fromLocal_OR_Remote)
                                {
                                    // The move target also loses its first three characters before
                                    // rebasing. It must therefore be written in the same form as
                                    // the source path.
                                    fileEntry.TargetPath = targetRootPath + fileEntry.TargetPath.Substring(3);
                                }
                                else if (!string.IsNullOrEmpty(LocalDirectoryPath))
                                {
                                    fileEntry.TargetPath = Path.Combine(LocalDirectoryPath, fileEntry.TargetPath.Substring(3));
                                }
                                fileEntry.FileAction = EFileAction.Move;
                            }

                            // A remote list checks the target side, while a local mapping checks
                            // the source. This is the path whose size and attributes
                            // TrySetFileEntryInfo reads.
                            string pathForCheckExisted;
                            if (fromLocal_OR_Remote == false)
                            {
                                pathForCheckExisted = fileEntry.TargetPath;
                            }
                            else
                            {
                                pathForCheckExisted = fileEntry.Name;
                            }
                            TrySetFileEntryInfo(fileEntry, pathForCheckExisted);
                        }
                        else
                        {
                            // Any marker other than " *", " │ " or " → " is treated as a removal,
                            // including unexpected text.
                            if (!fromLocal_OR_Remote)
                            {
                                fileEntry.Name = targetRootPath + parts[0].Substring(3);
                            }
                            else if (!string.IsNullOrEmpty(LocalDirectoryPath))
                            {
                                fileEntry.Name = Path.Combine(LocalDirectoryPath, parts[0].Substring(3));
                            }
                            else
                            {
                                fileEntry.Name = parts[0];
                            }
                            fileEntry.FileAction = EFileAction.Remove;
                        }
                        recentFiles.Add(fileEntry);
                    }
                }
            }

            // A file that holds only headers or a root line yields no entries. This is reported
            // rather than opening an empty confirmation dialog.
            if (recentFiles.Count == 0)
            {
                MessageBox.Show("没有可映射的文件项！",
                                caption,
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                return null;
            }

            // Item2 is the confirmed root. It can still be null when the file has no root-path
            // line.
            return new Tuple<ObservableCollectionEx<FileEntryDTO>, string>(recentFiles, targetRootPath);
        }

        #region RemoteMapRecentFilesCommand

        private async Task RemoteMapRecentFilesCommand_Execute(object parameter)
        {
            var tRecentFiles
                = await LoadRecentFileEntries("远程映射最近文件项到本地",
                                              fromLocal_OR_Remote: true);
            if (tRecentFiles == null)
            {
                return;
            }

            ObservableCollectionEx<FileEntryDTO> recentFiles
                                               = tRecentFiles.Item1;

            ConfirmMappingOperationsDlg tDlg
                = new ConfirmMappingOperationsDlg
                {
                    Owner = Application.Current.MainWindow,
                    RecentFileEntries = recentFiles
                };

            if (tDlg.ShowDialog() != true) //假如关闭对话框⇨结束
            {
                return;
            }

            // The entries are taken from the dialog after confirmation, so any edits made there
            // decide what is mapped. They are processed in list order.
            await RemoteMapRecentFilesAsync(tDlg.RecentFileEntries.ToArray()); //假如点击“确定”⇨映射

            // The local view is refreshed only when a local folder is open, so the results of the
            // mapping become visible.
            if (string.IsNullOrEmpty(LocalDirectoryPath) == false)
            {
                await LocalGoTo(false, false);
            }
        }

        private async Task RemoteMapRecentFilesAsync(FileEntryDTO[] recentEntries)
        {
            // Resuming is offered only when both folders match the interrupted run and that run
            // was a download (Upload_Download true).
            if (LastTransferringEntry != null
                && LastTransferringEntry.LocalDirectoryPath == LocalDirectoryPath
                && LastTransferringEntry.RemoteDirectoryPath == RemoteDirectoryPath
                && LastTransferringEntry.Upload_Download == true)
            {
                MessageBoxResult result
                    = MessageBox.Show($"上次传输到远端条目“{LastTransferringEntry.CurrentTransferingEntry}”，是否从此条目起继续下载？",
                                      "断点续传",
                                      MessageBoxButton.YesNo,
                                      MessageBoxImage.Question);
                TransferFromLastEntry = result == MessageBoxResult.Yes;
                if (TransferFromLastEntry)
                {
                    // Restoring the hidden-entry settings keeps the enumeration the same as in the
                    // interrupted run, so the resume point can be found again.
                    LocalShowHiddenEntries = LastTransferringEntry.LocalShowHiddenEntries;
                    RemoteShowHiddenEntries = LastTransferringEntry.RemoteShowHiddenEntries;
                }
            }
            else
            {
                TransferFromLastEntry = false;
            }

            MainWindow mw = Application.Current.MainWindow as MainWindow;

            List<FileEntryDTO> unauthorizedAccessFiles = new List<FileEntryDTO>();
            CurrentTransferingEntry = null;
            CancelTransferring = false;
            try
            {
                int errState = 0;
                FaultException fault = null;
                try
                {
                    List<FileEntryDTO> toBeCalcSizeEntries = new List<FileEntryDTO>();
                    foreach (var entry in recentEntries)
                    {
                        // This relies on the enum order. Create and Modify are at or below Modify,
                        // and only those transfer content, so only they need a size.
                        if (!entry.Size.HasValue
                            && entry.FileAction <= EFileAction.Modify)
                        {
                            toBeCalcSizeEntries.Add(entry);
                        }
                    }
                    if (toBeCalcSizeEntries.Count > 0)
                    {
                        RemoteBusyText = "正在计算文件（夹）大小";
                        mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
                        mw.TaskbarItemInfo.Description = RemoteBusyText;
                        // Sizes are computed on a worker task. _stopRemoteOperation can end the
                        // run before any file operation starts.
                        await Task.Factory.StartNew(RemoteParallelCalculateSizes,
                                                    toBeCalcSizeEntries);
                    }
                    if (_stopRemoteOperation)
                    {
                        return;
                    }

                    var settingsViewModel = MainViewModel.SettingsViewModel;
                    IsTransferringFiles = IsRemoteBusy = IsLocalBusy = true;
                    settingsViewModel.IsTransferringFiles = true;
                    RemoteBusyText = "正在远程映射最近文件项到本地\r\n0‰";
                    mw.TaskbarItemInfo.ProgressValue = 0;
                    mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Normal;
                    mw.TaskbarItemInfo.Description = "正在远程下载（0‰）";
                    // The progress total counts only entries that have a size. Entries without one
                    // add nothing to the 0‰ to 1000‰ scale.
                    _totalTransferringSize = _totalTransferredSize = 0d;
                    Array.ForEach(recentEntries, x =>
                    { 
                        if (x.Size.HasValue)
                        {
                            _totalTransferringSize += x.Size.Value;
                        }
                    });

                    foreach (var entry in recentEntries) //循环映射文件条目序列
                    {
                        // Cancellation is checked only between entries. An entry already in
                        // progress is finished or handled by its own download routine.
                        if (CancelTransferring)//假如取消则停止映射
                        {
                            break;
                        }

                        string verb;
                        if (entry.FileAction <= EFileAction.Modify)
                        {
                            verb = "下载";
                        }
                        else if (entry.FileAction == EFileAction.Remove)
                        {
                            verb = "移除";
                        }
                        else if (entry.FileAction == EFileAction.Rename)
                        {
                            verb = "重命名";
                        }
                        else if (entry.FileAction == EFileAction.Move)
                        {
                            verb = "移动";
                        }
                        else
                        {
                            // An action outside the four known ones aborts the whole loop through
                            // the general catch below.
                            throw new NotImplementedException(entry.FileAction.ToString());
                        }
                        CurrentTransferingEntry = $"{verb}：{entry.Name}";

                        if (entry.FileAction == EFileAction.Remove) //移除条目
                        {
                            try
                            {
                                if (!entry.Directory_File) //移除本地目录（夹）
                                {
                                    // Paths longer than the limit get cVL_Prefix. Such paths are
                                    // deleted permanently; only shorter ones go to the recycle bin
                                    // through FileSystem.
                                    if (entry.Name.Length > cMaxDirPathLength)
                                    {
                                        entry.Name = cVL_Prefix + entry.Name;
                                    }

                                    if (Directory.Exists(entry.Name))
                                    {
                                        if (entry.Name.StartsWith(cVL_Prefix)) //假如目录文件夹名超长⇨直接删除
                                        {
                                            Directory.Delete(entry.Name,
                                                             recursive: true);
                                        }
                                        else //移除/删除目录文件夹
                                        {
                                            FileSystem.DeleteDirectory(entry.Name,
                                                                       UIOption.OnlyErrorDialogs,
                                                                       RecycleOption.SendToRecycleBin);
                                        }
                                    }
                                    // The cache key is the name after any prefix was added, so a
                                    // long path is looked up in its prefixed form.
                                    if (LocalSizesCache.ContainsKey(entry.Name))
                                    {
                                        LocalSizesCache.Remove(entry.Name);
                                    }
                                }
                                else //移除本地文件
                                {
                                    if (entry.Name.Length > cMaxFilePathLength)
                                    {
                                        entry.Name = cVL_Prefix + entry.Name;
                                    }
                                    if (File.Exists(entry.Name))
                                    {
                                        if (entry.Name.StartsWith(cVL_Prefix)) //假如文件名超长⇨直接删除
                                        {
                                            File.Delete(entry.Name);
                                        }
                                        else //移除/删除文件
                                        {
                                            FileSystem.DeleteFile(entry.Name,
                                                                  UIOption.OnlyErrorDialogs,
                                                                  RecycleOption.SendToRecycleBin);
                                        }
                                    }
                                }

                                // The list is walked backwards so RemoveAt keeps the remaining
                                // indexes valid. The loop stops after the first match, so at most
                                // one clipboard entry is dropped per removal.
                                for (int j = LocalClipboard.Count - 1; j != -1; j--) //清理剪贴板中无效的条目
                                {
                                    var tClipboardEntry = LocalClipboard[j];
                                    if (Path.Combine(LocalCut_CopyDirPath, tClipboardEntry.Name) == entry.Name)
                                    {
                                        LocalClipboard.RemoveAt(j);
                                        break;
                                    }
                                }
                            }
                            catch (UnauthorizedAccessException)
                            {
                                entry.FullPath = entry.Name;
                                unauthorizedAccessFiles.Add(entry);
                            }
                            continue;
                        }
                        else if (entry.FileAction == EFileAction.Rename
                                 || entry.FileAction == EFileAction.Move) //重命名/移动条目
                        {
                            try
                            {
                                string dirName = Path.GetDirectoryName(entry.TargetPath);
                                if (entry.Directory_File) //文件
                                {
                                    if (File.Exists(entry.Name))
                                    {
                                        // The target's parent folder is created first, because
                                        // File.Move does not create missing folders.
                                        if (!Directory.Exists(dirName))
                                        {
                                            Directory.CreateDirectory(dirName);
                                        }

                                        if (File.Exists(entry.TargetPath))
                                        {
                                            MessageBoxResult result
                                                = MessageBox.Show($"目标文件“{entry.TargetPath}”已存在，您要覆盖目标文件还是跳过？\r\n" +
                                                                   "选择“是”：覆盖；\r\n" +
                                                                   "选择“否”：跳过；\r\n" +
                                                                   "选择“取消”：停止映射。",
                                                                  "远程映射最近文件项到本地",
                                                                  MessageBoxButton.YesNoCancel,
                                                                  MessageBoxImage.Question);
                                            // Overwrite deletes the old target before moving.
                                            // Choosing "No" leaves both the source and the target
                                            // unchanged.
                                            if (result == MessageBoxResult.Yes)
                                            { //覆盖
                                                File.Delete(entry.TargetPath);
                                                File.Move(entry.Name, entry.TargetPath);
                                            }
                                            else if (result == MessageBoxResult.Cancel)
                                            { //取消映射
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            File.Move(entry.Name, entry.TargetPath);
                                        }
                                    }
                                    else if (File.Exists(entry.TargetPath) == false)
                                    {
                                        if (MessageBox.Show($"原文件“{entry.Name}”不存在，无法{verb}！您要继续映射吗？",
                                                            "远程映射最近文件项到本地",
                                                            MessageBoxButton.YesNo,
                                                            MessageBoxImage.Warning) == MessageBoxResult.No)
                                        { //不继续映射⇨终止映射
                                            return;
                                        }
                                    }
                                }
                                else //目录（夹）
                                {
                                    if (Directory.Exists(entry.Name))
                                    {
                                        if (!Directory.Exists(dirName))
                                        {
                                            Directory.CreateDirectory(dirName);
                                        }
                                        if (Directory.Exists(entry.TargetPath))
                                        {
                                            MessageBoxResult result
                                                = MessageBox.Show($"目标目录“{entry.TargetPath}”已存在，您要删除目标目录后{verb}还是跳过？\r\n" +
                                                                                  $"选择“是”：删除后{verb}；\r\n" +
                                                                                   "选择“否”：跳过；\r\n" +
                                                                                   "选择“取消”：停止映射。",
                                                                  "远程映射最近文件项到本地",
                                                                  MessageBoxButton.YesNoCancel,
                                                                  MessageBoxImage.Question);
                                            if (result == MessageBoxResult.Yes)
                                            {
                                                // The existing target folder is deleted recursively
                                                // and permanently before the move, not sent to the
                                                // recycle bin.
                                                Directory.Delete(entry.TargetPath,
                                                                 recursive: true);
                                                Directory.Move(entry.Name,
                                                               entry.TargetPath);
                                            }
                                            else if (result == MessageBoxResult.Cancel)
                                            { //取消映射
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            Directory.Move(entry.Name, entry.TargetPath);
                                        }
                                    }
                                    else if (Directory.Exists(entry.TargetPath) == false)
                                    {
                                        if (MessageBox.Show($"原目录“{entry.Name}”不存在，无法{verb}！您要继续映射吗？",
                                                            "远程映射最近文件项到本地",
                                                            MessageBoxButton.YesNo,
                                                            MessageBoxImage.Warning) == MessageBoxResult.No)
                                        { //不继续映射⇨终止映射
                                            return;
                                        }
                                    }
                                }
                            }
                            catch (UnauthorizedAccessException)
                            {
                                entry.FullPath = entry.Name;
                                unauthorizedAccessFiles.Add(entry);
                            }
                            // A move with a known size counts toward progress, because that size
                            // was added to the total above.
                            if (entry.FileAction == EFileAction.Move && entry.Size.HasValue) //假如“移动”映射且有文件传输
                            {
                                RemoteUpdateTransferringProgress(entry.Size.Value, "远程映射最近文件项到本地");
                            }
                            continue;
                        }
                        else if (entry.Size.HasValue == false)
                        {
                            string fileOrDir = entry.Directory_File == false ? "目录" : "文件";
                            if (MessageBox.Show($"原{fileOrDir}“{entry.Name}”不存在，无法下载！您要继续映射吗？",
                                                "远程映射最近文件项到本地",
                                                MessageBoxButton.YesNo,
                                                MessageBoxImage.Warning) == MessageBoxResult.No)
                            { //不继续映射⇨终止映射
                                return;
                            }
                            continue;
                        }

                        //下载目录或文件（条目）
                        string dirPath = Path.GetDirectoryName(entry.Name);
                        string dirTargetPathOfEntry = Path.GetDirectoryName(entry.TargetPath);
                        // Name is overwritten with the target's file name, which is the form the
                        // download routines take. The full source path survives only in dirPath.
                        entry.Name = Path.GetFileName(entry.TargetPath);
                        if (!entry.Directory_File) //下载目录
                        {
                            await DownloadDirectoryAsync(dirPath,
                                                         dirTargetPathOfEntry,
                                                         entry.Name,
                                                         unauthorizedAccessFiles,
                                                         "远程映射最近文件项到本地");
                        }
                        else //下载文件
                        {
                            await DownloadFileAsync(dirPath,
                                                    dirTargetPathOfEntry,
                                                    entry,
                                                    unauthorizedAccessFiles,
                                                    "远程映射最近文件项到本地");
                        }
                    }

                    // The resume point is cleared only after a full, uncancelled run. After a
                    // cancel it stays, so the next run can offer to resume.
                    if (CancelTransferring == false)
                    {
                        LastTransferringEntry = null;
                    }
                }
                catch (FaultException fex)
                {
                    fault = fex;
                    errState = 1;
                }
                catch (Exception ex)
                {
                    HException.DebugException(ex,
                                              "远程映射最近文件项到本地",
                                              MessageBoxImage.Error);
                }
                // A service fault is handled after the catch. The taskbar shows an error, and the
                // service reconnects if the user asks to.
                switch (errState)
                {
                    case 1:
                        {
                            mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Error;
                            if (HelperFunctions.ShowFaultException(fault, "服务端错误"))
                            {
                                await MainViewModel.ReconnectAsync();
                            }
                            break;
                        }
                }
            }
            finally
            {
                // The finally block also runs on the early returns chosen from the dialogs, so
                // busy flags and taskbar state are always reset.
                LocalBusyText = null;
                bool calcSize = RemoteBusyText == "正在计算文件（夹）大小";
                RemoteBusyText = null;

                var settingsViewModel = MainViewModel.SettingsViewModel;
                IsTransferringFiles = IsRemoteBusy = IsLocalBusy = false;
                settingsViewModel.IsTransferringFiles = false;
                _stopRemoteOperation = false;

                mw.TaskbarItemInfo.Description = null;
                mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;

                if (CancelTransferring)
                {
                    CurrentTransferingEntry = "已取消远程映射最近文件项到本地";
                }
                else
                {
                    CurrentTransferingEntry = null;
                }

                // The flag is reset only after the status text has used it, so the next run starts
                // uncancelled.
                CancelTransferring = false;
                if (calcSize == false)
                {
                    ShowUnauthorizedAccessFilesIfAny(true, unauthorizedAccessFiles);
                }
            }
        }

        #endregion

        #region RemoteRenameCommand
        
        private bool RemoteRenameCommand_CanExecute(IList selections)
        {
            // An empty remote path means the drive list is showing. Renaming then needs a selected
            // drive rather than a file entry.
            if (string.IsNullOrEmpty(RemoteDirectoryPath)) //驱动器列表
            {
                return RemoteDrives.SelectedItem != null;
            }

            return RemoteFileEntries.Count > 0;
        }

        #endregion
    }
}

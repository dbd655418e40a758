using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using Lorrenia.BizComponents;
using Lorrenia.Helpers;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;
using IO = System.IO;

namespace C_Client
{
   /// <summary>
   /// FileSharing2的ViewModel类
   /// </summary>
   public partial class FS2ViewModel : ViewModelBase
   {
      /// <summary>
      /// Looks the search term up under the local folder, continuing after the last hit. Returns
      /// null only when the folder does not exist. Paths are handled with cVL_Prefix internally,
      /// but the result comes back without it.
      /// </summary>
      private ServerServiceReference.FindEntryResult LocalFindFileEntry(ServerServiceReference.FindEntryBM bm)
      {
         // A search in progress resumes in the subfolder it last reached. Otherwise it starts at
         // the folder the search began in.
         var directory_path = bm.LastSubDirPath ?? bm.FindedDirectory;
         if (!directory_path.StartsWith(cVL_Prefix))
         {
            directory_path = cVL_Prefix + directory_path;
         }
         if (!Directory.Exists(directory_path))
         {
            return null;
         }
         var directory = new DirectoryInfo(directory_path);

         // This rewrites the caller's bm in place, so the term stays lowercased for later calls
         // that reuse the same bm.
         if (!bm.CaseSensitive)
         {
            bm.FindingContent = bm.FindingContent.ToLower();
         }
         // Passing LastEntryName makes the search continue after the previous hit rather than
         // returning it again.
         var result = FindFileOrDirectory(directory, bm, bm.LastEntryName, null);
         // The prefix is stripped so the path can be shown and stored in the same form as
         // LocalDirectoryPath.
         if (result.Path != null && result.Path.StartsWith(cVL_Prefix))
         {
            result.Path = result.Path.Substring(cVL_Prefix.Length);
         }
         return result;
      }

      /// <summary>
      /// There are three outcomes. A null result means the folder is missing. A null Path means
      /// there are no more hits. An empty Path does nothing. Any other path navigates to the hit
      /// and selects it.
      /// </summary>
      private async Task LocalDisplayFindResult(string caption, ServerServiceReference.FindEntryResult findEntryResult, bool first_next)
      {
         if (findEntryResult == null)
         {
            MessageBox.Show("本地目录不存在！", caption, MessageBoxButton.OK, MessageBoxImage.Error);
         }
         else if (findEntryResult.Path == null)
         {
            var text = !first_next ? "查找不到结果！" : "此结果已是最后一个。";
            MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
            // Clearing the search state makes the next search start again from the top instead of
            // after the last hit.
            _localLastEntryName = null;
            LocalLastSubDirPath = null;
            LocalFindedDirectory = null;
         }
         else if (findEntryResult.Path != string.Empty)
         {
            //根据结果定位本地条目
            var directory_path = Path.GetDirectoryName(findEntryResult.Path);
            _localLastEntryName = Path.GetFileName(findEntryResult.Path);
            // The hit's folder becomes both the resume point for the next search and the displayed
            // folder.
            LocalLastSubDirPath = LocalDirectoryPath = directory_path;
            UpdateLocalDirectoryPath.Invoke(false);
            if (await LocalGoTo(true, false))
            {
               var name = Path.GetFileName(findEntryResult.Path);
               // Both the kind and the name must match, so a file and a folder with the same name
               // are not confused.
               foreach (var fileEntry in LocalFileEntries)
               {
                  if (fileEntry.Directory_File == findEntryResult.Directory_File && fileEntry.Name == name)
                  {
                     LocalFileEntries.SelectedItem = fileEntry;
                     ScrollFileEntryIntoView.Invoke(false, fileEntry);
                     break;
                  }
               }
            }
         }
      }

      private bool LocalOperations_CanExecute(IList selections)
      {
         var local_path = LocalDirectoryPath;
         // Paths longer than cMaxDirPathLength get the prefix before Directory.Exists; without it
         // the long path is not found and the command stays disabled.
         if (local_path.Length > cMaxDirPathLength)
         {
            local_path = cVL_Prefix + local_path;
         }
         if (!Directory.Exists(local_path))
         {//路径是否有效
            return false;
         }

         // An empty selection means the whole listing, so a folder with no entries disables the
         // command.
         var fileEntries = selections.Count != 0 ? selections : LocalFileEntries;
         return fileEntries.Count > 0;
      }

      private bool LocalUploadCommand_CanExecute(IList selections)
      {
         if (string.IsNullOrEmpty(RemoteDirectoryPath) || IsRemoteBusy)
         {//已通信 && 未忙碌
            return false;
         }

         return LocalOperations_CanExecute(selections);
      }

      private async Task LocalUploadCommand_Execute(IList selections)
      {
         await LocalUploadAsync(selections, false);
      }

      private async Task LocalMapCommand_Execute(IList selections)
      {
         await LocalUploadAsync(selections, true);
      }

      /// <summary>
      /// Uploads or, when upload_map is true, mirrors the selection to the remote folder. An empty
      /// selection means every local entry. The busy flags set here are cleared in finally,
      /// whatever the outcome.
      /// </summary>
      private async Task LocalUploadAsync(IList selections, bool upload_map)
      {
         var action = upload_map ? "映射" : "上传";
         var caption = "本地" + action + "文件（夹）";
         var this_result = MessageBox.Show((selections.Count == 0 ? $"即将{action}本地目录下的全部文件（夹）到远端" : $"即将{action}所选的{selections.Count}个本地文件（夹）到远端") + "，确定继续？", caption, MessageBoxButton.OKCancel, MessageBoxImage.Question);
         if (this_result == MessageBoxResult.Cancel)
         {
            return;
         }

         // Resuming is offered only if the last unfinished transfer was an upload (Upload_Download
         // false) between the same local and remote folders.
         if (LastTransferringEntry != null && LastTransferringEntry.LocalDirectoryPath == LocalDirectoryPath && LastTransferringEntry.RemoteDirectoryPath == RemoteDirectoryPath && !LastTransferringEntry.Upload_Download)
         {
            this_result = MessageBox.Show($"上次传输到本地条目“{LastTransferringEntry.CurrentTransferingEntry}”，是否从此条目起继续上传？", "断点续传", MessageBoxButton.YesNo, MessageBoxImage.Question);
            TransferFromLastEntry = this_result == MessageBoxResult.Yes;
            if (TransferFromLastEntry)
            {
               // The hidden-entry settings of the interrupted run are restored so that the same
               // entries are enumerated and the recorded entry can be reached again.
               LocalShowHiddenEntries = LastTransferringEntry.LocalShowHiddenEntries;
               RemoteShowHiddenEntries = LastTransferringEntry.RemoteShowHiddenEntries;
            }
         }
         else
         {
            TransferFromLastEntry = false;
         }
         CurrentTransferingEntry = null;
         var mw = Application.Current.MainWindow as MainWindow;
         var tUnauthorizedAccessFiles = new List<ServerServiceReference.FileEntryDTO>();
         var settingsViewModel = MainViewModel.SettingsViewModel;
         settingsViewModel.IsTransferringFiles = IsTransferringFiles = IsLocalBusy = IsRemoteBusy = true;
         CancelTransferring = false;
         try
         {
            // Snapshot to an array, so later changes to the selection or listing do not affect
            // this run.
            var fileEntries = (selections.Count != 0 ? selections : LocalFileEntries).OfType<ServerServiceReference.FileEntryDTO>().ToArray();
            var unCalculatedSize = fileEntries.Where(x => !x.Size.HasValue).ToArray();
            if (unCalculatedSize.Length != 0/*计算文件（夹）大小*/)
            {
               LocalBusyText = "正在计算文件夹大小";

               mw.TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Indeterminate;
               mw.TaskbarItemInfo.Description = LocalBusyText;
               // Sizes must be known before the total below is summed. Otherwise the progress
               // permillage would be computed against a total that is too small.
               await Task.Factory.StartNew(LocalParallelCalculateSizes, unCalculatedSize);
            }

            // The run can be stopped while sizes are being calculated. finally then skips the
            // remote refresh because LocalBusyText still holds the sizing text.
            if (_stopLocalOperation)
            {
               return;
            }

            LocalBusyText = $"正在{caption}\r\n0‰";
            mw.TaskbarItemInfo.ProgressValue = 0;
            mw.TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Normal;
            mw.TaskbarItemInfo.Description = $"正在本地{action}（0‰）";
            // Entries whose size is still unknown add nothing to the total.
            _totalTransferringSize = _totalTransferredSize = 0;
            Array.ForEach(fileEntries, x =>
            {
               if (x.Size.HasValue)
               {
                  _totalTransferringSize += x.Size.Value;
               }
            });

            // Remote entries are pruned only when mapping the whole folder. A partial selection
            // never deletes remote entries outside it.
            if (selections.Count == 0 && upload_map)
            {//全选则同步新旧状态
               await TryDeleteRemoteEntries(LocalDirectoryPath, RemoteDirectoryPath, tUnauthorizedAccessFiles, upload_map);
            }
            // This counts consecutive UploadFileAsync calls that returned false. After
            // cEntryNumber of them in a row, a 1 ms delay yields to the UI. A true result resets
            // the count.
            byte workCount = 0;
            foreach (var fileEntry in fileEntries)
            {
               if (CancelTransferring)
               {
                  break;
               }
               if (fileEntry.Directory_File)
               {
                  if (await UploadFileAsync(LocalDirectoryPath, RemoteDirectoryPath, fileEntry, tUnauthorizedAccessFiles, caption))
                  {
                     workCount = 0;
                  }
                  else if (++workCount == cEntryNumber)
                  {
                     workCount = 0;
                     await Task.Delay(1);
                  }
               }
               else
               {
                  await UploadDirectoryAsync(LocalDirectoryPath, RemoteDirectoryPath, fileEntry.Name, tUnauthorizedAccessFiles, caption);
               }
            }
            // The resume record is dropped only after a run that finished without cancelling, so a
            // cancelled or failed run can be resumed next time.
            if (!CancelTransferring)
            {
               LastTransferringEntry = null;
            }
         }
         catch (FaultException ex)
         {
            mw.TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Error;
            if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
            {
               await MainViewModel.ReconnectAsync();
            }
         }
         catch (Exception ex)
         {
            HException.DebugException(ex, caption, MessageBoxImage.Error);
         }
         finally
         {
            // The background upload tasks started by UploadDirectoryAsync must all finish before
            // the flags are cleared and the remote listing is refreshed. Exceptions from cancelled
            // or failed tasks are swallowed one task at a time, so the rest are still waited on.
            RemoteBusyText = "正在排空并发任务";
            await Task.Run(delegate
            {
               for (int i = 0; i < _maxBlockSizes.Length; i++)
               {//等待无缝传输任务全部完成
                  for (int j = 0; j != _transferringTasks[i].Length; j++)
                  {
                     try
                     {
                        _transferringTasks[i][j]?.Wait();
                     }
                     catch
                     {
                        /*忽略已取消的后台任务抛出的异常*/
                     }
                  }
               }
            });
            RemoteBusyText = null;
            // This is read before LocalBusyText is cleared. It is true only when the run stopped
            // during size calculation, and in that case the refresh and the report are skipped.
            var operated_before = LocalBusyText == "正在计算文件夹大小";
            LocalBusyText = null;
            MainViewModel.SettingsViewModel.IsTransferringFiles = IsTransferringFiles = IsLocalBusy = IsRemoteBusy = false;
            _stopLocalOperation = false;
            mw.TaskbarItemInfo.Description = null;
            mw.TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.None;
            if (CancelTransferring)
            {
               CurrentTransferingEntry = $"已取消{caption}";
            }
            else
            {
               CurrentTransferingEntry = null;
            }
            CancelTransferring = false;
            if (!operated_before)
            {
               await RemoteGoTo(false, false);
               SynchronizeOppositeSelectedEntries.Invoke(false);
               ShowUnauthorizedAccessFilesIfAny(false, tUnauthorizedAccessFiles);
            }
         }
      }

      /// <summary>
      /// Splits files into a serial array of files at least MaxBlockSize long and a parallel array
      /// of smaller ones, and picks a slot index for the parallel part. -1 means everything is sent
      /// serially. More than 100000 files skip the scan and all go parallel on the last slot.
      /// </summary>
      private Tuple<int, FileInfo[], FileInfo[]> DivideFilesThenDeterminSlotIndex(FileInfo[] files)
      {/*时间最坏O(m)-最好O(2n-1) 空间最坏O(2n) m条目数 n_max_block_size_slowly最大块大小*/
         if (!ParallelIntelligently || files.Length <= 1)
         {
            return new Tuple<int, FileInfo[], FileInfo[]>(-1, files, null);
         }
         if (files.Length > Math.Pow(10, 5))
         {
            return new Tuple<int, FileInfo[], FileInfo[]>(_emptySlots.Length - 1, null, files);
         }

         var stopWatch = new Stopwatch();
         stopWatch.Start();
         var largeFiles = new List<FileInfo>();
         var smallFiles = new List<FileInfo>();
         var n_max_block_size_slowly = MainViewModel.MaxBlockSize;
         foreach (var fileInfo in files)
         {//将大文件（不少于单个块大小）和一组多个小文件（小于单个块大小）区分开
            if (fileInfo.Length >= n_max_block_size_slowly)
            {
               largeFiles.Add(fileInfo);
            }
            else
            {
               smallFiles.Add(fileInfo);
            }
         }

         //决定槽位——确定并发量：这两个容量最大的List一起被无缝传输，量越小并发量越少，量越大并发量越大
         int performed_n;
         if (smallFiles.Count == 0)
         {//这个容量最大的List没有小文件
            performed_n = 0;
         }
         else
         {
            // If all small files together take at most 1.5 × MaxBlockSize bytes, they use the last
            // slot.
            var backing_storage = smallFiles.Sum(x => x.Length);
            n_max_block_size_slowly = (int)(MainViewModel.MaxBlockSize * 1.5);
            if (backing_storage <= n_max_block_size_slowly)
            {//每次只读取少量内容占用极少内存，所以每个任务都以最大并发量1运行，最后升降槽位
               performed_n = _emptySlots.Length - 1;
            }
            else
            {//小文件较多则区分大小并安排适合的槽位：2的容量次方 <= 小文件数 < 2的容量次方+1
               // Otherwise the slot is n where 2^(n+1) <= count < 2^(n+2). For example, 5 small
               // files give 4 <= 5 < 8, so n = 1, and 20 files give n = 3.
               performed_n = 0;
               for (; performed_n != _emptySlots.Length; performed_n++)
               {
                  var exponent1 = Math.Pow(2, performed_n + 1);
                  var exponent2 = Math.Pow(2, performed_n + 2);
                  if (exponent1 <= smallFiles.Count && smallFiles.Count < exponent2)
                  {
                     break;
                  }
               }
               // No exponent range matched, for example a single small file (2 > 1) or more files
               // than the slots cover, so the last slot is used.
               if (performed_n == _emptySlots.Length)
               {
                  performed_n = _emptySlots.Length - 1;
               }
            }
         }

         stopWatch.Stop();
         return new Tuple<int, FileInfo[], FileInfo[]>(performed_n, largeFiles.ToArray(), smallFiles.ToArray());
      }

      /// <summary>
      /// Uploads one folder recursively. It creates the remote folder and copies its attributes,
      /// prunes the remote folder when mapping, sends files serially or in parallel, and then
      /// descends into subfolders.
      /// </summary>
      private async Task UploadDirectoryAsync(string localParentDirPath, string remoteParentDirPath, string dirName, List<ServerServiceReference.FileEntryDTO> unauthorizedAccessFiles, string caption)
      {
         var localDirPath = Path.Combine(localParentDirPath, dirName);
         // The trailing backslash marks the resume record as a folder, distinct from a file with
         // the same path.
         CurrentTransferingEntry = localDirPath + '\\';
         if (CurrentTransferingEntry.StartsWith(cVL_Prefix))
         {
            CurrentTransferingEntry = CurrentTransferingEntry.Substring(cVL_Prefix.Length);
         }
         else if (localDirPath.Length > cMaxDirPathLength)
         {
            localDirPath = cVL_Prefix + localDirPath;
         }
         // While resuming, entries are skipped until the recorded one is reached. When not
         // resuming, every entry overwrites the resume record.
         if (TransferFromLastEntry)
         {
            if (LastTransferringEntry.CurrentTransferingEntry == CurrentTransferingEntry)
            {
               TransferFromLastEntry = false;
            }
         }
         else
         {
            LastTransferringEntry = new LastTransferringEntry(LocalDirectoryPath, RemoteDirectoryPath, CurrentTransferingEntry, false, LocalShowHiddenEntries, RemoteShowHiddenEntries);
         }
         var remoteDirPath = Path.Combine(remoteParentDirPath, dirName);
         // The remote folder is created and its attributes set only when this folder is not being
         // skipped.
         if (!TransferFromLastEntry)
         {
            await Task.Run(ResumeTransferringSignal.WaitOne);
            if (CancelTransferring)
            {
               return;
            }
            await Proxy.CreateDirectoryAsync(HSSL.EncryptString<ServerServiceReference.SSLParm>(remoteDirPath));

            var localDirectory = new DirectoryInfo(localDirPath);
            var bm = new ServerServiceReference.SetFileEntryAttributesBM()
            {
               Attributes = localDirectory.Attributes,
               FullPath = remoteDirPath,
            };
            await Proxy.SetFileEntryAttributesAsync(HSSL.EncryptBM<ServerServiceReference.SetFileEntryAttributesBM, ServerServiceReference.SSLParm>(bm));
         }

         // A null result means the run was cancelled during enumeration or deletion. Mapping mode
         // is recognised from the caption text.
         var result = await TryDeleteRemoteEntries(localDirPath, remoteDirPath, unauthorizedAccessFiles, caption.Contains("映射"));
         if (result == null)
         {
            return;
         }
         var (localFiles, localDirectories) = result;

         byte workCount = 0;
         var (slotIndex, serialFiles, parallelFiles) = DivideFilesThenDeterminSlotIndex(localFiles);

         // Parallel uploads finish out of order, so the permillage is hidden (-1) until they have
         // all been queued.
         if (slotIndex != -1)
         {//无缝传输、动态加载、难于追踪进度
            ProgressPermillage = -1;
         }
         if (serialFiles != null)
         {//序列传输文件
            for (int i = 0; i != serialFiles.Length; i++)
            {
               var fileInfo = serialFiles[i];
               await Task.Run(ResumeTransferringSignal.WaitOne);
               if (CancelTransferring)
               {
                  return;
               }
               //显示隐藏文件和隐藏系统文件
               if (!LocalShowHiddenEntries && fileInfo.Attributes.HasFlag(FileAttributes.Hidden))
               {
                  continue;
               }
               if (fileInfo.Attributes.HasFlag(FileAttributes.Hidden) && fileInfo.Attributes.HasFlag(FileAttributes.System))
               {
                  continue;
               }
               var fileEntry = new ServerServiceReference.FileEntryDTO()
               {
                  Attributes = fileInfo.Attributes,
                  Name = fileInfo.Name,
                  Size = fileInfo.Length,
                  CreationTime = fileInfo.CreationTime,
                  LastWriteTime = fileInfo.LastWriteTime,
                  LastAccessTime = fileInfo.LastAccessTime,
               };
               if (!await UploadFileAsync(localDirPath, remoteDirPath, fileEntry, unauthorizedAccessFiles, caption))
               {//一定数量一轮，短暂挂起线程为其他进程空出机会，这将提高UI响应度
                  if (++workCount >= cEntryNumber)
                  {
                     workCount = 0;
                     await Task.Delay(1);
                  }
               }
               else
               {
                  workCount = 0;
               }
            }
         }
         if (parallelFiles != null)
         {//并行传输文件
            for (int i = 0; i != parallelFiles.Length; i++)
            {
               var fileInfo = parallelFiles[i];
               await Task.Run(ResumeTransferringSignal.WaitOne);
               if (CancelTransferring)
               {
                  return;
               }
               //显示隐藏文件和隐藏系统文件
               if (!LocalShowHiddenEntries && fileInfo.Attributes.HasFlag(FileAttributes.Hidden))
               {
                  continue;
               }
               if (fileInfo.Attributes.HasFlag(FileAttributes.Hidden) && fileInfo.Attributes.HasFlag(FileAttributes.System))
               {
                  continue;
               }
               //启动无缝传输
               var localPath = Path.Combine(localDirPath, fileInfo.Name);
               // Files skipped while resuming still add their length to the progress, so the
               // permillage matches the total. The loop yields every cEntryNumber files.
               if (TransferFromLastEntry)
               {
                  if (LastTransferringEntry.CurrentTransferingEntry != localPath)
                  {
                     if (localPath.Length > cMaxFilePathLength && !localPath.StartsWith(cVL_Prefix))
                     {
                        localPath = cVL_Prefix + localPath;
                     }
                     var localFileInfo = new FileInfo(localPath);
                     LocalUpdateTransferringProgress(localFileInfo.Length, caption);
                     if (i % cEntryNumber == 0)
                     {
                        await Task.Delay(1);
                     }
                     continue;
                  }
                  TransferFromLastEntry = false;
               }
               else
               {
                  LastTransferringEntry = new LastTransferringEntry(LocalDirectoryPath, RemoteDirectoryPath, localPath, false, LocalShowHiddenEntries, RemoteShowHiddenEntries);
               }
               // Waiting on the slot's signal is meant to guarantee a free cell in
               // _transferringTasks. If none is found, an exception is thrown rather than a
               // running task being overwritten.
               await Task.Run(_emptySlots[slotIndex].WaitOne);
               int taskIndex = -1;
               for (int j = 0; j != _transferringTasks[slotIndex].Length; j++)
               {
                  if (_transferringTasks[slotIndex][j] == null)
                  {
                     taskIndex = j;
                     break;
                  }
               }
               if (taskIndex == -1)
               {
                  throw new InvalidProgramException($"taskIndex == -1!\r\nlocalDirPath: {localDirPath}\r\nremoteDirPath: {remoteDirPath}\r\ndirName: {dirName}");
               }
               var fileEntry = new ServerServiceReference.FileEntryDTO()
               {
                  Attributes = fileInfo.Attributes,
                  Name = fileInfo.Name,
                  Size = fileInfo.Length,
                  CreationTime = fileInfo.CreationTime,
                  LastWriteTime = fileInfo.LastWriteTime,
                  LastAccessTime = fileInfo.LastAccessTime,
               };
               var parm = new Tuple<int, int, string, string, ServerServiceReference.FileEntryDTO, string, List<ServerServiceReference.FileEntryDTO>>(slotIndex, taskIndex, localDirPath, remoteDirPath, fileEntry, caption, unauthorizedAccessFiles);
               var task = new Task(UploadFileSync, parm);
               // The cell is filled before Start so that the task, identified by slotIndex and
               // taskIndex, finds itself there and the drain loop in LocalUploadAsync can wait on
               // it.
               _transferringTasks[slotIndex][taskIndex] = task;
               task.Start();
            }
         }
         if (slotIndex != -1)
         {//同步、进度可见
            ProgressPermillage = 0;
         }

         // Subfolders are handled after this folder's files, depth first, with the same hidden and
         // system filters as files.
         foreach (var directory in localDirectories)
         {
            await Task.Run(ResumeTransferringSignal.WaitOne);
            if (CancelTransferring)
            {
               return;
            }
            //显示隐藏文件和隐藏系统文件
            if (!LocalShowHiddenEntries && directory.Attributes.HasFlag(FileAttributes.Hidden))
            {
               continue;
            }
            if (directory.Attributes.HasFlag(FileAttributes.Hidden) && directory.Attributes.HasFlag(FileAttributes.System))
            {
               continue;
            }
            await UploadDirectoryAsync(localDirPath, remoteDirPath, directory.Name, unauthorizedAccessFiles, caption);
         }
      }

      /// <summary>
      /// Lists the local folder and, when mapping, deletes remote entries that no longer exist
      /// locally. Files refused by the server are collected in unauthorizedAccessFiles. Returns
      /// null if cancelled. If the remote folder does not exist, nothing is deleted.
      /// </summary>
      private async Task<Tuple<FileInfo[], DirectoryInfo[]>> TryDeleteRemoteEntries(string localDirPath, string remoteDirPath, List<ServerServiceReference.FileEntryDTO> unauthorizedAccessFiles, bool upload_map)
      {//执行删除保证映射的有效性。删除旧数据释放空间，为新数据腾出足够的空间
         // The prefix is added only once, so an already prefixed path is not prefixed again.
         if (localDirPath.Length > cMaxDirPathLength && !localDirPath.StartsWith(cVL_Prefix))
         {
            localDirPath = cVL_Prefix + localDirPath;
         }
         var directoryInfo = new DirectoryInfo(localDirPath);
         FileInfo[] localFiles = null;
         DirectoryInfo[] localDirectories = null;

         var ratio = _totalTransferredSize / _totalTransferringSize * 1000;
         LocalBusyText = $"{ratio:F1}‰";
         RemoteBusyText = "正在获取本地条目";
         // Enumeration runs off the UI thread and waits for the resume signal first, so a paused
         // transfer does not list the folder.
         await Task.Run(delegate
         {
            ResumeTransferringSignal.WaitOne();
            localFiles = directoryInfo.GetFiles();
            localDirectories = directoryInfo.GetDirectories();
         });
         if (CancelTransferring)
         {
            return null;
         }
         if (!upload_map)
         {
            return new Tuple<FileInfo[], DirectoryInfo[]>(localFiles, localDirectories);
         }
         Tuple<List<ServerServiceReference.FileEntryDTO>, List<ServerServiceReference.FileEntryDTO>> tuple;
         try
         {//获取远端条目
            tuple = await ObtainRemoteEntriesAsync(remoteDirPath, null);
         }
         catch (DirectoryNotFoundException)
         {
            return new Tuple<FileInfo[], DirectoryInfo[]>(localFiles, localDirectories);
         }
         // With FileSizeAndModifiedTime, only remote entries older than the newest local write
         // time are deleted. MinValue stands for an empty folder, and in that case no entry is
         // older.
         var latestModifiedTime = DateTime.MinValue;
         if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.FileSizeAndModifiedTime)
         {
            var latestModifiedTimeOfFiles = DateTime.MinValue;
            if (localFiles.Length != 0)
            {
               latestModifiedTimeOfFiles = localFiles.Max(x => x.LastWriteTime);
            }
            var latestModifiedTimeOfDirectories = DateTime.MinValue;
            if (localDirectories.Length != 0)
            {
               latestModifiedTimeOfDirectories = localDirectories.Max(x => x.LastWriteTime);
            }
            latestModifiedTime = latestModifiedTimeOfFiles > latestModifiedTimeOfDirectories ? latestModifiedTimeOfFiles : latestModifiedTimeOfDirectories;
         }
         for (int i = 0; i != tuple.Item1.Count; i++)
         {
            await Task.Run(ResumeTransferringSignal.WaitOne);
            if (CancelTransferring)
            {
               return null;
            }
            RemoteBusyText = $"正在删除远端条目（{i + 1}/{tuple.Item1.Count}）";
            var fileEntry = tuple.Item1[i];
            if (fileEntry.Directory_File)
            {
               // A remote file that still has a local counterpart with the same name is kept. Only
               // names that exist remotely alone are removed.
               if (!localFiles.All(x => x.Name != fileEntry.Name))
               {
                  continue;
               }
               if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.FileSizeAndModifiedTime && !(fileEntry.LastWriteTime < latestModifiedTime))
               {
                  continue;
               }
               var fullPath = Path.Combine(remoteDirPath, fileEntry.Name);
               var parm = HSSL.EncryptBM<ServerServiceReference.DeleteFileEntryBM, ServerServiceReference.SSLParm>(new ServerServiceReference.DeleteFileEntryBM() { FullPath = fullPath, Remove_Delete = true });
               // A null reply means access was refused. The entry is recorded with its full path
               // so that it can be reported at the end.
               if (await Proxy.DeleteFileAsync(parm) == null)
               {//被拒绝访问
                  fileEntry.FullPath = fullPath;
                  lock (unauthorizedAccessFiles)
                  {
                     unauthorizedAccessFiles.Add(fileEntry);
                  }
               }
            }
            else
            {
               if (!localDirectories.All(x => x.Name != fileEntry.Name))
               {
                  continue;
               }
               if (MainViewModel.SettingsViewModel.FileOverwriteComparison == EFileOverwriteComparison.FileSizeAndModifiedTime && !(fileEntry.LastWriteTime < latestModifiedTime))
               {
                  continue;
               }
               var fullPath = Path.Combine(remoteDirPath, fileEntry.Name);
               var parm = HSSL.EncryptBM<ServerServiceReference.DeleteFileEntryBM, ServerServiceReference.SSLParm>(new ServerServiceReference.DeleteFileEntryBM() { FullPath = fullPath, Remove_Delete = true });
               await Proxy.DeleteDirectoryAsync(parm);
            }
         }
         return new Tuple<FileInfo[], DirectoryInfo[]>(localFiles, localDirectories);
      }
   }
}

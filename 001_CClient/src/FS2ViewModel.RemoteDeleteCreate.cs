using C_Client.Properties;
using C_Client.ServerServiceReference;
using Microsoft.Win32;
using System;

using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using Lorrenia.BizComponents;
using Lorrenia.CipherLibrary.CryptoApiWrapper;
using Lorrenia.GUI.Dialogs;
using Lorrenia.Helpers;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;

namespace C_Client
{
    /// <summary>向导2
    /// </summary>
    public partial class FS2ViewModel : ViewModelBase
    {
        /// <summary>显示无权访问的文件（若有）
        /// </summary>
        void ShowUnauthorizedAccessFilesIfAny(bool vLocal_Remote, List<FileEntryDTO> vUnauthorizedAccessFiles)
        {
            // No dialog is shown when every item could be accessed.
            if (vUnauthorizedAccessFiles.Count != 0)
            {
                new UnauthorizedFileEntriesDlg
                {
                    Owner = Application.Current.MainWindow,
                    Local_Remote = vLocal_Remote,
                    FileEntries = vUnauthorizedAccessFiles,
                }.ShowDialog();
            }
        }
        /// <summary>本地移除目录项
        /// </summary>
        async Task LocalRemoveEntriesCommand_Execute(IList selections) => await LocalDeleteEntriesAsync(false, selections);
        /// <summary>本地删除目录项
        /// </summary>
        async Task LocalDeleteEntriesCommand_Execute(IList selections) => await LocalDeleteEntriesAsync(true, selections);
        /// <summary>远端删除目录项（移除到回收站、彻底删除）。不支持进度条
        /// </summary>
        async Task RemoteDeleteEntriesAsync(bool remove_delete, /*false，true*/IList selections)
        {
            // false means move to the server recycle bin and true means delete permanently,
            // matching the two command wrappers below.
            string actionText = remove_delete == false ? "移除" : "删除";
            string caption = actionText + "远端文件（夹）";
            if (selections.Count == 0 && MessageBox.Show("即将" + actionText + "远端目录下的全部文件（夹），确定继续？", caption, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
            {
                return;
            }
            // An empty selection means every entry in the remote directory, and the user has
            // already confirmed this above; otherwise only the selected items are processed.
            IList list = (selections.Count == 0) ? RemoteFileEntries : selections;
            RemoteBusyText = "正在" + caption;
            IsRemoteBusy = true;
            // Clears any earlier stop request so this run is not cut off at once.
            _stopRemoteOperation = false;//停止远端操作
            IsRemoteOperating = true;
            MainWindow mw = (MainWindow)Application.Current.MainWindow;
            mw.TaskbarItemInfo.Description = RemoteBusyText;
            mw.TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Indeterminate;//不确定，双模式-进度条
            List<FileEntryDTO> tUnauthorizedAccessFiles = new List<FileEntryDTO>();
            try
            {
                // Walks backwards because successful deletes remove the entry from
                // RemoteFileEntries, which is also the list being walked when nothing was
                // selected; going from the end keeps the lower indices valid after each removal.
                for (int i = list.Count - 1; i != -1; i--)
                {
                    // The stop flag is checked only between items; a server call already in
                    // progress always finishes.
                    if (_stopRemoteOperation)
                    {
                        break;
                    }
                    FileEntryDTO fileEntry = list[i] as FileEntryDTO;
                    string fullPath = Path.Combine(RemoteDirectoryPath, fileEntry.Name);
                    SSLParm encrypt = HSSL.EncryptBM<DeleteFileEntryBM, SSLParm>(new DeleteFileEntryBM
                    {
                        FullPath = fullPath,
                        Remove_Delete = remove_delete,
                    });
                    // Directory_File is false for a folder and true for a file; folders go through
                    // DeleteDirectoryAsync and are always removed from the view, while files can
                    // come back as unauthorized.
                    if (fileEntry.Directory_File == false)//如果是文件夹，则直接删除
                    {
                        await Proxy.DeleteDirectoryAsync(encrypt);
                        // Drops the cached size for the deleted folder so a later folder with the
                        // same path does not show the old size.
                        RemoteSizesCache.Remove(fullPath);
                        RemoteFileEntries.Remove(fileEntry);
                    }
                    else
                    {
                        bool? result = await Proxy.DeleteFileAsync(encrypt);
                        // A null result from DeleteFileAsync marks a file the user may not access;
                        // the entry stays in the view and is reported in the dialog afterwards
                        // with its full path filled in.
                        if (result == null)
                        {
                            fileEntry.FullPath = fullPath;
                            tUnauthorizedAccessFiles.Add(fileEntry);
                        }
                        else
                        {
                            RemoteFileEntries.Remove(fileEntry);
                        }
                    }
                    for (int j = RemoteClipboard.Count - 1; j != -1; j--)
                    {
                        FileEntryDTO clipboardEntry = RemoteClipboard[j];
                        if (Path.Combine(RemoteCut_CopyDirPath, clipboardEntry.Name) == fullPath)
                        {
                            RemoteClipboard.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
            catch (FaultException ex)
            {
                // The reconnect runs only when ShowFaultException returns true; the loop stops at
                // the first fault either way.
                if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
                {
                    await MainViewModel.ReconnectAsync();
                }
            }
            catch (Exception ex)
            {
                HException.DebugException(ex, caption, MessageBoxImage.Hand);
            }
            finally
            {
                IsRemoteOperating = false;
                IsRemoteBusy = false;
                RemoteBusyText = null;
                _stopRemoteOperation = false;//停止远端操作
                // The taskbar is shared with the local side, so it is reset only when no local
                // operation is still showing progress there.
                if (IsLocalBusy == false)
                {
                    mw.TaskbarItemInfo.Description = RemoteBusyText;
                    mw.TaskbarItemInfo.ProgressState = System.Windows.Shell.TaskbarItemProgressState.None;
                }
                // Runs in finally, so files gathered before a fault or a stop are still reported.
                ShowUnauthorizedAccessFilesIfAny(true, tUnauthorizedAccessFiles);
            }
        }
        /// <summary>远端移除目录项（到服务端回收站）
        /// </summary>
        async Task RemoteRemoveEntriesCommand_Execute(IList selections) => await RemoteDeleteEntriesAsync(false, selections);
        /// <summary>远端删除目录项（彻底删除）
        /// </summary>
        async Task RemoteDeleteEntriesCommand_Execute(IList selections) => await RemoteDeleteEntriesAsync(true, selections);
        /// <summary>是否能够创建远端目录？只要远端目录非空，能据此查询，则可以创建服务端文件（夹）。
        /// </summary>
        bool RemoteCreateDirectoryCommand_CanExecute(object parameter) => string.IsNullOrWhiteSpace(RemoteDirectoryPath) == false;
        /// <summary>创建远端目录
        /// </summary>
        async Task RemoteCreateDirectoryCommand_Execute(object parameter)
        {
            App app = Application.Current as App;
            InputDialog dlg = new InputDialog
            {
                Owner = app.MainWindow,
                Width = 400,
                Height = 110,
                Title = "创建远端目录",
                Question = "请输入新的目录名：",
                MinLength = 1,
            };
            if (dlg.ShowDialog() != true)
            {
                return;
            }
            RemoteBusyText = "正在创建远端目录";
            IsRemoteBusy = true;
            try
            {
                // If the view already lists a folder with this name, the method returns without a
                // message and makes no server call.
                if (RemoteFileEntries.Any(x => x.Directory_File == false && x.Name == dlg.Answer))
                {
                    return;
                }
                string directoryPath = Path.Combine(RemoteDirectoryPath, dlg.Answer);
                SSLParm encrypt = HSSL.EncryptString<SSLParm>(directoryPath);
                // A true result means the folder already existed on the server; the existing item
                // is selected instead of adding a duplicate entry.
                if (await Proxy.CreateDirectoryAsync(encrypt) == true)
                {
                    MessageBox.Show("已有相同目录！", "创建远端目录", MessageBoxButton.OK, MessageBoxImage.Warning);
                    SelectItemsByNames(true, new List<string> { dlg.Answer });
                    // Refreshes the delete command because the selection has changed.
                    RemoteDeleteEntriesCommand.InvalidateCanExecute(true);
                    return;
                }
                int maxOrderNo = (RemoteFileEntries.Count == 0) ? 0 : RemoteFileEntries.Max(x => x.OrderNo);//序号懒查询，假如只查询到第十项时，总共的目录项则有N多，不是这个序号就行
                FileEntryDTO newEntry = new FileEntryDTO
                {
                    OrderNo = maxOrderNo + 1,
                    Attributes = FileAttributes.Directory,
                    Name = dlg.Answer,
                    Size = 0,
                    CreationTime = DateTime.Now,
                    LastWriteTime = DateTime.Now,
                    LastAccessTime = DateTime.Now,
                };
                RemoteFileEntries.Add(newEntry);
                // Creations are recorded for undo only when the server is the local host.
                if (HelperFunctions.IsLocalHost)
                {
                    CreateOperationEntity createOperation = new CreateOperationEntity
                    {
                        Directory_File = false, FullPath = directoryPath,
                    };
                    CreateOperations.Add(createOperation);
                }
                SelectItemsByNames(true, new List<string> { newEntry.Name });
                RemoteDeleteEntriesCommand.InvalidateCanExecute(true);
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
                HException.DebugException(ex, "创建远端目录", MessageBoxImage.Hand);
            }
            finally
            {
                RemoteBusyText = null;
                IsRemoteBusy = false;
            }
        }
        /// <summary>创建远端文件
        /// </summary>
        async Task RemoteCreateFileCommand_Execute(object parameter)
        {
            App app = Application.Current as App;
            InputDialog dlg = new InputDialog
            {
                Owner = app.MainWindow,
                Width = 400,
                Height = 110,
                Title = "创建远端文件",
                Question = "请输入新的文件名：",
                MinLength = 1,
            };
            if (dlg.ShowDialog() != true)
            {
                return;
            }
            RemoteBusyText = "正在创建远端文件";
            IsRemoteBusy = true;
            try
            {
                // The same check as for folders: a file already listed with this name ends the
                // method quietly.
                if (RemoteFileEntries.Any(x => x.Directory_File == true && x.Name == dlg.Answer))
                {
                    return;
                }
                string filePath = Path.Combine(RemoteDirectoryPath, dlg.Answer);
                SSLParm encrypt = HSSL.EncryptString<SSLParm>(filePath);
                // A true result means the file already existed; it is selected and no entry is
                // added.
                if (await Proxy.CreateFileAsync(encrypt) == true)
                {
                    MessageBox.Show("已有相同文件！", "创建远端文件", MessageBoxButton.OK, MessageBoxImage.Warning);
                    SelectItemsByNames(true, new List<string> { dlg.Answer });
                    RemoteDeleteEntriesCommand.InvalidateCanExecute(true);
                    return;
                }
                int maxOrderNo = (RemoteFileEntries.Count == 0) ? 0 : RemoteFileEntries.Max(x => x.OrderNo);//序号懒查询，假如只查询到第十项时，总共的目录项则有N多，不是这个序号就行
                FileEntryDTO newEntry = new FileEntryDTO
                {
                    OrderNo = maxOrderNo + 1,
                    Attributes = FileAttributes.Archive,
                    Name = dlg.Answer,
                    Size = 0,
                    CreationTime = DateTime.Now,
                    LastWriteTime = DateTime.Now,
                    LastAccessTime = DateTime.Now,
                };
                RemoteFileEntries.Add(newEntry);
                // Only local-host creations are kept for undo, with Directory_File true for a
                // file.
                if (HelperFunctions.IsLocalHost)
                {
                    CreateOperationEntity createOperation = new CreateOperationEntity 
                    {
                        Directory_File = true, FullPath = filePath,
                    };
                    CreateOperations.Add(createOperation);
                }
                SelectItemsByNames(true, new List<string> { newEntry.Name });
                RemoteDeleteEntriesCommand.InvalidateCanExecute(true);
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
                HException.DebugException(ex, "创建远端文件", MessageBoxImage.Hand);
            }
            finally
            {
                RemoteBusyText = null;
                IsRemoteBusy = false;
            }
        }
        /// <summary>获取指定表格的选中项目
        /// </summary>
        List<string> GetSelectedItems(bool local_OR_remote)
        {
            List<string> ans = new List<string>();
            // False reads the local grid and true the remote one; drive items give their drive
            // name and every other item is cast to FileEntryDTO, which throws if the item is of a
            // different type.
            foreach (object item in local_OR_remote == false ? GetLocalSelectedItems() : GetRemoteSelectedItems())
            {
                if (item is DriveDTO)
                {
                    DriveDTO driveNode = (DriveDTO)item;
                    ans.Add(driveNode.Name);
                }
                else
                {
                    FileEntryDTO fileEntry = (FileEntryDTO)item;
                    ans.Add(fileEntry.Name);
                }
            }
            return ans;
        }
    }
}

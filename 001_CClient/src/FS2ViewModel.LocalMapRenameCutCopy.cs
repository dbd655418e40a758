/*
 * Covers the local side of the client. It replays a confirmed list of recorded file actions
 * against the server, renames local drives or entries in batches from a numbered pattern, and
 * fills a local clipboard for cut or copy. LocalMapRecentFilesAgainCommand_Execute loads the list
 * and lets the user confirm it, then hands it to LocalMapRecentFilesAsync. That method sizes
 * entries, walks them through Proxy calls or upload helpers, and reports progress through
 * LocalUpdateTransferringProgress. The busy flags, _stopLocalOperation, CancelTransferring and the
 * transfer totals are shared across these methods, and each run resets them in its finally block.
 * Cut and copy record LocalCut_CopyDirPath, which the paste guard compares with the current
 * directory.
 */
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
using C_Client.ServerServiceReference;
using Microsoft.Win32;
using Lorrenia.BizComponents;
using Lorrenia.GUI;
using Lorrenia.GUI.Dialogs;
using Lorrenia.Helpers;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;
using SearchOption = System.IO.SearchOption;

namespace C_Client
{
	public partial class FS2ViewModel : ViewModelBase
	{
		/// <summary>
		/// For Remove entries, Name is the remote path to delete. For Rename and Move entries, Name
		/// is the old path and TargetPath the new one. For Create and Modify entries, Name is the
		/// local source path and TargetPath the remote destination.
		/// </summary>
		private async Task LocalMapRecentFilesAsync(FileEntryDTO[] recentEntries, string targetRoot)
		{
			// Resuming is offered only when the saved record matches both current directories and
			// its Upload_Download flag is false. Choosing Yes also restores the hidden-entry
			// settings that were in force during that run.
			if (LastTransferringEntry != null && LastTransferringEntry.LocalDirectoryPath == LocalDirectoryPath && LastTransferringEntry.RemoteDirectoryPath == RemoteDirectoryPath && LastTransferringEntry.Upload_Download == false)
			{
				var rslt = MessageBox.Show($"上次传输到本地条目“{LastTransferringEntry.CurrentTransferingEntry}”，是否从此条目起继续上传？", "断点续传", MessageBoxButton.YesNo, MessageBoxImage.Question);
				TransferFromLastEntry = rslt == MessageBoxResult.Yes;
				if (TransferFromLastEntry)
				{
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
			var unauthorizedAccessFiles = new List<FileEntryDTO>();
			var sd = MainViewModel.SettingsViewModel;
			// All busy flags are raised together here, and the finally block clears them whichever
			// way the method exits.
			IsLocalBusy = IsRemoteBusy = IsTransferringFiles = sd.IsTransferringFiles = true;
			CancelTransferring = false;
			try
			{
				var calculatingEntries = new List<FileEntryDTO>();
				var remoteCalculatingEntries = new List<FileEntryDTO>();
				// A null Size means the size is not yet known. Create and Modify entries are sized on
				// the local side, and Move entries on the remote side. Remove and Rename entries
				// are never sized here.
				foreach (var recentEntry in recentEntries)
				{
					if (recentEntry.Size == null)
					{
						switch (recentEntry.FileAction.Value)
						{
							case EFileAction.Modify:
							case EFileAction.Create:
								calculatingEntries.Add(recentEntry);
								break;
							case EFileAction.Move:
								remoteCalculatingEntries.Add(recentEntry);
								break;
						}
					}
				}

				if (calculatingEntries.Count != 0)
				{
					LocalBusyText = "正在计算文件（夹）大小";
					mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
					mw.TaskbarItemInfo.Description = LocalBusyText;
					// The list is passed as the task's state object, so sizing runs on the thread
					// pool while the UI stays responsive; the await holds mapping back until sizes
					// are filled in.
					await Task.Factory.StartNew(LocalParallelCalculateSizes, calculatingEntries);
				}
				// A stop request during sizing returns straight into the finally block, which
				// clears _stopLocalOperation again.
				if (_stopLocalOperation) { return; }
				if (remoteCalculatingEntries.Count != 0)
				{
					RemoteBusyText = "正在计算文件（夹）大小";
					mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
					mw.TaskbarItemInfo.Description = RemoteBusyText;
					await Task.Factory.StartNew(RemoteParallelCalculateSizes2, remoteCalculatingEntries);
				}
				if (_stopLocalOperation) { return; }

				LocalBusyText = "正在本地映射最近文件项到远端" + Environment.NewLine + "0‰";
				mw.TaskbarItemInfo.ProgressValue = 0;
				mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Normal;
				mw.TaskbarItemInfo.Description = "正在本地映射（0‰）";
				_totalTransferringSize = _totalTransferredSize = 0;
				// Only known sizes count toward the total, so entries still unsized after
				// calculation add nothing to the progress denominator.
				Array.ForEach(recentEntries, (x) => { if (x.Size != null) { _totalTransferringSize += x.Size.Value; } });

				foreach (var recentEntry in recentEntries)
				{
					// Cancellation is checked once per entry, so an entry already in progress
					// always finishes.
					if (CancelTransferring) { break; }

					string action;
					switch (recentEntry.FileAction)
					{
						case EFileAction.Modify:
						case EFileAction.Create:
							{
								action = "下载";
								break;
							}
						case EFileAction.Remove:
							action = "移除";
							break;
						case EFileAction.Rename:
							action = "重命名";
							break;
						case EFileAction.Move:
							action = "移动";
							break;
						default:
							// Any other action throws, and the general catch below reports it,
							// which ends the whole run.
							throw new NotImplementedException(recentEntry.FileAction.ToString());
					}
					CurrentTransferingEntry = $"{action}：{recentEntry.Name}";

					if (recentEntry.FileAction.Value == EFileAction.Remove)
					{
						var bmParm = HSSL.EncryptBM<DeleteFileEntryBM, SSLParm>(new DeleteFileEntryBM { FullPath = recentEntry.Name, Remove_Delete = true });
						// A Directory_File value of false marks a directory; deleting a directory
						// also drops its cached remote size. A file deletion that returns null is
						// listed as unauthorized, with FullPath set so the list can show the path.
						if (!recentEntry.Directory_File)
						{
							await Proxy.DeleteDirectoryAsync(bmParm);
							if (RemoteSizesCache.ContainsKey(recentEntry.Name))
							{
								RemoteSizesCache.Remove(recentEntry.Name);
							}
						}
						else
						{
							if (await Proxy.DeleteFileAsync(bmParm) == null)
							{
								recentEntry.FullPath = recentEntry.Name;
								unauthorizedAccessFiles.Add(recentEntry);
							}
						}

						// The scan runs backwards so RemoveAt cannot shift entries not yet
						// visited. It stops at the first clipboard item whose combined path equals
						// the removed path.
						for (int i = RemoteClipboard.Count - 1; i != -1; i--)
						{
							var cpEntry = RemoteClipboard[i];
							if (Path.Combine(RemoteCut_CopyDirPath, cpEntry.Name) == recentEntry.Name)
							{
								RemoteClipboard.RemoveAt(i);
								break;
							}
						}
					}
					else if (recentEntry.FileAction.Value == EFileAction.Rename || recentEntry.FileAction.Value == EFileAction.Move)
					{
						// Only directory renames use RenameDirectory, which takes just the last
						// segment of TargetPath. File renames and all moves go through Move_Copy
						// with Move_Copy false.
						if (!recentEntry.Directory_File && recentEntry.FileAction.Value == EFileAction.Rename)
						{
							var renameParm = HSSL.EncryptBM<RenameDirectoryBM, SSLParm>(new RenameDirectoryBM { FullPath = recentEntry.Name, NewName = Path.GetFileName(recentEntry.TargetPath) });
							await Proxy.RenameDirectoryAsync(renameParm);
						}
						else
						{
							var bmObj = new Move_CopyBM { OldPath = recentEntry.Name, NewPath = recentEntry.TargetPath, Move_Copy = false };
							var bmParm = HSSL.EncryptBM<Move_CopyBM, SSLParm>(bmObj);
							if (recentEntry.Directory_File)
							{
								// The result has three states. False records the entry as
								// unauthorized under its TargetPath. Null triggers a check of the
								// new path, and a non-null size there means the target is already
								// present, so the entry is passed over silently. If the size is
								// also null, the source is reported missing and choosing No ends
								// the run.
								var exist = await Proxy.Move_CopyFileAsync(bmParm);
								if (exist == null)
								{
									bmParm = HSSL.EncryptString<SSLParm>(bmObj.NewPath);
									var size = await Proxy.GetFileSizeAsync(bmParm);
									if (size == null)
									{
										var r = MessageBox.Show($"原文件“{bmObj.OldPath}”不存在，无法{action}！继续映射吗？", "本地映射最近文件项到远端", MessageBoxButton.YesNo, MessageBoxImage.Warning);
										if (r == MessageBoxResult.No)
										{
											return;
										}
									}
								}
								else if (exist == false)
								{
									var f = new FileInfo(recentEntry.Name);
									unauthorizedAccessFiles.Add(new FileEntryDTO { OrderNo = recentEntry.OrderNo, Attributes = f.Attributes, FullPath = recentEntry.TargetPath });
								}
							}
							else
							{
								// Directories follow the same three-way handling as files, using
								// directory attributes in place of file size for the existence
								// check.
								var exist = await Proxy.Move_CopyDirectoryAsync(bmParm);
								if (exist == null)
								{
									bmParm = HSSL.EncryptString<SSLParm>(bmObj.NewPath);
									var attributes = await Proxy.GetDirectoryAttributesAsync(bmParm);
									if (attributes == null)
									{
										var r = MessageBox.Show($"原目录“{bmObj.OldPath}”不存在，无法{action}！继续映射吗？", "本地映射最近文件项到远端", MessageBoxButton.YesNo, MessageBoxImage.Warning);
										if (r == MessageBoxResult.No)
										{
											return;
										}
									}
								}
								else if (exist == false)
								{
									var f = new FileInfo(recentEntry.Name);
									unauthorizedAccessFiles.Add(new FileEntryDTO { OrderNo = recentEntry.OrderNo, Attributes = f.Attributes, FullPath = recentEntry.TargetPath });
								}
							}
						}

						// Only moves with a known size advance the progress; removes and renames
						// never do.
						if (recentEntry.FileAction.Value == EFileAction.Move && recentEntry.Size != null)
						{
							LocalUpdateTransferringProgress(recentEntry.Size.Value, "本地映射最近文件项到远端");
						}
					}
					else
					{
						// A Create or Modify entry whose size is still unknown after calculation is
						// treated as a missing source. Choosing No leaves the method, and the
						// finally block then resets the state.
						if (recentEntry.Size == null)
						{
							var fd = !recentEntry.Directory_File ? "目录" : "文件";
							var r = MessageBox.Show($"原{fd}“{recentEntry.Name}”不存在，无法上传！您要继续映射吗？", "本地映射最近文件项到远端", MessageBoxButton.YesNo, MessageBoxImage.Warning);
							if (r == MessageBoxResult.No)
							{
								return;
							}
						}
						else
						{
							// Example: Name D:\a\b.txt and TargetPath E:\r\c.txt give localRoot
							// D:\a, remoteParentDirPath E:\r and a new Name of c.txt. After this
							// the entry no longer holds the local full path.
							var localRoot = Path.GetDirectoryName(recentEntry.Name);
							var remoteParentDirPath = Path.GetDirectoryName(recentEntry.TargetPath);
							recentEntry.Name = Path.GetFileName(recentEntry.TargetPath);
							if (!recentEntry.Directory_File)
							{
								await UploadDirectoryAsync(localRoot, remoteParentDirPath, recentEntry.Name, unauthorizedAccessFiles, "本地映射最近文件项到远端");
							}
							else
							{
								await UploadFileAsync(localRoot, remoteParentDirPath, recentEntry, unauthorizedAccessFiles, "本地映射最近文件项到远端");
							}
						}
					}
				}
				// The saved record is cleared only when the loop ends without cancellation, so a
				// cancelled run leaves it in place for the resume prompt to match next time.
				if (!CancelTransferring)
				{
					LastTransferringEntry = null;
				}
			}
			catch (FaultException ex)
			{
				mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Error;
				// A reconnect is attempted only when ShowFaultException returns true.
				if (HelperFunctions.ShowFaultException(ex, "服务端错误"))
				{
					await MainViewModel.ReconnectAsync();
				}
			}
			catch (Exception ex)
			{
				ex.DebugException("本地映射最近文件项到远端", MessageBoxImage.Error);
			}
			finally
			{
				RemoteBusyText = null;
				// This has to be read before LocalBusyText is cleared. It is true only when the
				// method left while the local sizing text was still showing, and in that case the
				// unauthorized list is not shown.
				var preMappingSize = LocalBusyText == "正在计算文件（夹）大小";
				LocalBusyText = null;
				IsLocalBusy = IsRemoteBusy = IsTransferringFiles = sd.IsTransferringFiles = false;
				_stopLocalOperation = false;
				mw.TaskbarItemInfo.Description = null;
				mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
				if (CancelTransferring)
				{
					CurrentTransferingEntry = "已取消本地映射最近文件项到远端";
				}
				else
				{
					CurrentTransferingEntry = null;
				}
				CancelTransferring = false;

				if (!preMappingSize)
				{
					ShowUnauthorizedAccessFilesIfAny(false, unauthorizedAccessFiles);
				}
			}
		}
		private async Task LocalMapRecentFilesAgainCommand_Execute(object parameters)
		{
			// A null result means loading was abandoned. Otherwise Item1 holds the entries and
			// Item2 the target root.
			var t = await LoadRecentFileEntries("依列表重做映射", false);
			if (t == null)
			{
				return;
			}
			var recentEntries = t.Item1;
			var targetRoot = t.Item2;

			var dlg = new ConfirmMappingOperationsDlg
			{
				Owner = Application.Current.MainWindow,
				RecentFileEntries = recentEntries
			};
			if (!dlg.ShowDialog().GetValueOrDefault())
			{
				return;
			}

			// The entries mapped are those the dialog returns, not the ones loaded, so any edits
			// made in the dialog take effect. The remote view is refreshed afterwards only if a
			// remote directory is open.
			await LocalMapRecentFilesAsync(dlg.RecentFileEntries.ToArray(), targetRoot);
			if (!string.IsNullOrEmpty(RemoteDirectoryPath))
			{
				await RemoteGoTo(false, false);
			}
		}

		private void LocalUpdateTransferringProgress(long fileLength, string caption)
		{
			// BeginInvoke queues the update on the UI thread without waiting, so the totals and
			// the bound texts are changed only on that thread.
			Application.Current.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
			{
				_totalTransferredSize += fileLength;
				var rate = _totalTransferredSize / _totalTransferringSize;
				var permillage = rate * 1000;
				// The progress is shown in permille with one decimal, so a fraction of 0.25 shows
				// as 250.0‰. The taskbar label reads "映射" when the caption contains that word and
				// "上传" otherwise.
				LocalBusyText = string.Format("{0:F1}‰", permillage);
				RemoteBusyText = "正在" + caption;
				var mw = Application.Current.MainWindow as MainWindow;
				var subCaption = caption.Contains("映射") ? "映射" : "上传";
				mw.TaskbarItemInfo.Description = string.Format("正在本地{0}（{1:F1}‰）", subCaption, permillage);
				mw.TaskbarItemInfo.ProgressValue = rate;
			}));
		}

		private bool LocalRenameCommand_CanExecute(IList selections)
		{
			// An empty LocalDirectoryPath means the drive list is showing, so a selected drive is
			// required there; otherwise the directory just has to contain entries.
			return LocalDirectoryPath.Length == 0 ? LocalDrives.SelectedItem != null : LocalFileEntries.Count > 0;
		}
		private async Task LocalRenameCommand_Execute(IList selections)
		{
			var desc = LocalDirectoryPath.Length == 0 ? "磁盘" : "文件（夹）";
			var caption = "重命名本地" + desc;
			// With nothing selected, every drive or every entry in the current directory is
			// renamed.
			var items = LocalDirectoryPath.Length == 0 ? (selections.Count == 0 ? LocalDrives : selections) : (selections.Count == 0 ? LocalFileEntries : selections);
			var anyDirectories = false;
			var anyFiles = false;
			// Directories and files cannot be renamed together; the scan ends at the first drive
			// item or as soon as both kinds have been seen.
			foreach (var item in items)
			{
				if (item is DriveDTO)
				{
					break;
				}
				if (!((FileEntryDTO)item).Directory_File)
				{
					anyDirectories = true;
				}
				else
				{
					anyFiles = true;
				}
				if (anyDirectories && anyFiles)
				{
					break;
				}
			}
			if (anyDirectories && anyFiles)
			{
				MessageBox.Show("不能同时重命名目录和文件！", caption, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			var app = Application.Current as App;
			var dlg = new InputDialog
			{
				Owner = app.MainWindow,
				Width = 400,
				Title = caption,
				Question = "请输入新的名称，文件名应包含后缀名，多个条目以“{0}”占位符为序号；在“0”后补0可设置序号最小位数，如“{0:000}”为最小3位数字：",
				AcceptDefaultAnswer = false,
			};
			dlg.SetIcon("../icons/common/rename.png");
			if (LocalDirectoryPath.Length == 0)
			{
				if (items.Count == 1)
				{
					var driveEntry = (DriveDTO)items[0];
					dlg.Answer = driveEntry.VolumeLabel;
					dlg.SelectLength = dlg.Answer.Length;
				}
				// Volume labels may be 0 to 32 characters long, entry names 1 to 255. For a single
				// file, only the part before the extension is preselected.
				dlg.MinLength = 0;
				dlg.MaxLength = 32;
			}
			else
			{
				if (items.Count == 1)
				{
					var entry = (FileEntryDTO)items[0];
					dlg.Answer = entry.Name;
					dlg.SelectLength = entry.Directory_File ? Path.GetFileNameWithoutExtension(entry.Name).Length : dlg.Answer.Length;
				}
				dlg.MinLength = 1;
				dlg.MaxLength = 255;
			}
			if (!dlg.ShowDialog().GetValueOrDefault())
			{
				return;
			}

			// "{0:" is turned into "{0" before validation so the colon in a format spec does not
			// fail the name check. For example, img{0:00}.jpg is checked as img{000}.jpg.
			var errorMsg = HFile.IsFileTitleValid(dlg.Answer.Replace("{0:", "{0"), desc + "名称");
			if (!string.IsNullOrEmpty(errorMsg))
			{
				MessageBox.Show(errorMsg, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			// Without a placeholder, every item would get the same name.
			if (items.Count > 1 && !dlg.Answer.Contains("{0}") && !dlg.Answer.Contains("{0:"))
			{
				MessageBox.Show("重命名多个" + desc + "时，名称应包含序号占位符！", caption, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			if (LocalDirectoryPath.Length > 0)
			{
				// Checking only the first item is enough, because mixed directories and files were
				// rejected above.
				if (((FileEntryDTO)items[0]).Directory_File)
				{
					if (!dlg.Answer.Contains(".") && MessageBox.Show("您没有输入文件后缀名，确定继续？", caption, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
					{
						return;
					}
				}
			}

			var mw = (MainWindow)app.MainWindow;
			IsLocalBusy = true;
			LocalBusyText = "正在" + caption;
			_stopLocalOperation = false;
			IsLocalOperating = true;
			mw.TaskbarItemInfo.Description = LocalBusyText;
			mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
			var unauthorizedAccessFiles = new List<FileEntryDTO>();
			try
			{
				if (LocalDirectoryPath.Length == 0)
				{
					for (int i = 0; i != items.Count; i++)
					{
						if (_stopLocalOperation)
						{
							break;
						}
						var driveEntry = (DriveDTO)items[i];
						var drive = new DriveInfo(driveEntry.Name);
						// Each item is named with string.Format(answer, i + 1), so with {0:000}
						// the third item becomes 003. Setting DriveInfo.VolumeLabel relabels the
						// real drive, and the DTO is updated to match.
						drive.VolumeLabel = driveEntry.VolumeLabel = string.Format(dlg.Answer, i + 1);
					}
					LocalRefreshDrives();
					// On the local host the remote drive list shows the same machine, so it is
					// refreshed as well.
					if (HelperFunctions.IsLocalHost)
					{
						await RemoteRefreshDrives();
					}
				}
				else
				{
					for (int i = 0; i != items.Count; i++)
					{
						if (_stopLocalOperation)
						{
							break;
						}
						var entry = (FileEntryDTO)items[i];
						var src = Path.Combine(LocalDirectoryPath, entry.Name);
						var dst = Path.Combine(LocalDirectoryPath, string.Format(dlg.Answer, i + 1));
						// When either path exceeds cMaxDirPathLength, both are prefixed with
						// cVL_Prefix. The prefix is stripped again wherever a path is recorded.
						if (src.Length > cMaxDirPathLength || dst.Length > cMaxDirPathLength)
						{
							src = cVL_Prefix + src;
							dst = cVL_Prefix + dst;
						}
						try
						{
							if (entry.Directory_File)
							{
								File.Move(src, dst);
							}
							else
							{
								Directory.Move(src, dst);
							}
							// The DTO name and the MoveOperationEntity are updated only after the
							// move succeeds. OldPath holds the full old path and NewPart only the
							// new name.
							entry.Name = string.Format(dlg.Answer, i + 1);
							var moveOperation = new MoveOperationEntity
							{
								Directory_File = entry.Directory_File,
								OldPath = src.Replace(cVL_Prefix, string.Empty),
								NewPart = entry.Name
							};
							MoveOperations.Add(moveOperation);
						}
						catch (UnauthorizedAccessException)
						{
							if (src.StartsWith(cVL_Prefix))
							{
								src = src.Substring(cVL_Prefix.Length);
							}
							entry.FullPath = src;
							unauthorizedAccessFiles.Add(entry);
						}
						catch (IOException ex)
						{
							ex.DebugException(caption, MessageBoxImage.Error);
							return;
						}
					}
				}
			}
			finally
			{
				IsLocalOperating = false;
				IsLocalBusy = false;
				LocalBusyText = string.Empty;
				_stopLocalOperation = false;
				// The taskbar is reset only when the remote side is idle, so a remote operation's
				// progress display is left intact.
				if (!IsRemoteBusy)
				{
					mw.TaskbarItemInfo.Description = string.Empty;
					mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
				}
				ShowUnauthorizedAccessFilesIfAny(false, unauthorizedAccessFiles);
			}
		}
		private void LocalCut_CopyCommand(IList selections)
		{
			var items = selections.Count == 0 ? LocalFileEntries : selections;
			LocalClipboard.Clear();
			// Directories come first because false sorts before true, and then items follow their
			// list order. Non-FileEntryDTO items are skipped.
			foreach (var item in items.OfType<FileEntryDTO>().OrderBy((x) => x.Directory_File).ThenBy((x) => x.OrderNo))
			{
				LocalClipboard.Add(item);
			}
			LocalCut_CopyDirPath = LocalDirectoryPath;
		}
		private void LocalCutCommand_Execute(IList selections)
		{
			LocalCut_CopyCommand(selections);
			// LocalCut_Copy is false for a cut and true for a copy. The status message always ends
			// the source path with a backslash.
			LocalCut_Copy = false;
			var subPath = LocalCut_CopyDirPath.EndsWith(@"\") ? LocalCut_CopyDirPath : LocalCut_CopyDirPath + @"\";
			CurrentTransferingEntry = $"已从此目录剪切：{subPath}";
		}
		private void LocalCopyCommand_Execute(IList selections)
		{
			LocalCut_CopyCommand(selections);
			LocalCut_Copy = true;
			var subPath = LocalCut_CopyDirPath.EndsWith(@"\") ? LocalCut_CopyDirPath : LocalCut_CopyDirPath + @"\";
			CurrentTransferingEntry = $"已从此目录复制：{subPath}";
		}
		private bool LocalPasteCommand_CanExecute(object parameter)
		{
			// Paste needs a non-empty clipboard, an existing current directory (prefixed when
			// long) and a directory different from the source. The last check is a plain string
			// comparison.
			if (LocalClipboard.Count == 0)
			{
				return false;
			}
			var localPath = LocalDirectoryPath;
			if (localPath.Length > cMaxDirPathLength)
			{
				localPath = cVL_Prefix + localPath;
			}
			if (!Directory.Exists(localPath))
			{
				return false;
			}
			return LocalCut_CopyDirPath != LocalDirectoryPath;
		}
	}
}

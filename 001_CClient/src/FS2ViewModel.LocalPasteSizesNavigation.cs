/*
 * Provides the local pane's commands for this view model: pasting clipboard entries by copy or
 * move, measuring file and folder sizes, stepping through folders and history, choosing sort
 * columns and setting attributes, plus one remote size helper and a remote find guard. Each
 * long-running command sets IsLocalBusy, IsLocalOperating and LocalBusyText, clears
 * _stopLocalOperation, and restores that state in a finally block. Worker loops poll
 * _stopLocalOperation, and the copy helpers report a stop by returning -1. The taskbar progress is
 * shared with the remote side, so it is reset only when IsRemoteBusy is false.
 */
using C_Client.ServerServiceReference;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Lorrenia.Helpers;
using Lorrenia.BizComponents;
using Lorrenia.CRUD;
using Lorrenia.Windows.Base;
using Lorrenia.Windows.Common;
using System.Windows.Shell;
using Lorrenia.GUI;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C_Client
{
	public partial class FS2ViewModel : ViewModelBase
    {
		#region 方法
		#region 本地操作
		/// <summary>
		/// Pastes LocalClipboard into LocalDirectoryPath, copying when LocalCut_Copy is true and
		/// moving otherwise. It counts the files on a worker thread first, then handles the entries
		/// one by one. A running file count passes through Move_CopyDirectory and Move_CopyFile so
		/// the progress text stays numbered across entries. A result of -1 from any step means a
		/// stop and ends the loop. Each finished entry is recorded in CreateOperations or
		/// MoveOperations.
		/// </summary>
		private async Task LocalPasteCommand_Execute(object parameter)
		{
			// The caption is used both as the message box title and in the progress text.
			string caption = (LocalCut_Copy ? "复制" : "移动") + "本地文件（夹）";

			IsLocalBusy = true;
			// A stop left over from an earlier operation is cleared here, so the counting below
			// does not end at once.
			_stopLocalOperation = false;
			IsLocalOperating = true;
            // 任务栏菜单：不确定进度
            var mw = (MainWindow)(Application.Current.MainWindow);
            mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;

			int totalCount = 0;
            List<string> names = new List<string>();
            try
            {
                LocalBusyText = $"正在计数要{(LocalCut_Copy ? "复制" : "移动")}的文件";
                totalCount = await Task.Run(LocalCountPastingFileEntries);
                // A stop during counting ends the paste here. The finally block still resets the
                // busy state, and because totalCount stays -1 it skips the refresh.
                if (totalCount == -1)
                {
                    return;
                }

                LocalBusyText = $"正在{caption}";
                mw.TaskbarItemInfo.Description = LocalBusyText;

                int currentCount = 0;

				for (int i = 0; i != LocalClipboard.Count; ++i)
				{
					// The stop flag is checked between entries. Setting currentCount to -1 keeps
					// the clipboard after the loop, so the same paste can be run again.
					if (_stopLocalOperation)
					{
						currentCount = -1;
						break;
					}

					FileEntryDTO fileEntry = LocalClipboard[i];
					// Names are collected as entries are reached, so the refreshed listing can
					// reselect them, including entries the user chose to skip.
					names.Add(fileEntry.Name);

					string oldFullPath = Path.Combine(LocalCut_CopyDirPath, fileEntry.Name);
					// Compares the first three characters, the drive root. Example: "D:\a" and
					// "D:\b\c" both start with "D:\", so they are on the same disk. Both paths
					// must be at least three characters long.
					bool issameDisk = oldFullPath.Substring(0, 3) == LocalDirectoryPath.Substring(0, 3);
					// The prefix is added only after the disk check, because that check reads the
					// leading characters of the bare path.
					oldFullPath = cVL_Prefix + oldFullPath;
					string dirPath = cVL_Prefix + LocalDirectoryPath;
					string targetFullPath = Path.Combine(dirPath, fileEntry.Name);

					if (!fileEntry.Directory_File) // 目录
					{
						if (LocalCut_Copy) // 复制
						{
							currentCount = await Task.Run(() => { return Move_CopyDirectory(oldFullPath, targetFullPath, LocalCut_Copy, caption, currentCount, totalCount); });
							if (currentCount == -1)
							{
								break;
							}
						}
						else // 移动
						{
							// On the same disk a folder move is a single rename. That is why
							// LocalCountPastingFileEntries counts such a folder as 0 files.
							if (issameDisk)
							{
                                if (Directory.Exists(targetFullPath))
                                {
                                    // If the user keeps the existing target, continue skips this
                                    // entry and no move operation is recorded for it.
                                    if (MessageBox.Show($"目标目录“{targetFullPath.Replace(cVL_Prefix, string.Empty)}”已存在，是否删除它？", caption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                                    {
                                        continue;
                                    }
                                    // The existing target is removed with its contents so that the
                                    // rename below finds the name free.
                                    Directory.Delete(targetFullPath, true);
                                }

                                DirectoryInfo dirInfo = new DirectoryInfo(oldFullPath);
								dirInfo.MoveTo(targetFullPath);
							}
							else
							{
								// Across disks a folder move is a full copy of the tree, then a
								// delete of the source. On a stop the break runs before the
								// delete, so the source stays in place.
								currentCount = await Task.Run(() => { return Move_CopyDirectory(oldFullPath, targetFullPath, LocalCut_Copy, caption, currentCount, totalCount); });
								if (currentCount == -1)
								{
									break;
								}

								Directory.Delete(oldFullPath, true);
							}
						}

						// LocalSizesCache is keyed by bare paths, so the prefix is stripped before
						// the lookup.
						oldFullPath = oldFullPath.Substring(cVL_Prefix.Length);
						// A known folder size follows the folder to its new place. A move also
						// drops the old key, while a copy keeps both. Example: a cached "C:\a\x" =
						// 500, pasted into "D:\b", adds "D:\b\x" = 500.
						if (LocalSizesCache.ContainsKey(oldFullPath))
						{
							long size = LocalSizesCache[oldFullPath];
							if (!LocalCut_Copy) // 移动
							{
								LocalSizesCache.Remove(oldFullPath);
							}

							string newPath = Path.Combine(LocalDirectoryPath, fileEntry.Name);
							LocalSizesCache[newPath] = size;
						}
					}
					else // 文件
					{
						// Files go through Move_CopyFile whatever the disk. It can skip a target
						// that already matches the source.
						FileInfo fileInfo = new FileInfo(oldFullPath);

						currentCount = await Task.Run(() => { return Move_CopyFile(fileInfo, targetFullPath, LocalCut_Copy, caption, currentCount, totalCount); });
						if (currentCount == -1)
						{
							break;
						}
					}

					if (LocalCut_Copy) // 复制
					{
						// Recorded paths have the prefix removed.
						CreateOperationEntity coe = new CreateOperationEntity
						{
							Directory_File = fileEntry.Directory_File,
							FullPath = targetFullPath.Replace(cVL_Prefix, string.Empty),
						};
						CreateOperations.Add(coe);
					}
					else // 移动
					{
						MoveOperationEntity moe = new MoveOperationEntity
						{
							Directory_File = fileEntry.Directory_File,
							OldPath = oldFullPath.Replace(cVL_Prefix, string.Empty),
							NewPart = targetFullPath.Replace(cVL_Prefix, string.Empty),
						};
						MoveOperations.Add(moe);
					}
				}

				// The clipboard is cleared only when the loop ends without a stop, so a finished
				// paste is not repeated by accident.
				if (currentCount != -1)
				{
					LocalClipboard.Clear();
					LocalCut_CopyDirPath = null;
                    CurrentTransferingEntry = null;
				}
			}
			finally
			{
                //操作完毕
                IsLocalBusy = false;
				IsLocalOperating = false;
				LocalBusyText = null;
				_stopLocalOperation = false;

                // The taskbar is shared with the remote side, so it is left as it is while a
                // remote operation is still running.
                if (!IsRemoteBusy)
                {
                    mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                    mw.TaskbarItemInfo.Description = null;
                }

                // The listing is reloaded and the pasted names are reselected. This also happens
                // after a stop during the transfer, since only a stop during counting leaves
                // totalCount at -1.
                if (totalCount != -1)
                {
                    await LocalGoTo(false, false);
                    SelectItemsByNames.Invoke(false, names);
                }
            }
        }

		/// <summary>
		/// Returns the number of files the paste will process, or -1 if a stop was requested. A
		/// file counts 1, and a folder counts its files recursively, leaving out system files on a
		/// copy. A same-disk folder move counts 0 because it is one rename.
		/// </summary>
		private int LocalCountPastingFileEntries()
		{
			int count = 0;

			foreach (FileEntryDTO fileEntry in LocalClipboard)
			{
				if (_stopLocalOperation)
				{
					return -1;
				}

				if (!fileEntry.Directory_File)
				{
					string path = Path.Combine(LocalCut_CopyDirPath, fileEntry.Name);
					// This is the same three-character disk test the paste uses, so both choose
					// the same branch for each folder.
					bool issameDisk = path.Substring(0, 3) == LocalDirectoryPath.Substring(0, 3);
					path = cVL_Prefix + path;
					DirectoryInfo dirInfo = new DirectoryInfo(path);
					int dirFileCount;
					// A same-disk folder move is counted as 0, because the paste handles it as one
					// rename.
					if(LocalCut_Copy == false && issameDisk == true)
					{
						dirFileCount = 0;
					}
					else
					{
						dirFileCount = LocalCountFileEntries(dirInfo);
					}				
					// A stop inside a folder is passed up at once rather than added to the total.
					if (dirFileCount == -1)
					{
						return -1;
					}
					count += dirFileCount;
				}
				else
				{
					++count;
				}
			}

			return count;
		}

		/// <summary>
		/// Counts the files in the tree, leaving out system files on a copy, matching the system
		/// files that Move_CopyDirectory skips. Returns -1 as soon as a stop is seen.
		/// </summary>
		private int LocalCountFileEntries(DirectoryInfo dirInfo)
		{
			int count = 0;

			if(_stopLocalOperation == true)
			{
				return -1;
			}

			// Files at this level are counted first, then each subfolder is counted recursively.
			// The stop flag is checked before every file and every folder.
			FileInfo[] fileInfos = dirInfo.GetFiles();
			foreach (FileInfo fileInfo in fileInfos)
			{
				if (_stopLocalOperation == true)
				{
					return -1;
				}

				if (LocalCut_Copy && (fileInfo.Attributes & FileAttributes.System) == FileAttributes.System) // 跳过系统文件
				{
					continue;
				}

				++count;
			}

			DirectoryInfo[] dirInfos = dirInfo.GetDirectories();
			foreach (DirectoryInfo subDirInfo in dirInfos)
			{
				if (_stopLocalOperation == true)
				{
					return -1;
				}

				int subCount = LocalCountFileEntries(subDirInfo);
				if (subCount == -1)
				{
					return subCount;
				}
				count += subCount;
			}

			return count;
		}

		/// <summary>
		/// Copies or moves the tree under sourceDirPath into targetDirPath, creating target folders
		/// as needed. It returns currentCount advanced by one for each file handled; system files
		/// skipped on a copy are not counted. It returns -1 when a stop is seen on entry or between
		/// items. On a move the source files are moved one by one, and the source folders are left
		/// for the caller to delete.
		/// </summary>
		private int Move_CopyDirectory(string sourceDirPath, string targetDirPath, bool move_copy, string caption, int currentCount, int totalCount)
		{
			if(_stopLocalOperation == true)
			{
				return -1;
			}

			// A trailing backslash marks the entry as a folder in CurrentTransferingEntry, and the
			// prefix is cut off before it is shown.
			string s = sourceDirPath.EndsWith("\\") ? sourceDirPath : (sourceDirPath + "\\");
            CurrentTransferingEntry = s.Substring(cVL_Prefix.Length);

			if (!Directory.Exists(targetDirPath))
			{
				Directory.CreateDirectory(targetDirPath);
			}

			DirectoryInfo dirInfo = new DirectoryInfo(sourceDirPath);

			FileSystemInfo[] fileSystemInfos = dirInfo.GetFileSystemInfos();
			foreach (FileSystemInfo fileSystemInfo in fileSystemInfos)
			{
				if (_stopLocalOperation == true)
				{
					return -1;
				}

				string targetSubPath = Path.Combine(targetDirPath, fileSystemInfo.Name);
				if (fileSystemInfo is FileInfo)
				{
					FileInfo fileInfo = fileSystemInfo as FileInfo;

					// Only a copy skips system files. A move takes them along, because the
					// caller deletes the whole source tree afterwards.
					if (move_copy && (fileInfo.Attributes & FileAttributes.System) == FileAttributes.System) // 跳过系统文件
					{
						continue;
					}

					currentCount = Move_CopyFile(fileInfo, targetSubPath, move_copy, caption, currentCount, totalCount);
				}
				else
				{
					// Subfolders recurse with the running count, so the numbering continues across
					// the whole tree.
					currentCount = Move_CopyDirectory(fileSystemInfo.FullName, targetSubPath, move_copy, caption, currentCount, totalCount);
				}
			}

			return currentCount;
		}

		/// <summary>
		/// Copies or moves one file to targetFilePath and returns currentCount + 1, or -1 if a stop
		/// was requested before it began. A target with the same length and last write time counts
		/// as already present. Nothing is transferred in that case, and on a move the source is
		/// simply deleted.
		/// </summary>
		private int Move_CopyFile(FileInfo sourceFile, string targetFilePath, bool move_copy, string caption, int currentCount, int totalCount)
		{
			if (_stopLocalOperation == true)
			{
				return -1;
			}

			bool needsTransfer = false;

			if (File.Exists(targetFilePath))
			{
				FileInfo targetFile = new FileInfo(targetFilePath);
				// Example: a source of 1,024 bytes and a target of 1,000 bytes differ, so the file
				// is transferred again even though the target exists.
				if (sourceFile.Length != targetFile.Length || sourceFile.LastWriteTime != targetFile.LastWriteTime)
				{
					needsTransfer = true;
				}
				else
				{
					if (move_copy == false)
					{
						File.Delete(sourceFile.FullName);
					}
				}
			}
			else
			{
				needsTransfer = true;
			}

			// Example: currentCount 4 and totalCount 10 show "(5/10)", and the method returns 5.
			// The counter also advances for a skipped file, which keeps it in step with the count
			// made beforehand.
			LocalBusyText = string.Format(
					"正在{0}（{1}/{2}）",
					caption,
					currentCount + 1,
					totalCount);

			if (needsTransfer)
			{
				string t = sourceFile.FullName + " (" + HFile.GetSizeForHumanReading(sourceFile.Length) + ")";
				CurrentTransferingEntry = t.Substring(cVL_Prefix.Length);
				// On a move, a differing target is deleted first, because File.Move is called here
				// without an overwrite option.
				if (move_copy == false)
				{
					if (File.Exists(targetFilePath))
					{
						File.Delete(targetFilePath);
					}

					File.Move(sourceFile.FullName, targetFilePath);
				}
				else
				{
					// A copy overwrites the differing target directly.
					File.Copy(sourceFile.FullName, targetFilePath, true);
				}
				
			}
			else
			{
				// An empty entry clears the display while a matching file is skipped.
				CurrentTransferingEntry = string.Empty;
			}

			++currentCount;

			return currentCount;
		}

		private bool LocalClearClipboardCommand_CanExecute(object parameter)
		{
			return LocalClipboard.Count > 0;
		}

		private void LocalClearClipboardCommand_Execute(object parameter)
		{
			LocalClipboard.Clear();
			// Both values are cleared, so the source folder is forgotten along with the entries.
			LocalCut_CopyDirPath = CurrentTransferingEntry = null;
		}

		/// <summary>
		/// Enabled only when the current folder exists and there is something to measure: the
		/// selection, or the whole listing when nothing is selected. A path longer than
		/// cMaxDirPathLength gets the prefix before the existence check.
		/// </summary>
		private bool LocalCalculateSizesCommand_CanExecute(IList selections)
		{
			string path = LocalDirectoryPath;
			if (path.Length > cMaxDirPathLength)
			{
				path = cVL_Prefix + path;
			}
			if (Directory.Exists(path) == false)
			{
				return false;
			}

			IList list = selections.Count > 0 ? selections : LocalFileEntries;
			if (list.Count == 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Measures the selection, or every listed entry when nothing is selected, on a worker
		/// thread. Any exception is reported through HException.DebugException, and the finally
		/// block restores the busy state. Sizes are written onto the FileEntryDTO objects
		/// themselves.
		/// </summary>
		private async Task LocalCalculateSizesCommand_Execute(IList selections)
		{
			IList selectedItems = (selections.Count > 0) ? selections : LocalFileEntries;
			FileEntryDTO[] fileEntries = selectedItems.OfType<FileEntryDTO>().ToArray();

			IsLocalBusy = true;
			LocalBusyText = "正在计算文件（夹）大小";
			_stopLocalOperation = false;
			IsLocalOperating = true;
			// 任务栏菜单：不确定进度
			var mw = (Application.Current.MainWindow as MainWindow);
			mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;
			mw.TaskbarItemInfo.Description = LocalBusyText;
			try
			{
				// StartNew passes the array as the state object, and LocalParallelCalculateSizes
				// casts it back to a sequence of entries.
				await Task.Factory.StartNew(LocalParallelCalculateSizes, fileEntries);
			}
			catch (Exception ex)
			{
				HException.DebugException(ex, "计算文件（夹）大小", MessageBoxImage.Hand);
			}
			finally
			{
				// 操作完毕
				IsLocalOperating = false;
				IsLocalBusy = false;
				LocalBusyText = null;

				if (!IsRemoteBusy)
				{
					mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
					mw.TaskbarItemInfo.Description = LocalBusyText;
				}
			}
		}

		/// <summary>
		/// Measures the entries in parallel and writes each Size directly: the length for a file,
		/// the recursive total for a folder, or null when the path does not exist. After a stop,
		/// the remaining iterations return at once and leave their sizes unchanged.
		/// </summary>
		private void LocalParallelCalculateSizes(object state)
		{
			Parallel.ForEach(state as IEnumerable<FileEntryDTO>, fileEntry =>
			{
				if (_stopLocalOperation)
				{
					return;
				}

				string path;
				// A name that contains "://" is used as a full path as it stands, and its size is
				// not cached.
				if (!fileEntry.Name.Contains("://"))
				{
					// 本地
					path = Path.Combine(LocalDirectoryPath, fileEntry.Name);
				}
				else
				{
					path = fileEntry.Name;
				}
				string fullPath = cVL_Prefix + path;

				if (!fileEntry.Directory_File)
				{
					DirectoryInfo dirInfo = new DirectoryInfo(fullPath);
					if (dirInfo.Exists)
					{
						fileEntry.Size = CalculateSizeOfLocalDirectory(dirInfo);

						if (fileEntry.Size != null &&
							!fileEntry.Name.Contains("://"))
						{
							// Parallel iterations write the shared cache, so writes are serialized
							// on _localLockObject.
							lock (_localLockObject)
							{
								// The key has no prefix, the same form the paste uses when it
								// carries sizes to a new path.
								LocalSizesCache[path] = fileEntry.Size.Value;
							}
						}
					}
					else
					{
						fileEntry.Size = null;
					}
				}
				else
				{
					FileInfo fileInfo = new FileInfo(fullPath);
					if (fileInfo.Exists)
					{
						fileEntry.Size = fileInfo.Length;
					}
					else
					{
						fileEntry.Size = null;
					}
				}
			});
		}

		/// <summary>
		/// Does the same for remote entries. Each name is passed through HSSL.EncryptString into an
		/// SSLParm, and Proxy then returns a folder or file size according to Directory_File. This
		/// loop also stops on the local stop flag.
		/// </summary>
		private void RemoteParallelCalculateSizes2(object state)
		{
			Parallel.ForEach(state as IEnumerable<FileEntryDTO>, fileEntry =>
			{
				if (_stopLocalOperation)
				{
					return;
				}

				SSLParm ssl = HSSL.EncryptString<SSLParm>(fileEntry.Name);
				if (!fileEntry.Directory_File)
				{
					fileEntry.Size = Proxy.GetDirectorySize(ssl);
				}
				else
				{
					fileEntry.Size = Proxy.GetFileSize(ssl);
				}
			});
		}

		/// <summary>
		/// Adds up file lengths through the whole tree. It returns null on a stop or an unexpected
		/// IO error, -1 when access is denied, and -2 for the IO error tested below. Any of these
		/// from a subfolder ends the whole walk. Example: files of 100 and 200 bytes plus a
		/// subfolder totalling 50 give 350.
		/// </summary>
		private long? CalculateSizeOfLocalDirectory(DirectoryInfo directoryInfo)
		{
			long size = 0;

			try
			{
				FileSystemInfo[] fileSystemInfos = directoryInfo.GetFileSystemInfos();
				foreach (FileSystemInfo fileSystemInfo in fileSystemInfos)
				{
					if (_stopLocalOperation)
					{
						return null;
					}

					if (fileSystemInfo is FileInfo)
					{
						FileInfo fileInfo = fileSystemInfo as FileInfo;
						size += fileInfo.Length;
					}
					else
					{
						long? s = CalculateSizeOfLocalDirectory(fileSystemInfo as DirectoryInfo);
						// -1 from a subfolder means access was denied somewhere below, and -2 a
						// device data error. Either is passed up so the folder gets no partial total.
						if (s == -1 || s == -2)
						{
							return s;
						}
						else
						{
							if(s != null)
							{
								size += s.Value;
							}
							else
							{
								return null;
							}
						}
					}
				}
			}
			catch (UnauthorizedAccessException)
			{
				#region 参考
				/* https://docs.microsoft.com/zh-cn/dotnet/api/system.io.unauthorizedaccessexception
				Exception Condition

				The caller does not have the required permission.

				-or-

				File or directory is marked read-only.

				-or-

				This operation is not supported on the current platform.

				-or-

				Caller attempted to open a hidden file or directory.

				When you try to perform an operation on a file through explicit file access,
				an exception is thrown if you do not have permission. You can handle this exception 
				by confirming the methods available for file access. For example, you can specify 
				try...catch..finally blocks around the functions that are being called. */
				#endregion

				return -1; // 出错则不计算文件夹大小
			}
			catch (IOException ioe)
			{
				/* 参考
				 https://docs.microsoft.com/zh-cn/dotnet/api/system.io.ioexception
				-2147024864 设备上的数据错误。 */
				if(ioe.HResult == -2147024864)
				{
					return -2;
				}
				// Any other IO error is shown to the user, and the size is left unknown.
				HException.DebugException(ioe, "CalculateSizeOfLocalDirectory", MessageBoxImage.Hand);
				return null;
			}

			return size;
		}

		/// <summary>
		/// Enabled only for a drive-letter path such as "C:\a". The empty path, the top level,
		/// cannot go up.
		/// </summary>
		private bool LocalGoUpCommand_CanExecute(object parameter)
		{
			return !string.IsNullOrEmpty(LocalDirectoryPath) &&
				LocalDirectoryPath.Length >= 2 &&
				LocalDirectoryPath[1] == ':';
		}

		private async Task LocalGoUpCommand_Execute(object parameter)
		{
			string oldDirPath = LocalDirectoryPath;

			// Path.GetDirectoryName of "C:\a\b" is "C:\a". For a root such as "C:\" it is null,
			// which becomes the empty top-level path.
			string parentPath = Path.GetDirectoryName(LocalDirectoryPath);
			LocalDirectoryPath = (parentPath == null ? string.Empty : parentPath);

			// If LocalGoTo fails, the old path is put back. The path update is sent in either
			// case.
			bool success = await LocalGoTo(true, LocalSynchronizeRemote);

			if (!success)
			{
				LocalDirectoryPath = oldDirPath;
			}

			UpdateLocalDirectoryPath.Invoke(true);
		}

		private bool LocalGoBackCommand_CanExecute(object parameter)
		{
			// History entries pair a folder path with the names to select there. Going back needs
			// an entry before the current index.
			return LocalDirectoryHistory.Count > 0 &&
				LocalHistoryCurrentIndex > 0;
		}

		private async Task LocalGoBackCommand_Execute(object parameter)
		{
			string orgPath = LocalDirectoryPath;

			Tuple<string, List<string>> tuple = LocalDirectoryHistory[LocalHistoryCurrentIndex - 1];
			LocalDirectoryPath = tuple.Item1;

			bool success = await LocalGoTo(false, LocalSynchronizeRemote);

			if (!success)
			{
				LocalDirectoryPath = orgPath;

				// A history entry that no longer loads is removed, and the index moves down one so
				// it stays on the current entry.
				LocalDirectoryHistory.RemoveAt(LocalHistoryCurrentIndex - 1);
				// On success the index also drops by one, so both branches end with the same
				// decrement. The failed branch, however, has removed the entry it tried.
				--LocalHistoryCurrentIndex;
			}
			else
			{
				--LocalHistoryCurrentIndex;

				SelectItemsByNames(false, tuple.Item2);
			}

			UpdateLocalDirectoryPath.Invoke(true);
		}

		private bool LocalGoForwardCommand_CanExecute(object parameter)
		{
			// Going forward needs an entry after the current index.
			return LocalDirectoryHistory.Count > 0 && LocalHistoryCurrentIndex < LocalDirectoryHistory.Count - 1;
		}

		private async Task LocalGoForwardCommand_Execute(object parameter)
		{
			string orgPath = LocalDirectoryPath;

			Tuple<string, List<string>> tuple = LocalDirectoryHistory[LocalHistoryCurrentIndex + 1];
			LocalDirectoryPath = tuple.Item1;

			bool success = await LocalGoTo(false, LocalSynchronizeRemote);

			if (!success)
			{
				LocalDirectoryPath = orgPath;

				// A failed forward entry is removed, and the index stays where it is, since the
				// removed entry came after it.
				LocalDirectoryHistory.RemoveAt(LocalHistoryCurrentIndex + 1);
			}
			else
			{
				++LocalHistoryCurrentIndex;

				SelectItemsByNames(false, tuple.Item2);
			}

			UpdateLocalDirectoryPath.Invoke(true);
		}

		private bool LocalGoHomeCommand_CanExecute(object parameter)
		{
			return !string.IsNullOrEmpty(LocalDirectoryPath);
		}

		private async Task LocalGoHomeCommand_Execute(object parameter)
		{
			// The empty path is the top level. It is loaded with the same first argument that
			// go-up uses.
			LocalDirectoryPath = string.Empty;
			await LocalGoTo(true, LocalSynchronizeRemote);

			UpdateLocalDirectoryPath.Invoke(true);
		}

		private bool LocalStopOperatingCommand_CanExecute(object parameter)
		{
			return IsLocalOperating;
		}

		/// <summary>
		/// Only sets the flag that the running loops poll. Clearing IsLocalOperating disables this
		/// command at once, and the next operation clears the flag again when it starts.
		/// </summary>
		private void LocalStopOperatingCommand_Execute(object parameter)
		{
			_stopLocalOperation = true;
			IsLocalOperating = false;
		}

		private async Task LocalSortEntriesCommand_Execute(string columnName)
		{
			ArrangeLocalSortingColumns(columnName);

			// After the sort columns change, the listing is reloaded through LocalGoTo.
			await LocalGoTo(false, false);
		}

		/// <summary>
		/// Each click cycles the column's flag from null to false to true and back to null. A
		/// non-null flag adds or updates the column in LocalSortingColumns, and null removes it, so
		/// several columns can be active together. An unknown column name throws
		/// NotImplementedException.
		/// </summary>
		private void ArrangeLocalSortingColumns(string columnName)
		{
			#region 组合排序
			switch (columnName)
			{
				case nameof(FileEntryDTO.OrderNo):

					if (_LocalSortOrderNo == null)
					{
						_LocalSortOrderNo = false;
					}
					else
					{
						if (_LocalSortOrderNo == false)
						{
							_LocalSortOrderNo = true;
						}
						else
						{
							_LocalSortOrderNo = null;
						}
					}
					break;
				case nameof(FileEntryDTO.Name):

					if (_LocalSortName == null)
					{
						_LocalSortName = false;
					}
					else
					{
						if (_LocalSortName == false)
						{
							_LocalSortName = true;
						}
						else
						{
							_LocalSortName = null;
						}
					}
					break;
				case nameof(FileEntryDTO.Size):
					if (_LocalSortSize == null)
					{
						_LocalSortSize = false;
					}
					else
					{
						if (_LocalSortSize == false)
						{
							_LocalSortSize = true;
						}
						else
						{
							_LocalSortSize = null;
						}
					}
					break;
				case nameof(FileEntryDTO.ExtensionName):
					if (_LocalSortExtensionName == null)
					{
						_LocalSortExtensionName = false;
					}
					else
					{
						if (_LocalSortExtensionName == false)
						{
							_LocalSortExtensionName = true;
						}
						else
						{
							_LocalSortExtensionName = null;
						}
					}
					break;
				case nameof(FileEntryDTO.Attributes):
					if (_LocalSortAttributes == null)
					{
						_LocalSortAttributes = false;
					}
					else
					{
						if (_LocalSortAttributes == false)
						{
							_LocalSortAttributes = true;
						}
						else
						{
							_LocalSortAttributes = null;
						}
					}
					break;
				case nameof(FileEntryDTO.LastWriteTime):
					if (_LocalSortLastWriteTime == null)
					{
						_LocalSortLastWriteTime = false;
					}
					else
					{
						if (_LocalSortLastWriteTime == false)
						{
							_LocalSortLastWriteTime = true;
						}
						else
						{
							_LocalSortLastWriteTime = null;
						}
					}
					break;
				default:
					throw new NotImplementedException(columnName);
			}

			bool? sortFlag;
			// This reads back the value that the first switch just set for the same column.
			switch (columnName)
			{
				case nameof(FileEntryDTO.OrderNo):
					sortFlag = _LocalSortOrderNo;
					break;
				case nameof(FileEntryDTO.Name):
					sortFlag = _LocalSortName;
					break;
				case nameof(FileEntryDTO.Size):
					sortFlag = _LocalSortSize;
					break;
				case nameof(FileEntryDTO.ExtensionName):
					sortFlag = _LocalSortExtensionName;
					break;
				case nameof(FileEntryDTO.Attributes):
					sortFlag = _LocalSortAttributes;
					break;
				case nameof(FileEntryDTO.LastWriteTime):
					sortFlag = _LocalSortLastWriteTime;
					break;
				default:
					throw new NotImplementedException(columnName);
			}

			if (sortFlag != null)
			{
				if (LocalSortingColumns.Keys.OfType<string>().Contains(columnName) == false)
				{
					LocalSortingColumns.Add(columnName, sortFlag.Value);
				}
				else
				{
					LocalSortingColumns[columnName] = sortFlag.Value;
				}
			}
			else
			{
				if (LocalSortingColumns.Keys.OfType<string>().Contains(columnName))
				{
					LocalSortingColumns.Remove(columnName);
				}
			}
			#endregion

			// All six sort properties are raised, not only the one for the clicked column.
			OnPropertyChanged(nameof(LocalSortOrderNo));
			OnPropertyChanged(nameof(LocalSortName));
			OnPropertyChanged(nameof(LocalSortSize));
			OnPropertyChanged(nameof(LocalSortExtensionName));
			OnPropertyChanged(nameof(LocalSortAttributes));
			OnPropertyChanged(nameof(LocalSortLastWriteTime));
		}

		/// <summary>
		/// Sets read-only, hidden and archive on the selection, or on every listed entry if nothing
		/// is selected. With exactly one item, the dialog starts from that item's attributes;
		/// otherwise it opens with its own defaults. Cancelling returns before any busy state is
		/// set.
		/// </summary>
		private async Task LocalSetAttributesCommand_Execute(IList selections)
		{
			IList list = selections.Count > 0 ? selections : LocalFileEntries;

			var mw = (MainWindow)Application.Current.MainWindow;

			SetAttributesDlg dlg = new SetAttributesDlg();
			dlg.Owner = mw;
			if (list.Count == 1)
			{
				FileEntryDTO fileEntry = list[0] as FileEntryDTO;
				dlg.IsReadonly = fileEntry.Attributes.HasFlag(FileAttributes.ReadOnly);
				dlg.IsHidden = fileEntry.Attributes.HasFlag(FileAttributes.Hidden);
				dlg.IsArchive = fileEntry.Attributes.HasFlag(FileAttributes.Archive);
			}

			if (dlg.ShowDialog() != true)
			{
				return;
			}

			LocalBusyText = "正在设置本地文件（夹）属性";
			IsLocalBusy = true;
			_stopLocalOperation = false;
			IsLocalOperating = true;
			// 任务栏菜单：不确定进度
			mw.TaskbarItemInfo.Description = LocalBusyText;
			mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.Indeterminate;

			try
			{
				await Task.Run(() =>
				{

					for (int i = 0; i != list.Count; ++i)
					{
						// The stop flag is checked before each item, and items already handled
						// keep their new attributes.
						if (_stopLocalOperation)
						{
							break;
						}

						// Progress text is posted to the UI thread, because this loop runs on a
						// worker thread. The number is copied first, because the loop variable is
						// shared by all iterations.
						int no = i + 1;
						Application.Current.Dispatcher.BeginInvoke(new ThreadStart(delegate
						{
							LocalBusyText = string.Format(
							   "正在{0}（{1}/{2}）",
							   "设置本地文件（夹）属性",
							   no,
							   list.Count);
						}));

						FileEntryDTO fileEntry = list[i] as FileEntryDTO;

						// The path is combined without the prefix, unlike in the paste and size
						// code.
						string path = Path.Combine(LocalDirectoryPath, fileEntry.Name);
						FileSystemInfo fileSystemInfo;
						if(!fileEntry.Directory_File)
						{
							fileSystemInfo = new DirectoryInfo(path);
						}
						else
						{
							fileSystemInfo = new FileInfo(path);
						}

						// Each of the three flags is set or cleared to match the dialog, and the
						// other attribute bits are kept. The code reads .Value, so the dialog is
						// expected to give a value for each flag.
						if (dlg.IsReadonly.Value == true) fileSystemInfo.Attributes = fileSystemInfo.Attributes | FileAttributes.ReadOnly;
						else fileSystemInfo.Attributes = fileSystemInfo.Attributes & ~FileAttributes.ReadOnly;

						if (dlg.IsHidden.Value == true) fileSystemInfo.Attributes = fileSystemInfo.Attributes | FileAttributes.Hidden;
						else fileSystemInfo.Attributes = fileSystemInfo.Attributes & ~FileAttributes.Hidden;

						if (dlg.IsArchive.Value == true) fileSystemInfo.Attributes = fileSystemInfo.Attributes | FileAttributes.Archive;
						else fileSystemInfo.Attributes = fileSystemInfo.Attributes & ~FileAttributes.Archive;

						// The attributes are read back from disk into the entry, so the listing
						// shows what was actually stored.
						fileEntry.Attributes = fileSystemInfo.Attributes;
					}
				});
			}
			catch (Exception ex)
			{
				HException.DebugException(ex, "设置本地文件（夹）属性", MessageBoxImage.Hand);
			}
			finally
			{
				// 操作完毕
				IsLocalOperating = false;
				IsLocalBusy = false;
				LocalBusyText = null;
				_stopLocalOperation = false;

				if (!IsRemoteBusy)
				{
					mw.TaskbarItemInfo.Description = LocalBusyText;
					mw.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
				}
			}
		}
        #endregion
        #region 远程操作
		private bool RemoteFindCommand_CanExecute(object parameter)
		{
			// Enabled only for a drive-letter remote path. Example: "E:\data" passes, while an
			// empty or one-character path fails.
			if (RemoteDirectoryPath.Length < 2 || RemoteDirectoryPath[1] != ':')
			{
				return false;
			}

			return true;
		}
		#endregion

        #endregion
    }
}

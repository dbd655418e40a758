/*
 * A WPF dialog that lists recent file entries, lets the user add entries and then writes the
 * chosen entries to a mapping-rule text file. The caller fills RecentFileEntries, TargetRoot and
 * RecentMappingDays before showing it, because the Loaded handler and the rename and save commands
 * read them. Routed command handlers locate entries in Explorer, copy names and add upload,
 * directory or rename entries from system pickers. The save command turns the chosen entries into
 * "path, tab, marker" lines, optionally merges them with an existing list file, and lets the user
 * reorder them in a window built in code. It then writes the file, records SaveFilePath and can
 * close with DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Media;
using Lorrenia.GUI.Dialogs;
using C_Client.ServerServiceReference;

namespace C_Client
{
	/// <summary>
	/// 映射最近文件项对话框
	/// </summary>
	public partial class MapRecentFileEntriesDlg : Window
	{
		/// <summary>
		/// 最近文件项文件的标题
		/// </summary>
		public const string cRecentFileEntriesFileTitle = "最近文件项";
		/// <summary>
		/// 默认远端根路径的文本
		/// </summary>
		public const string cDefaultTargetRootCaption = "默认远端根路径：";
		/// <summary>
		/// 映射规则的版本
		/// </summary>
		public const string cMappingRuleVersion = "2.1";

		#region 最近文件项
		/// <summary>
		/// Backed by a dependency property so the list view can bind to it; the Loaded handler
		/// dereferences it, so it must be set before the window loads.
		/// </summary>
		public ObservableCollection<FileEntryDTO> RecentFileEntries
		{
			get
			{
				return GetValue(RecentFileEntriesProperty) as ObservableCollection<FileEntryDTO>;
			}
			set
			{
				SetValue(RecentFileEntriesProperty, value);
			}
		}
		public static readonly DependencyProperty RecentFileEntriesProperty =
			DependencyProperty.Register("RecentFileEntries", typeof(ObservableCollection<FileEntryDTO>), typeof(MapRecentFileEntriesDlg), new PropertyMetadata(null));
		#endregion

		/// <summary>
		/// 远端根路径
		/// </summary>
		public string TargetRoot { get; set; }
		/// <summary>
		/// 最近映射天数
		/// </summary>
		public int RecentMappingDays { get; set; }
		/// <summary>
		/// 保存文件路径
		/// </summary>
		public string SaveFilePath { get; private set; }

		public MapRecentFileEntriesDlg()
		{
			InitializeComponent();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// For example, RecentMappingDays 7 and 12 entries append "（最近7天，共12个）" to the title.
			Title += $"（最近{RecentMappingDays}天，共{RecentFileEntries.Count}个）";
		}

		#region 定位、复制
		private void cmdLocateFileEntry_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Returning early leaves CanExecute at its default false; entries whose action is
			// Remove cannot be located.
			if (!IsLoaded || lsvRecentFileEntries.SelectedItem == null) return;
			var FileEntry = (FileEntryDTO)lsvRecentFileEntries.SelectedItem;
			e.CanExecute = FileEntry.FileAction != EFileAction.Remove;
		}
		private void cmdLocateFileEntry_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var FileEntry = (FileEntryDTO)lsvRecentFileEntries.SelectedItem;
			var path = FileEntry.Name;
			// A trailing backslash marks a directory; over-long paths get FS2ViewModel.cVL_Prefix
			// before the backslash is trimmed, using the directory or file length limit
			// accordingly.
			if (path.EndsWith(@"\")) // 是目录
			{
				if (path.Length > FS2ViewModel.cMaxDirPathLength) path = FS2ViewModel.cVL_Prefix + path;
				path = path.TrimEnd('\\');
			} else
			{
				if (path.Length > FS2ViewModel.cMaxFilePathLength) path = FS2ViewModel.cVL_Prefix + path;
			}
			// Existence is chosen by Directory_File rather than by the trailing backslash: true
			// checks for a file, false for a directory.
			var exists = FileEntry.Directory_File ? File.Exists(path) : Directory.Exists(path);
			if (exists)
			{
				// The /select switch opens the containing folder with the entry highlighted.
				Process.Start("explorer.exe", "/select,\"" + path + "\"");
			} else
			{
				MessageBox.Show("文件项不存在！", "定位文件项", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}
		private void cmdOpenParentFolder_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = IsLoaded && lsvRecentFileEntries.SelectedItem != null;
		}
		private void cmdOpenParentFolder_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			string path = ((FileEntryDTO)lsvRecentFileEntries.SelectedItem).Name;
			if (path.EndsWith(@"\")) // 是目录
			{
				if (path.Length > FS2ViewModel.cMaxDirPathLength) path = FS2ViewModel.cVL_Prefix + path;
				path = path.TrimEnd('\\');
			}
			else
			{
				if (path.Length > FS2ViewModel.cMaxFilePathLength) path = FS2ViewModel.cVL_Prefix + path;
			}
			// For a directory this yields its parent, because the trailing backslash was trimmed
			// first: "D:\a\b\" becomes "D:\a\b" and then "D:\a".
			var folder = Path.GetDirectoryName(path);

			if (Directory.Exists(folder))
			{
				Process.Start("explorer.exe", "\"" + folder + "\"");
			}
			else
			{
				MessageBox.Show("父目录不存在！", "打开父目录", MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}
		private void cmdClearSelections_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = IsLoaded && lsvRecentFileEntries.SelectedItems.Count > 0;
		}
		private void cmdClearSelections_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			lsvRecentFileEntries.SelectedItems.Clear();
		}
		private void cmdCopyFileName_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Leaving early keeps CanExecute false when nothing is selected.
			if (!IsLoaded || lsvRecentFileEntries.SelectedItem == null) return;
			e.CanExecute = true;
		}
		private void cmdCopyFileName_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var FileEntry = (FileEntryDTO)lsvRecentFileEntries.SelectedItem;
			string fileName;
			if (FileEntry.Name.EndsWith(@"\"))
			{
				// The trailing backslash is dropped first, otherwise GetFileName would return an
				// empty string for a directory; "D:\a\b\" gives "b".
				fileName = Path.GetFileName(FileEntry.Name.Remove(FileEntry.Name.Length - 1));
			}
			else
			{
				fileName = Path.GetFileName(FileEntry.Name);
			}
			try
			{
				// Clipboard calls can throw; any failure is reported in a message box, and the
				// beep only plays on success.
				Clipboard.Clear();
				Clipboard.SetText(fileName);
				SystemSounds.Beep.Play();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "复制文件名", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
		#endregion

		#region 添加文件项
		private void cmdAddUploadingFile_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The picker's title is taken from the button's caption, so this command expects a
			// Button as its original source.
			var btn = (Button)e.OriginalSource;

			var ofd = new Microsoft.Win32.OpenFileDialog
			{
				CheckFileExists = true,
				CheckPathExists = true,
				Title = (string)btn.Content,
			};
			if (ofd.ShowDialog() != true) return;

			FileEntryDTO FileEntry = null;
			// Each picked file becomes an entry that is added and selected; the last one added is
			// scrolled into view.
			foreach (var file in ofd.FileNames)
			{
				var fi = new FileInfo(file);
				FileEntry = new FileEntryDTO
				{
					Name = file,
					Attributes = fi.Attributes,
					CreationTime = fi.CreationTime,
					LastAccessTime = fi.LastAccessTime,
					LastWriteTime = fi.LastWriteTime,
					Size = fi.Length,
				};
				// Upload entries get their action from InitFileAction, whereas rename entries
				// below set FileAction directly.
				FileEntry.InitFileAction();
				RecentFileEntries.Add(FileEntry);
				lsvRecentFileEntries.SelectedItems.Add(FileEntry);
			}
			lsvRecentFileEntries.ScrollIntoView(FileEntry);
		}
		private void cmdAddMappingDir_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var btn = (Button)e.OriginalSource;

			var fd = new System.Windows.Forms.FolderBrowserDialog
			{
				ShowNewFolderButton = false,
				Description = (string)btn.Content,
				SelectedPath = ProgramSettings.RecentDirectoryPath,
			};
			if (fd.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
			// Paths of three characters or fewer, such as "D:\", are rejected, so a whole drive
			// cannot be added; the remembered folder is updated only after this check.
			if (fd.SelectedPath.Length <= 3) return;
			ProgramSettings.RecentDirectoryPath = fd.SelectedPath;

			var di = new DirectoryInfo(fd.SelectedPath);
			// No Size is set for directories, and the name carries no trailing backslash; the save
			// step adds it when Directory_File is false.
			var FileEntry = new FileEntryDTO
			{
				Name = fd.SelectedPath,
				Attributes = di.Attributes,
				CreationTime = di.CreationTime,
				LastAccessTime = di.LastAccessTime,
				LastWriteTime = di.LastWriteTime,
			};
			FileEntry.InitFileAction();
			RecentFileEntries.Add(FileEntry);
			lsvRecentFileEntries.SelectedItems.Add(FileEntry);
			lsvRecentFileEntries.ScrollIntoView(FileEntry);
		}
		private void cmdAddRenameFile_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var ofd = new Microsoft.Win32.OpenFileDialog
			{
				CheckFileExists = true,
				CheckPathExists = true,
				Title = "添加重命名文件操作",
			};
			if (ofd.ShowDialog() != true) return;

			// The picked file is the one that already carries the new name, and it must lie
			// outside the remote root. The comparison ignores case and stops at a folder boundary.
			if (ofd.FileName.StartsWith(TargetRoot.TrimEnd('\\') + @"\", StringComparison.OrdinalIgnoreCase))
			{
				MessageBox.Show("您可能选错了文件，不应选择远端根路径下的文件！", "添加重命名文件操作", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			// Despite its name, this holds the picked file's current name, and it ends up in
			// TargetPath.
			var oldFileName = Path.GetFileName(ofd.FileName);
			var dlg2 = new InputDialog
			{
				Owner = this,
				Title = "添加重命名文件操作",
				Question = "请输入旧的文件名：",
				Answer = oldFileName,
				AcceptDefaultAnswer = false,
				Height = 100,
				Width = 500,
			};
			// For "report.docx" the dot is at 6, so SelectLength 6 preselects "report" and leaves
			// the extension out.
			var index = oldFileName.LastIndexOf('.');
			if (index != -1) // 如果有扩展名
			{
				dlg2.SelectLength = index;
			}
			if (dlg2.ShowDialog() != true) return;
			// A null result means the typed name is acceptable; any other value is a message
			// explaining why it is not.
			var msg = Lorrenia.GUI.HFile.IsFileTitleValid(dlg2.Answer, "文件标题");
			if (msg != null)
			{
				MessageBox.Show(msg, "添加重命名文件操作", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			var fi = new FileInfo(ofd.FileName);
			// The typed name is placed in the picked file's folder, so Name is the path before
			// renaming and TargetPath is the name written after "│".
			var fullName = Path.Combine(Path.GetDirectoryName(ofd.FileName), dlg2.Answer);
			var FileEntry = new FileEntryDTO
			{
				Name = fullName,
				TargetPath = oldFileName,
				FileAction = EFileAction.Rename,
				Attributes = fi.Attributes,
				CreationTime = fi.CreationTime,
				LastAccessTime = fi.LastAccessTime,
				LastWriteTime = fi.LastWriteTime,
				Size = fi.Length,
			};
			RecentFileEntries.Add(FileEntry);
			lsvRecentFileEntries.SelectedItems.Add(FileEntry);
			lsvRecentFileEntries.ScrollIntoView(FileEntry);
		}
		private void cmdAddRenameDir_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var fd = new System.Windows.Forms.FolderBrowserDialog
			{
				ShowNewFolderButton = false,
				Description = "添加重命名目录操作",
				SelectedPath = ProgramSettings.RecentDirectoryPath,
			};
			if (fd.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
			if (fd.SelectedPath.Length <= 3) return;
			// A backslash is appended to the selection so that choosing the remote root itself
			// also matches: "E:\Backup" becomes "E:\Backup\", which starts with "E:\Backup\".
			if ((fd.SelectedPath + @"\").StartsWith(TargetRoot.TrimEnd('\\') + @"\", StringComparison.OrdinalIgnoreCase))
			{
				MessageBox.Show("您可能选错了目录，不应选择远端根路径下的目录！", "添加重命名目录操作", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			// Unlike the directory-mapping command, the remembered folder is saved only after the
			// remote-root check has passed.
			ProgramSettings.RecentDirectoryPath = fd.SelectedPath;

			var oldDirName = Path.GetFileName(fd.SelectedPath);
			var dlg2 = new InputDialog
			{
				Owner = this,
				Title = "添加重命名目录操作",
				Question = "请输入旧的目录名：",
				Answer = oldDirName,
				AcceptDefaultAnswer = false,
				Height = 100,
				Width = 500,
			};
			if (dlg2.ShowDialog() != true) return;
			var msg = Lorrenia.GUI.HFile.IsFileTitleValid(dlg2.Answer, "目录名");
			if (msg != null)
			{
				MessageBox.Show(msg, "添加重命名目录操作", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			var di = new DirectoryInfo(fd.SelectedPath);
			// The typed old name replaces the last segment of the selected path, giving the
			// directory's path before it was renamed.
			var fullName = Path.Combine(Path.GetDirectoryName(fd.SelectedPath), dlg2.Answer);
			var FileEntry = new FileEntryDTO
			{
				Name = fullName,
				TargetPath = oldDirName,
				FileAction = EFileAction.Rename,
				Attributes = di.Attributes,
				CreationTime = di.CreationTime,
				LastAccessTime = di.LastAccessTime,
				LastWriteTime = di.LastWriteTime,
			};
			RecentFileEntries.Add(FileEntry);
			lsvRecentFileEntries.SelectedItems.Add(FileEntry);
			lsvRecentFileEntries.ScrollIntoView(FileEntry);
		}
		#endregion

		#region 保存为映射规则
		private void cmdSaveToMap_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Saving is only offered when the list holds at least one entry.
			if (!IsLoaded || lsvRecentFileEntries.Items.Count == 0) return;
			e.CanExecute = true;
		}
		private void cmdSaveToMap_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// OverwritePrompt is off because an existing file is handled by the overwrite-or-merge
			// choice below.
			var sfd = new Microsoft.Win32.SaveFileDialog
			{
				Title = "保存最近文件项列表",
				Filter = "文本文件|*.txt|所有文件|*.*",
				DefaultExt = "txt",
				AddExtension = true,
				CheckPathExists = true,
				OverwritePrompt = false,
			};
			if (ProgramSettings.FilenameContainsTimestamp)
			{
				sfd.FileName = cRecentFileEntriesFileTitle + DateTime.Now.ToString(" yyyy-MM-dd_HH-mm-ss") + ".txt";
			}
			else
			{
				sfd.FileName = cRecentFileEntriesFileTitle + ".txt";
			}
			if (sfd.ShowDialog() != true) return;

			var fileDict = new Dictionary<string, string>();
			var fileList = new List<string>();

			// Only the selected entries are saved when there is a selection, otherwise every list
			// item; SelectedItems keeps the order in which items were selected.
			var FileEntries = (lsvRecentFileEntries.SelectedItems.Count == 0) ? lsvRecentFileEntries.Items.OfType<FileEntryDTO>().ToArray() : lsvRecentFileEntries.SelectedItems.OfType<FileEntryDTO>().ToArray();
			foreach (var FileEntry in FileEntries)
			{
				string targetPath;
				// Each marker starts with a space and follows the path after a tab, matching the
				// formats described in the file header.
				if (FileEntry.FileAction == EFileAction.Remove)
				{
					targetPath = " ×";
				}
				else if (FileEntry.FileAction == EFileAction.Rename)
				{
					targetPath = " │ " + FileEntry.TargetPath;
				}
				else if (FileEntry.FileAction == EFileAction.Move)
				{
					targetPath = " → " + FileEntry.TargetPath;
				}
				else // 创建、修改
				{
					targetPath = " *";
				}
				var filename = FileEntry.Name;
				// A trailing backslash marks directories in the file; the duplicate check uses
				// this final key and an ordinal, case-sensitive comparer, so the first entry for a
				// path wins.
				if (!FileEntry.Directory_File) filename += @"\";
				if (!fileDict.ContainsKey(filename)) // 排除重复的项
				{
					fileDict.Add(filename, targetPath);
					fileList.Add(filename);
				}
			}

			if (File.Exists(sfd.FileName))
			{
				// Button index 0 overwrites and index 1 merges; with overwrite nothing is read,
				// and the file is replaced when written below.
				var dlg2 = new SingleSelectionDialog(new SingleSelectionDialogParm("覆 盖", "合 并")
				{
					Owner = this,
					IsModal = true,
					Title = "保存最近文件项列表",
					Width = 200,
					Height = 150,
					Caption = "文件列表已存在，您要覆盖还是合并？",
				});
				if (dlg2.ShowDialog() != true) return;
				if (dlg2.SelectedIndex == 1) // 合并
				{
					var newFileList = new List<string>();
					using (var reader = new StreamReader(sfd.FileName))
					{
						string line;
						while (!reader.EndOfStream)
						{
							line = reader.ReadLine();
							// Blank lines, "# " comment lines and the root line are skipped; every
							// other line is split at tabs into path and marker.
							if (string.IsNullOrEmpty(line)) continue;
							if (line.StartsWith("# ")) continue;
							if (line.StartsWith(cDefaultTargetRootCaption))
							{
								var root = line.Substring(cDefaultTargetRootCaption.Length);
								// A trailing backslash is removed except for a bare drive root, so
								// "E:\Backup\" compares as "E:\Backup" while "D:\" is kept; a
								// different root aborts before anything is written.
								if (root.Length > 3 && root.EndsWith(@"\")) root = root.Remove(root.Length - 1);
								if (!string.Equals(root, TargetRoot, StringComparison.OrdinalIgnoreCase))
								{
									MessageBox.Show("文件列表的远端根路径是“" + root + "”，与当前远端根路径不相同，不能合并。", "保存最近文件项列表", MessageBoxButton.OK, MessageBoxImage.Warning);
									return;
								}
								continue; // 跳过远端根路径这一行
							}

							var items = line.Split('\t');
							// A path already present from the current entries keeps its new
							// marker, and the file's line for it is dropped.
							if (!fileDict.Keys.Contains(items[0])) // 排除重复项
							{
								fileDict.Add(items[0], items[1]);
								newFileList.Add(items[0]);
							}
						}
					}

					// Entries kept from the file go before the new ones: with file lines A and B
					// and new entries B and C, the order becomes A, B, C, with B taking the new
					// marker.
					fileList.InsertRange(0, newFileList);
				}
			}

			// Cancelling the preview abandons the save; any reordering done there has already been
			// applied to fileList in place.
			if (!ShowFileList(fileList, fileDict, "保存最近文件项列表")) return;

			// The root is written with a trailing backslash; the TargetRoot property itself is left
			// unchanged, so a later merge into the same file still matches it.
			var targetRoot = TargetRoot.EndsWith(@"\") ? TargetRoot : TargetRoot + @"\";

			// The header is written verbatim and ends with the root line, which a later merge
			// reads back and compares.
			var head = "# 最近文件项列表规则 v" + cMappingRuleVersion + @"
# 格式：以“\”结尾的原路径是目录路径；
# 创建或修改（跨端操作）：[本地路径]\t *
# 删除（单端操作）：[原路径]\t ×
# 重命名（单端操作）：[原路径]\t │ [新名称]
# 移动（单端操作）：[原路径]\t → [新路径]

# 跨端操作时，远端路径由远端根路径替换本地路径的盘符后得到。
# 跨端操作从本地映射到远端时，会映射到当前远端目录下，因此要求远端目录不空。
# 跨端操作从远端映射到本地时，如果当前本地目录不空，会用当前本地目录替换本地路径的盘符部分，否则使用原本地路径。
# 单端操作从本地映射到远端时，用远端根路径替换所有原路径的盘符部分，目标部分保持不变。此时原路径位于远端，本地部分比远端部分新。
# 单端操作从远端映射到本地时，如果当前本地目录为空，则保持原路径，否则用本地目录替换原路径的盘符部分。此时原路径位于本地，远端部分比本地部分新。

" + cDefaultTargetRootCaption + targetRoot;
			var fileEntryDictLines = new List<string>();
			foreach (var item in fileList)
			{
				var line = string.Join("\t", item, fileDict[item]);
				fileEntryDictLines.Add(line);
			}
			// Lines are joined with no trailing newline and placed after the header on a new line.
			var text = string.Join(Environment.NewLine, fileEntryDictLines);
			text = head + Environment.NewLine + text;
			if (File.Exists(sfd.FileName)) File.Delete(sfd.FileName);
			File.WriteAllText(sfd.FileName, text);
			// SaveFilePath is set as soon as the file is written, even if the user then cancels;
			// setting DialogResult closes a dialog opened with ShowDialog.
			SaveFilePath = sfd.FileName;
			if (MessageBox.Show("保存成功！开始映射？", "保存最近文件项列表", MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.Cancel) return;
			DialogResult = true;
		}
		/// <summary>
		/// 显示文件列表
		/// </summary>
		private bool ShowFileList(List<string> fileList, Dictionary<string, string> fileDict, string caption)
		{
			var dialog = new Window
			{
				Owner = this,
				Title = caption,
				Width = 800,
				Height = 800,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
			};
			// A resource reference makes the background follow the "WindowBrush" resource,
			// including later changes to that resource.
			dialog.SetResourceReference(BackgroundProperty, "WindowBrush");

			var lbl = new Label
			{
				Content = $"即将按以下顺序映射{fileList.Count}个文件项，确定继续？",
			};
			var listBox = new ListBox
			{
				Background = lsvRecentFileEntries.Background,
			};
			foreach (var filename in fileList)
			{
				var target = filename + "\t" + fileDict[filename];
				listBox.Items.Add(target);
			}
			// Styles are looked up by type in the application resources; each lookup yields null
			// when no such style is defined.
			listBox.ItemContainerStyle = Application.Current.TryFindResource(typeof(ListBoxItem)) as Style;
			listBox.Style = Application.Current.TryFindResource(typeof(ListBox)) as Style;

			var panel = new UniformGrid
			{
				Columns = 4,
				Margin = new Thickness(0, 10, 0, 0),
			};
			var btnStyle = Application.Current.TryFindResource(typeof(Button)) as Style;
			var btnMoveUp = new Button { Style = btnStyle, Content = "上移(_U)", IsEnabled = false };
			btnMoveUp.Click += (o, a) =>
			{
				var index = listBox.SelectedIndex;
				// Index -1 (no selection) and index 0 both stop here; the display list and
				// fileList are then changed at the same positions.
				if (index <= 0) return;

				var item = (string)listBox.SelectedItem;
				listBox.Items.RemoveAt(index);
				listBox.Items.Insert(index - 1, item);
				listBox.SelectedIndex = index - 1;
				listBox.Focus();

				item = fileList[index];
				fileList.RemoveAt(index);
				fileList.Insert(index - 1, item);
			};
			var btnMoveDown = new Button { Style = btnStyle, Content = "下移(_D)", IsEnabled = false };
			btnMoveDown.Click += (o, a) =>
			{
				var index = listBox.SelectedIndex;
				// The last item cannot move down; the buttons are disabled whenever there is no
				// selection, so index -1 does not reach the removal.
				if (index == listBox.Items.Count - 1) return;

				var item = (string)listBox.SelectedItem;
				listBox.Items.RemoveAt(index);
				listBox.Items.Insert(index + 1, item);
				listBox.SelectedIndex = index + 1;
				listBox.Focus();

				item = fileList[index];
				fileList.RemoveAt(index);
				fileList.Insert(index + 1, item);
			};
			listBox.SelectionChanged += (o, a) =>
			{
				if (listBox.SelectedIndex == -1)
				{
					btnMoveUp.IsEnabled = false;
					btnMoveDown.IsEnabled = false;
					return;
				}
				// Up is enabled for any row but the first, down for any row but the last.
				btnMoveUp.IsEnabled = listBox.SelectedIndex > 0;
				btnMoveDown.IsEnabled = listBox.SelectedIndex < listBox.Items.Count - 1;
			};
			// IsDefault and IsCancel bind Enter and Esc to these buttons; setting DialogResult
			// closes the preview window.
			var btnOk = new Button { Style = btnStyle, Content = "确定(_O)", IsDefault = true };
			btnOk.Click += (o, a) => dialog.DialogResult = true;
			var btnCancel = new Button { Style = btnStyle, Content = "取消(_C)", IsCancel = true };
			btnCancel.Click += (o, a) => dialog.DialogResult = false;
			panel.Children.Add(btnMoveUp);
			panel.Children.Add(btnMoveDown);
			panel.Children.Add(btnOk);
			panel.Children.Add(btnCancel);

			var dockPanel = new DockPanel
			{
				LastChildFill = true,
				Margin = new Thickness(10, 5, 10, 10),
			};
			// Label and buttons are docked first, so the list box, added last, fills the remaining
			// space through LastChildFill.
			DockPanel.SetDock(lbl, Dock.Top);
			DockPanel.SetDock(panel, Dock.Bottom);
			dockPanel.Children.Add(lbl);
			dockPanel.Children.Add(panel);
			dockPanel.Children.Add(listBox);
			dialog.Content = dockPanel;
			return dialog.ShowDialog() == true;
		}
		#endregion

	}
}

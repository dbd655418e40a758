using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using C_Client.ServerServiceReference;
using Lorrenia.GUI.Dialogs;
using Lorrenia.Helpers;

namespace C_Client
{
    /// <summary>
    /// 文件传输页面：左为本地、右为远端，两边各有驱动器列表和目录条目列表，底部为传输进度
    /// </summary>
    public partial class FS2View : UserControl
    {
        #region 属性
        private FS2ViewModel ViewModel { get; set; }
        #endregion

        public FS2View()
        {
            InitializeComponent();
        }

        #region UserControl
        private async void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // 只加载一次：视图模型的View_Loaded与SaveSettings须成对调用
            Loaded -= UserControl_Loaded;

            ViewModel = DataContext as FS2ViewModel;

            // 恢复列宽（列1为名称，列2为大小，列3为扩展名，列4为属性）
            RestoreColumnWidth(dgdLocalEntries.Columns[1], ProgramSettings.FS2LocalNameColWidth);
            RestoreColumnWidth(dgdLocalEntries.Columns[2], ProgramSettings.FS2LocalSizeColWidth);
            RestoreColumnWidth(dgdLocalEntries.Columns[3], ProgramSettings.FS2LocalExtNameColWidth);
            RestoreColumnWidth(dgdLocalEntries.Columns[4], ProgramSettings.FS2LocalAttrColWidth);
            RestoreColumnWidth(dgdRemoteEntries.Columns[1], ProgramSettings.FS2RemoteNameColWidth);
            RestoreColumnWidth(dgdRemoteEntries.Columns[2], ProgramSettings.FS2RemoteSizeColWidth);
            RestoreColumnWidth(dgdRemoteEntries.Columns[3], ProgramSettings.FS2RemoteExtNameColWidth);
            RestoreColumnWidth(dgdRemoteEntries.Columns[4], ProgramSettings.FS2RemoteAttrColWidth);

            #region 视图模型调用的委托
            ViewModel.UpdateLocalDirectoryPath = caretToEnd => UpdateDirectoryPath(txtLocalDirectoryPath, ViewModel.LocalDirectoryPath, caretToEnd);
            ViewModel.UpdateRemoteDirectoryPath = caretToEnd => UpdateDirectoryPath(txtRemoteDirectoryPath, ViewModel.RemoteDirectoryPath, caretToEnd);
            ViewModel.GetLocalSelectedItems = () => ShownGrid(false).SelectedItems;
            ViewModel.GetRemoteSelectedItems = () => ShownGrid(true).SelectedItems;
            ViewModel.SynchronizeOppositeSelectedEntries = SynchronizeOppositeSelectedEntries;
            ViewModel.SelectItemsByNames = SelectItemsByNames;
            ViewModel.ScrollFileEntryIntoView = (local_remote, fileEntry) => (local_remote ? dgdRemoteEntries : dgdLocalEntries).ScrollIntoView(fileEntry);
            ViewModel.FocusDataGrid = local_remote => ShownGrid(local_remote).Focus();
            // 驱动器列表只在路径为空时显示，此时才需重新列出
            ViewModel.LocalRefreshDrives = () =>
            {
                if (string.IsNullOrEmpty(ViewModel.LocalDirectoryPath))
                    ViewModel.LocalGoTo(false, false);
            };
            ViewModel.RemoteRefreshDrives = () => string.IsNullOrEmpty(ViewModel.RemoteDirectoryPath) ? ViewModel.RemoteGoTo(false, false) : Task.FromResult(true);
            #endregion

            // 列出驱动器时显示驱动器表格，列出目录条目时显示条目表格
            ViewModel.LocalDrives.CollectionChanged += (s, args) => { if (args.Action == NotifyCollectionChangedAction.Reset) ShowDrives(false, true); };
            ViewModel.LocalFileEntries.CollectionChanged += (s, args) => { if (args.Action == NotifyCollectionChangedAction.Reset) ShowDrives(false, false); };
            ViewModel.RemoteDrives.CollectionChanged += (s, args) => { if (args.Action == NotifyCollectionChangedAction.Reset) ShowDrives(true, true); };
            ViewModel.RemoteFileEntries.CollectionChanged += (s, args) => { if (args.Action == NotifyCollectionChangedAction.Reset) ShowDrives(true, false); };
            ShowDrives(false, string.IsNullOrEmpty(ViewModel.LocalDirectoryPath));
            ShowDrives(true, string.IsNullOrEmpty(ViewModel.RemoteDirectoryPath));

            txtLocalDirectoryPath.Text = ViewModel.LocalDirectoryPath;
            txtRemoteDirectoryPath.Text = ViewModel.RemoteDirectoryPath;

            try
            {
                await ViewModel.View_Loaded();
            }
            catch (Exception ex)
            {
                HException.DebugException(ex, "文件传输", MessageBoxImage.Error);
            }
        }

        public void SaveSettings()
        {
            // 保存列宽
            ProgramSettings.FS2LocalNameColWidth = (float)dgdLocalEntries.Columns[1].ActualWidth;
            ProgramSettings.FS2LocalSizeColWidth = (float)dgdLocalEntries.Columns[2].ActualWidth;
            ProgramSettings.FS2LocalExtNameColWidth = (float)dgdLocalEntries.Columns[3].ActualWidth;
            ProgramSettings.FS2LocalAttrColWidth = (float)dgdLocalEntries.Columns[4].ActualWidth;
            ProgramSettings.FS2RemoteNameColWidth = (float)dgdRemoteEntries.Columns[1].ActualWidth;
            ProgramSettings.FS2RemoteSizeColWidth = (float)dgdRemoteEntries.Columns[2].ActualWidth;
            ProgramSettings.FS2RemoteExtNameColWidth = (float)dgdRemoteEntries.Columns[3].ActualWidth;
            ProgramSettings.FS2RemoteAttrColWidth = (float)dgdRemoteEntries.Columns[4].ActualWidth;

            ViewModel.SaveSettings();
        }

        private static void RestoreColumnWidth(DataGridColumn column, float width)
        {
            if (width != 0)
                column.Width = width;
        }
        #endregion

        #region 委托的实现
        private static void UpdateDirectoryPath(TextBox textBox, string path, bool caretToEnd)
        {
            textBox.Text = path;
            if (caretToEnd)
                textBox.CaretIndex = textBox.Text.Length;
        }

        /// <summary>
        /// 当前显示的表格（false本地，true远端）
        /// </summary>
        private DataGrid ShownGrid(bool local_remote)
        {
            if (!local_remote)
                return dgdLocalDrives.Visibility == Visibility.Visible ? dgdLocalDrives : dgdLocalEntries;
            return dgdRemoteDrives.Visibility == Visibility.Visible ? dgdRemoteDrives : dgdRemoteEntries;
        }

        private void ShowDrives(bool local_remote, bool drives_entries)
        {
            DataGrid drivesGrid = local_remote ? dgdRemoteDrives : dgdLocalDrives;
            DataGrid entriesGrid = local_remote ? dgdRemoteEntries : dgdLocalEntries;
            drivesGrid.Visibility = drives_entries ? Visibility.Visible : Visibility.Collapsed;
            entriesGrid.Visibility = drives_entries ? Visibility.Collapsed : Visibility.Visible;
            // 重命名作用于当前显示的表格中的所选项（驱动器或目录条目）
            (local_remote ? btnRemoteRename : btnLocalRename).CommandParameter = ShownGrid(local_remote).SelectedItems;
        }

        /// <summary>
        /// 在一边的表格中选中名称在列表中的项（false本地，true远端）
        /// </summary>
        private void SelectItemsByNames(bool local_remote, List<string> names)
        {
            DataGrid grid = ShownGrid(local_remote);
            grid.SelectedItems.Clear();
            if (names == null)
                return;
            foreach (DiskEntryDTO item in grid.Items.OfType<DiskEntryDTO>())
            {
                if (names.Contains(item.Name))
                    grid.SelectedItems.Add(item);
            }
            if (grid.SelectedItems.Count != 0)
                grid.ScrollIntoView(grid.SelectedItems[0]);
        }

        /// <summary>
        /// 按一边（false本地，true远端）所选的条目名称，选中另一边的同名条目
        /// </summary>
        private void SynchronizeOppositeSelectedEntries(bool local_remote)
        {
            List<string> names = (local_remote ? dgdRemoteEntries : dgdLocalEntries).SelectedItems.OfType<FileEntryDTO>().Select(x => x.Name).ToList();
            SelectItemsByNames(!local_remote, names);
        }
        #endregion

        #region 本地
        private async void txtLocalDirectoryPath_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
                return;
            await LocalGoToAsync(txtLocalDirectoryPath.Text.Trim());
        }

        /// <summary>
        /// 跳转到本地目录，失败则恢复原路径
        /// </summary>
        private async Task LocalGoToAsync(string path)
        {
            string oldPath = ViewModel.LocalDirectoryPath;
            ViewModel.LocalDirectoryPath = path;
            if (!await ViewModel.LocalGoTo(true, ViewModel.LocalSynchronizeRemote))
                ViewModel.LocalDirectoryPath = oldPath;
            ViewModel.UpdateLocalDirectoryPath(true);
        }

        private async void cmbLocalDirectoryHistory_DropDownClosed(object sender, EventArgs e)
        {
            int index = cmbLocalDirectoryHistory.SelectedIndex;
            if (index == -1 || index == ViewModel.LocalHistoryCurrentIndex)
                return;
            // 与后退、前进相同：成功则移动历史记录位置并恢复当时的所选项
            Tuple<string, List<string>> tuple = ViewModel.LocalDirectoryHistory[index];
            string oldPath = ViewModel.LocalDirectoryPath;
            ViewModel.LocalDirectoryPath = tuple.Item1;
            if (await ViewModel.LocalGoTo(false, ViewModel.LocalSynchronizeRemote))
            {
                ViewModel.LocalHistoryCurrentIndex = index;
                SelectItemsByNames(false, tuple.Item2);
            }
            else
            {
                ViewModel.LocalDirectoryPath = oldPath;
                cmbLocalDirectoryHistory.SetCurrentValue(Selector.SelectedIndexProperty, ViewModel.LocalHistoryCurrentIndex);
            }
            ViewModel.UpdateLocalDirectoryPath(true);
        }

        private async void chbLocalShowHiddenEntries_Click(object sender, RoutedEventArgs e)
        {
            await ViewModel.LocalGoTo(false, false);
        }

        private async void cmbLocalFavorites_DropDownClosed(object sender, EventArgs e)
        {
            FavoriteDirectoryEntity fav = ViewModel.LocalFavorites.SelectedItem;
            if (fav != null && fav.Path != ViewModel.LocalDirectoryPath)
                await LocalGoToAsync(fav.Path);
        }

        private void tgbLocalFavorite_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.IsLocalFavorite)
            {
                ViewModel.LocalRemoveFavorite();
                ViewModel.IsLocalFavorite = false;
            }
            else if (!string.IsNullOrEmpty(ViewModel.LocalDirectoryPath))
            {
                string title = AskFavoriteTitle(ViewModel.LocalDirectoryPath, "收藏本地目录");
                if (title != null)
                {
                    ViewModel.LocalAddFavorite(title);
                    ViewModel.IsLocalFavorite = true;
                }
            }
            // 按钮的选中状态始终跟随视图模型
            tgbLocalFavorite.GetBindingExpression(ToggleButton.IsCheckedProperty).UpdateTarget();
        }

        private void dgdLocalDrives_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.LocalRenameCommand.InvalidateCanExecute();
        }

        private async void dgdLocalDrives_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (IsRowDoubleClick(sender, e) && dgdLocalDrives.SelectedItem is DriveDTO drive)
                await LocalGoToAsync(drive.Name);
        }

        private void dgdLocalEntries_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.LocalTotalSelectedSize = TotalSelectedSize(dgdLocalEntries.SelectedItems);
            ViewModel.LocalUploadCommand.InvalidateCanExecute();
            ViewModel.LocalRemoveEntriesCommand.InvalidateCanExecute();
            ViewModel.LocalCalculateSizesCommand.InvalidateCanExecute();
        }

        private async void dgdLocalEntries_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // 双击目录进入该目录
            if (IsRowDoubleClick(sender, e) && dgdLocalEntries.SelectedItem is FileEntryDTO fileEntry && !fileEntry.Directory_File)
                await LocalGoToAsync(Path.Combine(ViewModel.LocalDirectoryPath, fileEntry.Name));
        }

        private void dgdLocalEntries_Sorting(object sender, DataGridSortingEventArgs e)
        {
            // 排序由视图模型组合排序后重新列出
            e.Handled = true;
            ViewModel.LocalSortEntriesCommand.Execute(e.Column.SortMemberPath);
        }
        #endregion

        #region 远端
        private async void txtRemoteDirectoryPath_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
                return;
            await RemoteGoToAsync(txtRemoteDirectoryPath.Text.Trim());
        }

        /// <summary>
        /// 跳转到远端目录，失败则恢复原路径
        /// </summary>
        private async Task RemoteGoToAsync(string path)
        {
            string oldPath = ViewModel.RemoteDirectoryPath;
            ViewModel.RemoteDirectoryPath = path;
            if (!await ViewModel.RemoteGoTo(true, ViewModel.RemoteSynchronizeLocal))
                ViewModel.RemoteDirectoryPath = oldPath;
            ViewModel.UpdateRemoteDirectoryPath(true);
        }

        private async void cmbRemoteDirectoryHistory_DropDownClosed(object sender, EventArgs e)
        {
            int index = cmbRemoteDirectoryHistory.SelectedIndex;
            if (index == -1 || index == ViewModel.RemoteHistoryCurrentIndex)
                return;
            Tuple<string, List<string>> tuple = ViewModel.RemoteDirectoryHistory[index];
            string oldPath = ViewModel.RemoteDirectoryPath;
            ViewModel.RemoteDirectoryPath = tuple.Item1;
            if (await ViewModel.RemoteGoTo(false, ViewModel.RemoteSynchronizeLocal))
            {
                ViewModel.RemoteHistoryCurrentIndex = index;
                SelectItemsByNames(true, tuple.Item2);
            }
            else
            {
                ViewModel.RemoteDirectoryPath = oldPath;
                cmbRemoteDirectoryHistory.SetCurrentValue(Selector.SelectedIndexProperty, ViewModel.RemoteHistoryCurrentIndex);
            }
            ViewModel.UpdateRemoteDirectoryPath(true);
        }

        private async void chbRemoteShowHiddenEntries_Click(object sender, RoutedEventArgs e)
        {
            await ViewModel.RemoteGoTo(false, false);
        }

        private async void cmbRemoteFavorites_DropDownClosed(object sender, EventArgs e)
        {
            FavoriteDirectoryEntity fav = ViewModel.RemoteFavorites.SelectedItem;
            if (fav != null && fav.Path != ViewModel.RemoteDirectoryPath)
                await RemoteGoToAsync(fav.Path);
        }

        private void tgbRemoteFavorite_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.IsRemoteFavorite)
            {
                ViewModel.RemoteRemoveFavorite();
                ViewModel.IsRemoteFavorite = false;
            }
            else if (!string.IsNullOrEmpty(ViewModel.RemoteDirectoryPath))
            {
                string title = AskFavoriteTitle(ViewModel.RemoteDirectoryPath, "收藏远端目录");
                if (title != null)
                {
                    ViewModel.RemoteAddFavorite(title);
                    ViewModel.IsRemoteFavorite = true;
                }
            }
            tgbRemoteFavorite.GetBindingExpression(ToggleButton.IsCheckedProperty).UpdateTarget();
        }

        private void dgdRemoteDrives_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.RemoteRenameCommand.InvalidateCanExecute();
        }

        private async void dgdRemoteDrives_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (IsRowDoubleClick(sender, e) && dgdRemoteDrives.SelectedItem is DriveDTO drive)
                await RemoteGoToAsync(drive.Name);
        }

        private void dgdRemoteEntries_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.RemoteTotalSelectedSize = TotalSelectedSize(dgdRemoteEntries.SelectedItems);
            ViewModel.RemoteDownloadCommand.InvalidateCanExecute();
            ViewModel.RemoteRemoveEntriesCommand.InvalidateCanExecute();
            ViewModel.RemoteCalculateSizesCommand.InvalidateCanExecute();
        }

        private async void dgdRemoteEntries_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (IsRowDoubleClick(sender, e) && dgdRemoteEntries.SelectedItem is FileEntryDTO fileEntry && !fileEntry.Directory_File)
                await RemoteGoToAsync(Path.Combine(ViewModel.RemoteDirectoryPath, fileEntry.Name));
        }

        private void dgdRemoteEntries_Sorting(object sender, DataGridSortingEventArgs e)
        {
            e.Handled = true;
            ViewModel.RemoteSortEntriesCommand.Execute(e.Column.SortMemberPath);
        }
        #endregion

        #region 辅助
        /// <summary>
        /// 双击的是表格的行（而非表头等）
        /// </summary>
        private static bool IsRowDoubleClick(object sender, MouseButtonEventArgs e)
        {
            return ItemsControl.ContainerFromElement((DataGrid)sender, e.OriginalSource as DependencyObject) is DataGridRow;
        }

        /// <summary>
        /// 所选条目的大小之和；未选中或大小都未知时为null
        /// </summary>
        private static long? TotalSelectedSize(IList selectedItems)
        {
            FileEntryDTO[] sized = selectedItems.OfType<FileEntryDTO>().Where(x => x.Size.HasValue).ToArray();
            return sized.Length == 0 ? (long?)null : sized.Sum(x => x.Size.Value);
        }

        /// <summary>
        /// 输入收藏标题，默认为目录名；取消为null
        /// </summary>
        private static string AskFavoriteTitle(string path, string caption)
        {
            string name = Path.GetFileName(path.TrimEnd('\\'));
            InputDialog dlg = new InputDialog
            {
                Owner = Application.Current.MainWindow,
                Width = 400,
                Height = 110,
                Title = caption,
                Question = "请输入收藏的标题：",
                Answer = string.IsNullOrEmpty(name) ? path : name,
                MinLength = FavoriteDirectoryEntity.cTitle_Min_Len,
                MaxLength = FavoriteDirectoryEntity.cTitle_Max_Len,
            };
            return dlg.ShowDialog() == true ? dlg.Answer : null;
        }
        #endregion
    }
}

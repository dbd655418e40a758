using System.Linq;
using System.Windows;
using System.Windows.Input;
using C_Client.ServerServiceReference;
using Lorrenia.Windows.Base;

namespace C_Client
{
	/// <summary>
	/// 确认映射操作对话框：列出依最近文件项列表要做的映射操作，可移除不需要的，确定后映射剩下的
	/// </summary>
	public partial class ConfirmMappingOperationsDlg : Window
	{
		#region 最近文件项
		public ObservableCollectionEx<FileEntryDTO> RecentFileEntries
		{
			get
			{
				return GetValue(RecentFileEntriesProperty) as ObservableCollectionEx<FileEntryDTO>;
			}
			set
			{
				SetValue(RecentFileEntriesProperty, value);
			}
		}
		public static readonly DependencyProperty RecentFileEntriesProperty =
			DependencyProperty.Register("RecentFileEntries", typeof(ObservableCollectionEx<FileEntryDTO>), typeof(ConfirmMappingOperationsDlg), new PropertyMetadata(null));
		#endregion

		public ConfirmMappingOperationsDlg()
		{
			InitializeComponent();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			Title += $"（共{RecentFileEntries.Count}个）";
		}

		#region 移除所选、确定
		private void cmdRemoveSelections_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = IsLoaded && lsvRecentFileEntries.SelectedItems.Count > 0;
		}
		private void cmdRemoveSelections_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// 先取出所选再移除，移除会改变SelectedItems
			foreach (var fileEntry in lsvRecentFileEntries.SelectedItems.OfType<FileEntryDTO>().ToArray())
			{
				RecentFileEntries.Remove(fileEntry);
			}
		}
		private void cmdConfirm_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = IsLoaded && RecentFileEntries.Count > 0;
		}
		private void cmdConfirm_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			DialogResult = true;
		}
		#endregion
	}
}

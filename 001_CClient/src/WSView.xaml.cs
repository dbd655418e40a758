using System.Windows;
using System.Windows.Controls;

namespace C_Client
{
    /// <summary>
    /// WSView.xaml 的交互逻辑
    /// </summary>
    public partial class WSView : UserControl
    {
        public WSView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 获取视图模型
        /// </summary>
        private WSViewModel ViewModel { get; set; }

        /// <summary>
        /// 视图完成加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(UserControl_Loaded);

            ViewModel = this.DataContext as WSViewModel;
            ViewModel.ScrollIntoView = item => dgdServices.ScrollIntoView(item);
            ViewModel.View_Loaded();
        }

        /// <summary>
        /// 保存设置信息
        /// </summary>
        public void SaveSettings()
        {
            ViewModel.SaveSettings();
        }

        /// <summary>
        /// 选择项发生改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgdServices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.OnListSelectionChanged();
        }

        /// <summary>
        /// 列头排序交由服务端完成：按列的SortMemberPath重新查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgdServices_Sorting(object sender, DataGridSortingEventArgs e)
        {
            e.Handled = true;
            if (ViewModel.ListCommand.CanExecute(e.Column.SortMemberPath))
                ViewModel.ListCommand.Execute(e.Column.SortMemberPath);
        }

        /// <summary>
        /// 切换名称筛选的可视化状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tgbFilterByNames_Click(object sender, RoutedEventArgs e)
        {
            popFilterNames.IsOpen = !popFilterNames.IsOpen;
        }

        /// <summary>
        /// 按钮点击，关闭下拉列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DropdownButton_Click(object sender, RoutedEventArgs e)
        {
            ((Lorrenia.GUI.Controls.SplitDropdown)((Button)sender).Tag).Collapse();
        }
    }
}

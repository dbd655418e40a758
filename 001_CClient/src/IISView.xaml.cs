using System.Windows;
using System.Windows.Controls;

namespace C_Client
{
    /// <summary>
    /// IISView.xaml 的交互逻辑
    /// </summary>
    public partial class IISView : UserControl
    {
        public IISView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 获取视图模型
        /// </summary>
        private IISViewModel ViewModel { get; set; }


        /// <summary>
        /// 视图完成加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires again each time the control is re-added to the visual tree, so the
            // handler detaches itself to run the view model setup only once.
            this.Loaded -= new RoutedEventHandler(UserControl_Loaded);

            // The view model is expected to arrive as the DataContext before loading; if it is
            // missing or another type, ViewModel stays null and the next call throws.
            ViewModel = this.DataContext as IISViewModel;
            ViewModel.View_Loaded();
        }

        /// <summary>
        /// 保存设置信息
        /// </summary>
        public void SaveSettings()
        {
            // Relies on Loaded having run; calling this before the view loads meets a null
            // ViewModel.
            ViewModel.SaveSettings();
        }

        /// <summary>
        /// 选择项发生改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lsvSites_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.OnListSelectionChanged();
        }

        /// <summary>
        /// 切换ID过滤的可视化状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tgbFilterByIds_Click(object sender, RoutedEventArgs e)
        {
            popFilterIds.IsOpen = !popFilterIds.IsOpen;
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

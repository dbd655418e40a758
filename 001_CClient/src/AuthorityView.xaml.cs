using System.Windows;
using System.Windows.Controls;
using Lorrenia.Windows;

namespace C_Client
{
    /// <summary>
    /// 权限管理界面
    /// </summary>
    public partial class AuthorityView : UserControl
    {
        // Using a DependencyProperty as the backing store for User.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty UserProperty = DependencyProperty.Register("User", typeof(UserEntity), typeof(AuthorityView));

        public AuthorityView()
        {
            InitializeComponent();
        }

        private AuthorityViewModel ViewModel { get; set; }

        /// <summary>
        /// 当前登录用户
        /// </summary>
        public UserEntity User { get { return (UserEntity)GetValue(UserProperty); } set { SetValue(UserProperty, value); } }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= UserControl_Loaded;
            ViewModel = DataContext as AuthorityViewModel;

            /* 粘贴后选定粘贴的用户 */
            ViewModel.SetUsersSelectedAction = users =>
            {
                dgdUsers.SelectedItems.Clear();
                foreach (var item in users)
                {
                    dgdUsers.SelectedItems.Add(item);
                }
            };
        }

        /// <summary>
        /// 保存用户组、用户及其访问权限
        /// </summary>
        private async void btnSave_Click(object sender, RoutedEventArgs e)
        {
            var result = await ViewModel.UserGroups.SaveAsync();
            if (!result.Check())
            {
                HelperFunctions.ReportFailure(result, false);
            }
        }

        private void dgdUserGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.UserGroups.RemoveSelectionsCommand.InvalidateCanExecute(false);
            ViewModel.UserGroups.MoveForwardCommand.InvalidateCanExecute(false);
            ViewModel.UserGroups.MoveBackwardCommand.InvalidateCanExecute(true);
        }

        private void dgdUsers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ViewModel.Users == null) { return; }

            ViewModel.Users.RemoveSelectionsCommand.InvalidateCanExecute(false);
            ViewModel.Users.MoveForwardCommand.InvalidateCanExecute(false);
            ViewModel.Users.MoveBackwardCommand.InvalidateCanExecute(false);
            ViewModel.CutUsersCommand.InvalidateCanExecute(true);
        }
    }
}

/*
 * A WPF dialog that shows the machine code, the service endpoint's host and port, the current
 * user's bound fields and the saved password tip, and lets the user save profile edits, a new
 * password or a new tip. Window_Loaded sets User as the DataContext. The CanExecute handler
 * enables the save command, and the Executed handler validates the input before awaiting
 * User.SaveAsync and then storing the tip. If User still reports self changes when the window
 * unloads, they are reverted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lorrenia.GUI.Controls;
using Lorrenia.BizComponents.Dialogs;
using Lorrenia.Windows;
using Lorrenia.Windows.Common;

namespace C_Client
{
	/// <summary>
	/// UserInfoDialog.xaml 的交互逻辑
	/// </summary>
	public partial class UserInfoDialog : Window
	{
		public UserInfoDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Must be assigned before the window loads, because the handlers dereference it without
		/// null checks.
		/// </summary>
		public UserEntity User { get; set; }

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// 显示当前登录信息
			txtMachineCode.Text = ValidateRegistrationDlg.MachineCode;
			txtServiceSocket.Text = App.Proxy.Endpoint.Address.Uri.Authority;

			// 显示当前用户信息
			DataContext = User;

			// 显示当前密码提示
			txtPasswordTip.Text=ProgramSettings.PasswordTip;
		}

		private void Window_Unloaded(object sender, RoutedEventArgs e)
		{
			// 结束时还原
			if (User.IsSelfChanged)
				User.Revert();
		}

		private void cmdModifyUserInfo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Until Loaded has run, returning here leaves e.CanExecute at its default of false.
			if (!IsLoaded)
				return;
			// The old password is always required. For example, with the old password typed, no
			// field edits and a new password equal to the old one, the command is enabled only if
			// the tip text differs from the saved tip.
			e.CanExecute = !string.IsNullOrEmpty(pwbOld.Password)
				&& (
					(!User.HasSelfError		// 如果修改用户信息，确保无输入错误
						&& (User.IsSelfChanged	// 如果修改信息
							|| (pwbOld.Password != pwbNew1.Password 		// 如果修改密码，校验新密码
								&& pwbNew1.Password.Length > 0 && pwbNew2.Password.Length > 0)))
					|| ProgramSettings.PasswordTip != txtPasswordTip.Text);	// 修改密码提示
		}

		private async void cmdModifyUserInfo_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			string caption = Title;
			// An empty new password skips this check, so only a non-empty password shorter than
			// cPwd_Min_Len is rejected.
			if (UserEntity.cPwd_Min_Len > pwbNew1.Password.Length && pwbNew1.Password.Length > 0)
			{
				MessageBox.Show(string.Format("新密码长度最小为{0}位！", UserEntity.cPwd_Min_Len), caption,
					MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}
			if (pwbNew1.Password != pwbNew2.Password)
			{
				MessageBox.Show("两次输入的新密码不一致！", caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}
			// A change to the tip alone leaves saveInfo false, which skips these checks and the
			// server save.
			bool saveInfo = User.IsSelfChanged || !string.IsNullOrEmpty(pwbNew1.Password);
			if (saveInfo)
			{
				// 检查校验错误
				if (User.HasSelfError)
				{
					MessageBox.Show("请先改正输入错误的信息！", caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					return;
				}

				// 检查原密码
				if (string.IsNullOrEmpty(pwbOld.Password))
				{
					MessageBox.Show("修改非密码提示的其它信息需要输入原密码！", caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					return;
				}
				// The old password is compared with the PlainPassword held in memory.
				if (pwbOld.Password != User.PlainPassword)
				{
					MessageBox.Show("原密码错误！", caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					return;
				}
			}

			bsiRoot.IsBusy = true;
			bsiRoot.BusyText = "正在设置……";
			try
			{
				if (saveInfo)
				{
					// 保存用户设置
					if (!string.IsNullOrEmpty(pwbNew1.Password))
						User.PasswordHash = pwbNew1.Password;
					// PlainPassword changes only after a successful save, so a failed save keeps
					// the old value for later comparisons.
					var result = await User.SaveAsync();
					if (HSaveResult.Check(result))
					{
						if (!string.IsNullOrEmpty(pwbNew1.Password))
							User.PlainPassword = pwbNew1.Password;
					}
					else
					{
						HelperFunctions.ReportFailure(result, true);
						// Returning here skips saving the tip, and the finally block still clears
						// the busy indicator.
						return;
					}
				}

				// 保存密码提示
				ProgramSettings.PasswordTip = txtPasswordTip.Text;
				string msg = "设置成功！";
				if (!string.IsNullOrEmpty(pwbNew1.Password))
					msg += "登录密码已修改！";
				MessageBox.Show(msg, caption, MessageBoxButton.OK, MessageBoxImage.Information);
				DialogResult = true;
			}
			catch (Exception exc)
			{
				var inner = Lorrenia.Helpers.HException.GetInnestException(exc);
				// 检查FaultException及其派生类
				var fe_se = inner as System.ServiceModel.FaultException;
				if (fe_se != null)
				{
					// The main view model reconnects only when ShowFaultException returns true.
					if (HelperFunctions.ShowFaultException(fe_se, caption))
					{
						var mainWin = Application.Current.MainWindow as MainWindow;
						var mainVm = mainWin.DataContext as MainViewModel;
						await mainVm.ReconnectAsync();
					}
					return;
				}

				// 不是FaultException
				MessageBox.Show(inner.Message, caption, MessageBoxButton.OK, MessageBoxImage.Warning);
			}
			finally
			{
				bsiRoot.IsBusy = false;
				bsiRoot.BusyText = null;
			}
		}

		// 获得焦点自动全选
		private void TextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			((TextBox)sender).SelectAll();
		}

		// 忘记密码按钮
		private void btnForgotPassword_Click(object sender, RoutedEventArgs e)
		{
			// The button's own content serves as the message box caption.
			string caption = ((Button)sender).Content as string;
			MessageBox.Show("　　普通用户忘记密码请找管理员重置；管理员忘记密码请找超级管理员重置；" +
				"超级管理员忘记密码请联系本工作室解密。", caption, MessageBoxButton.OK, MessageBoxImage.Information);
		}
	}
}

/*
 * Decides whether a permission button is enabled. It reads a group id, a user and the logged-in
 * user's id, in that order, and returns false only for a missing user or an admin user that fails
 * the final check.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Lorrenia.BizComponents;
using Lorrenia.GUI;
using Lorrenia.Windows.Common;


namespace C_Client
{
	/// <summary>控制文件的权限的按钮的可用性。</summary>
	public class EntryAuthoritiesBooleanMultiConverter : IMultiValueConverter
	{
		#region IMultiValueConverter 接口[实现]

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// While any binding is unset, the button stays enabled.
			if (values.Any(x => x == DependencyProperty.UnsetValue))
			{
				return true;
			}
			var userGroupId = (int)values[0];
			var user = (UserEntity)values[1];
			var loginUserId = (int)values[2];
			if (userGroupId != 1)
			{
				return true;
			}
			if (user == null)
			{
				return false;
			}
			if (!user.IsAdmin)
			{
				return true;
			}
			// For an admin user, this is true only when the logged-in id is 1 and it differs from
			// that user's id; with login id 1 and user id 1 the result is false.
			return loginUserId == 1 && !(user.Id == loginUserId);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}

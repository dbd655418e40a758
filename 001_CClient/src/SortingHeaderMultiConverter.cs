/*
 * Builds a column header that shows sort order. The converter parameter gives the header text and
 * the column's sort key, separated by ";". The bound values give the sort direction and the list
 * of sorted columns. An unsorted column shows its plain text; a sorted one shows its 1-based
 * position in the list, an arrow for the direction, and then the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Lorrenia.BizComponents;
using Lorrenia.GUI;
using Lorrenia.Windows.Common;


namespace C_Client
{
	/// <summary>取排序表头文本的转换器。</summary>
	public class SortingHeaderMultiConverter : IMultiValueConverter
	{
		#region IMultiValueConverter 接口[实现]

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values.Any(x => x == DependencyProperty.UnsetValue))
			{
				return null;
			}
			var orderBy = (bool?)values[0];
			var columnStrings = (ICollection)values[1];
			// The parameter must contain at least one ";"; otherwise strings[1] is out of range.
			var strings = ((string)parameter).Split(';');
			var initialString = strings[0];
			var orderByString = strings[1];
			var headerString = (string)null;
			// A null direction means the column is not sorted, so no number or arrow is shown.
			if (!orderBy.HasValue)
			{
				headerString = initialString;
			}
			else
			{
				var orderString = orderBy.Value ? "↓" : "↑";
				var columnIndex = 0;
				// Counts up to and including the matching entry, which gives a 1-based position.
				// If no entry matches, the count ends at the list's length.
				foreach (string s in columnStrings)
				{
					columnIndex++;
					if (s == orderByString)
					{
						break;
					}
				}
				// Example: columns ["name", "size"], parameter "Size;size" and direction true give
				// "2↓Size".
				headerString = columnIndex + orderString + initialString;
			}
			return headerString;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}

// Stand-in for the maker's Lorrenia.GUI: PathExists2DataGridCellForegroundConverter colours a path
// with the normal text brush when it exists and red when it does not, in a binding or over the
// cells of a DataGrid column.
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Lorrenia.GUI
{
    public class PathExists2DataGridCellForegroundConverter : IValueConverter
    {
        private Brush _NormalForeground;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return GetForeground(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        /// <summary>
        /// Recolours the cells of column columnIndex in the rows that exist now: normalForeground
        /// when the path in the row item's property propertyName exists (or is empty), red when not.
        /// </summary>
        public void UpdateForegroundOfDataGridCells(DataGrid dataGrid, int columnIndex, string propertyName, SolidColorBrush normalForeground)
        {
            _NormalForeground = normalForeground;
            if (columnIndex < 0 || columnIndex >= dataGrid.Columns.Count)
                return;
            var column = dataGrid.Columns[columnIndex];
            foreach (var item in dataGrid.Items)
            {
                var property = item?.GetType().GetProperty(propertyName);
                if (property == null)
                    continue;
                // Rows that are virtualised away have no container and are skipped.
                var row = dataGrid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                if (row == null)
                    continue;
                var cell = column.GetCellContent(row)?.Parent as DataGridCell;
                if (cell != null)
                    cell.Foreground = GetForeground(property.GetValue(item) as string);
            }
        }

        private Brush GetForeground(string path)
        {
            if (string.IsNullOrEmpty(path) || Directory.Exists(path) || File.Exists(path))
                return _NormalForeground ?? SystemColors.ControlTextBrush;
            return Brushes.Red;
        }
    }
}

// Stand-in for the maker's Lorrenia.GUI: HDataGrid puts the current cell into a row just added to a
// DataGrid and starts editing it.
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Lorrenia.GUI
{
    public static class HDataGrid
    {
        /// <summary>
        /// Selects the last item of type T (the one just added), makes its cell in column
        /// columnIndex current and begins editing it.
        /// </summary>
        public static void FocusNewRowCell<T>(DataGrid grid, int columnIndex)
        {
            var item = grid.Items.OfType<T>().LastOrDefault();
            if (item == null || columnIndex < 0 || columnIndex >= grid.Columns.Count)
                return;
            var column = grid.Columns[columnIndex];
            grid.SelectedItem = item;
            grid.ScrollIntoView(item, column);
            // The row of a just-added item is made at the next layout pass, so the focus waits for it.
            grid.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                grid.CurrentCell = new DataGridCellInfo(item, column);
                var row = grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                var cell = row == null ? null : column.GetCellContent(row)?.Parent as DataGridCell;
                if (cell != null)
                    cell.Focus();
                else
                    grid.Focus();
                grid.BeginEdit();
            }));
        }
    }
}

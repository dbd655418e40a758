// Stand-in for the maker's Lorrenia.GUI: NecessaryItemConverter marks a required ("necessary") item
// while its bound value is still empty. It follows the theme for the normal text brush, so it
// listens to HTheme; the application disposes it on exit to stop listening.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Lorrenia.GUI
{
    public class NecessaryItemConverter : IValueConverter, IDisposable
    {
        private Brush _NormalBrush;

        public NecessaryItemConverter()
        {
            _NormalBrush = HTheme.AppTheme?["TextBrush"] as Brush;
            HTheme.SwitchedTheme += HTheme_SwitchedTheme;
        }

        /// <summary>
        /// value is what was entered for the item. While it is null or blank the item is marked:
        /// Visible for a Visibility, a red brush for a Brush, "*" for text; otherwise Collapsed,
        /// the theme's text brush, or an empty text.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool missing = value == null || value == DependencyProperty.UnsetValue || (value is string text && string.IsNullOrWhiteSpace(text));
            if (targetType == typeof(Visibility))
                return missing ? Visibility.Visible : Visibility.Collapsed;
            if (typeof(Brush).IsAssignableFrom(targetType))
                return missing ? Brushes.Red : (_NormalBrush ?? SystemColors.ControlTextBrush);
            return missing ? "*" : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        public void Dispose()
        {
            HTheme.SwitchedTheme -= HTheme_SwitchedTheme;
        }

        private void HTheme_SwitchedTheme(object sender, EventArgs e)
        {
            _NormalBrush = ((ResourceDictionary)sender)["TextBrush"] as Brush;
        }
    }
}

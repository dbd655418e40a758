// Stand-in for the maker's Lorrenia.GUI: HTheme keeps the theme dictionary the application uses now
// and tells whoever listens when it changes.
using System;
using System.Windows;
using System.Windows.Media;

namespace Lorrenia.GUI
{
    public static class HTheme
    {
        /// <summary>
        /// Raised after the theme changed; the sender is the new theme dictionary.
        /// </summary>
        public static event EventHandler SwitchedTheme;

        /// <summary>
        /// The theme dictionary the application uses now.
        /// </summary>
        public static ResourceDictionary AppTheme { get; private set; }

        public static void InvokeSwitchedTheme(ResourceDictionary theme)
        {
            AppTheme = theme;
            SwitchedTheme?.Invoke(theme, EventArgs.Empty);
        }

        /// <summary>
        /// The colour of the theme's "TextBrush", or the system's text colour without one.
        /// </summary>
        public static Color GetTextColor()
        {
            var brush = AppTheme?["TextBrush"] as SolidColorBrush;
            return brush != null ? brush.Color : SystemColors.ControlTextColor;
        }
    }
}

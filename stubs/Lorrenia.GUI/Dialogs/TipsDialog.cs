// Stand-in for the maker's Lorrenia.GUI.Dialogs: TipsDialog shows lines of tips one under another.
// Tips can be changed before the dialog is shown, a line replaced by any element (for example a
// TextBlock with a link).
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lorrenia.GUI.Dialogs
{
    public class TipsDialog : Window
    {
        public TipsDialog(Window owner, string title, string[] lines)
        {
            Title = title;
            if (owner != null)
            {
                Owner = owner;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Width = 480;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;

            Tips = new ObservableCollection<object>(lines ?? new string[0]);
            // Text lines wrap; elements put into Tips are shown as they are.
            var lineFactory = new FrameworkElementFactory(typeof(TextBlock));
            lineFactory.SetBinding(TextBlock.TextProperty, new Binding());
            lineFactory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
            lineFactory.SetValue(MarginProperty, new Thickness(0, 5, 0, 0));
            var tipList = new ItemsControl
            {
                ItemsSource = Tips,
                ItemTemplate = new DataTemplate { VisualTree = lineFactory },
                FontSize = 14,
            };
            var ok = new Button
            {
                Content = "确定",
                IsDefault = true,
                IsCancel = true,
                MinWidth = 72,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 10, 0, 0),
            };
            var root = new DockPanel { Margin = new Thickness(12) };
            DockPanel.SetDock(ok, Dock.Bottom);
            root.Children.Add(ok);
            root.Children.Add(tipList);
            Content = root;
        }

        public ObservableCollection<object> Tips { get; }
    }
}

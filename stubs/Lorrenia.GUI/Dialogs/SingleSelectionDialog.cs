// Stand-in for the maker's Lorrenia.GUI.Dialogs: SingleSelectionDialog shows a caption and one
// button per option; clicking one chooses it (SelectedIndex) and closes the dialog.
using System.Windows;
using System.Windows.Controls;

namespace Lorrenia.GUI.Dialogs
{
    public class SingleSelectionDialogParm
    {
        public SingleSelectionDialogParm(params string[] options)
        {
            Options = options ?? new string[0];
        }

        public string[] Options { get; }

        public Window Owner { get; set; }

        /// <summary>
        /// true when the dialog is shown by ShowDialog: choosing then sets DialogResult to true.
        /// </summary>
        public bool IsModal { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// NaN (the default): the window takes the width (height) of its content.
        /// </summary>
        public double Width { get; set; } = double.NaN;

        public double Height { get; set; } = double.NaN;

        public string Caption { get; set; }
    }

    public class SingleSelectionDialog : Window
    {
        private readonly bool _IsModal;

        public SingleSelectionDialog(SingleSelectionDialogParm parm)
        {
            _IsModal = parm.IsModal;
            if (parm.Owner != null)
            {
                Owner = parm.Owner;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Title = parm.Title;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            if (!double.IsNaN(parm.Width)) Width = parm.Width;
            if (!double.IsNaN(parm.Height)) Height = parm.Height;
            if (double.IsNaN(parm.Width))
                SizeToContent = double.IsNaN(parm.Height) ? SizeToContent.WidthAndHeight : SizeToContent.Width;
            else if (double.IsNaN(parm.Height))
                SizeToContent = SizeToContent.Height;

            var options = new StackPanel();
            for (int i = 0; i < parm.Options.Length; i++)
            {
                var button = new Button { Content = parm.Options[i], Tag = i, Padding = new Thickness(8, 2, 8, 2), Margin = new Thickness(0, 4, 0, 0) };
                button.Click += Option_Click;
                options.Children.Add(button);
            }
            var caption = new TextBlock { Text = parm.Caption, TextWrapping = TextWrapping.Wrap };
            var root = new DockPanel { Margin = new Thickness(10) };
            DockPanel.SetDock(caption, Dock.Top);
            root.Children.Add(caption);
            root.Children.Add(new ScrollViewer { Content = options, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = root;
        }

        /// <summary>
        /// The index of the chosen option, -1 while none is chosen.
        /// </summary>
        public int SelectedIndex { get; private set; } = -1;

        private void Option_Click(object sender, RoutedEventArgs e)
        {
            SelectedIndex = (int)((Button)sender).Tag;
            if (_IsModal)
                DialogResult = true;
            else
                Close();
        }
    }
}

// Stand-in for the maker's Lorrenia.GUI.Dialogs: InputDialog asks one question and takes a one-line
// answer. OK stays disabled while the answer is shorter than MinLength, longer than MaxLength, or
// (unless AcceptDefaultAnswer) still the answer the dialog was opened with.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Lorrenia.GUI.Dialogs
{
    public class InputDialog : Window
    {
        private readonly TextBlock _Question = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 6) };
        private readonly TextBox _Answer = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };
        private readonly Button _OK = new Button { Content = "确定", IsDefault = true, MinWidth = 64, Margin = new Thickness(6, 0, 0, 0) };
        private string _DefaultAnswer;

        public InputDialog()
        {
            Width = 360;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            var cancel = new Button { Content = "取消", IsCancel = true, MinWidth = 64, Margin = new Thickness(6, 0, 0, 0) };
            var answerRow = new DockPanel();
            DockPanel.SetDock(cancel, Dock.Right);
            DockPanel.SetDock(_OK, Dock.Right);
            answerRow.Children.Add(cancel);
            answerRow.Children.Add(_OK);
            answerRow.Children.Add(_Answer);
            var root = new DockPanel { Margin = new Thickness(10) };
            DockPanel.SetDock(_Question, Dock.Top);
            root.Children.Add(_Question);
            root.Children.Add(answerRow);
            Content = root;

            _OK.Click += (sender, e) => DialogResult = true;
            _Answer.TextChanged += (sender, e) => UpdateOK();
            Loaded += InputDialog_Loaded;
        }

        public string Question
        {
            get { return _Question.Text; }
            set { _Question.Text = value; }
        }

        /// <summary>
        /// The answer shown when the dialog opens, and the one typed after it closes.
        /// </summary>
        public string Answer
        {
            get { return _Answer.Text; }
            set { _Answer.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// false: the answer the dialog opened with cannot be taken, it must be changed first.
        /// </summary>
        public bool AcceptDefaultAnswer { get; set; } = true;

        public int MinLength { get; set; }

        /// <summary>
        /// 0 means no limit.
        /// </summary>
        public int MaxLength
        {
            get { return _Answer.MaxLength; }
            set { _Answer.MaxLength = value; }
        }

        /// <summary>
        /// Start and length of the part of the answer selected when the dialog opens.
        /// </summary>
        public int SelectStart { get; set; }

        public int SelectLength { get; set; }

        /// <summary>
        /// Sets the window icon from a picture of the application, relativeUri being relative to
        /// the application's root. A picture that cannot be loaded leaves the icon as it was.
        /// </summary>
        public void SetIcon(string relativeUri)
        {
            try
            {
                Icon = new BitmapImage(new Uri(new Uri("pack://application:,,,/"), relativeUri));
            }
            catch (Exception)
            {
            }
        }

        private void InputDialog_Loaded(object sender, RoutedEventArgs e)
        {
            _DefaultAnswer = _Answer.Text;
            int start = Math.Min(Math.Max(SelectStart, 0), _Answer.Text.Length);
            int length = Math.Min(Math.Max(SelectLength, 0), _Answer.Text.Length - start);
            _Answer.Focus();
            _Answer.Select(start, length);
            UpdateOK();
        }

        private void UpdateOK()
        {
            string text = _Answer.Text;
            _OK.IsEnabled = text.Length >= MinLength
                && (MaxLength <= 0 || text.Length <= MaxLength)
                && (AcceptDefaultAnswer || _DefaultAnswer == null || text != _DefaultAnswer);
        }
    }
}

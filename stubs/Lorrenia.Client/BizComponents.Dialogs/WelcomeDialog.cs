// Stand-in for the maker's licence dialogs (Lorrenia.BizComponents.Dialogs), client only: the
// welcome screen shown at start-up. It shows the welcome picture, the program and its version, the
// licence state and the price policy, and links the update page. This stand-in holds no licence
// keys, so the state is always "not purchased" and Deadline stays null; the user may go on
// (ShowDialog true) or quit. The customer's profile is read from CipherUserProfile; one that
// cannot be decrypted is dropped (CipherUserProfile becomes empty).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Lorrenia.Helpers;

namespace Lorrenia.BizComponents.Dialogs
{
    public class WelcomeDialog : Window
    {
        #region Private
        private readonly Image _Picture = new Image { Stretch = Stretch.Uniform, MaxWidth = 480, MaxHeight = 300 };
        private readonly TextBlock _PricePolicy = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 4, 0, 0) };
        private readonly TextBlock _Email = new TextBlock { Margin = new Thickness(0, 4, 0, 0) };
        private readonly Hyperlink _CheckUpdate = new Hyperlink(new Run("检查更新"));
        private string _CipherUserProfile;
        #endregion

        #region Public
        public WelcomeDialog()
        {
            this.Title = "欢迎使用 " + HAssembly.Title;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.ResizeMode = ResizeMode.NoResize;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            Button tEnter = new Button { Content = "进入", IsDefault = true, Width = 80, Margin = new Thickness(0, 0, 8, 0) };
            Button tQuit = new Button { Content = "退出", IsCancel = true, Width = 80 };
            tEnter.Click += (sender, e) => this.DialogResult = true;
            this._CheckUpdate.Click += (sender, e) => HApp.TryOpenURL(this.CheckUpdateURL, this.Title);

            StackPanel tButtons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            tButtons.Children.Add(tEnter);
            tButtons.Children.Add(tQuit);
            StackPanel tPanel = new StackPanel { Margin = new Thickness(12), MaxWidth = 480 };
            tPanel.Children.Add(this._Picture);
            tPanel.Children.Add(new TextBlock { Text = $"{HAssembly.Title}　v{HAssembly.Version}", FontWeight = FontWeights.Bold, Margin = new Thickness(0, 8, 0, 0) });
            tPanel.Children.Add(new TextBlock { Text = "授权状态：未购买", Margin = new Thickness(0, 4, 0, 0) });
            tPanel.Children.Add(this._Email);
            tPanel.Children.Add(this._PricePolicy);
            tPanel.Children.Add(new TextBlock(this._CheckUpdate) { Margin = new Thickness(0, 4, 0, 0) });
            tPanel.Children.Add(tButtons);
            this.Content = tPanel;
        }

        public ImageSource WelcomePictureSource
        {
            get => this._Picture.Source;
            set => this._Picture.Source = value;
        }

        public string CheckUpdateURL { get; set; }

        public string PricePolicy
        {
            get => this._PricePolicy.Text;
            set => this._PricePolicy.Text = value;
        }

        /// <summary>
        /// The customer's profile as kept in the config file (HSSL.EncryptModel); setting it reads
        /// UserProfile from it.
        /// </summary>
        public string CipherUserProfile
        {
            get => this._CipherUserProfile;
            set
            {
                this._CipherUserProfile = value;
                this.UserProfile = new UserProfile();
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        this.UserProfile = HSSL.DecryptModel<UserProfile>(value, false) ?? new UserProfile();
                    }
                    catch (Exception ex) when (ex is InvalidOperationException || ex is ArgumentException)
                    {
                        this._CipherUserProfile = string.Empty;
                    }
                }
                this._Email.Text = string.IsNullOrEmpty(this.UserProfile.EmailAddress) ? string.Empty : "用户邮箱：" + this.UserProfile.EmailAddress;
            }
        }

        /// <summary>
        /// The customer's profile; never null.
        /// </summary>
        public UserProfile UserProfile { get; private set; } = new UserProfile();

        /// <summary>
        /// Expiry of the purchased licence; null: not purchased.
        /// </summary>
        public DateTime? Deadline { get; private set; }
        #endregion
    }
}

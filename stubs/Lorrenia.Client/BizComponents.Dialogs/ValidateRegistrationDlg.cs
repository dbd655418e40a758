// Stand-in for the maker's licence dialogs (Lorrenia.BizComponents.Dialogs), client only: the
// purchase/registration dialog. It shows the machine code (a fingerprint of this computer: SHA-256
// of the machine name and the lowest MAC address of its Ethernet and Wi-Fi adapters), the
// customer's e-mail, the price policy and the product page, and takes a registration code. This
// stand-in holds no key, so no code validates: validation always fails, the dialog never closes
// with true and Deadline stays as it was.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Lorrenia.BizComponents.Dialogs
{
    public class ValidateRegistrationDlg : Window
    {
        #region Private
        private static string _MachineCode;
        private readonly TextBlock _Email = new TextBlock { Margin = new Thickness(0, 4, 0, 0) };
        private readonly TextBlock _PricePolicy = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 4, 0, 0) };
        private readonly TextBox _RegistrationCode = new TextBox { Margin = new Thickness(0, 4, 0, 0) };

        private static string ComputeMachineCode()
        {
            string tMac = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType == NetworkInterfaceType.Ethernet || n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                .Select(n => n.GetPhysicalAddress().ToString())
                .Where(a => a.Length > 0 && a.Any(c => c != '0'))
                .OrderBy(a => a, StringComparer.Ordinal)
                .FirstOrDefault() ?? string.Empty;
            byte[] tHash;
            using (SHA256 tSHA256 = SHA256.Create())
            {
                tHash = tSHA256.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName.ToUpperInvariant() + "|" + tMac));
            }
            string tHex = BitConverter.ToString(tHash, 0, 10).Replace("-", string.Empty);
            return string.Join("-", Enumerable.Range(0, 4).Select(i => tHex.Substring(i * 5, 5)));
        }

        /// <summary>
        /// No key is held here, so no registration code is valid.
        /// </summary>
        private bool ValidateRegistrationCode(string registrationCode)
        {
            return false;
        }

        private void Validate_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this._RegistrationCode.Text))
            {
                MessageBox.Show(this, "请输入注册码。", this.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (!this.ValidateRegistrationCode(this._RegistrationCode.Text.Trim()))
            {
                MessageBox.Show(this, "注册码无效，注册失败！", this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
        #endregion

        #region Public
        public ValidateRegistrationDlg()
        {
            this.Title = "购买与注册";
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.ResizeMode = ResizeMode.NoResize;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            TextBox tMachineCode = new TextBox { Text = MachineCode, IsReadOnly = true, Margin = new Thickness(0, 4, 0, 0) };
            Hyperlink tProductPage = new Hyperlink(new Run("打开购买页面"));
            tProductPage.Click += (sender, e) => HApp.TryOpenURL(this.ProductPageURL, this.Title);
            Button tValidate = new Button { Content = "验证", IsDefault = true, Width = 80, Margin = new Thickness(0, 0, 8, 0) };
            Button tClose = new Button { Content = "关闭", IsCancel = true, Width = 80 };
            tValidate.Click += this.Validate_Click;

            StackPanel tButtons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 12, 0, 0) };
            tButtons.Children.Add(tValidate);
            tButtons.Children.Add(tClose);
            StackPanel tPanel = new StackPanel { Margin = new Thickness(12), Width = 400 };
            tPanel.Children.Add(new TextBlock { Text = "机器码：" });
            tPanel.Children.Add(tMachineCode);
            tPanel.Children.Add(this._Email);
            tPanel.Children.Add(this._PricePolicy);
            tPanel.Children.Add(new TextBlock(tProductPage) { Margin = new Thickness(0, 4, 0, 0) });
            tPanel.Children.Add(new TextBlock { Text = "注册码：", Margin = new Thickness(0, 8, 0, 0) });
            tPanel.Children.Add(this._RegistrationCode);
            tPanel.Children.Add(tButtons);
            this.Content = tPanel;
            this.Loaded += (sender, e) => this._Email.Text = "用户邮箱：" + this.UserProfile?.EmailAddress;
        }

        /// <summary>
        /// The fingerprint of this computer, the same on every call.
        /// </summary>
        public static string MachineCode => _MachineCode ?? (_MachineCode = ComputeMachineCode());

        public UserProfile UserProfile { get; set; }

        public string ProductPageURL { get; set; }

        public string PricePolicy
        {
            get => this._PricePolicy.Text;
            set => this._PricePolicy.Text = value;
        }

        /// <summary>
        /// Expiry of the registered licence; a failed validation leaves it as it was.
        /// </summary>
        public DateTime? Deadline { get; set; }
        #endregion
    }
}

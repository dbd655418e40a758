/*
 * Edits three nullable file attribute flags: the caller's values are loaded into check boxes, and
 * on OK the check box states are written back. A null value shows as an indeterminate check box.
 * OK is enabled only when all three boxes are definite and at least one differs from its starting
 * value.
 */
using System.Windows;
using System.Windows.Input;

namespace C_Client
{
    /// <summary>
    /// SetAttributesDlg.xaml 的交互逻辑
    /// </summary>
    public partial class SetAttributesDlg : Window
    {
        public SetAttributesDlg()
        {
            this.InitializeComponent();
        }

        public bool? IsReadonly { get; set; }

        public bool? IsHidden { get; set; }

        public bool? IsArchive { get; set; }

        private void Window_Loaded( object sender, RoutedEventArgs e )
        {
            this.chkReadonly.IsChecked = this.IsReadonly;
            this.chkHidden.IsChecked = this.IsHidden;
            this.chkArchive.IsChecked = this.IsArchive;
        }

        private void cmdOK_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            if( !this.IsLoaded ) return;

            // For example, if IsReadonly starts null, OK stays disabled until that box is set to
            // true or false. If all three start false, OK stays disabled until one of them is
            // checked.
            e.CanExecute = this.chkReadonly.IsChecked != null
                        && this.chkHidden.IsChecked != null
                        && this.chkArchive.IsChecked != null
                        && ( this.chkReadonly.IsChecked != this.IsReadonly
                          || this.chkHidden.IsChecked != this.IsHidden
                          || this.chkArchive.IsChecked != this.IsArchive );
        }

        private void cmdOK_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Because CanExecute required non-null states, .Value is safe here, and all three
            // properties are non-null after a true result.
            this.IsReadonly = this.chkReadonly.IsChecked.Value;
            this.IsHidden = this.chkHidden.IsChecked.Value;
            this.IsArchive = this.chkArchive.IsChecked.Value;
            this.DialogResult = true;
        }

        private void Window_KeyUp( object sender, KeyEventArgs e )
        {
            if( e.Key == Key.Escape )
            {
                // Escape closes the window with DialogResult false and leaves the properties at
                // their starting values.
                this.DialogResult = false;
            }
        }
    }
}

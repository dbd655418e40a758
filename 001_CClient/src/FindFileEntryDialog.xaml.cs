/*
 * Collects the options for a name search and hands them back to the caller through the dependency
 * properties below. The caller sets the properties before showing the window. On load,
 * FindingPosition is copied onto three radio buttons, and keyboard focus is moved to the search
 * text box after a short delay. The find command stays disabled until there is search text and at
 * least one of FindFile or FindDirectory is set. Executing it writes the chosen radio button back
 * into FindingPosition and closes the window with DialogResult true.
 */
using C_Client.ServerServiceReference;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace C_Client
{
    /// <summary>
    /// FindFileEntryDialog.xaml 的交互逻辑
    /// </summary>
    public partial class FindFileEntryDialog : Window
    {
        /// <summary>
        /// Registered without metadata, so each property starts at its type's default: null for the
        /// string, false for the bools, and the zero value for the enum.
        /// </summary>
        private static readonly DependencyProperty FindingContentProperty = DependencyProperty.Register( "FindingContent", typeof(string), typeof(FindFileEntryDialog) );
        private static readonly DependencyProperty FindingPositionProperty = DependencyProperty.Register( "FindingPosition", typeof(EFindingPosition), typeof(FindFileEntryDialog) );
        public static readonly DependencyProperty CaseSensitiveProperty = DependencyProperty.Register( "CaseSensitive", typeof(bool), typeof(FindFileEntryDialog) );
        public static readonly DependencyProperty FindFileProperty = DependencyProperty.Register( "FindFile", typeof(bool), typeof(FindFileEntryDialog) );
        public static readonly DependencyProperty FindDirectoryProperty = DependencyProperty.Register( "FindDirectory", typeof(bool), typeof(FindFileEntryDialog) );

        public FindFileEntryDialog()
        {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// 查找内容
        /// </summary>
        public string FindingContent
        {
            get
            {
                return (string)this.GetValue( FindingContentProperty );
            }
            set
            {
                this.SetValue( FindingContentProperty, value );
            }
        }

        /// <summary>
        /// 查找范围
        /// </summary>
        public EFindingPosition FindingPosition
        {
            get
            {
                return (EFindingPosition)this.GetValue( FindingPositionProperty );
            }
            set
            {
                this.SetValue( FindingPositionProperty, value );
            }
        }

        /// <summary>
        /// 查找时区分大小写?
        /// </summary>
        public bool CaseSensitive
        {
            get
            {
                return (bool)this.GetValue( CaseSensitiveProperty );
            }
            set
            {
                this.SetValue( CaseSensitiveProperty, value );
            }
        }

        /// <summary>
        /// 查找文件名?
        /// </summary>
        public bool FindFile
        {
            get
            {
                return (bool)this.GetValue( FindFileProperty );
            }
            set
            {
                this.SetValue( FindFileProperty, value );
            }
        }

        /// <summary>
        /// 查找文件夹?
        /// </summary>
        public bool FindDirectory
        {
            get
            {
                return (bool)this.GetValue( FindDirectoryProperty );
            }
            set
            {
                this.SetValue( FindDirectoryProperty, value );
            }
        }

        private void Window_Loaded( object sender, RoutedEventArgs e )
        {
            // The focus call runs on a pool thread after a 200 ms pause, then is marshalled back
            // through the Dispatcher, because controls may only be touched on the UI thread.
            ThreadPool.QueueUserWorkItem( ( state ) =>
            {
                Thread.Sleep( 200 );
                this.Dispatcher.Invoke( txtFindingContent.Focus );
            } );

            // Any FindingPosition value outside the three handled members throws here, while the
            // window is loading.
            switch( this.FindingPosition )
            {
                case EFindingPosition.Arbitrary:
                    this.rdbArbitrary.IsChecked = true;
                    break;
                case EFindingPosition.Start:
                    this.rdbStart.IsChecked = true;
                    break;
                case EFindingPosition.End:
                    this.rdbEnd.IsChecked = true;
                    break;
                default:
                    throw new NotImplementedException( this.FindingPosition.ToString() );
            }
        }

        private void cmdFindFileEntry_CanExecute( object sender, CanExecuteRoutedEventArgs e )
        {
            // Until the window has loaded, CanExecute keeps its default of false, so the command
            // stays disabled.
            if( !this.IsLoaded ) return;

            // For example, text "a" with both FindFile and FindDirectory false keeps the command
            // disabled, and setting either one to true enables it.
            e.CanExecute = ( !string.IsNullOrEmpty( this.FindingContent ) )
                        && ( this.FindFile || this.FindDirectory );
        }

        private void cmdFindFileEntry_Executed( object sender, ExecutedRoutedEventArgs e )
        {
            // Radio buttons are checked in order, and End is the fallback when neither of the
            // first two is checked.
            if( this.rdbArbitrary.IsChecked.Value )
            {
                this.FindingPosition = EFindingPosition.Arbitrary;
            }
            else if( this.rdbStart.IsChecked.Value )
            {
                this.FindingPosition = EFindingPosition.Start;
            }
            else
            {
                this.FindingPosition = EFindingPosition.End;
            }

            // Setting DialogResult closes the window, and this true result is what tells the
            // caller to read the properties.
            this.DialogResult = true;
        }

        private void txtFindingContent_GotFocus( object sender, RoutedEventArgs e )
        {
            // Selecting all of the text on focus means typing replaces the previous search instead
            // of adding to it.
            this.txtFindingContent.SelectAll();
        }
    }
}

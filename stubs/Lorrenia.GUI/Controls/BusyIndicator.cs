// Stand-in for the maker's Lorrenia.GUI.Controls: BusyIndicator holds one content and, while IsBusy,
// covers it with a veil that shows BusyText (template in Themes/Generic.xaml).
using System.Windows;
using System.Windows.Controls;

namespace Lorrenia.GUI.Controls
{
    public class BusyIndicator : ContentControl
    {
        static BusyIndicator()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BusyIndicator), new FrameworkPropertyMetadata(typeof(BusyIndicator)));
        }

        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(BusyIndicator), new PropertyMetadata(false));

        public static readonly DependencyProperty BusyTextProperty =
            DependencyProperty.Register(nameof(BusyText), typeof(string), typeof(BusyIndicator), new PropertyMetadata(null));

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public string BusyText
        {
            get { return (string)GetValue(BusyTextProperty); }
            set { SetValue(BusyTextProperty, value); }
        }
    }

    /// <summary>
    /// The busy indicator with an animated picture in the original; here the same plain veil.
    /// </summary>
    public class GIFBusyIndicator : BusyIndicator
    {
    }
}

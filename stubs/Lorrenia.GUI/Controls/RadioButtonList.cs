// Stand-in for the maker's Lorrenia.GUI.Controls: RadioButtonList is a single-selection list box
// that shows each item as a radio button, checked while the item is selected (template in
// Themes/Generic.xaml).
using System.Windows;
using System.Windows.Controls;

namespace Lorrenia.GUI.Controls
{
    public class RadioButtonList : ListBox
    {
        static RadioButtonList()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadioButtonList), new FrameworkPropertyMetadata(typeof(RadioButtonList)));
        }
    }
}

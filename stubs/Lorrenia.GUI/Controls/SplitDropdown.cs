// Stand-in for the maker's Lorrenia.GUI.Controls: SplitDropdown shows its first item as the main
// button and its other items in a drop-down opened by the arrow beside it (template in
// Themes/Generic.xaml). The items stay its logical children; the control places them itself.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Lorrenia.GUI.Controls
{
    [TemplatePart(Name = "PART_Main", Type = typeof(ContentPresenter))]
    [TemplatePart(Name = "PART_Toggle", Type = typeof(ToggleButton))]
    [TemplatePart(Name = "PART_DropDown", Type = typeof(Panel))]
    public class SplitDropdown : ItemsControl
    {
        private ContentPresenter _Main;
        private ToggleButton _Toggle;
        private Panel _DropDown;

        static SplitDropdown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitDropdown), new FrameworkPropertyMetadata(typeof(SplitDropdown)));
        }

        /// <summary>
        /// Closes the drop-down.
        /// </summary>
        public void Collapse()
        {
            if (_Toggle != null)
                _Toggle.IsChecked = false;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _Main = GetTemplateChild("PART_Main") as ContentPresenter;
            _Toggle = GetTemplateChild("PART_Toggle") as ToggleButton;
            _DropDown = GetTemplateChild("PART_DropDown") as Panel;
            PlaceItems();
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            PlaceItems();
        }

        private void PlaceItems()
        {
            if (_Main == null || _DropDown == null)
                return;
            // Each item is shown by a presenter, which does not take it as a logical child.
            foreach (ContentPresenter presenter in _DropDown.Children)
                presenter.Content = null;
            _DropDown.Children.Clear();
            _Main.Content = Items.Count > 0 ? Items[0] : null;
            for (int i = 1; i < Items.Count; i++)
                _DropDown.Children.Add(new ContentPresenter { Content = Items[i] });
            if (_Toggle != null)
                _Toggle.Visibility = Items.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}

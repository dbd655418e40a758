// Stand-in for the maker's Lorrenia.GUI: HVisualTree finds an element by name below another in the
// visual tree.
using System.Windows;
using System.Windows.Media;

namespace Lorrenia.GUI
{
    public static class HVisualTree
    {
        /// <summary>
        /// The first element of type T named name below parent (depth first), or null.
        /// </summary>
        public static T GetChildByName<T>(DependencyObject parent, string name) where T : FrameworkElement
        {
            if (parent == null)
                return null;
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T element && element.Name == name)
                    return element;
                var found = GetChildByName<T>(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}

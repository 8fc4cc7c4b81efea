/*
 * Finds the first element of type T in a visual subtree, depth first, checking the start node
 * itself before its children in order.
 */
namespace SoltaRia.Controls
{
    using System.Windows;
    using System.Windows.Media;

    public static class VisualTreeHelperEx
    {
        public static T FindChild<T>(DependencyObject o) where T : DependencyObject
        {
            if (o is T)
            {
                return (T)o;
            }
            var n = VisualTreeHelper.GetChildrenCount(o);
            for (int i = 0; i < n; i++)
            {
                var child = FindChild<T>(VisualTreeHelper.GetChild(o, i));
                if (child != null)
                {
                    return child;
                }
            }
            // Null when neither the node nor any descendant is a T.
            return null;
        }
    }
}

using System.Windows;
using System.Windows.Media;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// 可视树查找帮助类
    /// </summary>
    public static class VisualHelper
    {
        /// <summary>
        /// Walks up the visual tree from obj (obj itself included) and returns the first T, or null.
        /// </summary>
        public static T FindVisualParent<T>(DependencyObject obj) where T : DependencyObject
        {
            while (obj != null)
            {
                T found = obj as T;
                if (found != null)
                {
                    return found;
                }
                // A mouse event's source can be a content element (a Run in a TextBlock), which
                // has only a logical parent.
                obj = obj is Visual ? VisualTreeHelper.GetParent(obj) : LogicalTreeHelper.GetParent(obj);
            }
            return null;
        }

        /// <summary>
        /// Searches the visual tree below obj depth first and returns the first T, or null.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            if (obj == null)
            {
                return null;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                T found = child as T ?? FindVisualChild<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

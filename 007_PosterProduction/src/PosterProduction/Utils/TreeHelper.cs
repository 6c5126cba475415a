/*
 * Adds an extension method that climbs from an element toward the root and returns the nearest
 * ancestor of a requested type that also passes an optional filter; the starting element itself is
 * never tested.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace PosterProduction.Utils
{

    /// <summary>
    /// xaml util helper
    /// 使用示例
    /// DataGridRowInformation info =
    ///Dg_Info.FindParent<DataGridRowInformation>(filter: s => s.Description == "Adeo smartphone");
    /// </summary>
    public static class TreeHelper
    {
        public static T FindParent<T>(this DependencyObject d, Func<T, bool> filter = null) where T : class
        {
            if (d == null)
            {
                return null;
            }
            // The logical parent is tried first, and the visual parent is used only when there is
            // no logical one.
            DependencyObject parent = LogicalTreeHelper.GetParent(d) ?? VisualTreeHelper.GetParent(d);
            while (parent != null)
            {
                var temp = parent as T;
                if (temp != null)
                {
                    if (filter == null)
                    {
                        return temp;
                    }
                    else if (filter(temp))
                    {
                        return temp;
                    }
                }
                // Ancestors of the wrong type or rejected by the filter continue the climb, and
                // null comes back once the root is passed.
                parent = LogicalTreeHelper.GetParent(parent) ?? VisualTreeHelper.GetParent(parent);
            }
            return null;
        }
    }
}

using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Common.Utilities.Handlers
{
    public static class ControlHandler
    {
        /// <summary>
        /// The element itself or its nearest visual ancestor of type T; null when there is none.
        /// </summary>
        public static T FindVisualParent<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null && !(element is T))
            {
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return element as T;
        }

        /// <summary>
        /// The visual descendants down to the given depth (1 = direct children), in visual order:
        /// each child is followed by its own descendants.
        /// </summary>
        public static List<DependencyObject> GetAllChildrensByDepth(DependencyObject element, int depth)
        {
            var children = new List<DependencyObject>();
            if (element == null || depth < 1) return children;
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                children.Add(child);
                children.AddRange(GetAllChildrensByDepth(child, depth - 1));
            }
            return children;
        }

        /// <summary>
        /// Renders the element's own area into a bitmap of width x height pixels at the given dpi,
        /// wherever the element sits in its parent.
        /// </summary>
        public static BitmapSource GenerateImage(FrameworkElement element, int width, int height, double dpiX, double dpiY)
        {
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                var brush = new VisualBrush(element)
                {
                    Stretch = Stretch.Fill,
                    ViewboxUnits = BrushMappingMode.Absolute,
                    Viewbox = new Rect(element.RenderSize)
                };
                context.DrawRectangle(brush, null, new Rect(0, 0, width * 96d / dpiX, height * 96d / dpiY));
            }
            var bitmap = new RenderTargetBitmap(width, height, dpiX, dpiY, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            return bitmap;
        }
    }
}

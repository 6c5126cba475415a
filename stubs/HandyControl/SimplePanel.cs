// Stands in for HandyControl's SimplePanel: lays every child over the whole panel.
using System.Windows;
using System.Windows.Controls;

namespace HandyControl.Controls
{
    public class SimplePanel : Panel
    {
        protected override Size MeasureOverride(Size constraint)
        {
            var size = new Size();
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(constraint);
                size.Width = System.Math.Max(size.Width, child.DesiredSize.Width);
                size.Height = System.Math.Max(size.Height, child.DesiredSize.Height);
            }
            return size;
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                child.Arrange(new Rect(arrangeSize));
            }
            return arrangeSize;
        }
    }
}

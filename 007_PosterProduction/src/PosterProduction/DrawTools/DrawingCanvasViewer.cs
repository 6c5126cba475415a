using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PosterProduction.DrawTools
{
    /// <summary>
    /// 画布的缩放容器：按 Zoom 缩放其内容，超出部分可滚动
    /// </summary>
    public class DrawingCanvasViewer : ScrollViewer
    {
        /// <summary>
        /// Inherits lets descendants read the same Zoom; the default 1.0 means no scaling.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register("Zoom", typeof(double), typeof(DrawingCanvasViewer), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.Inherits, OnZoomPropertyChanged));

        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        public DrawingCanvasViewer()
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }

        private static void OnZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DrawingCanvasViewer)d).ApplyZoom();
        }

        /// <summary>
        /// New content gets the current zoom here, since the change callback only runs when Zoom
        /// itself changes.
        /// </summary>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            ApplyZoom();
        }

        private void ApplyZoom()
        {
            // A NaN zoom is skipped, and content that isn't a FrameworkElement stays unscaled.
            if (Content is FrameworkElement element && !double.IsNaN(Zoom))
            {
                // LayoutTransform rather than RenderTransform, so the scaled size feeds layout and
                // the scroll bars.
                element.LayoutTransform = new ScaleTransform(Zoom, Zoom);
            }
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace PosterProduction.DrawTools
{
    /// <summary>
    /// 屏幕DPI及像素与WPF单位的换算比例
    /// </summary>
    public class Dpi
    {
        public double DpiX { get; set; } = 96;

        public double DpiY { get; set; } = 96;

        /// <summary>
        /// Multiply a pixel length by this to get WPF units; at 144 DPI, 96 / 144 gives 0.667.
        /// </summary>
        public double Px2WpfX => 96 / DpiX;

        public double Px2WpfY => 96 / DpiY;
    }

    public static class DrawToolExtensions
    {
        /// <summary>
        /// 获取控件所在屏幕的DPI
        /// </summary>
        public static Dpi GetDpiFromVisual(this Visual visual)
        {
            var dpiScale = VisualTreeHelper.GetDpi(visual);
            return new Dpi { DpiX = dpiScale.PixelsPerInchX, DpiY = dpiScale.PixelsPerInchY };
        }

        /// <summary>
        /// 深度复制图形集合（历史记录用）
        /// </summary>
        public static List<IDrawTool> Clone(this List<IDrawTool> drawTools)
        {
            // Each element's own Clone is called and the result goes into a new list.
            return drawTools.Select(x => (IDrawTool)x.Clone()).ToList();
        }
    }
}

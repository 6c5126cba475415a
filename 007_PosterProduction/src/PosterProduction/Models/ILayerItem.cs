using System.Windows;
using System.Windows.Media;

namespace PosterProduction.Models
{
    /// <summary>
    /// 图层项
    /// </summary>
    public interface ILayerItem
    {
        /// <summary>
        /// Position, size and enabled state are shared by every layer kind through BaseLayerItem.
        /// </summary>
        Point Position { get; set; }

        bool IsEnabled { get; set; }

        double Width { get; set; }

        double Height { get; set; }

        /// <summary>
        /// 吸色笔取到的原始颜色（需要替换的颜色）
        /// </summary>
        SolidColorBrush OriginalForeground { get; set; }
    }
}

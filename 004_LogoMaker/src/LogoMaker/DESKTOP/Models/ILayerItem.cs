using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using LogoMaker.DESKTOP.Enums;

namespace LogoMaker.DESKTOP.Models
{
    /// <summary>
    /// 画布图层项
    /// </summary>
    public interface ILayerItem : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// 图层类型
        /// </summary>
        DataType LayerItemType { get; }

        double Width { get; set; }

        double Height { get; set; }

        /// <summary>
        /// 左上角在画布上的位置
        /// </summary>
        Point Position { get; set; }

        bool IsEnabled { get; set; }

        /// <summary>
        /// 要替换的原始颜色（吸色器取得）
        /// </summary>
        SolidColorBrush OriginalForeground { get; set; }

        /// <summary>
        /// 设置位置，传入 NaN 的轴保持不变
        /// </summary>
        void SetPosition(double x, double y);
    }
}

using System.Windows;
using PosterProduction.Enums;

namespace PosterProduction.Models
{
    /// <summary>
    /// 文字图层项
    /// </summary>
    public class LayerTextItem : BaseLayerItem
    {
        /// <summary>
        /// Text layers report DataType.Vector, so code branching on the type treats them as vector
        /// items.
        /// </summary>
        public override DataType LayerItemType => DataType.Vector;

        private string _content;
        public string Content
        {
            get => _content;
            set => OnPropertyChanged(ref _content, value);
        }

        /// <summary>
        /// FontSize starts at 0 and alignment at Left until set.
        /// </summary>
        private int _fontSize;
        public int FontSize
        {
            get => _fontSize;
            set => OnPropertyChanged(ref _fontSize, value);
        }

        private HorizontalAlignment _horizontalAlignment;
        public HorizontalAlignment HorizontalAlignment
        {
            get => _horizontalAlignment;
            set => OnPropertyChanged(ref _horizontalAlignment, value);
        }
    }
}

using System.Windows;
using LogoMaker.DESKTOP.Enums;

namespace LogoMaker.DESKTOP.Models
{
    /// <inheritdoc />
    public class LayerTextItem : BaseLayerItem
    {
        /// <summary>
        /// Content and FontFamily start as null until assigned; only FontSize (30) and
        /// HorizontalAlignment (Left) have defaults.
        /// </summary>
        private string _content;
        private int _fontSize = 30;
        private string _fontFamily;
        private HorizontalAlignment _horizontalAlignment = HorizontalAlignment.Left;

        /// <inheritdoc />
        public override DataType LayerItemType => DataType.Text;

        /// <summary>
        /// 文本内容
        /// </summary>
        public string Content
        {
            get => _content;
            set => OnPropertyChanged(ref _content, value);
        }

        /// <summary>
        /// Font size in whole units; new text layers start at 30.
        /// </summary>
        public int FontSize
        {
            get => _fontSize;
            set => OnPropertyChanged(ref _fontSize, value);
        }

        /// <summary>
        /// 字体名称
        /// </summary>
        public string FontFamily
        {
            get => _fontFamily;
            set => OnPropertyChanged(ref _fontFamily, value);
        }

        /// <summary>
        /// 文本在图层内的水平对齐
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get => _horizontalAlignment;
            set => OnPropertyChanged(ref _horizontalAlignment, value);
        }
    }
}

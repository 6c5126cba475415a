using Common.Utilities.Handlers;
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;

namespace LogoMaker.DESKTOP.Converters
{
    /// <summary>
    /// 作品记录中的 Base64 图片转为列表中显示的图片
    /// </summary>
    public class Base64ImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a non-null Base64 string; null or malformed text throws instead of
            // giving no image.
            return ImageHandler.Stream2BitmapImage(new MemoryStream(System.Convert.FromBase64String((string)value)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding only works one way.
            throw new NotSupportedException();
        }
    }
}

/*
 * Loads a file path into a frozen BitmapImage for binding. A null, empty or missing path yields
 * null instead of an error. A numeric converter parameter makes the image decode at a smaller
 * size, which saves memory for thumbnails.
 */
using System;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace RemoveWatermark
{
    public class UriToBitmap : IValueConverter
    {
        public static UriToBitmap Default { get; } = new();
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string? fileSource = value as string;
            string? p = parameter as string;
            if (string.IsNullOrEmpty(fileSource)) return null!;
            if (!File.Exists(fileSource)) return null!;
            if (!string.IsNullOrEmpty(p))
                return SourceFrom(fileSource, System.Convert.ToInt32(p));
            return SourceFrom(fileSource);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
        BitmapSource SourceFrom(string fileSource, int? size = null)
        {
            using FileStream fileStream = new(fileSource, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            BitmapImage bitmapImage = new();
            bitmapImage.BeginInit();
            // OnLoad reads the whole file during EndInit, so the stream can be disposed when the
            // method returns and the file is not left locked. FileShare.ReadWrite lets the file
            // stay open for writing elsewhere.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.StreamSource = fileStream;
            // With parameter "200" the image decodes 200 pixels wide; when only one decode
            // dimension is set, WPF scales the other to keep the aspect ratio.
            if (size != null)
            {
                if (bitmapImage.DecodePixelHeight > bitmapImage.DecodePixelWidth)
                    bitmapImage.DecodePixelHeight = (int)size;
                else
                    bitmapImage.DecodePixelWidth = (int)size;
            }
            bitmapImage.EndInit();
            // Freezing makes the bitmap read-only and usable from other threads.
            bitmapImage.Freeze();
            return bitmapImage;
        }
    }
}

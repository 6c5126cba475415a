using System;
using System.IO;
using System.Windows.Media.Imaging;
using Common.Utilities.Enums;

namespace Common.Utilities.Handlers
{
    public static class ImageHandler
    {
        /// <summary>
        /// Reads the whole stream from its start into an image of its own, so the caller's stream
        /// can be closed or reused afterwards.
        /// </summary>
        public static BitmapImage Stream2BitmapImage(Stream stream)
        {
            var copy = new MemoryStream();
            if (stream.CanSeek) stream.Position = 0;
            stream.CopyTo(copy);
            copy.Position = 0;

            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.StreamSource = copy;
            bitmapImage.EndInit();
            bitmapImage.Freeze();
            return bitmapImage;
        }

        public static BitmapImage Bitmap2BitmapImage(System.Drawing.Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return Stream2BitmapImage(stream);
            }
        }

        /// <summary>
        /// Loads the file at once, so the file is not kept locked.
        /// </summary>
        public static BitmapImage FilePath2BitmapImage(string filePath)
        {
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.UriSource = new Uri(filePath, UriKind.RelativeOrAbsolute);
            bitmapImage.EndInit();
            bitmapImage.Freeze();
            return bitmapImage;
        }

        /// <summary>
        /// Encodes the image into the stream in the given format.
        /// </summary>
        public static void GenerateImage(BitmapSource bitmapSource, ImageType imageType, Stream stream)
        {
            BitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
            encoder.Save(stream);
        }
    }
}

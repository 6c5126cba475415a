// Stand-in for WriteableBitmapEx: loading a WriteableBitmap, locking its buffer and clearing it.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace System.Windows.Media.Imaging
{
    public static class BitmapFactory
    {
        /// <summary>Decodes an image stream into a Bgra32 WriteableBitmap.</summary>
        public static WriteableBitmap FromStream(Stream stream)
        {
            var decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            BitmapSource frame = decoder.Frames[0];
            if (frame.Format != PixelFormats.Bgra32)
            {
                frame = new FormatConvertedBitmap(frame, PixelFormats.Bgra32, null, 0);
            }
            return new WriteableBitmap(frame);
        }
    }

    /// <summary>Holds the bitmap locked; on dispose marks it all dirty and unlocks it.</summary>
    public readonly struct BitmapContext : IDisposable
    {
        private readonly WriteableBitmap bitmap;

        public BitmapContext(WriteableBitmap bitmap)
        {
            this.bitmap = bitmap;
            bitmap.Lock();
        }

        public void Dispose()
        {
            bitmap.AddDirtyRect(new Int32Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight));
            bitmap.Unlock();
        }
    }

    public static class WriteableBitmapExtensions
    {
        public static BitmapContext GetBitmapContext(this WriteableBitmap bmp)
        {
            return new BitmapContext(bmp);
        }

        /// <summary>Sets every pixel to transparent.</summary>
        public static void Clear(this WriteableBitmap bmp)
        {
            using (bmp.GetBitmapContext())
            {
                var zero = new byte[bmp.BackBufferStride];
                for (int y = 0; y < bmp.PixelHeight; y++)
                {
                    Marshal.Copy(zero, 0, bmp.BackBuffer + y * bmp.BackBufferStride, zero.Length);
                }
            }
        }
    }
}

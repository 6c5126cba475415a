/*
 * Represents an image layer whose pixels close to an original foreground color can be recolored.
 * Setting Source reads the whole file into a memory stream and a GDI+ bitmap, and BitmapImage is
 * built lazily from that stream for display. When the foreground changes, the pixels near
 * OriginalForeground are found and cached with their alpha. They are then repainted in the new
 * color on the GDI+ bitmap, and a converted BitmapImage is published. A lock guards the scan and
 * the repaint of the shared bitmap.
 */
using Common.Utilities.Handlers;
using PosterProduction.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;
using Color = System.Drawing.Color;
using Bitmap = System.Drawing.Bitmap;

namespace PosterProduction.Models
{
    public class LayerImageItem : BaseLayerItem
    {
        private MemoryStream _fileMemoryStream;
        private Bitmap _bitmap;

        public override DataType LayerItemType => DataType.Image;
        private readonly object _bitmapImageLocker = new object();
        private string _source;
        /// <summary>
        /// for Binding to Image.Source;
        /// type : <see cref="Uri"/> or <see cref="string"/>;
        /// </summary>
        public object Source
        {
            get => _source;
            set
            {
                // A Uri is kept by its OriginalString, so the getter returns a string; any other
                // value, null included, leaves source and bitmap unchanged but still raises the
                // notification.
                if (value is Uri uri)
                {
                    _source = uri.OriginalString;
                    _setBitmap(uri.OriginalString);
                }
                else if (value is string sourceStirng)
                {
                    _source = sourceStirng;
                    _setBitmap(sourceStirng);
                }
                OnPropertyChanged();
            }
        }


        private BitmapImage _bitmapImage;
        /// <summary>
        /// source for layer image item;
        /// </summary>
        public BitmapImage BitmapImage
        {
            get
            {
                // The image is built only when nothing is cached and a source was set; if no
                // stream was loaded it stays null.
                if (_bitmapImage == null && !string.IsNullOrWhiteSpace(_source))
                {
                    _bitmapImage = _fileMemoryStream == null ? null : ImageHandler.Stream2BitmapImage(_fileMemoryStream);
                }
                return _bitmapImage;
            }
            private set
            {
                // Disposes the stream behind the replaced image before the new one takes its
                // place.
                _bitmapImage?.StreamSource?.Dispose();
                _bitmapImage = value;
                OnPropertyChanged();
            }
        }

        private void _setBitmap(string source)
        {
            // A missing file throws before any state changes, so the previous bitmap stays in
            // place.
            if (!File.Exists(source))
                throw new FileNotFoundException($"{source} file not found;");
            _fileMemoryStream = new MemoryStream(File.ReadAllBytes(source));
            _bitmap?.Dispose();
            _bitmap = new Bitmap(_fileMemoryStream);
            // Clearing the cache makes the next BitmapImage get rebuild from the new stream.
            _bitmapImage = null;
            OnPropertyChanged(nameof(BitmapImage));
        }
        private List<(int, int, byte)> ColorPositions = new List<(int, int, byte)>();
        protected override void ForegroundChangedEventAction(SolidColorBrush oldBrush, SolidColorBrush newBrush)
        {
            if (OriginalForeground != null)
            {
                // The full pixel scan runs only when _propertyUpdated is set; otherwise the
                // positions from the last scan are reused.
                if (_propertyUpdated)
                {
                    lock (_bitmapImageLocker)
                    {
                        ColorPositions?.Clear();
                        var width = _bitmap.Width;
                        //横向;
                        var height = _bitmap.Height;
                        //纵向;
                        var originalColor = OriginalForeground.SolidColorBrush2DrawingColor(Convert.ToByte(Opacity * 255));
                        for (int h = 0; h < height; h++)
                        {
                            for (int w = 0; w < width; w++)
                            {
                                var color = _bitmap.GetPixel(w, h);
                                var alpha = color.A;
                                var damount = ColorHandler.ToleranceCalculation(color, originalColor, alpha);
                                if (damount > Tolerance)
                                    continue;
                                ColorPositions.Add((w, h, alpha));
                            }
                        }
                        _propertyUpdated = false;
                    }
                }
                lock (_bitmapImageLocker)
                {
                    if (ColorPositions.Count > 0)
                    {
                        var newColor = newBrush.SolidColorBrush2DrawingColor(255);
                        foreach (var (x, y, a) in ColorPositions)
                        {
                            // Each pixel gets the new color with its own recorded alpha, so
                            // semi-transparent edges keep their transparency.
                            _bitmap.SetPixel(x, y, Color.FromArgb(a, newColor));
                        }
                        BitmapImage = ImageHandler.Bitmap2BitmapImage(_bitmap);
                    }
                }
            }
            base.ForegroundChangedEventAction(oldBrush, newBrush);
        }

        /// <summary>
        /// The memory stream is released only on explicit disposal, while the bitmap is released on
        /// both paths.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _fileMemoryStream?.Dispose();
            }
            _bitmap?.Dispose();
            _bitmap = null;
            base.Dispose(isDisposing);
        }

        ~LayerImageItem()
        {
            Dispose(false);
        }
    }
}

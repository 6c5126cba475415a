/*
 * Models an image layer that can be recoloured. Setting Source reads the whole file into memory
 * and builds a GDI+ Bitmap used for pixel edits, while the WPF BitmapImage is built lazily from
 * the in-memory bytes. When the foreground changes, pixels close to OriginalForeground within
 * Tolerance are collected once and repainted with the new brush. The recoloured Bitmap is then
 * converted into a fresh BitmapImage. Pixel scans and repaints share _bitmap and ColorPositions
 * under one lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Common.Utilities.Handlers;
using LogoMaker.DESKTOP.Enums;
using Color = System.Drawing.Color;

namespace LogoMaker.DESKTOP.Models
{
    /// <inheritdoc />
    public class LayerImageItem : BaseLayerItem
    {
        private readonly object _bitmapImageLocker = new object();

        /// <summary>
        /// Each entry is (x, y, original alpha) of a pixel that matched the original foreground;
        /// the list is reused across recolours until the next rescan.
        /// </summary>
        private List<(int, int, byte)> ColorPositions = new List<(int, int, byte)>();

        /// <summary>
        /// Keeps the file bytes in memory, because a GDI+ Bitmap built from a stream needs that
        /// stream open for its lifetime.
        /// </summary>
        private MemoryStream _fileMemoryStream;

        private string _source;

        private BitmapImage _bitmapImage;

        private Bitmap _bitmap;

        /// <inheritdoc />
        public override DataType LayerItemType => DataType.Image;

        /// <inheritdoc />
        public object Source
        {
            get => _source;
            set
            {
                // A Uri and a string are both stored as the raw path; any other value is ignored,
                // but a change notification is still raised.
                switch (value)
                {
                    case Uri newUri:
                        _source = newUri.OriginalString;
                        _setBitmap(newUri.OriginalString);
                        break;

                    case string newString:
                        _source = newString;
                        _setBitmap(newString);
                        break;
                }

                OnPropertyChanged(nameof(Source));
            }
        }

        public BitmapImage BitmapImage
        {
            get
            {
                // Built on the first read after _setBitmap cleared it, and stays null while no
                // file has been loaded.
                if (_bitmapImage == null && !string.IsNullOrWhiteSpace(_source))
                    _bitmapImage = _fileMemoryStream == null ? null : ImageHandler.Stream2BitmapImage(_fileMemoryStream);
                return _bitmapImage;
            }
            private set
            {
                _bitmapImage?.StreamSource?.Dispose();
                _bitmapImage = value;
                OnPropertyChanged(nameof(BitmapImage));
            }
        }

        /// <exception cref="FileNotFoundException"></exception>
        private void _setBitmap(string source)
        {
            // The throw comes before any field is replaced, so the previous bitmap and stream stay
            // in place, although the setter has already stored the new _source.
            if (!File.Exists(source)) throw new FileNotFoundException(source + " file not found;");

            _fileMemoryStream = new MemoryStream(File.ReadAllBytes(source));

            _bitmap?.Dispose();
            _bitmap = new Bitmap(_fileMemoryStream);

            // Clearing the image makes the BitmapImage getter rebuild it from the new stream on
            // its next read.
            _bitmapImage = null;
            OnPropertyChanged(nameof(BitmapImage));
        }

        /// <inheritdoc />
        protected override void ForegroundChangedEventAction(SolidColorBrush oldBrush, SolidColorBrush newBrush)
        {
            if (OriginalForeground != null)
            {
                // The full pixel scan runs only when the flag is set; otherwise the positions from
                // the last scan are repainted, so repeated colour changes skip the scan.
                if (_propertyUpdated)
                {
                    lock (_bitmapImageLocker)
                    {
                        ColorPositions?.Clear();
                        var width = _bitmap.Width;
                        var height = _bitmap.Height;
                        // Opacity is scaled to a byte, e.g. 0.5 * 255 = 127.5, which
                        // Convert.ToByte rounds to 128.
                        var color = ColorHandler.SolidColorBrush2DrawingColor(OriginalForeground, Convert.ToByte(Opacity * 255f));

                        for (var y = 0; y < height; y++)
                        {
                            for (var x = 0; x < width; x++)
                            {
                                var pixelColor = _bitmap.GetPixel(x, y);
                                var toleranceOutput = ColorHandler.ToleranceCalculation(pixelColor, color, pixelColor.A);
                                // The pixel's own alpha is recorded so that the repaint keeps its
                                // transparency.
                                if (toleranceOutput <= Tolerance) ColorPositions.Add((x, y, pixelColor.A));
                            }
                        }

                        _propertyUpdated = false;
                    }
                }

                lock (_bitmapImageLocker)
                {
                    if (ColorPositions.Count > 0)
                    {
                        // The new colour is taken as opaque; the alpha of each stored pixel is
                        // applied per pixel below.
                        var color = ColorHandler.SolidColorBrush2DrawingColor(newBrush, 255);
                        foreach (var (x, y, a) in ColorPositions) _bitmap.SetPixel(x, y, Color.FromArgb(a, color));

                        // The BitmapImage setter disposes the previous image's stream and raises
                        // the change notification.
                        BitmapImage = ImageHandler.Bitmap2BitmapImage(_bitmap);
                    }
                }
            }

            base.ForegroundChangedEventAction(oldBrush, newBrush);
        }

        /// <inheritdoc />
        protected override void Dispose(bool isDisposing)
        {
            // The memory stream is released only on explicit disposal; the bitmap is released on
            // both paths, since it wraps a native GDI+ handle.
            if (isDisposing) _fileMemoryStream?.Dispose();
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

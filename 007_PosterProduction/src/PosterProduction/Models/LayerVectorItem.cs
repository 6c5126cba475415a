/*
 * Represents a vector layer described by a Source string, an optional SourceStream and a Fill
 * brush. Disposal marks the item as disposed and releases SourceStream on both the explicit path
 * and the finalizer path.
 */
using PosterProduction.Enums;
using System.IO;
using System.Windows.Media;

namespace PosterProduction.Models
{
    public class LayerVectorItem : BaseLayerItem
    {
        private bool _disposed;
        public override DataType LayerItemType => DataType.Vector;
        private string _source = string.Empty;
        public string Source
        {
            get => _source;
            set => OnPropertyChanged(ref _source, value);
        }

        /// <summary>
        /// Alpha 0 keeps the default fill invisible until another brush is assigned.
        /// </summary>
        private Brush _fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
        public Brush Fill
        {
            get => _fill;
            set => OnPropertyChanged(ref _fill, value);
        }

        private Stream _sourceStream;
        public Stream SourceStream
        {
            get => _sourceStream;
            set
            {
                _sourceStream = value;
                OnPropertyChanged();
            }
        }



        protected override void Dispose(bool isDisposing)
        {
            _disposed = true;
            _sourceStream?.Dispose();
            base.Dispose(isDisposing);
        }

        ~LayerVectorItem()
        {
            Dispose(false);
        }
    }
}

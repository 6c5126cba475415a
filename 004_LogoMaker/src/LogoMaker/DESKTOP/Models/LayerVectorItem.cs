/*
 * Holds a vector layer's source string, fill brush and an optional stream, raising change
 * notifications for each; disposal closes the stream.
 */
using System.IO;
using System.Windows.Media;
using LogoMaker.DESKTOP.Enums;

namespace LogoMaker.DESKTOP.Models
{
    /// <inheritdoc />
    public class LayerVectorItem : BaseLayerItem
    {
        private string _source = string.Empty;

        /// <summary>
        /// The fill defaults to fully transparent white, so nothing is painted until a fill is
        /// assigned.
        /// </summary>
        private Brush _fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));

        /// <inheritdoc />
        public override DataType LayerItemType => DataType.Vector;

        public string Source
        {
            get => _source;
            set => OnPropertyChanged(ref _source, value);
        }

        public Brush Fill
        {
            get => _fill;
            set => OnPropertyChanged(ref _fill, value);
        }

        private Stream _sourceStream;

        public Stream SourceStream
        {
            get => _sourceStream;
            // Unlike Source and Fill, this setter notifies on every assignment, including the same
            // stream.
            set
            {
                _sourceStream = value;
                OnPropertyChanged();
            }
        }

        private bool _disposed;

        /// <inheritdoc />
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

using PosterProduction.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace PosterProduction.Models
{
    /// <summary>
    /// 图层项基类
    /// </summary>
    public abstract class BaseLayerItem : ILayerItem, INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 原始颜色或容差变化后需要重新查找匹配的像素
        /// </summary>
        protected bool _propertyUpdated;

        public abstract DataType LayerItemType { get; }

        private Point _position;
        public Point Position
        {
            get => _position;
            set => OnPropertyChanged(ref _position, value);
        }

        private bool _isEnabled = true;
        public bool IsEnabled
        {
            get => _isEnabled;
            set => OnPropertyChanged(ref _isEnabled, value);
        }

        private double _width;
        public double Width
        {
            get => _width;
            set => OnPropertyChanged(ref _width, value);
        }

        private double _height;
        public double Height
        {
            get => _height;
            set => OnPropertyChanged(ref _height, value);
        }

        /// <summary>
        /// 不透明度 0~1
        /// </summary>
        private double _opacity = 1d;
        public double Opacity
        {
            get => _opacity;
            set => OnPropertyChanged(ref _opacity, value);
        }

        /// <summary>
        /// 颜色容差
        /// </summary>
        private double _tolerance = 10d;
        public double Tolerance
        {
            get => _tolerance;
            set
            {
                // The flag is set before the equality check, so even assigning the same tolerance
                // marks the pixels for rematching.
                _propertyUpdated = true;
                OnPropertyChanged(ref _tolerance, value);
            }
        }

        private SolidColorBrush _originalForeground;
        public SolidColorBrush OriginalForeground
        {
            get => _originalForeground;
            set
            {
                // As with Tolerance, any assignment marks the matching pixels for a new search,
                // equal value or not.
                _propertyUpdated = true;
                OnPropertyChanged(ref _originalForeground, value);
            }
        }

        private SolidColorBrush _foreground;
        public SolidColorBrush Foreground
        {
            get => _foreground;
            set
            {
                // No equality check here: every assignment reaches ForegroundChangedEventAction
                // with both the old and new brush.
                var oldBrush = _foreground;
                _foreground = value;
                ForegroundChangedEventAction(oldBrush, value);
            }
        }

        /// <summary>
        /// 前景色变化
        /// </summary>
        protected virtual void ForegroundChangedEventAction(SolidColorBrush oldBrush, SolidColorBrush newBrush)
        {
            // Overrides must call this base or raise PropertyChanged themselves, or bindings miss
            // the change.
            OnPropertyChanged(nameof(Foreground));
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Equal values return early with no notification; EqualityComparer handles null and
            // value types.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            OnPropertyChanged(propertyName);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // Dropping all handlers stops the item from notifying subscribers or keeping them
            // referenced after dispose.
            PropertyChanged = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

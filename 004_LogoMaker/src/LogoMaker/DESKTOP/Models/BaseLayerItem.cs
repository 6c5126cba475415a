using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using LogoMaker.DESKTOP.Enums;

namespace LogoMaker.DESKTOP.Models
{
    /// <inheritdoc />
    public abstract class BaseLayerItem : ILayerItem
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 原始颜色、容差或不透明度变更后置为 true，下次换色时重新查找匹配像素
        /// </summary>
        protected bool _propertyUpdated;

        private double _width;
        private double _height;
        private Point _position;
        private bool _isEnabled = true;
        private float _opacity = 1f;
        private double _tolerance = 30;
        private SolidColorBrush _originalForeground;
        private SolidColorBrush _foreground;

        /// <inheritdoc />
        public abstract DataType LayerItemType { get; }

        public double Width
        {
            get => _width;
            set => OnPropertyChanged(ref _width, value);
        }

        public double Height
        {
            get => _height;
            set => OnPropertyChanged(ref _height, value);
        }

        public Point Position
        {
            get => _position;
            set => OnPropertyChanged(ref _position, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => OnPropertyChanged(ref _isEnabled, value);
        }

        /// <summary>
        /// 不透明度 0..1
        /// </summary>
        public float Opacity
        {
            get => _opacity;
            set
            {
                // The flag is set before the equality check, so assigning the same value still
                // forces a new pixel search.
                _propertyUpdated = true;
                OnPropertyChanged(ref _opacity, value);
            }
        }

        /// <summary>
        /// 颜色容差
        /// </summary>
        public double Tolerance
        {
            get => _tolerance;
            set
            {
                // Same rule as Opacity: any assignment marks the match stale.
                _propertyUpdated = true;
                OnPropertyChanged(ref _tolerance, value);
            }
        }

        /// <inheritdoc />
        public SolidColorBrush OriginalForeground
        {
            get => _originalForeground;
            set
            {
                // Same rule as Opacity: any assignment marks the match stale.
                _propertyUpdated = true;
                OnPropertyChanged(ref _originalForeground, value);
            }
        }

        /// <summary>
        /// 前景色，变更时调用 ForegroundChangedEventAction
        /// </summary>
        public SolidColorBrush Foreground
        {
            get => _foreground;
            set
            {
                // No equality check: every assignment, even of the same brush, reaches
                // ForegroundChangedEventAction with the previous brush.
                var oldBrush = _foreground;
                _foreground = value;
                // The field is updated first, so an override that reads Foreground already sees
                // the new brush.
                ForegroundChangedEventAction(oldBrush, value);
            }
        }

        /// <inheritdoc />
        public void SetPosition(double x, double y)
        {
            // NaN keeps that coordinate, so SetPosition(5, double.NaN) changes only X.
            Position = new Point(double.IsNaN(x) ? _position.X : x, double.IsNaN(y) ? _position.Y : y);
        }

        /// <summary>
        /// 前景色变更处理，基类只发出变更通知
        /// </summary>
        protected virtual void ForegroundChangedEventAction(SolidColorBrush oldBrush, SolidColorBrush newBrush)
        {
            // An override that skips the base call suppresses the Foreground notification.
            OnPropertyChanged(nameof(Foreground));
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 值有变化时赋值并通知
        /// </summary>
        protected void OnPropertyChanged<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Point compares by value, but a brush compares by reference, so a new brush of the
            // same colour still notifies.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(propertyName);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // Drops all PropertyChanged subscribers; later changes notify no one.
            if (isDisposing)
                PropertyChanged = null;
        }
    }
}

/*
 * Lets the user move or resize the canvas layer item bound as DataContext by dragging this border
 * with the left mouse button. When the DataContext changes, the handler caches the ILayerItem and
 * the enclosing ListBoxItem, and every mouse handler acts only while that item is enabled and the
 * ListBoxItem is selected. While no operation is running, mouse moves sort the pointer into a
 * border zone and set a matching cursor. Pressing the button captures the mouse and chooses
 * dragging or resizing from that zone. Later moves apply the pointer delta since the previous
 * event, and releasing the button resets the state and releases capture.
 */
using Common.Utilities.Handlers;
using LogoMaker.DESKTOP.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LogoMaker.DESKTOP.Views.Controls
{
    public partial class CanvasItemControl : Border
    {
        /// <summary>
        /// Zone under the pointer, set by SetCursor; Center means inside the border band, and the
        /// others name an edge or corner within _borderThicknessWidth of it.
        /// </summary>
        private enum MousePosition
        {
            None,
            Center,
            Left,
            Top,
            Right,
            Bottom,
            LeftTop,
            RightTop,
            LeftBottom,
            RightBottom,
        }
        private enum OperationType
        {
            None,
            Resize,
            DragDrop,
        }

        /// <summary>
        /// Stays fixed while an operation runs, because SetCursor is only called when _opreation is
        /// None.
        /// </summary>
        private CanvasItemControl.MousePosition _mousePosition = CanvasItemControl.MousePosition.None;
        private ILayerItem _layerItem = null;
        private ListBoxItem _visualParent = null;
        /// <summary>
        /// Last pointer position relative to the root element, refreshed at the end of every mouse
        /// move and on button down, so each move applies only the distance since the previous
        /// event.
        /// </summary>
        private Point _sourcePoint = new Point(default, default);
        private CanvasItemControl.OperationType _opreation = CanvasItemControl.OperationType.None;
        /// <summary>
        /// Width of the hit band along each edge that counts as a resize zone.
        /// </summary>
        private int _borderThicknessWidth = 3;
        /// <summary>
        /// Smallest width or height a resize can produce.
        /// </summary>
        private int _minValue = 7;

        public CanvasItemControl()
        {
            InitializeComponent();
            this.DataContextChanged += CanvasItemControl_DataContextChanged;
        }

        private void CanvasItemControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this._layerItem = e.NewValue as ILayerItem;
            // The selection state of this ListBoxItem gates every mouse handler and SetCursor.
            this._visualParent = ControlHandler.FindVisualParent<ListBoxItem>(this);
        }

        private void Border_MouseMove(object sender, MouseEventArgs e)
        {
            if (!e.Handled && this._opreation == CanvasItemControl.OperationType.None)
                this.SetCursor(e.GetPosition(this));
            // Uses root-relative positions, so the delta is not affected by the control itself
            // moving. Example: previous point (100,50), current (110,55), Position (20,30) gives
            // newLeft 30 and newTop 35.
            double newLeft = e.GetPosition(null).X - this._sourcePoint.X + this._layerItem.Position.X;
            double newTop = e.GetPosition(null).Y - this._sourcePoint.Y + this._layerItem.Position.Y;
            if (!e.Handled && this._opreation == CanvasItemControl.OperationType.DragDrop && (this._layerItem.IsEnabled && e.LeftButton == MouseButtonState.Pressed) && (this._visualParent.IsSelected && this.IsMouseCaptured))
            {
                this._layerItem.SetPosition(newLeft, newTop);
                e.Handled = true;
            }
            else if (!e.Handled && this._opreation == CanvasItemControl.OperationType.Resize && (this._layerItem.IsEnabled && e.LeftButton == MouseButtonState.Pressed) && (this._visualParent.IsSelected && this.IsMouseCaptured))
            {
                (bool HorizontalResize, bool VerticalResize) useResize = (false, false);
                (bool Left, bool Top) useLocation = (false, false);
                // Signed pointer delta since the last event; each case below turns it into a new
                // width or height.
                double tempWidth = e.GetPosition(null).X - this._sourcePoint.X;
                double tempHeight = e.GetPosition(null).Y - this._sourcePoint.Y;
                switch (this._mousePosition)
                {
                    case CanvasItemControl.MousePosition.Left:
                        useResize.HorizontalResize = true;
                        useLocation.Left = true;
                        // Dragging the left edge left (negative delta) widens the item. Example:
                        // Width 50 and delta -10 give 60.
                        tempWidth = this._layerItem.Width - tempWidth;
                        // When the width will be clamped, the left position is shifted back so the
                        // right edge stays put. Example: Width 10, delta 8 gives tempWidth 2, so
                        // newLeft becomes oldLeft+8+2-7 = oldLeft+3, and with width 7 the right
                        // edge stays at oldLeft+10.
                        newLeft = (tempWidth < this._minValue) ? newLeft + tempWidth - this._minValue : newLeft;
                        break;
                    case CanvasItemControl.MousePosition.Top:
                        useResize.VerticalResize = true;
                        useLocation.Top = true;
                        tempHeight = this._layerItem.Height - tempHeight;
                        newTop = (tempHeight < this._minValue) ? newTop + tempHeight - this._minValue : newTop;
                        break;
                    case CanvasItemControl.MousePosition.Right:
                        useResize.HorizontalResize = true;
                        tempWidth = this._layerItem.Width + tempWidth;
                        break;
                    case CanvasItemControl.MousePosition.Bottom:
                        useResize.VerticalResize = true;
                        tempHeight = this._layerItem.Height + tempHeight;
                        break;
                    case CanvasItemControl.MousePosition.LeftTop:
                        useResize.HorizontalResize = true;
                        useResize.VerticalResize = true;
                        useLocation.Left = true;
                        useLocation.Top = true;
                        tempWidth = this._layerItem.Width - tempWidth;
                        tempHeight = this._layerItem.Height - tempHeight;
                        newLeft = (tempWidth < this._minValue) ? newLeft + tempWidth - this._minValue : newLeft;
                        newTop = (tempHeight < this._minValue) ? newTop + tempHeight - this._minValue : newTop;
                        break;
                    case CanvasItemControl.MousePosition.RightTop:
                        useResize.HorizontalResize = true;
                        useResize.VerticalResize = true;
                        useLocation.Top = true;
                        tempWidth = this._layerItem.Width + tempWidth;
                        tempHeight = this._layerItem.Height - tempHeight;
                        newTop = (tempHeight < this._minValue) ? newTop + tempHeight - this._minValue : newTop;
                        break;
                    case CanvasItemControl.MousePosition.LeftBottom:
                        useResize.HorizontalResize = true;
                        useResize.VerticalResize = true;
                        useLocation.Left = true;
                        tempWidth = this._layerItem.Width - tempWidth;
                        tempHeight = this._layerItem.Height + tempHeight;
                        newLeft = (tempWidth < this._minValue) ? newLeft + tempWidth - this._minValue : newLeft;
                        break;
                    case CanvasItemControl.MousePosition.RightBottom:
                        useResize.HorizontalResize = true;
                        useResize.VerticalResize = true;
                        tempWidth = this._layerItem.Width + tempWidth;
                        tempHeight = this._layerItem.Height + tempHeight;
                        break;
                }
                // An axis whose edge is not being dragged gets double.NaN instead of a coordinate,
                // so right and bottom resizes pass no new location.
                this._layerItem.SetPosition(useLocation.Left ? newLeft : double.NaN, useLocation.Top ? newTop : double.NaN);
                if (useResize.HorizontalResize)
                    this._layerItem.Width =  tempWidth < this._minValue ? this._minValue : tempWidth;
                if (useResize.VerticalResize)
                    this._layerItem.Height = tempHeight < this._minValue ? this._minValue : tempHeight;
                e.Handled = true;
            }
            // Runs even when no operation is active, so the baseline is always the latest pointer
            // position.
            this._sourcePoint = e.GetPosition(null);
            base.OnMouseMove(e);
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!e.Handled && this._layerItem.IsEnabled && this._visualParent.IsSelected)
            {
                this.CaptureMouse();
                // Any zone other than Center starts a resize; the interior starts a drag.
                this._opreation = this._mousePosition != CanvasItemControl.MousePosition.Center ? CanvasItemControl.OperationType.Resize : CanvasItemControl.OperationType.DragDrop;
                // Resets the baseline so the first move after the press measures from the press
                // point.
                this._sourcePoint = e.GetPosition(null);
                e.Handled = true;
            }
            base.OnMouseLeftButtonDown(e);
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!e.Handled && this._layerItem.IsEnabled && (this._visualParent.IsSelected && this.IsMouseCaptured))
            {
                // Clearing the zone as well makes the next hover reclassify the pointer before
                // another press.
                this._opreation = CanvasItemControl.OperationType.None;
                this._mousePosition = CanvasItemControl.MousePosition.None;
                this.ReleaseMouseCapture();
                e.Handled = true;
            }
            base.OnMouseLeftButtonUp(e);
        }

        /// <summary>
        /// True when the point lies within the band of any edge. Example: ActualWidth 100 and X 98
        /// give 98-100 = -2 &gt; -3, so true; X 97 gives -3, so false.
        /// </summary>
        private bool IsMouseLocationInBorder(Point point)
        {
            return point.X < this._borderThicknessWidth || point.Y < this._borderThicknessWidth || (point.X - this.ActualWidth > -this._borderThicknessWidth || point.Y - this.ActualHeight > -this._borderThicknessWidth);
        }

        private void SetCursor(Point point)
        {
            // An unselected item shows an arrow and leaves _mousePosition unchanged.
            if (!this._visualParent.IsSelected)
            {
                this.Cursor = Cursors.Arrow;
            }
            else
            {
                // Distances from the right and bottom edges; they are negative inside the control
                // and count as in the band when greater than -_borderThicknessWidth.
                double tempWidth = point.X - this.ActualWidth;
                double tempHeight = point.Y - this.ActualHeight;
                if (this.IsMouseLocationInBorder(point))
                {
                    // Corners are tested before single edges, so a point near both the left and
                    // top edges resolves to LeftTop, not Left or Top.
                    if (point.X < this._borderThicknessWidth && point.Y < this._borderThicknessWidth)
                    {
                        this._mousePosition = CanvasItemControl.MousePosition.LeftTop;
                        this.Cursor = Cursors.SizeNWSE;
                    }
                    else if (tempWidth > -this._borderThicknessWidth && tempHeight > -this._borderThicknessWidth)
                    {
                        this._mousePosition = CanvasItemControl.MousePosition.RightBottom;
                        this.Cursor = Cursors.SizeNWSE;
                    }
                    else if (tempWidth > -this._borderThicknessWidth && point.Y < this._borderThicknessWidth)
                    {
                        this._mousePosition = CanvasItemControl.MousePosition.RightTop;
                        this.Cursor = Cursors.SizeNESW;
                    }
                    else if (tempHeight > -this._borderThicknessWidth && point.X < this._borderThicknessWidth)
                    {
                        this._mousePosition = CanvasItemControl.MousePosition.LeftBottom;
                        this.Cursor = Cursors.SizeNESW;
                    }
                    else if (point.X < this._borderThicknessWidth)
                    {
                        this._mousePosition = CanvasItemControl.MousePosition.Left;
                        this.Cursor = Cursors.SizeWE;
                    }
                    else if (tempWidth > -this._borderThicknessWidth)
                    {
                        this._mousePosition = CanvasItemControl.MousePosition.Right;
                        this.Cursor = Cursors.SizeWE;
                    }
                    else if (point.Y < this._borderThicknessWidth)
                    {
                        this._mousePosition = CanvasItemControl.MousePosition.Top;
                        this.Cursor = Cursors.SizeNS;
                    }
                    else
                    {
                        // Bottom band: the last zone left once all other edges and corners have
                        // been ruled out.
                        if (!(tempHeight > -this._borderThicknessWidth))
                            return;
                        this._mousePosition = CanvasItemControl.MousePosition.Bottom;
                        this.Cursor = Cursors.SizeNS;
                    }
                }
                else
                {
                    // The interior gets a move cursor and makes the next press a drag.
                    this._mousePosition = CanvasItemControl.MousePosition.Center;
                    this.Cursor = Cursors.SizeAll;
                }
            }
        }
    }
}

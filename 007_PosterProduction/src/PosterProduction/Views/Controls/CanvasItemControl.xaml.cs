/*
 * Lets a user move and resize a layer item on the canvas with the mouse, but only while its
 * enclosing ListBoxItem is selected and the layer item is enabled. Hovering calls SetCursor, which
 * sorts the pointer into one of eight border zones or the center and shows a matching cursor. A
 * left press captures the mouse and fixes the operation as drag (center) or resize (any other
 * zone). Moves then apply offsets to the layer item's Position, Width and Height, and release
 * clears the state and the capture. _sourcePoint is shared by the handlers and is reset on every
 * press and move, so each move applies only the change since the previous event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PosterProduction.Views.Controls
{
    /// <summary>
    /// CanvasItemControl.xaml 的交互逻辑
    /// </summary>
    public partial class CanvasItemControl : Border
    {
        /// <summary>
        /// Zone of the pointer within the control, set only by SetCursor; it decides which edges a
        /// resize moves.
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
            RightBottom
        }

        /// <summary>
        /// What the current press is doing; it stays set from press to release, and while it is not
        /// None SetCursor is skipped so the zone cannot change mid-operation.
        /// </summary>
        private enum OperationType
        {
            None,
            Resize,
            DragDrop
        }

        private MousePosition _mousePosition = MousePosition.None;
        /// <summary>
        /// Layer item bound as DataContext; it is null if the context is not an ILayerItem, and the
        /// handlers read it assuming it is set.
        /// </summary>
        private Models.ILayerItem _layerItem = null;
        /// <summary>
        /// Container whose IsSelected gates cursor changes, dragging and resizing; it is looked up
        /// again on each DataContext change.
        /// </summary>
        private ListBoxItem _visualParent = null;

        //拖动使用
        private Point _sourcePoint = default;

        private OperationType _opreation = OperationType.None;

        /// <summary>
        /// Width in pixels of the band along each edge that counts as a resize handle.
        /// </summary>
        private int _borderThicknessWidth = 3;

        /// <summary>
        /// Smallest width and height a resize may leave, in the same units as the item's Width and
        /// Height.
        /// </summary>
        private int _minValue = 7;

        public CanvasItemControl()
        {
            InitializeComponent();
            this.DataContextChanged += CanvasItemControl_DataContextChanged;
        }

        private void CanvasItemControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _layerItem = e.NewValue as Models.ILayerItem;
            _visualParent = Common.Utilities.Handlers.ControlHandler.FindVisualParent<ListBoxItem>(this);
        }

        private void Border_MouseMove(object sender, MouseEventArgs e)
        {
            // Zone detection runs only while idle, so a resize keeps the edge chosen at press even
            // if the pointer leaves the band.
            if (!e.Handled && _opreation == OperationType.None)
            {
                //当鼠标从边框变成非边框，将鼠标状态从边框变成非边框
                SetCursor(e.GetPosition(this));
            }

            // Window-relative change since the last event, added to the current position: last X
            // 100, now 104 and Position.X 50 give newLeft 54. It is computed on every move but
            // used only by dragging and by left or top resizes.
            double newLeft = e.GetPosition(null).X - _sourcePoint.X + _layerItem.Position.X;
            double newTop = e.GetPosition(null).Y - _sourcePoint.Y + _layerItem.Position.Y;

            // Both branches need the capture taken on press, so plain hovering with the button
            // held never moves or sizes the item.
            if (!e.Handled && _opreation == OperationType.DragDrop &&
                _layerItem.IsEnabled &&
                e.LeftButton == MouseButtonState.Pressed &&
                _visualParent.IsSelected
                && IsMouseCaptured)
            {
                _layerItem.Position = new Point(newLeft, newTop);
                e.Handled = true;
            }
            else if (!e.Handled && _opreation == OperationType.Resize &&
                _layerItem.IsEnabled &&
                e.LeftButton == MouseButtonState.Pressed &&
                _visualParent.IsSelected
                && IsMouseCaptured)
            {
                //resize
                var isApplySize = (false, false);
                var isApplyPosition = (false, false);

                //鼠标移动差值
                double newWidth = e.GetPosition(null).X - _sourcePoint.X;
                double newHeight = e.GetPosition(null).Y - _sourcePoint.Y;

                switch (_mousePosition)
                {
                    case MousePosition.Left:

                        isApplySize = (true, false);
                        isApplyPosition = (true, false);
                        // Dragging the left edge right by d shrinks the width by d while left
                        // moves by d; if the width falls below _minValue, left is pulled back so
                        // the right edge stays put. Width 10, X 50 and d 4 give newWidth 6 and
                        // newLeft 54 + 6 - 7 = 53, so the clamped width 7 still ends at 60.
                        newWidth = _layerItem.Width - newWidth;
                        newLeft = newWidth < _minValue ? (newLeft + newWidth - _minValue) : newLeft;
                        break;
                    case MousePosition.Top:

                        isApplySize = (false, true);
                        isApplyPosition = (false, true);
                        // Same rule as the left edge on the vertical axis: the top moves down as
                        // height shrinks, and is pulled back when height drops below _minValue.
                        newHeight = _layerItem.Height - newHeight;
                        newTop = newHeight < _minValue ? (newTop + newHeight - _minValue) : (newTop);
                        break;
                    case MousePosition.Right:
                        // Right and bottom edges change only the size; the position flags stay
                        // false because the item's origin does not move.
                        isApplySize = (true, false);
                        newWidth = _layerItem.Width + newWidth;
                        break;
                    case MousePosition.Bottom:
                        isApplySize = (false, true);
                        newHeight = _layerItem.Height + newHeight;
                        break;
                    case MousePosition.LeftTop:
                        // Corners combine the two matching edge rules, each axis clamped and
                        // corrected on its own.
                        isApplySize = (true, true);
                        isApplyPosition = (true, true);
                        newWidth = _layerItem.Width - newWidth;
                        newHeight = _layerItem.Height - newHeight;

                        newLeft = newWidth < _minValue ? (newLeft + newWidth - _minValue) : (newLeft);
                        newTop = newHeight < _minValue ? (newTop + newHeight - _minValue) : (newTop);
                        break;
                    case MousePosition.RightTop:
                        isApplySize = (true, true);
                        isApplyPosition = (false, true);
                        newWidth = _layerItem.Width + newWidth;
                        newHeight = _layerItem.Height - newHeight;
                        newTop = newHeight < _minValue ? (newTop + newHeight - _minValue) : (newTop);

                        break;
                    case MousePosition.LeftBottom:
                        isApplySize = (true, true);
                        isApplyPosition = (true, false);

                        newWidth = _layerItem.Width - newWidth;
                        newHeight = _layerItem.Height + newHeight;
                        newLeft = newWidth < _minValue ? (newLeft + newWidth - _minValue) : (newLeft);

                        break;
                    case MousePosition.RightBottom:
                        isApplySize = (true, true);

                        newWidth = _layerItem.Width + newWidth;
                        newHeight = _layerItem.Height + newHeight;
                        break;
                    // None or Center leave every flag false, so the item is left unchanged and
                    // only Handled is set.
                    default:
                        break;
                }

                // Widths and heights are clamped to _minValue here. The newLeft/newTop values
                // computed above are written back to the layer item for the dragged left/top
                // edges.
                if (isApplySize.Item1)
                {
                    _layerItem.Width = newWidth < _minValue ? _minValue : newWidth;
                }

                if (isApplySize.Item2)
                {
                    _layerItem.Height = newHeight < _minValue ? _minValue : newHeight;
                }

                // An axis whose flag is not set keeps the item's current coordinate.
                if (isApplyPosition.Item1 || isApplyPosition.Item2)
                {
                    _layerItem.Position = new Point(
                        isApplyPosition.Item1 ? newLeft : _layerItem.Position.X,
                        isApplyPosition.Item2 ? newTop : _layerItem.Position.Y);
                }

                e.Handled = true;
            }

            //第二次记录
            _sourcePoint = e.GetPosition(null);

            base.OnMouseMove(e);
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capture keeps move and up events arriving when a fast drag carries the pointer
            // outside the control.
            if (!e.Handled && _layerItem.IsEnabled && _visualParent.IsSelected)
            {
                this.CaptureMouse();

                // Any zone other than Center, including None, starts Resize; with None the resize
                // switch changes nothing.
                if (_mousePosition != MousePosition.Center)
                {
                    _opreation = OperationType.Resize;
                }
                else
                {
                    _opreation = OperationType.DragDrop;
                }

                //第一次记录坐标
                _sourcePoint = e.GetPosition(null);

                e.Handled = true;
            }

            base.OnMouseLeftButtonDown(e);
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only the capture owner ends an operation; the zone is cleared so the next hover
            // sorts the pointer again.
            if (!e.Handled && _layerItem.IsEnabled && _visualParent.IsSelected && IsMouseCaptured)
            {
                _opreation = OperationType.None;
                _mousePosition = MousePosition.None;
                this.ReleaseMouseCapture();
                e.Handled = true;
            }

            base.OnMouseLeftButtonUp(e);
        }

        //判断在边框，那个位置
        private bool IsMouseLocationInBorder(Point point)
        {
            if (point.X < _borderThicknessWidth || point.Y < _borderThicknessWidth ||
                point.X - ActualWidth > -_borderThicknessWidth || point.Y - ActualHeight > -_borderThicknessWidth)
            {
                return true;
            }

            return false;
        }

        private void SetCursor(Point point)
        {
            // Unselected items show an arrow and keep their last zone.
            if (!_visualParent.IsSelected)
            {
                Cursor = Cursors.Arrow;
                return;
            }

            // Offsets from the right and bottom edges, negative inside the control; above minus
            // the thickness means within the band.
            double mousePositionX = point.X - ActualWidth;
            double mousePositionY = point.Y - ActualHeight;
            if (IsMouseLocationInBorder(point))
            {
                // Corners are tested before edges because a corner point also meets an edge test,
                // so (1,1) would otherwise become Left. Once the border test passes, one of the
                // eight checks always matches.
                if (point.X < _borderThicknessWidth && point.Y < _borderThicknessWidth)
                {
                    _mousePosition = MousePosition.LeftTop;
                    Cursor = Cursors.SizeNWSE;
                    return;
                }

                if (mousePositionX > -_borderThicknessWidth && mousePositionY > -_borderThicknessWidth)
                {
                    _mousePosition = MousePosition.RightBottom;
                    Cursor = Cursors.SizeNWSE;
                    return;
                }

                if (mousePositionX > -_borderThicknessWidth && point.Y < _borderThicknessWidth)
                {
                    _mousePosition = MousePosition.RightTop;
                    Cursor = Cursors.SizeNESW;
                    return;
                }

                if (mousePositionY > -_borderThicknessWidth && point.X < _borderThicknessWidth)
                {
                    _mousePosition = MousePosition.LeftBottom;
                    Cursor = Cursors.SizeNESW;
                    return;
                }

                if (point.X < _borderThicknessWidth)
                {
                    _mousePosition = MousePosition.Left;
                    Cursor = Cursors.SizeWE;
                    return;
                }

                if (mousePositionX > -_borderThicknessWidth)
                {
                    _mousePosition = MousePosition.Right;
                    Cursor = Cursors.SizeWE;
                    return;
                }

                if (point.Y < _borderThicknessWidth)
                {
                    _mousePosition = MousePosition.Top;
                    Cursor = Cursors.SizeNS;
                    return;
                }

                if (mousePositionY > -_borderThicknessWidth)
                {
                    _mousePosition = MousePosition.Bottom;
                    Cursor = Cursors.SizeNS;
                    return;
                }
            }
            else
            {
                // Pointer away from the band means a press will drag the whole item.
                _mousePosition = MousePosition.Center;
                Cursor = Cursors.SizeAll;
                return;
            }
        }
    }
}

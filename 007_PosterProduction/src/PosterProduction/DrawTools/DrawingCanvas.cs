/*
 * Turns a Canvas into an editor for layered text and image tools. Dependency properties hold the
 * brush, stroke width, tool type, font size and zoom, and most of their change callbacks refresh
 * the cursor. A press either starts a drag on the selected tool or selects the topmost tool under
 * the pointer, recording pBefore and originalRect. Moves then recompute the rectangle or angle
 * from those press-time values, and the release saves a history snapshot when something changed.
 * Delete, Ctrl+Z and Ctrl+Y arrive through OnKeyUp; undo and redo find the current tool list in
 * the history with EqualsInOrder and rebuild the visuals from a neighboring snapshot.
 */
using Newtonsoft.Json;
using PosterProduction.Enums;
using PosterProduction.Utils;
using PosterProduction.ViewModels.PageViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Ioc;

namespace PosterProduction.DrawTools
{
    [System.Windows.Markup.ContentProperty]
    public partial class DrawingCanvas : Canvas
    {
        /// <summary>
        /// Defaults to Brushes.Black; together with StrokeThickness it builds the Pen property.
        /// </summary>
        public static readonly DependencyProperty BrushProperty = DependencyProperty.Register("Brush", typeof(SolidColorBrush), typeof(DrawingCanvas), new PropertyMetadata(Brushes.Black, OnBrushPropertyChanged));

        private static void OnBrushPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DrawingCanvas drawingCanvas = (DrawingCanvas)d;
            drawingCanvas.UpdateCursor();

        }

        public SolidColorBrush Brush
        {
            get { return (SolidColorBrush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        /// <summary>
        /// The default is cast to uint because WPF rejects a default whose type differs from the
        /// registered one; a plain 1 would fail at registration.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(uint), typeof(DrawingCanvas), new PropertyMetadata((uint)1,OnStrokeThicknessPropertyChanged));

        private static void OnStrokeThicknessPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DrawingCanvas drawingCanvas = (DrawingCanvas)d;
            drawingCanvas.UpdateCursor();

        }

        /// <summary>
        /// Stroke width used by the Pen property; as a uint it cannot be negative.
        /// </summary>
        public uint StrokeThickness
        {
            get { return (uint)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Defaults to Image, so the first press on an empty selection creates an ImageDrawTool.
        /// </summary>
        public static readonly DependencyProperty DrawingToolTypeProperty = DependencyProperty.Register("DrawingToolType", typeof(DrawToolType), typeof(DrawingCanvas), new PropertyMetadata(DrawToolType.Image, OnDrawingToolTypePropertyChanged));

        /// <summary>
        /// Shares TextElement's FontSize with inheritance, so a FontSize set on an ancestor reaches
        /// this canvas unless set here; the default is 12.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty = System.Windows.Documents.TextElement.FontSizeProperty.AddOwner(typeof(DrawingCanvas), new FrameworkPropertyMetadata(12.0, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Shares the viewer's Zoom with inheritance, so a zoom set on the DrawingCanvasViewer
        /// flows down here, and OnZoomPropertyChanged writes every change back up to the viewer.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty = DrawingCanvasViewer.ZoomProperty.AddOwner(typeof(DrawingCanvas), new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.Inherits, OnZoomPropertyChanged));

        private static void OnDrawingToolTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DrawingCanvas drawingCanvas = (DrawingCanvas)d;
            // Taking focus keeps Delete, Ctrl+Z and Ctrl+Y reaching OnKeyUp after the tool type is
            // switched from elsewhere in the UI.
            if (!drawingCanvas.IsKeyboardFocused)
            {
                drawingCanvas.Focus();
            }
            drawingCanvas.UpdateCursor();
        }

        /// <summary>
        /// Chooses which tool CreateDrawingTool makes when a press lands with nothing selected.
        /// </summary>
        public DrawToolType DrawingToolType
        {
            get { return (DrawToolType)GetValue(DrawingToolTypeProperty); }
            set { SetValue(DrawingToolTypeProperty, value); }
        }

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        private static void OnZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // NaN skips only the cursor refresh; the value is still copied to the parent viewer
            // below.
            if (!double.IsNaN((double)e.NewValue))
            {
                DrawingCanvas drawingCanvas = (DrawingCanvas)d;
                drawingCanvas.UpdateCursor();
            }
            TreeHelper.FindParent<DrawingCanvasViewer>((DrawingCanvas)d).Zoom = (double)e.NewValue;
        }

        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        /// <summary>
        /// 验证鼠标是否在本工具图形以内
        /// </summary>
        /// <param name="e"></param>

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            Point point = e.GetPosition(this);
            // Walks from the last tool, the one drawn on top, so the topmost tool with TouchId 0
            // that accepts entry goes first; each call overwrites e.Handled, and the first true
            // ends the loop.
            for (int i = this.workingDrawTools.Count - 1; i >= 0; i--)
            {
                var drawTool = this.workingDrawTools[i];
                if (drawTool.TouchId == 0)
                {
                    if (drawTool.CanMouseEnter)
                    {
                        if (e.Handled = drawTool.OnMouseEnter(point))
                        {
                            return;
                        }
                    }
                }
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
        }

        /// <summary>
        /// 按下鼠标
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Focus is taken so the key handlers see a following Delete or Ctrl+Z.
            if (!IsKeyboardFocused)
            {
                Focus();
            }
            // The flag lasts until the button goes up, where a double click on a selected text
            // tool adds a text box.
            if (e.ClickCount == 2)
            {
                isMouseDoubleClick = true;
            }
            Point point = e.GetPosition(this);
            // pBefore is the origin for the whole drag: move, resize and rotate all measure from
            // it rather than from the previous move event.
            pBefore = point;
            if (SelectDrawTool != null)
            {
                Point p = point;
                // The point is rotated about the tool's center by its angle before it is tested
                // against the handle geometry and the rotate icon.
                if (SelectDrawTool.Angle != 0)
                {
                    p = RotateHelper.PointRotate(SelectDrawTool.PointCenter, point, SelectDrawTool.Angle);
                }
                //图片时进行箭头判断
                if (SelectDrawTool is ImageDrawTool && SelectDrawTool.BoxEllipseGeometry != null)
                {
                    // A hit on one of an image tool's handles starts a resize from that handle;
                    // originalRect keeps the press-time rectangle that OnMouseMove adjusts.
                    foreach (var item in SelectDrawTool.BoxEllipseGeometry)
                    {
                        var isMouseLocation = item.Value.FillContains(p);
                        if (isMouseLocation)
                        {
                            SelectDrawTool.CanMouseResize = true;
                            originalRect = SelectDrawTool.ItemRect;
                            SelectDrawTool.SelectMousePosition = item.Key;
                            SelectDrawTool.Selected();
                            return;
                        }
                    }
                }
                //判断是否在旋转装置上
                var isMouseOnRotateLocation = SelectDrawTool.RotateIconRect.Contains(p);
                // A hit on the rotate icon starts a rotation; originalAngle is the base the drag
                // angle is added to.
                if (isMouseOnRotateLocation)
                {
                    SelectDrawTool.CanMouseRotate = true;
                    OriginalCursor = Cursors.Hand;
                    originalAngle = SelectDrawTool.Angle;
                    return;
                }
            }
            else
            {
                // With nothing selected, a new tool of the current DrawingToolType is offered the
                // press first; a true result ends handling here.
                var drawTool = this.CreateDrawingTool();

                if (drawTool.CanMouseDown)
                {
                    if (e.Handled = drawTool.OnMouseDown(0, point))
                    {
                        return;
                    }
                }
            }
            //选中区域置灰，选中优先级按照图层先后顺序排序
            this.workingDrawTools.ForEach(x => { x.Unselected(); });
            for (int i = this.workingDrawTools.Count - 1; i >= 0; i--)
            {
                var item = this.workingDrawTools[i];
                var rect = item.ItemRect;
                Point p = point;
                if (item.Angle != 0)
                {
                    p = RotateHelper.PointRotate(item.PointCenter, point, item.Angle);
                }
                // Each rectangle is tested in the tool's own rotation. If none contains the point,
                // all tools stay unselected while SelectDrawTool keeps its previous value.
                if (rect.Contains(p))
                {
                    SelectDrawTool = this.workingDrawTools[i];
                    SelectDrawTool.SetResizeBoxEllipseGeometry();
                    SelectDrawTool.Selected();
                    SelectDrawTool.CanMouseMove = true;
                    originalRect = SelectDrawTool.ItemRect;
                    return;
                }
            }

        }
        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Without a selection nothing happens, and hover events are not forwarded to any tool.
            if (SelectDrawTool != null)
            {
                Point point = e.GetPosition(this);
                // Points outside the canvas bounds are dropped, so a drag stops at the edge and
                // keeps the last rectangle.
                if (point.X < 0.0 || point.Y < 0.0 || point.X > this.ActualWidth || point.Y > this.ActualHeight)
                {
                    return;
                }
                // The offset is the total since the press, applied to originalRect. Example:
                // originalRect.X 100, pBefore.X 50 and pointer X 80 give X 130; the size is
                // unchanged.
                if (SelectDrawTool.CanMouseMove)
                {
                    var offsetX = point.X - this.pBefore.X;
                    var offsetY = point.Y - this.pBefore.Y;
                    SelectDrawTool.ItemRect = new Rect(originalRect.X + offsetX, originalRect.Y + offsetY, originalRect.Width, originalRect.Height);
                    SelectDrawTool.SetResizeBoxEllipseGeometry();
                    SelectDrawTool.Selected();
                    return;
                }
                if (SelectDrawTool.CanMouseResize)
                {
                    var offsetX = point.X - this.pBefore.X;
                    var offsetY = point.Y - this.pBefore.Y;
                    //实际需要变化的offsetX和offsetY
                    if (SelectDrawTool.Angle != 0)
                    {
                        var newPoint = RotateHelper.PointRotateCenter(SelectDrawTool.PointCenter, point, -SelectDrawTool.Angle);
                        var oldPoint = RotateHelper.PointRotateCenter(SelectDrawTool.PointCenter, pBefore, -SelectDrawTool.Angle);
                        pBeforeUnrotated = oldPoint;//测试点
                        pBeforeOnCanvas = pBefore;//测试点
                        offsetX = newPoint.X - oldPoint.X;
                        offsetY = newPoint.Y - oldPoint.Y;
                    }
                    // rect starts as the press-time rectangle; each case either adjusts it or
                    // builds a new one from originalRect.
                    var rect = originalRect;
                    switch (SelectDrawTool.SelectMousePosition)
                    {
                        case MousePosition.None:
                            break;
                        case MousePosition.Left:
                            // Left edge: the width shrinks by offsetX and X moves by the same
                            // amount. Example: width 50 and offsetX 45 leave 5, at or under
                            // minValue, so the width becomes minValue at the press-time X.
                            if (originalRect.Width - offsetX <= minValue)
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y, minValue, originalRect.Height);
                            }
                            else
                            {
                                rect.Offset(offsetX, 0);
                                rect.Width -= offsetX;
                                SelectDrawTool.ItemRect = rect;
                            }
                            break;
                        case MousePosition.Center:
                            break;
                        case MousePosition.Top:
                            // Top edge works like Left on the vertical axis.
                            if (originalRect.Height - offsetY <= minValue)
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y, originalRect.Width, minValue);
                            }
                            else
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y + offsetY, originalRect.Width, originalRect.Height - offsetY);
                            }
                            break;
                        case MousePosition.Right:
                            // Right and Bottom change only the size; X and Y stay at their
                            // press-time values.
                            if (originalRect.Width + offsetX <= minValue)
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y, minValue, originalRect.Height);
                            }
                            else
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y, originalRect.Width + offsetX, originalRect.Height);
                            }
                            break;
                        case MousePosition.Bottom:
                            if (originalRect.Height + offsetY <= minValue)
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y, originalRect.Width, minValue);
                            }
                            else
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y, originalRect.Width, originalRect.Height + offsetY);
                            }
                            break;
                        case MousePosition.LeftTop:
                            // Both edges move here, and the change applies only while both sizes
                            // stay above minValue; otherwise ItemRect keeps its value from the
                            // previous move.
                            if (rect.Width - offsetX > minValue && rect.Height - offsetY > minValue)
                            {
                                rect.Offset(offsetX, offsetY);
                                rect.Width -= offsetX;
                                rect.Height -= offsetY;
                                SelectDrawTool.ItemRect = rect;
                            }
                            break;
                        case MousePosition.RightTop:
                            // Width is checked before height; when either is clamped, the other
                            // dimension goes back to its press-time value.
                            if (originalRect.Width + offsetX <= minValue)
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y, minValue, originalRect.Height);
                            } else if(originalRect.Height - offsetY <= minValue)
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y, originalRect.Width, minValue);
                            }
                            else
                            {
                                rect.Offset(0, offsetY);
                                rect.Width += offsetX;
                                rect.Height -= offsetY;
                                SelectDrawTool.ItemRect = rect;
                            }
                            break;
                        case MousePosition.LeftBottom:
                            if (originalRect.Width - offsetX <= minValue)
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y, minValue, originalRect.Height);
                            } else if(originalRect.Height + offsetY <= minValue)
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y, originalRect.Width, minValue);
                            }
                            else
                            {
                                // X follows the left edge while the height grows with offsetY.
                                SelectDrawTool.ItemRect = new Rect(originalRect.X + offsetX, originalRect.Y, originalRect.Width - offsetX, originalRect.Height + offsetY);
                            }
                            break;
                        case MousePosition.RightBottom:
                            if (originalRect.Width + offsetX <= minValue)
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y, minValue, originalRect.Height);
                            } else if(originalRect.Height + offsetY <= minValue)
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y, originalRect.Width, minValue);
                            }
                            else
                            {
                                SelectDrawTool.ItemRect = new Rect(originalRect.X, originalRect.Y, originalRect.Width + offsetX, originalRect.Height + offsetY);
                            }
                            break;
                    }
                    // The handle geometry is rebuilt after each size change so the next hit test
                    // uses the new edges.
                    SelectDrawTool.SetResizeBoxEllipseGeometry();
                    SelectDrawTool.Selected();
                    return;
                }
                if (SelectDrawTool.CanMouseRotate)
                {
                    // The drag angle around the center from the press point to the current point
                    // is added to the press-time angle. Example: 350 plus 20 gives 370, which
                    // becomes 10; only this upper bound is wrapped, by one subtraction.
                    var degree = RotateHelper.Angle(SelectDrawTool.PointCenter, this.pBefore, point);
                    SelectDrawTool.Angle = degree + originalAngle;
                    if (SelectDrawTool.Angle >= 360)
                    {
                        SelectDrawTool.Angle -= 360;
                    }
                    SelectDrawTool.Selected();
                    return;
                }
                //还原光标
                OriginalCursor = Cursors.Arrow;
                // While hovering over an image tool, the cursor shows the resize direction of the
                // handle under the pointer. The loop does not stop at a match, so a later matching
                // handle overrides an earlier one, and Center keeps the arrow.
                if (SelectDrawTool is ImageDrawTool && SelectDrawTool.BoxEllipseGeometry != null)
                {
                    //获取真正角度
                    var trueMouse = point;
                    {
                        if (SelectDrawTool.Angle != 0)
                        {
                            trueMouse = RotateHelper.PointRotate(SelectDrawTool.PointCenter, point, SelectDrawTool.Angle);
                        }
                    }
                    foreach (var item in SelectDrawTool.BoxEllipseGeometry)
                    {
                        var isMouseLocation = item.Value.FillContains(new Point(trueMouse.X, trueMouse.Y));
                        if (isMouseLocation)
                        {
                            switch (item.Key)
                            {
                                case MousePosition.None:
                                    OriginalCursor = Cursors.Arrow;
                                    break;
                                case MousePosition.Left:
                                case MousePosition.Right:
                                    OriginalCursor = Cursors.SizeWE;
                                    break;
                                case MousePosition.Center:
                                    break;
                                case MousePosition.Top:
                                case MousePosition.Bottom:
                                    OriginalCursor = Cursors.SizeNS;
                                    break;
                                case MousePosition.LeftTop:
                                case MousePosition.RightBottom:
                                    OriginalCursor = Cursors.SizeNWSE;
                                    break;
                                case MousePosition.RightTop:
                                case MousePosition.LeftBottom:
                                    OriginalCursor = Cursors.SizeNESW;
                                    break;
                                default:
                                    OriginalCursor = Cursors.Arrow;
                                    break;
                            }
                        }
                    }

                }

                // The move is then offered to the tools from the top down, as in OnMouseEnter.
                for (int i = this.workingDrawTools.Count - 1; i >= 0; i--)
                {
                    var drawTool = this.workingDrawTools[i];
                    if (drawTool.TouchId == 0)
                    {
                        if (drawTool.CanMouseMove)
                        {
                            if (e.Handled = drawTool.OnMouseMove(e.GetPosition(this)))
                            {
                                return;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 松开鼠标
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            IDrawTool dt;
            if (isMouseDoubleClick)
            {
                // Only a selected text tool reacts to the double click.
                if (SelectDrawTool is TextDrawTool textDrawTool)
                {
                    //双击回车
                    textDrawTool.AddTextBox(true);
                }
            }
            //避免双击后还能拖动
            isMouseDoubleClick = false;
            Point point = e.GetPosition(this);
            if (SelectDrawTool != null)
            {
                //鼠标拉升
                if (SelectDrawTool.CanMouseMove || SelectDrawTool.CanMouseRotate || SelectDrawTool.CanMouseResize)
                {
                    // A snapshot is taken only when a move, resize or rotate ends away from the
                    // press point, so a plain click adds no history entry.
                    if (pBefore != point)
                    {
                        SaveHistory();
                    }
                }
            }
            // The release is offered to tools with TouchId 0 from the top down; the first true
            // result ends the loop.
            for (int i = this.workingDrawTools.Count - 1; i >= 0; i--)
            {
                dt = this.workingDrawTools[i];
                if (dt.TouchId == 0)
                {
                    if (e.Handled = dt.OnMouseUp(point))
                    {
                        return;
                    }
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Keys are handled on release; Delete removes the current selection.
            if (e.Key == Key.Delete)
            {
                Delete();
                return;
            }
            //撤销和恢复
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Z)
            {
                Revoke();
                return;
            }

            // Modifiers must be exactly Control, so Ctrl+Shift+Z or Ctrl+Shift+Y does nothing.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Y)
            {
                Restore();
                return;
            }

        }

        /// <summary>
        /// 删除选中的画图层对象
        /// </summary>
        public void Delete()
        {
            if (SelectDrawTool != null)
            {
                DeleteWorkingDrawTool(SelectDrawTool);
                DeleteVisual(SelectDrawTool as Visual);
                // The snapshot is saved after the removal, so the newest entry is the state
                // without the tool and Revoke can step back to the state that had it.
                SaveHistory();
                // Clearing the selection also clears the view model's current tool through the
                // SelectDrawTool setter.
                SelectDrawTool = null;
            }
        }

        public void Revoke()
        {
            // Finds the first snapshot equal, element by element, to the current tool list.
            // Example: history [A, B, C] with the current list equal to C gives index 2, and the
            // canvas returns to B.
            List<IDrawTool> list = this.historyRevokeDrawTools.FirstOrDefault(x => EqualsInOrder(x, workingDrawTools.Clone()));
            int index = this.historyRevokeDrawTools.IndexOf(list);
            // Index 0 (oldest) or -1 (no match) changes nothing. Entries stay in the history, so
            // Restore can move forward again over the same list.
            if (index > 0)
            {
                // Clear drops every visual and tool; the older snapshot's tools are then added
                // back as visuals and redrawn from last to first.
                this.Clear();
                this.workingDrawTools = this.historyRevokeDrawTools[index - 1].Clone();
                foreach (IDrawTool drawGeometry in this.workingDrawTools)
                {
                    AddVisual(drawGeometry as Visual);
                }
                for (int i = this.workingDrawTools.Count - 1; i >= 0; i--)
                {
                    this.workingDrawTools[i].Draw();
                }
            }
            // Focus is taken again so the next Ctrl+Z or Ctrl+Y still reaches OnKeyUp.
            Focus();
        }

        /// <summary>
        /// Uses the same lookup as Revoke. With no match, the index is -1 and nothing changes.
        /// </summary>
        public void Restore()
        {
            List<IDrawTool> list = this.historyRevokeDrawTools.FirstOrDefault(x => EqualsInOrder(x, workingDrawTools.Clone()));
            int index = this.historyRevokeDrawTools.IndexOf(list);
            // Steps forward one entry. Example: history [A, B, C] with the current list equal to B
            // moves to C; at the last entry nothing changes.
            if (index > -1 && index < this.historyRevokeDrawTools.Count - 1)
            {
                this.Clear();
                this.workingDrawTools = this.historyRevokeDrawTools[index + 1].Clone();
                foreach (IDrawTool drawGeometry in this.workingDrawTools)
                {
                    AddVisual(drawGeometry as Visual);
                }
                for (int i = this.workingDrawTools.Count - 1; i >= 0; i--)
                {
                    this.workingDrawTools[i].Draw();
                }
            }
            Focus();
        }

        public void RevokeIntoRestoreHistory()
        {
            // Works like Revoke but uses two lists. Example: revoke history [A, B, C] with the
            // current list equal to C leaves [A, B], state B, and C added to the restore list.
            List<IDrawTool> list = this.historyRevokeDrawTools.FirstOrDefault(x => EqualsInOrder(x, workingDrawTools.Clone()));
            int index = this.historyRevokeDrawTools.IndexOf(list);
            if (index > 0)
            {
                this.historyRestoreDrawTools.Add(this.workingDrawTools.Clone());
                this.Clear();
                this.workingDrawTools = this.historyRevokeDrawTools[index - 1].Clone();
                foreach (IDrawTool drawGeometry in this.workingDrawTools)
                {
                    AddVisual(drawGeometry as Visual);
                }
                for (int i = this.workingDrawTools.Count - 1; i >= 0; i--)
                {
                    this.workingDrawTools[i].Draw();
                }
                // Dropping the matched entry makes the older snapshot the newest one for the next
                // call.
                this.historyRevokeDrawTools.Remove(list);
            }
            Focus();
        }

        public void RestoreFromRestoreHistory()
        {
            // The current state is looked up in the restore list, not the revoke list.
            List<IDrawTool> list = this.historyRestoreDrawTools.FirstOrDefault(x => EqualsInOrder(x, workingDrawTools.Clone()));
            int index = this.historyRestoreDrawTools.IndexOf(list);
            // When the current state is the only entry left, there is nothing older to restore.
            if (this.historyRestoreDrawTools.Count > 0 && !(index == 0 && this.historyRestoreDrawTools.Last() == list))
            {
                this.Clear();

                // When the match is the newest restore entry, the one before it is taken; the
                // check above keeps index above 0 here.
                if (this.historyRestoreDrawTools.Last() == list)
                {
                    this.workingDrawTools = this.historyRestoreDrawTools[index - 1].Clone();
                }
                else
                {
                    // Otherwise, including when nothing matched, the current state goes onto the
                    // revoke list and the newest restore entry is used.
                    this.historyRevokeDrawTools.Add(this.workingDrawTools.Clone());
                    this.workingDrawTools = this.historyRestoreDrawTools.Last().Clone();
                }
                foreach (IDrawTool drawGeometry in this.workingDrawTools)
                {
                    AddVisual(drawGeometry as Visual);
                }
                for (int i = this.workingDrawTools.Count - 1; i >= 0; i--)
                {
                    this.workingDrawTools[i].Draw();
                }

                // When nothing matched, list is null and no snapshot is removed.
                this.historyRestoreDrawTools.Remove(list);
            }
            Focus();
        }

        /// <summary>
        /// Order matters and each pair is compared with the element's own Equals; two empty lists
        /// are equal. Example: [A, B] and [B, A] differ.
        /// </summary>
        public static bool EqualsInOrder(List<IDrawTool> list1, List<IDrawTool> list2)
        {
            if (list1.Count != list2.Count)
                return false;
            for (int i = 0; i < list1.Count; i++)
            {
                if (!list1[i].Equals(list2[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }

}

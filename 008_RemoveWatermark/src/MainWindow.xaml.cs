/*
 * Lets the user mark regions on an InkCanvas, either by painting freehand with a red highlighter
 * brush or by dragging boxes that become rectangular highlighter strokes. The toggle buttons tgb1
 * and tgb2 pick box mode or brush mode, and the canvas editing mode is switched to match. In box
 * mode, mouse down records a start point, mouse move resizes an orange preview Border, and mouse
 * up turns the box into a stroke and removes the preview. The mouse handlers share the start
 * point, the canvas origin and the preview border, so they must run in down, move, up order.
 */
using HandyControl.Data;

using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Net.Http;
using System.Windows.Media.Animation;
using RemoveWatermark.Ctrl;
using HandyControl.Tools.Extension;
using System.Runtime;

namespace RemoveWatermark
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : HandyControl.Controls.Window
    {
        /// <summary>
        /// Brush settings for freehand ink, set as the canvas default and resized by the xpc
        /// slider.
        /// </summary>
        private System.Windows.Ink.DrawingAttributes drawingAttributes;

        /// <summary>
        /// Orange preview box shown while dragging; null when no drag has produced a visible box.
        /// </summary>
        private Border currentBoxSelectedBorder;
        /// <summary>
        /// Set on mouse down in box mode and cleared on mouse up, so mouse moves only draw during a
        /// drag.
        /// </summary>
        bool isCanMove;
        /// <summary>
        /// Drag start point, clamped to the canvas and measured from the canvas's top-left corner
        /// in lq coordinates.
        /// </summary>
        Point tempStartPoint;
        /// <summary>
        /// Canvas origin in lq coordinates, captured on mouse down and reused by the move and up
        /// handlers.
        /// </summary>
        Point canvapoint;
        Rect rect;
        public MainWindow()
        {
            // The attributes are built before InitializeComponent; the canvas is assigned them
            // only after it exists.
            drawingAttributes = new DrawingAttributes();
            drawingAttributes.Color = Colors.Red;

            drawingAttributes.StylusTip = StylusTip.Ellipse;
            drawingAttributes.FitToCurve = false;
            drawingAttributes.IsHighlighter = true;
            drawingAttributes.IgnorePressure = true;
           
            InitializeComponent();
            inkcanva.DefaultDrawingAttributes = drawingAttributes;
            // Starts with neither mode active, so the canvas takes no ink until a toggle is
            // checked.
            inkcanva.EditingMode = InkCanvasEditingMode.None;

        }
        private void ButtonSetting_OnClick(object sender, RoutedEventArgs e)
        {

            PopupConfig.IsOpen = false;
        }
        private void ButtonConfig_OnClick(object sender, RoutedEventArgs e)
        {
            PopupConfig.IsOpen = true;
        }

        private void HideLoginPopu_Click(object sender, RoutedEventArgs e)
        {
            LoginPopupConfig.IsOpen = false;

        }
        private void x1_Click(object sender, RoutedEventArgs e)
        {
            LoginPopupConfig.IsOpen = true;
        }

        private void xpc_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (drawingAttributes!=null)
            {
                // Setting width and height together keeps the ellipse tip round.
                drawingAttributes.Width = e.NewValue;
                drawingAttributes.Height= e.NewValue;

            }
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            // Drawing is switched off only when both toggles are unchecked.
            if (tgb1.IsChecked == false && tgb2.IsChecked == false)
            {
                inkcanva.EditingMode = InkCanvasEditingMode.None;
            }

          

        }
        private void tgb2_Checked(object sender, RoutedEventArgs e)
        {
            // Unchecking the other toggle keeps the two modes exclusive.
            tgb1.IsChecked = false;
            inkcanva.EditingMode = InkCanvasEditingMode.Ink;
        }

        private void tgb1_Checked(object sender, RoutedEventArgs e)
        {
            tgb2.IsChecked = false;
            // Ink editing stays off in box mode, so a drag draws only the box and not freehand
            // ink.
            inkcanva.EditingMode = InkCanvasEditingMode.None;
        }

        private void MainCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (tgb1.IsChecked != true)
            {
                return;
            }
            isCanMove = true;
            tempStartPoint  = e.GetPosition(lq);
            // The canvas origin is converted into lq's coordinate space so it can be compared with
            // the mouse position.
            canvapoint = inkcanva.TransformToAncestor(lq).Transform(new Point(0, 0));
            tempStartPoint = JsPoaint(tempStartPoint,canvapoint);
            rect = new Rect(canvapoint, inkcanva.DesiredSize);
        }
        /// <summary>
        /// Clamps a point in lq coordinates to the canvas's desired size and makes it relative to
        /// the canvas origin. For example, with the origin at (50,20) and a width of 400, X=30
        /// gives 0, X=500 gives 400 and X=120 gives 70. Y is handled the same way.
        /// </summary>
        private Point JsPoaint(Point tempPoint, Point canvapoint)
        {
            if (tempPoint.X < canvapoint.X)
            {
                tempPoint.X = 0;

            }
            else if (tempPoint.X > (canvapoint.X + inkcanva.DesiredSize.Width))
            {

                tempPoint.X = inkcanva.DesiredSize.Width;
            }
            else
            {
                tempPoint.X = tempPoint.X - canvapoint.X;

            }
            if (tempPoint.Y < canvapoint.Y)
            {
                tempPoint.Y = 0;

            }
            else if (tempPoint.Y > (canvapoint.Y + inkcanva.DesiredSize.Height))
            {
                tempPoint.Y = inkcanva.DesiredSize.Height;

            }
            else
            {
                tempPoint.Y = tempPoint.Y - canvapoint.Y;

            }
            return tempPoint;
        }

        private void MainCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (isCanMove == true)
            {
                Point tempPoint = e.GetPosition(lq);
                tempPoint= JsPoaint(tempPoint, canvapoint);
                DrawMultiselectBorder(tempPoint, tempStartPoint);
            }
        }
        private void MainCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (currentBoxSelectedBorder != null)
            {
                Point tempPoint = e.GetPosition(lq);
                tempPoint = JsPoaint(tempPoint, canvapoint);
                // Rect normalizes the two corners, so dragging up or left still gives a positive
                // width and height.
                Rect rect1 = new Rect(tempStartPoint, tempPoint);
                // A box with zero width or height adds no stroke.
                if (rect1.Width > 0 && rect1.Height > 0)
                {
                   
                    // Passes the box's center, not its corner, because a one-point stroke draws
                    // its tip centered on that point.
                    AddRec(rect1.Left+rect1.Width/2, rect1.Top+rect1.Height / 2, rect1.Width, rect1.Height);
                }
                inkcanva.Children.Remove(currentBoxSelectedBorder);
                currentBoxSelectedBorder = null;
            }
            isCanMove = false;
        }
        /// <summary>
        /// Converts lq-space sizes to canvas units by dividing by M11, the layout transform's X
        /// scale, which is used for both axes. For example, with M11=2 a box from (40,30) to
        /// (140,90) has its center at (90,60), giving a stylus point of (45,30) and a 50×30
        /// rectangle tip.
        /// </summary>
        private void AddRec(double left, double top, double w, double h)
        {
            var transform = inkcanva.LayoutTransform.Value;
            StylusPoint stylusPoint1 = new StylusPoint(left / transform.M11, top / transform.M11);
            StylusPointCollection stylusPoints1 = new StylusPointCollection();
            stylusPoints1.Add(stylusPoint1);
            DrawingAttributes stroke1Attribute = new DrawingAttributes();
            stroke1Attribute.Color = inkcanva.DefaultDrawingAttributes.Color;
            stroke1Attribute.IsHighlighter = true;
            stroke1Attribute.StylusTip = StylusTip.Rectangle;
            stroke1Attribute.Width = w / transform.M11;
            stroke1Attribute.Height = h / transform.M11;
            Stroke stroke1 = new Stroke(stylusPoints1, stroke1Attribute);
           inkcanva.Strokes.Add(stroke1);
        }


        private void DrawMultiselectBorder(Point endPoint, Point startPoint)
        {
            double Width = Math.Abs(endPoint.X - startPoint.X);
            double Height = Math.Abs(endPoint.Y - startPoint.Y);
            // No preview is created for a zero-sized drag, so a click without movement leaves
            // currentBoxSelectedBorder null.
            if (Width == 0 || Height == 0) return;
            if (currentBoxSelectedBorder == null)
            {
                currentBoxSelectedBorder = new Border()
                {
                    Background = new SolidColorBrush(Colors.Orange),
                    Opacity = 0.4,
                    BorderThickness = new Thickness(0),
                    BorderBrush = new SolidColorBrush(Colors.OrangeRed),
                };
                // A high Z-index keeps the preview above the canvas's other children.
                Panel.SetZIndex(currentBoxSelectedBorder, 100);
                inkcanva.Children.Add(currentBoxSelectedBorder);
            }
            var transform = inkcanva.LayoutTransform.Value;
            currentBoxSelectedBorder.Width = Width / transform.M11;
            currentBoxSelectedBorder.Height = Height / transform.M11;
            // The box's left and top edges take the smaller coordinate, so the preview follows
            // drags in any direction.
            if (endPoint.X - startPoint.X >= 0)
            {
                InkCanvas.SetLeft(currentBoxSelectedBorder, startPoint.X / transform.M11);
            }
            else
            {
                InkCanvas.SetLeft(currentBoxSelectedBorder, endPoint.X / transform.M11);
            }
            if (endPoint.Y - startPoint.Y >= 0)
            {
                InkCanvas.SetTop(currentBoxSelectedBorder, startPoint.Y / transform.M11);
            }
            else
            {
                InkCanvas.SetTop(currentBoxSelectedBorder,  endPoint.Y / transform.M11);
            }
        }
        /// <summary>
        /// Walks the visual tree depth-first and collects every descendant of type T at any depth,
        /// each one listed before its own descendants. It returns an empty list when obj has no
        /// visual children.
        /// </summary>
        public static List<T> GetChildObjects<T>(DependencyObject obj) where T : FrameworkElement
        {
            DependencyObject child = null;
            List<T> childList = new List<T>();

            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);

                if (child is T)
                {
                    childList.Add((T)child);
                }
                childList.AddRange(GetChildObjects<T>(child));
            }
            return childList;
        }
      
    }
}

/*
 * Renders a placed image on the poster canvas, rotated about its centre and faded by its content
 * opacity, with a selected variant that adds the bounding box, handles and a rotate icon. Draw and
 * Selected each open a new drawing with RenderOpen and pop what they push in reverse order.
 * OnMouseUp ends an interaction by clearing the move, resize and rotate flags and releasing canvas
 * capture. Clone and Equals copy or compare geometry, opacity, angle and image.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PosterProduction.Enums;

namespace PosterProduction.DrawTools
{
    public class ImageDrawTool : DrawGeometryBase
    {
        public ImageDrawTool(DrawingCanvas drawingCanvas) : base(drawingCanvas)
        {
            DrawingToolType = DrawToolType.Image;
            CanMouseDown = true;
        }

        /// <summary>
        /// Clone copies this, but Equals ignores it, so two tools with the same image instance
        /// compare equal whatever this holds.
        /// </summary>
        public string Base64 { get; set; }
        public ImageSource CurrentImage { get; set; }

        public override void Draw()
        {
            base.Draw();
            DrawingContext drawingContext = RenderOpen();
            Draw(drawingContext);
            drawingContext.Close();
        }

        public override void Draw(DrawingContext drawingContext)
        {
            base.Draw(drawingContext);

            RotateTransform transform = new RotateTransform(Angle, PointCenter.X, PointCenter.Y);
            drawingContext.PushTransform(transform);

            // ContentOpacity is treated as a percentage: 80 becomes an opacity of 0.8.
            drawingContext.PushOpacity(ContentOpacity / 100d);
            drawingContext.DrawImage(CurrentImage, ItemRect);

            drawingContext.Pop();
            drawingContext.Pop();
        }

        public override Rect Selected()
        {
            DrawingContext drawingContext = RenderOpen();
            // With no selected tool on the canvas, the opened drawing is closed with nothing drawn
            // into it.
            if(drawingCanvas.SelectDrawTool != null)
            {
                RotateTransform transform = new RotateTransform(Angle, PointCenter.X, PointCenter.Y);
                drawingContext.PushTransform(transform);
                drawingContext.PushOpacity(ContentOpacity / 100d);
                drawingContext.DrawImage(CurrentImage, ItemRect);
                // Only the opacity is popped here; the rotation stays pushed so the box, handles
                // and rotate icon share the image's rotated frame.
                drawingContext.Pop();
                if (BoxEllipseGeometry != null)
                {
                    drawingContext.DrawRectangle(Brushes.Transparent, drawingCanvas.SelectBackgroundPen, ItemRect);
                    drawingContext.DrawRectangle(null, drawingCanvas.SelectPen, ItemRect);
                    foreach (KeyValuePair<MousePosition, EllipseGeometry> pair in BoxEllipseGeometry)
                    {
                        drawingContext.DrawGeometry(Brushes.White, drawingCanvas.SelectPen, pair.Value);
                    }
                }

                drawingContext.PushOpacity(ContentOpacity / 100d);
                drawingContext.DrawImage(new BitmapImage(new Uri("pack://application:,,,/Resources/Images/rotate.png")), RotateIconRect);
                drawingContext.Pop();
                drawingContext.Pop();
            }
            drawingContext.Close();
            return ItemRect;
        }

        public override void Unselected()
        {
            base.Unselected();
            Draw();
        }

        public override bool OnMouseUp(Point point)
        {
            IsFinish = true;
            CanMouseMove = false;
            CanMouseResize = false;
            CanMouseUp = false;
            CanMouseLeave = false;
            CanMouseRotate = false;
            // Capture is released only when TouchId is 0 and the canvas still holds it.
            if (TouchId == 0 && drawingCanvas.IsMouseCaptured)
            {
                drawingCanvas.ReleaseMouseCapture();
            }
            drawingCanvas.handleCursor = false;
            return base.OnMouseUp(point);
        }
        public override object Clone()
        {
            // The clone shares the same CurrentImage instance rather than a copy of the bitmap.
            return new ImageDrawTool(drawingCanvas)
            {
                CurrentImage = CurrentImage,
                Base64 = Base64,
                ItemRect = ItemRect,
                ContentOpacity = ContentOpacity,
                Angle = Angle,
            };
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as ImageDrawTool);
        }

        public bool Equals(ImageDrawTool other)
        {
            // Rect is compared by value, while CurrentImage is compared with ==, which compares
            // references.
            return other != null &&
                   EqualityComparer<Rect>.Default.Equals(ItemRect, other.ItemRect) &&
                   ContentOpacity == other.ContentOpacity &&
                   CurrentImage == other.CurrentImage &&
                   Angle == other.Angle &&
                   DrawingToolType == other.DrawingToolType;
        }
    }
}

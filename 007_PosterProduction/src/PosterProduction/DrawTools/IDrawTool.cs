using PosterProduction.Enums;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace PosterProduction.DrawTools
{
    /// <summary>
    /// 画板中的图形（文字、图片）
    /// </summary>
    public interface IDrawTool : ICloneable
    {
        /// <summary>
        /// Implementations must support Clone; DrawToolExtensions.Clone casts its result back to
        /// IDrawTool when copying a list for history.
        /// </summary>
        int TouchId { get; }

        bool CanMouseEnter { get; }

        bool CanMouseDown { get; set; }

        bool CanMouseMove { get; set; }

        bool CanMouseResize { get; set; }

        bool CanMouseRotate { get; set; }

        int Angle { get; set; }

        double ContentOpacity { get; set; }

        Rect ItemRect { get; set; }

        Point PointCenter { get; }

        Rect RotateIconRect { get; }

        /// <summary>
        /// Keyed by handle position from MousePosition; SetResizeBoxEllipseGeometry fills it.
        /// </summary>
        Dictionary<MousePosition, EllipseGeometry> BoxEllipseGeometry { get; set; }

        MousePosition SelectMousePosition { get; set; }

        bool OnMouseEnter(Point point);

        bool OnMouseDown(int touchId, Point point);

        bool OnMouseMove(Point point);

        bool OnMouseUp(Point point);

        void Draw();

        void Draw(DrawingContext drawingContext);

        Rect Selected();

        void Unselected();

        void SetResizeBoxEllipseGeometry();
    }
}

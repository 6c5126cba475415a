/*
 * Keeps the canvas's interaction state between mouse events: the press point, the rectangle and
 * angle captured at press time, the double-click flag, the parent viewer found on Loaded, and the
 * cursor that OriginalCursor shows.
 */
using PosterProduction.Enums;
using PosterProduction.Utils;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace PosterProduction.DrawTools
{
    /// <summary>
    /// 与实体类无关的变量
    /// </summary>
    public partial class DrawingCanvas
    {
        public bool handleCursor;
        public bool squareCursor;
        public uint cursorLength;
        public double cursorZoom;
        private Cursor originalCursor;
        private int originalAngle = 0;
        public Point pBefore;
        //测试用点
        public Point pBeforeUnrotated;
        //测试用点
        public Point pBeforeOnCanvas;
        public Cursor OriginalCursor
        {
            get
            {
                return originalCursor;
            }
            set
            {
                if (this.originalCursor == value)
                {
                    return;
                }
                this.originalCursor = value;
                // When handleCursor is true the new cursor is only stored, not shown; an unchanged
                // value returns early above.
                if (!handleCursor)
                {
                    this.Cursor = value;
                }
            }
        }

        private Rect originalRect;
        private bool isMouseDoubleClick = false;
        private DrawingCanvasViewer drawViewer;
        public MousePosition _mousePosition = MousePosition.None;
    }

}

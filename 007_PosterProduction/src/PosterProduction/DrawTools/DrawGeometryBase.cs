/*
 * Serves as the base for shapes drawn on a DrawingCanvas: each is a DrawingVisual that holds one
 * Geometry and redraws itself through Draw or Selected. Subclasses override the input handlers and
 * drawing methods, while this class moves the geometry, builds resize handles around ItemRect and
 * places a rotation icon below it. Handle and icon sizes are divided by the canvas Zoom. Handles
 * are computed once from ItemRect when SetResizeBoxEllipseGeometry runs, so ItemRect must be set
 * before that call and the call repeated after ItemRect changes.
 */
using PosterProduction.Enums;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace PosterProduction.DrawTools
{
    public abstract class DrawGeometryBase : DrawingVisual, IDrawTool, ICloneable
    {
        protected DrawingCanvas drawingCanvas;
        /// <summary>
        /// Shared by Move, GetRenderBounds and pathGeometry, so subclasses must assign it before
        /// any of these run.
        /// </summary>
        protected Geometry geometry;
        protected Rect selectRect;
        protected Pen pen = new Pen(Brushes.Black, 1);

        public double ContentOpacity { get; set; } = 100;

        public DrawGeometryBase(DrawingCanvas drawingCanvas) 
        {
            this.drawingCanvas = drawingCanvas;
        }

        /// <summary>
        /// Every handler in this base returns false and does nothing; a subclass overrides only the
        /// events it acts on.
        /// </summary>
        public virtual bool OnKeyDown(Key key)
        {
            return false;
        }

        public virtual bool OnKeyUp(Key key)
        {
            return false;
        }

        public virtual bool OnMouseDown(int touchId, Point point)
        {
            return false;
        }

        public virtual bool OnMouseEnter(Point point)
        {
            return false;
        }

        public virtual bool OnMouseLeave(Point point)
        {
            return false;
        }

        public virtual bool OnMouseMove(Point point)
        {
            return false;
        }

        public virtual bool OnMouseUp(Point point)
        {
            return false;
        }

        public virtual void Draw()
        {
            
        }

        public virtual void Draw(DrawingContext drawingContext)
        {
            
        }

        /// <summary>
        /// The base has no selection outline and reports Rect.Empty.
        /// </summary>
        public virtual Rect Selected()
        {

            return Rect.Empty;
        }

        public virtual void Unselected()
        {
            
        }

        /// <summary>
        /// Bounds are measured with the canvas SelectPen, so they include that pen's stroke
        /// thickness and not only the bare shape.
        /// </summary>
        protected virtual Rect GetRenderBounds()
        {
            return geometry.GetRenderBounds(drawingCanvas.SelectPen);
        }

        /// <summary>
        /// Offsets add up on one TranslateTransform: moves of (5, 0) then (3, 2) leave X = 8 and Y
        /// = 2. Any transform already on the geometry must be a TranslateTransform for the cast to
        /// succeed.
        /// </summary>
        public virtual void Move(double dx, double dy)
        {
            if (geometry.Transform == null)
            {
                geometry.Transform = new TranslateTransform(dx, dy);
            }
            else
            {
                TranslateTransform translateTransform = (TranslateTransform)geometry.Transform;
                translateTransform.X += dx;
                translateTransform.Y += dy;
            }
            // When Mode is 1, Mode is reset to 0 and the shape is redrawn through Selected(); in
            // every other mode Draw() redraws it.
            if (Mode == 1)
            {
                Mode = 0;
                Selected();
            }
            else
            {
                Draw();
            }
            
        }

        public virtual void Edit()
        {
            
        }

        /// <summary>
        /// Eight handles sit at the corners and edge midpoints of ItemRect. For a rect at (0,0)
        /// sized 100×50, Top is at (50,0) and Right at (100,25).
        /// </summary>
        public void SetResizeBoxEllipseGeometry()
        {
            BoxEllipseGeometry = new Dictionary<MousePosition, EllipseGeometry>
            {
                { MousePosition.LeftTop,new EllipseGeometry(ItemRect.Location, boxSize, boxSize) },
                { MousePosition.Top,new EllipseGeometry(new Point(ItemRect.X + ItemRect.Width / 2, ItemRect.Y), boxSize, boxSize) },
                { MousePosition.RightTop,new EllipseGeometry(new Point(ItemRect.Right, ItemRect.Y), boxSize, boxSize) },
                { MousePosition.Right,new EllipseGeometry(new Point(ItemRect.Right, ItemRect.Y + ItemRect.Height / 2), boxSize, boxSize) },
                { MousePosition.RightBottom,new EllipseGeometry(new Point(ItemRect.Right, ItemRect.Bottom), boxSize, boxSize) },
                { MousePosition.Bottom,new EllipseGeometry(new Point(ItemRect.X + ItemRect.Width / 2, ItemRect.Bottom), boxSize, boxSize) },
                { MousePosition.LeftBottom,new EllipseGeometry(new Point(ItemRect.X, ItemRect.Bottom), boxSize, boxSize) },
                { MousePosition.Left,new EllipseGeometry(new Point(ItemRect.X, ItemRect.Y + ItemRect.Height / 2), boxSize, boxSize) }
            };
        }

        public bool IsSelected { get; set; }

        public Rect ItemRect { get; set; }

        public Point PointCenter
        {
            get { return new Point(ItemRect.X + ItemRect.Width / 2, ItemRect.Y + ItemRect.Height / 2); }
        }

        /// <summary>
        /// Square of side 18/Zoom, centred under ItemRect and 10 units below its bottom. At zoom 1
        /// with X = 0 and width 100, it starts at X = 41 and is 18 units wide.
        /// </summary>
        public Rect RotateIconRect
        {
            get { return new Rect(ItemRect.X + (ItemRect.Width - 18 / drawingCanvas.Zoom) / 2, ItemRect.Bottom + 10, 18 / drawingCanvas.Zoom, 18 / drawingCanvas.Zoom); }
        }
        public Dictionary<MousePosition, EllipseGeometry> BoxEllipseGeometry { get; set; }

        public MousePosition SelectMousePosition { get; set; }

        public int TouchId { get; protected set; }

        public bool CanMouseEnter { get; protected set; }

        public bool CanMouseLeave { get; protected set; }

        public bool CanMouseDown { get; set; }

        public bool CanMouseMove { get; set; }
        public bool CanMouseResize { get; set; }
        public bool CanMouseRotate { get; set; }
        public int Angle { get; set; }

        public bool CanMouseUp { get; protected set; }

        public bool CanKeyDown { get; protected set; }

        public bool CanKeyUp { get; protected set; }

        public bool IsFinish { get; protected set; }

        public DrawToolType DrawingToolType { get; protected set; }

        public bool CanEdit { get; protected set; }
        public int Mode { get; protected set; }

        /// <summary>
        /// Valid only while geometry is a PathGeometry; the cast fails for any other geometry type.
        /// </summary>
        protected PathGeometry pathGeometry
        {
            get { return (PathGeometry)geometry; }
        }

        /// <summary>
        /// Radius of the handle ellipses in canvas units. At zoom 2 it is 2, so handles shrink on
        /// the canvas as zoom increases.
        /// </summary>
        protected double boxSize { get { return 4 / drawingCanvas.Zoom; } }

        public abstract object Clone();

        public abstract bool Equals(object obj);
    }
}

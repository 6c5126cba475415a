/*
 * Keeps the canvas's layer model: a list of extra Visuals registered as visual and logical
 * children ahead of the Canvas's own Children, and a list of draw tools that drives selection,
 * bitmap rendering and undo snapshots. AddVisual, Insert and DeleteVisual keep that list in step
 * with the visual and logical parent links. VisualChildrenCount and GetVisualChild expose both
 * collections through one index range. SaveHistory appends a Clone of the tool list, which the
 * undo methods later look up. ToBitmapFrame draws the tools, over an optional background, into a
 * new DrawingVisual and renders that into a Pbgra32 bitmap.
 */
using PosterProduction.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace PosterProduction.DrawTools
{
    /// <summary>
    /// 画布基类
    /// </summary>
    public partial class DrawingCanvas
    {
        public List<List<Visual>> historyVisuals = new List<List<Visual>>();
        /// <summary>
        /// Order here is render order: index 0 is drawn first, so later entries cover earlier ones,
        /// and all of them sit below Children.
        /// </summary>
        public List<Visual> visuals = new List<Visual>();
        /// <summary>
        /// Tools in drawing order; the mouse handlers walk it from the end so the topmost tool gets
        /// each event first.
        /// </summary>
        public List<IDrawTool> workingDrawTools = new List<IDrawTool>();
        /// <summary>
        /// Snapshots appended by SaveHistory; Revoke and Restore move through it by finding the
        /// entry equal to the current tool list.
        /// </summary>
        public List<List<IDrawTool>> historyRevokeDrawTools = new List<List<IDrawTool>>();
        /// <summary>
        /// Written only by RevokeIntoRestoreHistory and read and trimmed only by
        /// RestoreFromRestoreHistory.
        /// </summary>
        public List<List<IDrawTool>> historyRestoreDrawTools = new List<List<IDrawTool>>();
        private IDrawTool selectDrawTool;

        public IDrawTool SelectDrawTool
        {
            get
            {
                return selectDrawTool;
            }
            set
            {
                selectDrawTool = value;
                // Besides storing the field, the setter copies the selection into the shared
                // ContentPageViewModel instance, then raises PropertyChanged named SelectDrawTool
                // through CallerMemberName.
                GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<ViewModels.PageViewModels.ContentPageViewModel>().CurrentDrawTool = value;
                OnPropertyChanged();
            }
        }
        public System.Windows.Media.Pen Pen
        {
            get
            {
                // A new Pen is built on every read from the current Brush and StrokeThickness, so
                // it always reflects their latest values.
                return new Pen(Brush, StrokeThickness);
            }
        }
        public Pen SelectPen { get; }
        public Pen SelectBackgroundPen { get; }

        public DrawingCanvas()
        {
            this.ClipToBounds = true;
            // Focusable lets the canvas take keyboard focus, which OnKeyUp needs for Delete,
            // Ctrl+Z and Ctrl+Y.
            this.Focusable = true;
            this.OriginalCursor = Cursors.Arrow;
            // handleCursor stays false here, so the OriginalCursor assignment above is also
            // applied to Cursor.
            this.squareCursor = false;

            SelectBackgroundPen = new Pen(Brushes.White, 1);
            BrushConverter brushConverter = new BrushConverter();
            SelectPen = new Pen((Brush)brushConverter.ConvertFromString("#FF6B19"), 2);

            // The parent viewer can only be found once the canvas is in the tree, hence the lookup
            // on Loaded rather than here.
            this.Loaded += (a, b) =>
            {
                this.Focus();
                this.drawViewer = TreeHelper.FindParent<DrawingCanvasViewer>(this, null);
            };
        }

        protected override int VisualChildrenCount
        {
            get
            {
                // Counts the extra visuals and the Canvas children together; GetVisualChild must
                // agree with this total.
                return this.visuals.Count + this.Children.Count;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            // Indexes below visuals.Count map to the visuals list, the rest to Children. Example:
            // with 3 visuals and 2 children, index 4 returns Children[1].
            if (index < this.visuals.Count)
            {
                return this.visuals[index];
            }
            return this.Children[index - this.visuals.Count];
        }

        public void AddVisual(Visual visual)
        {
            this.visuals.Add(visual);
            // The visual goes to the end of the list, so it renders above every visual already
            // present.
            this.AddVisualChild(visual);
            this.AddLogicalChild(visual);
        }

        public void Insert(int index, Visual visual)
        {
            // Inserting at a lower index places the visual lower in the stacking order.
            this.visuals.Insert(index, visual);
            this.AddVisualChild(visual);
            this.AddLogicalChild(visual);
        }

        public void MovoToHead(Visual visual)
        {
            var index = this.visuals.IndexOf(visual);
            // Index 0 means it is already first and -1 means it is not in the list; both leave the
            // list unchanged.
            if (index <= 0)
            {
                return;
            }
            // Only the list order changes; the parent links stay, and GetVisualChild now returns
            // this visual at index 0.
            this.visuals.RemoveAt(index);
            this.visuals.Insert(0, visual);
        }

        public void DeleteVisual(Visual visual)
        {
            visuals.Remove(visual);
            this.RemoveVisualChild(visual);
            this.RemoveLogicalChild(visual);
        }

        public DrawingVisual GetVisual(Point point)
        {
            // The hit test returns the topmost visual under the point; the result is null when
            // nothing is hit or the hit is not a DrawingVisual.
            HitTestResult hitResult = VisualTreeHelper.HitTest(this, point);
            return hitResult?.VisualHit as DrawingVisual;
        }

        public void Clear()
        {
            // Every visual is unlinked before the list is cleared; the history lists are left
            // untouched.
            foreach (Visual visual in this.visuals)
            {
                this.RemoveLogicalChild(visual);
                this.RemoveVisualChild(visual);
            }
            this.visuals.Clear();
            this.Children.Clear();
            this.workingDrawTools.Clear();
        }

        public void ClearHistory()
        {
            // Clears both undo lists but not historyVisuals.
            this.historyRevokeDrawTools.Clear();
            this.historyRestoreDrawTools.Clear();
        }

        public IEnumerable<DrawGeometryBase> GetDrawGeometries()
        {
            // The query is deferred, so it reflects the visuals list at the time it is enumerated.
            return this.visuals.OfType<DrawGeometryBase>().Where(q => q.IsFinish);
        }
        public void AddWorkingDrawTool(IDrawTool drawTool)
        {
            this.workingDrawTools.Add(drawTool);
        }
        public void DeleteWorkingDrawTool(IDrawTool drawTool)
        {
            this.workingDrawTools.Remove(drawTool);
        }
        public RenderTargetBitmap ToBitmapFrame(int pixelWidth, int pixelHeight, Dpi dpi, object image = null)
        {
            // A null visual means there are no tools to draw, so no bitmap is made.
            DrawingVisual tempDrawingVisual = this.GetDrawingVisual(pixelWidth, pixelHeight, dpi, image);
            if (tempDrawingVisual == null)
            {
                return null;
            }
            RenderTargetBitmap bmp = new RenderTargetBitmap(pixelWidth, pixelHeight, dpi.DpiX, dpi.DpiY, PixelFormats.Pbgra32);
            bmp.Render(tempDrawingVisual);
            return bmp;
        }

        public void Print(int pixelWidth, int pixelHeight, Dpi dpi, ImageSource image = null)
        {
        }
        public void Save(string filepath)
        {
        }

        public void Load(string filepath)
        {
        }

        /// <summary>
        /// 保存画板的历史记录List元素
        /// </summary>
        public void SaveHistory()
        {
            // Call this after a change is complete; each call appends one snapshot, and the undo
            // lookup relies on the newest one matching the current state.
            this.historyRevokeDrawTools.Add(workingDrawTools.Clone());
        }


        /// <summary>
        ///使用发射机制进行一个深度克隆
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T DeepCopyByReflect<T>(T obj, Dictionary<object, object> copies = null)
        {
            //如果是字符串或值类型则直接返回
            if (obj is string || obj.GetType().IsValueType) return obj;

            //已复制过的对象直接返回其副本，环状引用不会无限递归
            copies ??= new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            // A repeat visit returns the first copy, so two fields that share one object also
            // share one copy in the result.
            if (copies.TryGetValue(obj, out object copy)) return (T)copy;
            // The runtime type needs a parameterless constructor; this call sits outside the try,
            // so without one the whole copy throws.
            object retval = Activator.CreateInstance(obj.GetType());
            // Registering the copy before its fields are filled lets a field that points back to
            // obj find this same copy.
            copies[obj] = retval;
            //静态字段属于类型，不随对象复制
            FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (FieldInfo field in fields)
            {
                // A field that cannot be copied or set, including one holding null, which throws
                // on GetType, keeps whatever the parameterless constructor gave it.
                try { field.SetValue(retval, DeepCopyByReflect(field.GetValue(obj), copies)); }
                catch { }
            }
            return (T)retval;
        }
        /// <summary>
        /// 创建画图工具
        /// </summary>
        /// <returns></returns>
        private IDrawTool CreateDrawingTool()
        {
            // Only Text and Image tools can be created; any other DrawToolType throws, which
            // OnMouseLeftButtonDown does not catch.
            switch (DrawingToolType)
            {
                case DrawToolType.Text:
                    return new TextDrawTool(this);
                case DrawToolType.Image:
                    return new ImageDrawTool(this);
                default:
                    throw new ArgumentOutOfRangeException("不支持画图工具" + DrawingToolType.ToString());
            }
        }
        /// <summary>
        /// 根据当前画图工具，设置Cursor
        /// </summary>
        private void UpdateCursor()
        {
        }
        private DrawingVisual GetDrawingVisual(int pixelWidth, int pixelHeight, Dpi dpi, object image = null)
        {
            // With no tools, null is returned even when a background was supplied.
            if (this.workingDrawTools.Count() == 0)
            {
                return null;
            }
            DrawingVisual dv_return = new DrawingVisual();
            DrawingContext dc = dv_return.RenderOpen();
            // Only an ImageBrush or a SolidColorBrush produces a background; any other object is
            // ignored and the area stays transparent.
            if (image != null)
            {
                ImageBrush imageBrush = image as ImageBrush;
                if (imageBrush != null)
                {
                    // The background fills the whole output size, pixelWidth by pixelHeight scaled
                    // by the Dpi factors, from the origin.
                    dc.DrawImage(imageBrush.ImageSource, new Rect(new Size(pixelWidth * dpi.Px2WpfX, pixelHeight * dpi.Px2WpfY)));
                }
                else
                {
                    SolidColorBrush solidColorBrush = image as SolidColorBrush;
                    if (solidColorBrush != null)
                    {
                        dc.DrawRectangle(solidColorBrush, null, new Rect(new Size(pixelWidth * dpi.Px2WpfX, pixelHeight * dpi.Px2WpfY)));
                    }
                }
            }
            // Elements are drawn in list order, so later ones cover earlier ones.
            // Like the background, one canvas unit becomes one pixel whatever the Dpi.
            dc.PushTransform(new ScaleTransform(dpi.Px2WpfX, dpi.Px2WpfY));
            foreach (IDrawTool drawTool in this.workingDrawTools)
            {
                drawTool.Draw(dc);
            }
            dc.Pop();
            dc.Close();
            return dv_return;
        }
    }
}

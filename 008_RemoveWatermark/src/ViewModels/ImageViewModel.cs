/*
 * Runs an image watermark-removal editor: images come in by drag-and-drop or a file dialog, and
 * each one is copied into its own folder under temp as a working copy ("img" plus extension) and
 * an untouched original ("o" plus extension). The mouse handlers paint a red mask into MakeImg, a
 * WriteableBitmap, and a dashed rectangle preview into TempImg; MouseUp saves the mask as make.png
 * in that folder. DoOneAsync and DoMoreAsync send the working image and make.png to Inpaint, which
 * writes a uniquely named output file, copies it back over the working copy and deletes make.png.
 * MouseDown, MouseMove and MouseUp share CurImgdata, points, dimg and isDrawing, so a stroke
 * relies on them running in that order.
 */
using HandyControl.Controls;
using HandyControl.Data;
using HandyControl.Tools.Extension;
using LiteDB;
using Microsoft.Win32;
using RemoveWatermark.Util;
using RemoveWatermark.Views;
using OpenCvSharp;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Drawing.Color;
using DashStyle = System.Drawing.Drawing2D.DashStyle;
using DialogResult = System.Windows.Forms.DialogResult;
using Image = System.Windows.Controls.Image;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Pen = System.Drawing.Pen;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using Window = System.Windows.Window;

namespace RemoveWatermark.ViewModels
{
    /// <summary>
    /// Routed under the segment "ImageView"; almost every handler works on CurImgdata and returns
    /// at once while it is null.
    /// </summary>
    public class ImageViewModel : ReactiveObject, IRoutableViewModel
    {
        public string UrlPathSegment { get; } = "ImageView";
        public IScreen HostScreen { get; }
        /// <summary>
        /// The zoom commands and the cursor size use CurImgdata.Zoom, not this property.
        /// </summary>
        private int zoom = 100;
        public ObservableCollection<Imgdata> Imgdatas { get; } = new ObservableCollection<Imgdata>();

        public int Zoom
        {
            get => zoom;
            set => this.RaiseAndSetIfChanged(ref zoom, value);
        }

        private bool init;

        public bool Init
        {
            get => init;
            set => this.RaiseAndSetIfChanged(ref init, value);
        }

        private Imgdata curImgdata;

        public Imgdata CurImgdata
        {
            get => curImgdata;
            set => this.RaiseAndSetIfChanged(ref curImgdata, value);
        }

        private SavePathType savePathType = SavePathType.Custom;

        public SavePathType SavePathType
        {
            get => savePathType;
            // Each set also writes the value into Config.Instance, so loading from Config in the
            // constructor writes the same value straight back; only SelectCustomPath calls
            // Config.Save.
            set
            {
                this.RaiseAndSetIfChanged(ref savePathType, value);
                Config.Instance.SavePathType = value;
            }
        }

        private string customPath;

        public string CustomPath
        {
            get => customPath;
            set
            {
                this.RaiseAndSetIfChanged(ref customPath, value);
                Config.Instance.CustomPath = value;
            }
        }

        private DrawType drawType;

        public DrawType DrawType
        {
            get => drawType;
            set => this.RaiseAndSetIfChanged(ref drawType, value);
        }

        /// <summary>
        /// Brush diameter in image pixels for free drawing and the eraser; SetCursor scales it by
        /// the current image zoom.
        /// </summary>
        private int drawSize = 15;

        public int DrawSize
        {
            get => drawSize;
            set => this.RaiseAndSetIfChanged(ref drawSize, value);
        }

        private Cursor _cursor;

        public Cursor Cursor
        {
            get => _cursor;
            set => this.RaiseAndSetIfChanged(ref _cursor, value);
        }

        public ReactiveCommand<Unit, Unit> RedoCmd { get; }
        public ReactiveCommand<Unit, Unit> UndoCmd { get; }

        public ReactiveCommand<Unit, Unit> ResetCmd { get; }

        /// <summary>
        /// The property is expression-bodied, so each read builds a new command. It moves igw and
        /// igh by the same amount the window size changed: if ww is 800 and the new width is 700,
        /// igw drops by 100 (578 becomes 478) and ww becomes 700.
        /// </summary>
        public ReactiveCommand<SizeChangedEventArgs, Unit> SizeChangeCmd => ReactiveCommand.Create<SizeChangedEventArgs>(x =>
        {
            var newSize = x.NewSize;
            igw -= ww - newSize.Width;
            igh -= wh - newSize.Height;
            this.ww = newSize.Width;
            this.wh = newSize.Height;
        });

        public ReactiveCommand<RoutedEventArgs, Unit> LoadedCmd => ReactiveCommand.Create<RoutedEventArgs>(x =>
        {
            // The event source must be the Window; the image area starts at 578 by 486, and the
            // window's own size becomes the baseline that SizeChangeCmd measures changes from.
            var win = x.Source as Window;
            this.igw = 578;
            this.igh = 486;
            this.ww = win.Width;
            this.wh = win.Height;

        });

        public ReactiveCommand<Unit, Unit> ZoomInCmd { get; }

        public ReactiveCommand<Unit, Unit> ZoomOutCmd { get; }

        public ReactiveCommand<Unit, Unit> Zoom100Cmd { get; }


        /// <summary>
        /// igw and igh track the image area and ww and wh the last window size; they change only
        /// through LoadedCmd and SizeChangeCmd.
        /// </summary>
        double igw;
        double igh;
        double ww;
        double wh;
        /// <summary>
        /// Pointer position, relative to dimg, taken when a move-mode drag starts.
        /// </summary>
        private System.Windows.Point lastPos;
        /// <summary>
        /// Element that pointer positions are measured against; set by MouseDown and reset to null
        /// at the end of MouseUp.
        /// </summary>
        private FrameworkElement dimg;
        private bool isDrawing;
        /// <summary>
        /// For free and eraser strokes it holds at most the last five points; for DrawType.框选 the
        /// first entry is the anchor corner and the last is the latest pointer position.
        /// </summary>
        private readonly List<System.Drawing.Point> points = new List<System.Drawing.Point>();
        /// <summary>
        /// The editable mask. It is null when the current image has no make.png, and
        /// GetWriteableBitmap creates it lazily on the first stroke.
        /// </summary>
        private WriteableBitmap _makeImg;
        public WriteableBitmap MakeImg
        {
            get => _makeImg;
            set => this.RaiseAndSetIfChanged(ref _makeImg, value);
        }
        /// <summary>
        /// Preview layer for the rectangle drag only; MouseUp clears and drops it after each
        /// gesture.
        /// </summary>
        private WriteableBitmap _tempImg;
        public WriteableBitmap TempImg
        {
            get => _tempImg;
            set => this.RaiseAndSetIfChanged(ref _tempImg, value);
        }

        public ImageViewModel(IScreen screen)
        {
            this.HostScreen = screen;
            DragEnterCmd = ReactiveCommand.Create<DragEventArgs>(e =>
            {
                // Only drags that carry files get the copy effect; anything else shows as not
                // droppable.
                e.Effects = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
            });
            DropUploadCmd = ReactiveCommand.Create<DragEventArgs>(x =>
            {
                DropUpload(x);
            });

            // Each image is removed as RemoveImage does, so its project folder goes with it.
            ClearCmd = ReactiveCommand.Create(() =>
            {
                // The list is copied first because RemoveImage removes items from Imgdatas while
                // the loop runs.
                foreach (var img in Imgdatas.ToList())
                {
                    RemoveImage(img.Id);
                }
            });
            RemoveImageCmd = ReactiveCommand.Create<ObjectId>(x =>
            {
                RemoveImage(x);
            });

            AddImgeCmd = ReactiveCommand.Create(() =>
            {
                AddImg();
            });

            ZoomInCmd = ReactiveCommand.Create(() =>
            {
                if (this.CurImgdata == null)
                {
                    return;
                }
                // Each step multiplies by 1.1, so 1 becomes 1.1 and then 1.21.
                this.CurImgdata.Zoom *= 1.1F;
            });

            ZoomOutCmd = ReactiveCommand.Create(() =>
              {
                  if (this.CurImgdata == null)
                  {
                      return;
                  }
                  // Zoom only shrinks while the result stays above 0.1: at 0.12 the next value,
                  // 0.108, is applied, but at 0.11 the product 0.099 is refused and the zoom stays
                  // at 0.11.
                  if ((this.CurImgdata.Zoom * 0.9F) > 0.1)
                  {
                      this.CurImgdata.Zoom *= 0.9F;
                  }
              });
            Zoom100Cmd = ReactiveCommand.Create(() =>
            {
                if (this.CurImgdata == null)
                {
                    return;
                }
                // Resets the pan offsets together with the scale.
                this.CurImgdata.Zoom = 1F;
                this.CurImgdata.X = 0;
                this.CurImgdata.Y = 0;
            });

            MouseDownCmd = ReactiveCommand.Create<MouseButtonEventArgs>(x =>
            {
                MouseDown(x);
            });
            MouseUpCmd = ReactiveCommand.Create<MouseButtonEventArgs>(x =>
            {
                MouseUp(x);
            });
            MouseMoveCmd = ReactiveCommand.Create<MouseEventArgs>(x =>
            {
                MouseMove(x);
            });
            SelectCustomPathCmd = ReactiveCommand.Create(() =>
            {
                SelectCustomPath();
            });

            OpenImgCmd = ReactiveCommand.Create<string>(s => OpenImg(s));

            ExploreFolderCmd = ReactiveCommand.Create<string>(s => ExploreFolder(s));

            // These observables follow CanUndo and CanRedo through whichever image is current.
            // IsCanUndo gates UndoCmd, ResetCmd, DoOneCmd and DoMoreCmd.
            var IsCanUndo = this.WhenAny(o => o.CurImgdata.CanUndo, x => x).Select(x => x.Value);
            var IsCanReDo = this.WhenAny(o => o.CurImgdata.CanRedo, x => x).Select(x => x.Value);

            RedoCmd = ReactiveCommand.Create(() =>
             {
                 // When DoRedo reports "mak" as its second item, the step touched the mask, so the
                 // in-memory bitmap is dropped and reloaded from make.png (null if the file is
                 // absent). Otherwise a BgImg change is raised so the view reloads the working
                 // image.
                 if (CurImgdata.DoRedo().Item2 == "mak")
                 {
                     MakeImg?.Freeze();
                     MakeImg = null;
                     MakeImg = GetBitmap(true);
                 }
                 else
                 {
                     CurImgdata.RaisePropertyChanged(nameof(CurImgdata.BgImg));
                 }
             }, IsCanReDo);

            UndoCmd = ReactiveCommand.Create(() =>
            {
                // Same split as redo: "mak" reloads the mask from disk, and anything else
                // refreshes the working image.
                if (CurImgdata.DoUndo().Item2 == "mak")
                {
                    MakeImg?.Freeze();
                    MakeImg = null;
                    MakeImg = GetBitmap(true);
                }
                else
                {
                    CurImgdata.RaisePropertyChanged(nameof(CurImgdata.BgImg));
                }
            }, IsCanUndo);

            ResetCmd = ReactiveCommand.Create(() =>
            {
                // Clears the current image's history and drops the in-memory mask, then overwrites
                // the working copy with the original "o" file, undoing all inpainting.
                CurImgdata.Clear();
                MakeImg?.Freeze();
                MakeImg = null;
                File.Copy(Path.Combine(CurImgdata.ProjectDir, "o" + this.CurImgdata.Fmt), this.CurImgdata.BgImg, true);
                CurImgdata.RaisePropertyChanged(nameof(CurImgdata.BgImg));
            }, IsCanUndo);

            this.WhenAnyValue(o => o.CurImgdata, x => x != null && !string.IsNullOrEmpty(x.FileName));

            DoOneCmd = ReactiveCommand.CreateFromTask(async () => await DoOneAsync(), IsCanUndo);
            DoMoreCmd = ReactiveCommand.CreateFromTask(async () => await DoMoreAsync(), IsCanUndo);

            // Loads the saved output settings; the setters write them back into Config.Instance.
            SavePathType = Config.Instance.SavePathType;
            CustomPath = Config.Instance.CustomPath;


            // Switching images drops both bitmaps and forces a collection, then loads the new
            // image's make.png as the mask, or leaves MakeImg null if that image has none yet.
            this.WhenAnyValue(o => o.CurImgdata).Subscribe(x =>
            {
                if (x == null)
                {
                    return;
                }
                MakeImg?.Freeze();
                TempImg?.Freeze();
                MakeImg = null;
                TempImg = null;
                GC.Collect();

                this.MakeImg = GetBitmap(true);
            });
            // Rebuilds the cursor whenever brush size, tool or the current image's zoom changes,
            // so its drawn circle matches the on-screen brush.
            this.WhenAnyValue(o => o.DrawSize, o => o.DrawType, o => o.CurImgdata.Zoom).Subscribe((x) =>
            {
                SetCursor(true);
            });
        }

        public ReactiveCommand<MouseButtonEventArgs, Unit> MouseDownCmd { get; private set; }
        /// <summary>
        /// Starts a gesture. Move mode records only the start position and never sets isDrawing, so
        /// MouseUp ends early for it. The drawing modes set isDrawing and store the first point.
        /// </summary>
        private void MouseDown(MouseButtonEventArgs e)
        {
            if (this.CurImgdata == null)
            {
                return;
            }
            if (DrawType == DrawType.move)
            {
                dimg = e.Source as FrameworkElement;
                this.lastPos = e.GetPosition(dimg);
            }
            else if (DrawType == DrawType.free || DrawType == DrawType.eraser)
            {
                isDrawing = true;
                // Positions are taken relative to the image element, or to the element named
                // "tempImg" when the source is something else, so they line up with bitmap pixels.
                dimg = GetFrameworkElement(e);
                this.points.Add(ToPoint(e.GetPosition(dimg)));

            }
            else if (DrawType == DrawType.框选)
            {
                isDrawing = true;
                // An element already kept from an earlier gesture is reused here; otherwise it is
                // looked up the same way as for strokes.
                if (dimg == null)
                {
                    dimg = GetFrameworkElement(e);
                }
                this.points.Add(ToPoint(e.GetPosition(dimg)));

            }

        }

        public ReactiveCommand<MouseEventArgs, Unit> MouseMoveCmd { get; private set; }
        /// <summary>
        /// Handles a drag. Free and eraser strokes draw straight into MakeImg, move mode pans the
        /// image, and DrawType.框选 redraws the preview rectangle on TempImg.
        /// </summary>
        private void MouseMove(MouseEventArgs e)
        {
            if (this.CurImgdata == null)
            {
                return;
            }
            if (DrawType is DrawType.free or DrawType.eraser)
            {
                if (e.LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }
                var p1 = ToPoint(e.GetPosition(dimg));
                // Points above or left of the image are skipped; ToPoint truncates, so a position
                // of -0.4 becomes 0 and is still drawn.
                if (p1.X < 0 || p1.Y < 0)
                {
                    return;
                }

                this.GetWriteableBitmap(true);

                // A GDI+ Bitmap is laid over the WriteableBitmap's back buffer with the same
                // stride, so GDI+ drawing writes into the mask's pixels; 32bpp ARGB matches
                // Bgra32's byte order. The WriteableBitmapEx context held around the drawing locks
                // the bitmap and marks it for redraw when disposed.
                using (var bitmap = new Bitmap(MakeImg.PixelWidth, MakeImg.PixelHeight, MakeImg.BackBufferStride,
                    PixelFormat.Format32bppArgb, MakeImg.BackBuffer))
                {
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        // SourceCopy lets the eraser's transparent colour replace pixels rather
                        // than blend over them.
                        graphics.CompositingMode = DrawType == DrawType.eraser ? CompositingMode.SourceCopy : CompositingMode.SourceOver;
                        using (var bitCtx = this.MakeImg.GetBitmapContext())
                        {
                            // Reached only when no point was stored by MouseDown. A single dot is
                            // stamped and the point is not kept, so every such move stamps another
                            // dot. With DrawSize 15, r is 7 by integer division and the dot covers
                            // 15 pixels from p1 minus 7.
                            if (points.Count == 0)
                            {
                                var r = DrawSize / 2;
                                RectangleF rect = new RectangleF(p1.X - r, p1.Y - r, this.DrawSize, this.DrawSize);
                                graphics.FillEllipse(new SolidBrush(System.Drawing.Color.Red), rect);
                            }
                            else
                            {
                                this.points.Add(p1);
                                // A sliding window of five points: each move redraws a smooth
                                // curve through the latest points with a round pen of DrawSize
                                // width, overlapping the previous segment so the stroke has no
                                // gaps.
                                if (this.points.Count > 5)
                                {
                                    this.points.RemoveAt(0);
                                }
                                using (GraphicsPath gp = new GraphicsPath())
                                {
                                    gp.AddCurve(points.ToArray());
                                    using (var pen = new Pen(Color.Red, DrawSize)
                                    {
                                        StartCap = LineCap.Round,
                                        EndCap = LineCap.Round,
                                        LineJoin = System.Drawing.Drawing2D.LineJoin.Round
                                    })
                                    {
                                        if (DrawType == DrawType.eraser)
                                        {
                                            pen.Color = Color.Transparent;
                                        }
                                        graphics.DrawPath(pen, gp);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (DrawType == DrawType.move)
            {
                if (e.LeftButton != MouseButtonState.Pressed)
                {
                    return;
                }

                // Pans by the distance from lastPos. For an Image element lastPos stays at the
                // press point, so each offset is measured from there; for other elements it moves
                // every event, so each offset is the step since the last move.
                var pos = e.GetPosition(dimg);
                var offsetX = pos.X - lastPos.X;
                var offsetY = pos.Y - lastPos.Y;
                this.CurImgdata.X += offsetX;
                this.CurImgdata.Y += offsetY;
                // 记录当前位置
                if (!(dimg is Image))
                {
                    lastPos = pos;
                }
            }
            else if (DrawType is DrawType.框选)
            {
                // Requires the anchor point and the drawing flag that MouseDown set.
                if (e.LeftButton != MouseButtonState.Pressed || this.points.Count == 0 || !isDrawing)
                {
                    return;
                }
                lock (this)
                {
                    var p2 = ToPoint(e.GetPosition(dimg));
                    this.points.Add(p2);
                    this.GetWriteableBitmap(false);
                    using (var bitmap = new Bitmap(TempImg.PixelWidth, TempImg.PixelHeight, TempImg.BackBufferStride,
                        PixelFormat.Format32bppArgb, TempImg.BackBuffer))
                    {
                        using (var graphics = Graphics.FromImage(bitmap))
                        {
                            graphics.SmoothingMode = SmoothingMode.AntiAlias;
                            using (var bitCtx = TempImg.GetBitmapContext())
                            {
                                // The preview is cleared on every move, so only the newest
                                // rectangle shows.
                                TempImg.Clear();
                                using (var pen = new Pen(Color.Red, 1)
                                {
                                    DashStyle = DashStyle.Dash
                                })
                                {
                                    Rectangle arr;
                                    // Orders the corners from the anchor and the current point.
                                    // With anchor (50,40) and current point (10,90) the first
                                    // three tests fail, and the last branch gives left 10, top 40,
                                    // right 50, bottom 90.
                                    if (points[0].X < p2.X && points[0].Y < p2.Y)
                                    {
                                        arr = Rectangle.FromLTRB(points[0].X, points[0].Y, p2.X, p2.Y);
                                    }
                                    else if (points[0].X > p2.X && points[0].Y > p2.Y)
                                    {
                                        arr = Rectangle.FromLTRB(p2.X, p2.Y, points[0].X, points[0].Y);
                                    }
                                    else if (points[0].X < p2.X && points[0].Y > p2.Y)
                                    {
                                        arr = Rectangle.FromLTRB(points[0].X, p2.Y, p2.X, points[0].Y);
                                    }
                                    else
                                    {
                                        arr = Rectangle.FromLTRB(p2.X, points[0].Y, points[0].X, p2.Y);
                                    }
                                    // A pen built from a colour exposes a solid brush of that
                                    // colour, so the preview is a filled red rectangle.
                                    graphics.FillRectangle(pen.Brush, arr);
                                }
                            }
                            GC.Collect();
                        }
                    }
                }

            }
        }


        public ReactiveCommand<MouseButtonEventArgs, Unit> MouseUpCmd { get; private set; }
        /// <summary>
        /// Commits a stroke or a rectangle to make.png and then resets the gesture state. Undo is
        /// recorded before the file is overwritten.
        /// </summary>
        private void MouseUp(MouseButtonEventArgs e)
        {
            if (this.CurImgdata == null)
            {
                return;
            }

            if (!isDrawing)
            {
                isDrawing = false;
                return;
            }

            // Any stroke with at least one point is saved; AddUndo receives the mask path before
            // the bitmap is written over it.
            if (DrawType == DrawType.eraser || DrawType == DrawType.free)
            {
                if (this.points.Count > 0)
                {
                    var filename = System.IO.Path.Combine(CurImgdata.ProjectDir, "make.png");
                    this.CurImgdata.AddUndo(filename);

                    this.GetWriteableBitmap(true);
                    using (var bitmap = new Bitmap(MakeImg.PixelWidth, MakeImg.PixelHeight, MakeImg.BackBufferStride,
                      PixelFormat.Format32bppArgb, MakeImg.BackBuffer))
                    {
                        bitmap.Save(filename);
                    }
                }
            }
            else if (DrawType == DrawType.框选)
            {
                // A rectangle needs the anchor plus at least two moves; a click or a one-step drag
                // commits nothing.
                if (this.points.Count > 2)
                {
                    var filename = System.IO.Path.Combine(CurImgdata.ProjectDir, "make.png");
                    this.CurImgdata.AddUndo(filename);
                    this.GetWriteableBitmap(true);
                    using (var bitmap = new Bitmap(MakeImg.PixelWidth, MakeImg.PixelHeight, MakeImg.BackBufferStride,
                      PixelFormat.Format32bppArgb, MakeImg.BackBuffer))
                    {
                        using (var graphics = Graphics.FromImage(bitmap))
                        {
                            graphics.SmoothingMode = SmoothingMode.AntiAlias;
                            graphics.CompositingMode = CompositingMode.SourceOver;
                            using (var bitCtx = this.MakeImg.GetBitmapContext())
                            {
                                using (var brush = new SolidBrush(System.Drawing.Color.Red))
                                {
                                    // The final rectangle spans the anchor and the last recorded
                                    // point, normalised the same way as the preview, and is filled
                                    // solid red into MakeImg before the mask is saved.
                                    var p1 = points[0];
                                    var p2 = points[points.Count - 1];
                                    Rectangle rect;
                                    if (p1.X < p2.X && p1.Y < p2.Y)
                                    {
                                        rect = Rectangle.FromLTRB(p1.X, p1.Y, p2.X, p2.Y);
                                    }
                                    else if (p1.X > p2.X && p1.Y > p2.Y)
                                    {
                                        rect = Rectangle.FromLTRB(p2.X, p2.Y, p1.X, p1.Y);
                                    }
                                    else if (p1.X < p2.X && p1.Y > p2.Y)
                                    {
                                        rect = Rectangle.FromLTRB(p1.X, p2.Y, p2.X, p1.Y);
                                    }
                                    else
                                    {
                                        rect = Rectangle.FromLTRB(p2.X, p1.Y, p1.X, p2.Y);
                                    }
                                    graphics.FillRectangle(brush, rect);
                                    bitmap.Save(filename);

                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Any other tool only drops its points and leaves TempImg and dimg as they are.
                this.points.Clear();
                return;
            }

            // The stroke buffer, preview bitmap and reference element are reset, so the next
            // gesture starts clean.
            this.points.Clear();
            this.TempImg?.Clear();
            this.TempImg?.Freeze();
            TempImg = null;
            dimg = null;
            GC.Collect();
        }

        /// <summary>
        /// Ensures a bitmap exists before drawing. With isbg true, MakeImg is loaded from make.png
        /// or created blank; otherwise a blank TempImg is created. A new bitmap matches the image's
        /// width, height and DPI, and its zeroed pixels make it fully transparent.
        /// </summary>
        void GetWriteableBitmap(bool isbg)
        {
            if (isbg)
            {
                if (this.MakeImg != null)
                {
                    return;
                }
                var filename = System.IO.Path.Combine(CurImgdata.ProjectDir, "make.png");
                if (System.IO.File.Exists(filename))
                {
                    using (var stream = new FileStream(filename, FileMode.Open))
                    {
                        this.MakeImg = BitmapFactory.FromStream(stream);
                    }
                }
                else
                {
                    this.MakeImg = new WriteableBitmap(CurImgdata.W, CurImgdata.H, CurImgdata.Dpix, CurImgdata.Dpiy, PixelFormats.Bgra32, null);
                }
            }
            else
            {
                if (TempImg != null)
                {
                    return;
                }
                this.TempImg = new WriteableBitmap(CurImgdata.W, CurImgdata.H, CurImgdata.Dpix, CurImgdata.Dpiy, PixelFormats.Bgra32, null);
            }
        }
        /// <summary>
        /// GDI+ counterpart of the loader below: it clones the bitmap read from the file or creates
        /// an empty one with the image's size and resolution, and returns null when no image is
        /// selected.
        /// </summary>
        Bitmap GetBitmap(string imgname = "make.png")
        {
            if (CurImgdata == null)
            {
                return default;
            }
            var filename = System.IO.Path.Combine(CurImgdata.ProjectDir, imgname);
            Bitmap img;
            if (File.Exists(filename))
            {
                using (var bitmap = new Bitmap(filename))
                {
                    img = (Bitmap)bitmap.Clone();
                }
            }
            else
            {
                img = new Bitmap(CurImgdata.W, CurImgdata.H);
                img.SetResolution((float)CurImgdata.Dpix, (float)CurImgdata.Dpiy);
            }
            return img;
        }

        /// <summary>
        /// With canNull true a missing file gives null instead of a blank bitmap, which is how
        /// images without a mask leave MakeImg empty. The file stream is closed once BitmapFactory
        /// has read it.
        /// </summary>
        WriteableBitmap GetBitmap(bool canNull, string imgname = "make.png")
        {
            if (CurImgdata == null)
            {
                return default;
            }
            var filename = System.IO.Path.Combine(CurImgdata.ProjectDir, imgname);
            if (canNull && !File.Exists(filename))
            {
                return default;
            }
            WriteableBitmap img;
            if (File.Exists(filename))
            {
                using (var bitCtx = new FileStream(filename, FileMode.Open))
                {
                    img = BitmapFactory.FromStream(bitCtx);
                }
            }
            else
            {
                img = new WriteableBitmap(CurImgdata.W, CurImgdata.H, CurImgdata.Dpix, CurImgdata.Dpiy, PixelFormats.Bgra32, null);
            }
            return img;
        }

        private System.Drawing.Point ToPoint(System.Windows.Point p)
        {
            // Casting truncates toward zero, so (12.7, 3.2) becomes (12, 3) and (-0.4, 5) becomes
            // (0, 5).
            return new System.Drawing.Point((int)p.X, (int)p.Y);
        }
        private FrameworkElement GetFrameworkElement(MouseButtonEventArgs e)
        {
            var s = e.Source as FrameworkElement;
            // The name lookup resolves from the source element, so a source outside the image
            // still yields the "tempImg" element.
            return s is Image ? s : s.FindName("tempImg") as FrameworkElement;
        }
        public ReactiveCommand<ObjectId, Unit> RemoveImageCmd { get; }
        /// <summary>
        /// Removes the item and deletes its project folder. If it was the current image, the
        /// selection moves to the previous item, or to the first one that remains, or to none.
        /// </summary>
        void RemoveImage(ObjectId id)
        {
            int ind = 0;
            bool wasCurrent = false;
            var img = Imgdatas.FirstOrDefault(o => o.Id == id);
            if (img != null)
            {
                wasCurrent = CurImgdata?.Id == img.Id;
                ind = Imgdatas.IndexOf(img);
                Imgdatas.Remove(img);
                img.Clear();
                // The recursive delete runs after the item has already left the list, so an
                // exception here leaves it removed from the view while its folder may remain.
                Directory.Delete(img.ProjectDir, true);
            }
            if (wasCurrent)
            {
                // For items A, B, C with B current, B is at index 1, so A becomes current;
                // removing A at index 0 selects the new first item, B.
                if (ind > 0)
                {
                    CurImgdata = Imgdatas[ind - 1];
                }
                else if (ind == 0 && Imgdatas.Count > 0)
                {
                    CurImgdata = Imgdatas[0];
                }
                else if (Imgdatas.Count > 0 && ind == Imgdatas.Count - 1)
                {
                    CurImgdata = Imgdatas[Imgdatas.Count - 1];
                }
                else
                {
                    CurImgdata = null;
                }
            }
        }

        public ReactiveCommand<DragEventArgs, Unit> DropUploadCmd { get; }
        /// <summary>
        /// Adds every dropped file with a supported extension and makes the last added image
        /// current.
        /// </summary>
        public void DropUpload(DragEventArgs e)
        {
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files == null)
            {
                return;
            }
            if (files.Length == 0)
            {
                return;
            }
            List<string> exNames = files.Select(s => System.IO.Path.GetExtension(s).ToLowerInvariant()).ToList();
            string[] media = { ".jpg", ".jpeg", ".bmp", ".png" };

            // Stops only when none of the dropped files is supported; otherwise unsupported files
            // are skipped quietly in the loop.
            if (exNames.Count(x => !string.IsNullOrEmpty(x) && media.Contains(System.IO.Path.GetExtension(x))) == 0)
            {
                HandyControl.Controls.Growl.Error("无法加载文件，由于格式无效，无法加载该文件。", "gm");
                return;
            }
            foreach (string s in files)
            {
                var exName = System.IO.Path.GetExtension(s).ToLowerInvariant();
                if (media.Contains(exName))
                {
                    Imgdatas.Add(CreateImgdata(s));
                }
            }
            // Broadcasts "zoomauto" on the MessageBus after selecting the last image, then sets
            // Init.
            CurImgdata = Imgdatas[Imgdatas.Count - 1];
            MessageBus.Current.SendMessage("zoomauto");
            Init = true;
        }

        public ReactiveCommand<DragEventArgs, Unit> DragEnterCmd { get; }


        public ReactiveCommand<Unit, Unit> AddImgeCmd { get; }
        void AddImg()
        {
            // Multiple files can be picked; cancelling leaves the list and selection unchanged.
            OpenFileDialog fileDialog = new OpenFileDialog { Multiselect = true, Filter = "图片|*.jpg;*.jpeg;*.png;*.bmp" };
            var result = fileDialog.ShowDialog();
            if (result == true)
            {
                foreach (string s in fileDialog.FileNames)
                {
                    Imgdatas.Add(CreateImgdata(s));
                }
                Init = true;
                CurImgdata = Imgdatas[Imgdatas.Count - 1];
                MessageBus.Current.SendMessage("zoomauto");
            }
        }

        /// <summary>
        /// Reads size and resolution by loading the file through System.Drawing, so an unreadable
        /// image throws before any folder is created.
        /// </summary>
        private Imgdata CreateImgdata(string s)
        {
            var exName = Path.GetExtension(s).ToLowerInvariant();
            var info = new FileInfo(s);
            using var image = System.Drawing.Image.FromFile(s);
            var imgdata = new Imgdata
            {
                Id = ObjectId.NewObjectId(),
                FileName = info.FullName,
                Fmt = exName,
                Size = info.Length,
                State = false,
                Name = info.Name,
                Dpix = image.HorizontalResolution,
                Dpiy = image.VerticalResolution,
                W = image.Width,
                H = image.Height,
                ProjectDir = System.IO.Path.Combine(Directory.GetCurrentDirectory(), "temp", Guid.NewGuid().ToString().Replace("-", ""))
            };
            imgdata.BgImg = Path.Combine(imgdata.ProjectDir, "img" + System.IO.Path.GetExtension(imgdata.FileName));

            // Creates the folder and the undo and redo subfolders, then copies the source twice:
            // the "img" copy is the working image that processing overwrites, and the "o" copy is
            // the original that ResetCmd restores.
            Directory.CreateDirectory(imgdata.ProjectDir);
            Directory.CreateDirectory(imgdata.RedoDir);
            Directory.CreateDirectory(imgdata.UndoDir);
            File.Copy(info.FullName, Path.Combine(imgdata.ProjectDir, "img" + System.IO.Path.GetExtension(s)), true);
            File.Copy(info.FullName, Path.Combine(imgdata.ProjectDir, "o" + System.IO.Path.GetExtension(s)), true);

            return imgdata;

        }

        public ReactiveCommand<Unit, Unit> ClearCmd { get; }

        public ReactiveCommand<Unit, Unit> SelectCustomPathCmd { get; }
        /// <summary>
        /// Setting CustomPath already updates Config.Instance; the explicit copy and Config.Save
        /// persist the folder.
        /// </summary>
        void SelectCustomPath()
        {
            var fileDialog = new System.Windows.Forms.FolderBrowserDialog();

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                CustomPath = fileDialog.SelectedPath;
                Config.Instance.CustomPath = fileDialog.SelectedPath;
                Config.Save();
            }
        }

        public ReactiveCommand<string, Unit> ExploreFolderCmd { get; }
        void ExploreFolder(string path)
        {
            try
            {
                // Opens Explorer with the given file highlighted; any failure to start it is
                // ignored.
                System.Diagnostics.Process.Start("explorer.exe", $"/select,\"{path}\"");
            }
            catch (Exception)
            {
            }
        }

        public ReactiveCommand<string, Unit> OpenImgCmd { get; }
        void OpenImg(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            // Shell execution opens the file with its default associated program; a missing path
            // does nothing.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(path) { UseShellExecute = true });
        }

        #region 处理
        public ReactiveCommand<Unit, Unit> DoOneCmd { get; }
        /// <summary>
        /// Processes the current image on the UI thread. In order it checks for a mask, an output
        /// folder (creating it if needed) and the usage limits, then calls Inpaint and reports the
        /// result in a dialog.
        /// </summary>
        private async Task DoOneAsync()
        {
            Action<LoadingViewModel> action = (vm) => { vm.DUIType = DUIType.Err; };
            if (!File.Exists($@"{CurImgdata.ProjectDir}\make.png"))
            {
                HandyControl.Controls.MessageBox.Show(new MessageBoxInfo { Message = "亲，请您选择要处理的水印区域！", Caption = "提示", Button = MessageBoxButton.OK, IconBrushKey = "InfoBrush", IconKey = "InfoGeometry" });
                return;
            }
            if (SavePathType == SavePathType.Custom && string.IsNullOrEmpty(CustomPath))
            {
                HandyControl.Controls.Growl.Info("请选择输出路径！", "gm");
                return;
            }
            if (SavePathType == SavePathType.Custom && !string.IsNullOrEmpty(CustomPath) && !Directory.Exists(CustomPath))
            {
                try
                {
                    Directory.CreateDirectory(CustomPath);
                }
                catch
                {
                    HandyControl.Controls.Growl.Info("择输出路径无法创建！", "gm");
                    return;
                }
            }
            // DoNum counts processed images and Inpaint raises it while PackDay is below 1. From
            // the fifth use onward a user must be logged in and also VIP: without login the login
            // prompt shows, and without VIP the purchase prompt shows.
            if (!Config.Instance.IsLogin && UserConfig.Instance.DoNum >= 5)
            {
                if (await Dialog.Show<LoginTipView>().GetResultAsync<string>() == "login")
                {
                    await App.AppVm.OpenLoginAsync(false);
                }
                return;
            }

            if (!Config.Instance.IsVip && UserConfig.Instance.DoNum >= 5)
            {
                if (await Dialog.Show<VipTipView>().GetResultAsync<string>() == "buy")
                {
                    await App.AppVm.OpenVipAsync();
                }
                return;
            }

            this.CurImgdata.State = false;
            var result = Inpaint(CurImgdata, Config.Instance.OutDir(CurImgdata.FileName));
            // An empty string means success; after the dialog closes the in-memory mask is
            // cleared, matching make.png, which Inpaint already deleted.
            if (string.IsNullOrEmpty(result))
            {
                var userCtrl = Dialog.Show<LoadingView>().Initialize<LoadingViewModel>((vm) =>
                {
                    vm.DUIType = DUIType.Suc;
                    vm.ShowOpenImg = Visibility.Visible;
                    vm.ImgFileName = this.CurImgdata.OutFile;
                });
                await userCtrl.GetResultAsync<string>();
                using (MakeImg?.GetBitmapContext())
                {
                    MakeImg?.Clear();
                }
            }
            else
            {
                Dialog.Show<LoadingView>().Initialize<LoadingViewModel>(action);
                Growl.Error(result, "gm");
            }
        }

        /// <summary>
        /// 批量处理
        /// </summary>
        /// <returns></returns>
        public ReactiveCommand<Unit, Unit> DoMoreCmd { get; }
        /// <summary>
        /// Batch processing: every image must already have a mask, and the first one without a mask
        /// becomes current and stops the run. Unlike single processing, login and VIP are both
        /// required no matter what DoNum is.
        /// </summary>
        private async Task DoMoreAsync()
        {
            foreach (var item in Imgdatas)
            {
                if (!File.Exists(System.IO.Path.Combine(item.ProjectDir, "make.png")))
                {
                    this.CurImgdata = item;
                    HandyControl.Controls.MessageBox.Show(new MessageBoxInfo { Message = "亲，请您选择要处理的水印区域！", Caption = "提示", Button = MessageBoxButton.OK, IconBrushKey = "InfoBrush", IconKey = "InfoGeometry" });
                    return;
                }
            }
            if (SavePathType == SavePathType.Custom && string.IsNullOrEmpty(CustomPath))
            {
                HandyControl.Controls.Growl.Info("请选择输出路径！", "gm");
                return;
            }
            if (SavePathType == SavePathType.Custom && !string.IsNullOrEmpty(CustomPath) && !Directory.Exists(CustomPath))
            {
                try
                {
                    Directory.CreateDirectory(CustomPath);
                }
                catch
                {
                    HandyControl.Controls.Growl.Info("择输出路径无法创建！", "gm");
                    return;
                }
            }

            if (!Config.Instance.IsLogin)
            {
                if (await Dialog.Show<LoginTipView>().GetResultAsync<string>() == "login")
                {
                    await App.AppVm.OpenLoginAsync(false);
                }
                return;
            }
            else
            {
                if (!Config.Instance.IsVip)
                {
                    if (await Dialog.Show<VipTipView>().GetResultAsync<string>() == "buy")
                    {
                        await App.AppVm.OpenVipAsync();
                    }
                    return;
                }
            }
            // The loading dialog shows progress as Num out of All, with All taken as the current
            // count of images.
            var dialog = Dialog.Show<LoadingView>().Initialize<LoadingViewModel>((vm) =>
            {
                vm.Num = 0;
                vm.All = Imgdatas.Count;
            });
            var vm = dialog.GetViewModel<LoadingViewModel>();
            var tokenSource = new CancellationTokenSource();
            // The async loop runs as a background task that is not awaited, so this method waits
            // only for the dialog to close, not for the batch to finish.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    foreach (var item in Imgdatas)
                    {
                        // Images whose working copy is missing are skipped and do not advance Num.
                        if (!File.Exists(item.BgImg))
                        {
                            continue;
                        }
                        // Cancellation is checked once per image, so an image already being
                        // processed finishes first.
                        if (tokenSource.Token.IsCancellationRequested)
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() => { dialog.Close(); });
                            break;
                        }
                        item.State = false;
                        // Selection and property changes go through the dispatcher because the
                        // loop runs off the UI thread; the half-second pause comes after the image
                        // is shown as current.
                        System.Windows.Application.Current.Dispatcher.Invoke(() => this.CurImgdata = item);

                        await Task.Delay(500);

                        var result = Inpaint(item, Config.Instance.OutDir(item.FileName));
                        // The first failed image ends the batch and is reported.
                        if (!string.IsNullOrEmpty(result))
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                vm.DUIType = DUIType.Err;
                                Growl.Error(result, "gm");
                            });
                            return;
                        }
                        vm.Num += 1;
                    }
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        vm.DUIType = DUIType.Suc;
                    });
                }
                catch
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        vm.DUIType = DUIType.Err;
                    });
                }

            }, tokenSource.Token);
            // Closing the dialog cancels the token; the loop then stops before its next image.
            await dialog.GetResultAsync<string>().ContinueWith(x => tokenSource.Cancel());

            // Clears the mask of whichever image is current once the dialog is gone.
            using (MakeImg?.GetBitmapContext())
            {
                MakeImg?.Clear();
            }
        }
        /// <summary>
        /// Returns an empty string on success or an error message. The working copy is read with
        /// its depth and colour kept, and make.png as a single-channel grayscale mask; both go to
        /// ImgUtil.Inpaint.
        /// </summary>
        private string Inpaint(Imgdata imgdata, string outdir)
        {
            try
            {
                using (var src = new Mat(imgdata.BgImg, ImreadModes.AnyDepth | ImreadModes.AnyColor))
                {
                    using (var mask = new Mat(System.IO.Path.Combine(imgdata.ProjectDir, "make.png"), ImreadModes.Grayscale))
                    {

                        using (var dst = ImgUtil.Inpaint(src, mask))
                        {
                            if (!Directory.Exists(outdir))
                            {
                                Directory.CreateDirectory(outdir);
                            }
                            // The output keeps the image's file name but goes through GetName, so
                            // existing files in the output folder are never overwritten.
                            var ofn = GetName(System.IO.Path.Combine(outdir, imgdata.Name));
                            if (dst.SaveImage(ofn))
                            {
                                // The old working image is pushed to undo before the result is
                                // copied over it, so UndoCmd can bring it back.
                                imgdata.AddUndo(imgdata.BgImg);

                                File.Copy(ofn, imgdata.BgImg, true);

                                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                {
                                    imgdata.OutFile = ofn;
                                    imgdata.State = true;
                                    imgdata.RaisePropertyChanged(nameof(imgdata.BgImg));
                                });

                                // The mask is deleted only after a successful save, so a failed
                                // run keeps it for another try; DoNum grows only while PackDay is
                                // below 1.
                                File.Delete(Path.Combine(imgdata.ProjectDir, "make.png"));
                                Imgdata.AddRecord(imgdata);
                                if (UserConfig.Instance.PackDay < 1)
                                {
                                    UserConfig.Instance.DoNum += 1;
                                    UserConfig.Save();
                                }
                            }
                            else
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(() => imgdata.State = false);
                                return "图片保存失败";
                            }
                        }

                    }
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                // Any exception, including unreadable files, marks the image unprocessed and
                // returns the exception's message.
                System.Windows.Application.Current.Dispatcher.Invoke(() => imgdata.State = false);
                return ex.Message ?? "";
            }

        }
        /// <summary>
        /// Picks the first free name of the form "&lt;name&gt; -副本&lt;ext&gt;", then "(2)", "(3)"
        /// and so on. If the folder holds "a -副本.png" and "a -副本(3).png", the list becomes
        /// ["1","3"]: index 0 matches, so xax is 2, then "3" differs from "2", giving "a
        /// -副本(2).png". An empty folder gives "a -副本.png".
        /// </summary>
        private static string GetName(string name)
        {
            var fileExName = Path.GetExtension(name);
            string newName = $"{Path.GetFileNameWithoutExtension(name)} -副本";

            List<string> list = new List<string>();
            // GetFiles 方法的第 2 个参数可用通配符 * 等代替  
            var files = Directory.GetFiles(Path.GetDirectoryName(name), Path.GetFileNameWithoutExtension(name) + "*" + fileExName);
            foreach (string fn in files)
            {
                var xfn = Path.GetFileNameWithoutExtension(fn);
                if (xfn.Contains(newName))
                {
                    // Removing the base name and the parentheses leaves the copy number: "a
                    // -副本(4)" gives "4", and the plain copy gives an empty string, which counts as
                    // 1. Any leftover that is not a number keeps the whole file name.
                    var xfa = xfn.Replace(newName, string.Empty).Trim('(', ')');
                    if (xfa.Equals(string.Empty))
                    {
                        list.Add("1");
                    }
                    else
                    {
                        if (int.TryParse(xfa, out int cfa))
                        {
                            list.Add(cfa.ToString());
                        }
                        else
                        {
                            list.Add(Path.GetFileNameWithoutExtension(fn));
                        }
                    }
                }
            }
            // Numbers sort ascending; names that are not numbers sort after them, by ordinal
            // order.
            list = list.OrderBy(s => int.TryParse(s, out var n) ? n : int.MaxValue).ThenBy(s => s, StringComparer.Ordinal).ToList();
            string xax = string.Empty;
            for (int i = 0; i < list.Count; i++)
            {
                // The first gap in the sequence 1, 2, 3 and so on is chosen; with no gap the
                // number after the last one is used. If "1" itself is missing, the plain name
                // without a number is used.
                if (!list[i].Equals((i + 1).ToString()))
                {
                    xax = (i + 1).Equals(1) ? string.Empty : (i + 1).ToString();
                    break;
                }
                else
                {
                    xax = (i + 1 + 1).ToString();
                }
            }
            if (!xax.Equals(string.Empty))
            {
                xax = $"({xax})";
            }
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(name), $"{ newName}{ xax}{ fileExName}");
        }

        #endregion

        /// <summary>
        /// Move and rectangle modes use stock cursors. The brush tools draw a circle whose diameter
        /// is DrawSize times the zoom, with the hot spot at its centre: DrawSize 15 at zoom 2 gives
        /// a 30-pixel cursor hot at (15,15), while zoom 0.5 gives 7.5, below 10, so the arrow is
        /// used instead.
        /// </summary>
        private void SetCursor(bool DrawSizeChange = false)
        {
            if (DrawType == DrawType.move)
            {
                Cursor = Cursors.SizeAll;
            }
            else if (DrawType == DrawType.框选)
            {
                Cursor = Cursors.Arrow;
            }
            else if (DrawType == DrawType.eraser)
            {
                // With no current image the product is null and the arrow cursor is used.
                var size = this.DrawSize * this.CurImgdata?.Zoom;
                if (size == null || size < 10)
                {
                    Cursor = Cursors.Arrow;
                    return;
                }
                using Bitmap bmp = CursorHelper.Cur((int)size.Value, System.Drawing.Color.Red);
                Cursor = CursorHelper.CreateCursor(bmp, (uint)(size.Value / 2), (uint)(size.Value / 2));
            }
            else if (DrawType == DrawType.free)
            {
                var size = this.DrawSize * this.CurImgdata?.Zoom;
                if (size == null || size < 10)
                {
                    Cursor = Cursors.Arrow;
                    return;
                }
                // Same sizing as the eraser, but the circle is white instead of red.
                using var bmp = CursorHelper.Cur((int)size.Value, System.Drawing.Color.White);
                Cursor = CursorHelper.CreateCursor(bmp, (uint)(size.Value / 2), (uint)(size.Value / 2));
            }
        }
        public static Stream GetResourceStream(string path)
        {
            // Resolves a relative URI against the application's WPF resources and returns the
            // resource's stream.
            return Application.GetResourceStream(new Uri(path, UriKind.Relative)).Stream;
        }
    }
}

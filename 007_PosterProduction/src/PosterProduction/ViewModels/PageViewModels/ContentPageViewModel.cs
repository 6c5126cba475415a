/*
 * Backs the poster editing page: it holds the canvas size and background, the layer list and the
 * selected draw tool, and turns page commands into changes on the DrawingCanvas handed in through
 * LoadedCommand. Loaded must run first, because it stores that canvas, fills the font-size list,
 * rebuilds the canvas from CurrentMaterial through LoadTemplate, and then fills the font list that
 * the CurrentDrawTool setter searches. Templates come either from the user database or from JSON
 * in the embedded resources, and each stored layer becomes a TextDrawTool or an ImageDrawTool.
 * Saving renders the canvas to a PNG file and records it through SaveUserProduct, which, on a new
 * path, also stores a Sample and one SampleDetail per draw tool so LoadTemplate can reopen the
 * poster. Images pass between files, brushes and the database as Base64 strings.
 */
using Common.Sqlite.Service.Shared;
using Common.Sqlite.Service.Shared.Models;
using Common.Utilities.Enums;
using Common.Utilities.Handlers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using HandyControl.Controls;
using HandyControl.Tools;
using HandyControl.Tools.Extension;
using Newtonsoft.Json;
using PosterProduction.DrawTools;
using PosterProduction.Enums;
using PosterProduction.Models;
using PosterProduction.Properties;
using PosterProduction.Template;
using PosterProduction.Utils;
using PosterProduction.ViewModels.ControlViewModels;
using PosterProduction.Views.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Common.Sqlite.Service.Shared.Enums;
using Color = System.Windows.Media.Color;
using Font = System.Drawing.Font;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;

namespace PosterProduction.ViewModels.PageViewModels
{
    /// <summary>
    /// Derives from ViewModelBase, and every setter here calls RaisePropertyChanged with the
    /// property name as a string, so renaming a property means changing that string too.
    /// </summary>
    public class ContentPageViewModel : ViewModelBase
    {
        #region private fileds

        /// <summary>
        /// Selected tool on the canvas; it is only assigned through the CurrentDrawTool setter, so
        /// text tools also update the font picker.
        /// </summary>
        private IDrawTool currentDrawTool;
        /// <summary>
        /// Font chosen in the picker; FontFamilyChange reads it when applying a font to a text
        /// tool.
        /// </summary>
        private ContentFontFamily itemContentFontFamily;

        /// <summary>
        /// Selected entry of LayerDataObservableCollection; null means no selection, which
        /// CurrentLayerItemIndex reports as 0.
        /// </summary>
        private ILayerItem _currentLayerItem;

        #endregion

        #region private attributes

        /// <summary>
        /// Starts at 400 by 400, the same size InitEmptyDraw restores; LoadTemplate overwrites it
        /// with the template's size.
        /// </summary>
        private int _canvasWidth = 400;
        private int _canvasHeight = 400;

        /// <summary>
        /// Opaque white; Cleanup sets the same brush again, and the save path stores it as a colour
        /// string when no template background has replaced it.
        /// </summary>
        private object _canvasBackground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));

        #endregion

        #region properts

        /// <summary>
        /// Both font lists are replaced with new instances rather than refilled, in Loaded and in
        /// InitFontCollectionAsync, so each replacement is followed by RaisePropertyChanged to make
        /// bindings pick up the new instance.
        /// </summary>
        public ObservableCollection<int> FontSizeCollection { get; private set; } = new ObservableCollection<int>();
        public ObservableCollection<ContentFontFamily> FontfamilyCollection { get; private set; } = new ObservableCollection<ContentFontFamily>();

        /// <summary>
        /// 当前海报绘图面板
        /// </summary>
        private DrawingCanvas CurrentCanvas { get; set; }

        /// <summary>
        /// When a text tool is selected, the setter also points the font picker at the family that
        /// matches the tool's font.
        /// </summary>
        public IDrawTool CurrentDrawTool
        {
            get { return currentDrawTool; }
            set
            {
                currentDrawTool = value;
                if (currentDrawTool is TextDrawTool textDrawTool)
                {
                    // Passes the name through CutEndStr with "Italic" and an empty replacement,
                    // the same call FontFamilyChange makes before it appends "Italic" for italic
                    // text, so italic and upright names look up the same family.
                    var fontname = textDrawTool.CutEndStr(textDrawTool.FontName, "Italic", "");
                    // First throws InvalidOperationException when no family has that name; this
                    // includes any text tool set before Loaded has filled FontfamilyCollection
                    // through InitFontCollectionAsync.
                    ItemContentFontFamily = FontfamilyCollection.First(x => x.FontName == fontname);
                }
                RaisePropertyChanged("CurrentDrawTool");
            }
        }

        /// <summary>
        /// 字体
        /// </summary>
        public ContentFontFamily ItemContentFontFamily
        {
            get { return itemContentFontFamily; }
            set
            {
                itemContentFontFamily = value;
                RaisePropertyChanged("ItemContentFontFamily");
            }
        }

        /// <summary>
        /// 画布的默认模板（从选用页面传入）
        /// </summary>
        public TemplateMaterial CurrentMaterial { get; set; }

        /// <summary>
        /// 画布宽度
        /// </summary>
        public int CanvasWidth
        {
            get => _canvasWidth;
            set
            {
                _canvasWidth = value;
                RaisePropertyChanged("CanvasWidth");
            }
        }

        /// <summary>
        /// 画布高度
        /// </summary>
        public int CanvasHeight
        {
            get => _canvasHeight;
            set
            {
                _canvasHeight = value;
                RaisePropertyChanged("CanvasHeight");
            }
        }

        /// <summary>
        /// 画布背景
        /// </summary>
        public object CanvasBackground
        {
            // Typed as object; the code here stores either a SolidColorBrush or an ImageBrush, and
            // the save path branches on exactly those two types.
            get => _canvasBackground;
            set
            {
                _canvasBackground = value;
                RaisePropertyChanged("CanvasBackground");
            }
        }

        /// <summary>
        /// 画布界面图层当前索引
        /// </summary>
        public int CurrentLayerItemIndex
        {
            // Returns 0 when nothing is selected, so a bound index control shows the first slot; a
            // selected item that is no longer in the list gives -1 from IndexOf.
            get => _currentLayerItem == null ? 0 : LayerDataObservableCollection.IndexOf(_currentLayerItem);
            set
            {
                // Setting the index moves the selected layer, if any, to the new slot, then selects
                // whatever now sits at that slot. The value must lie between 0 and Count - 1.
                var oldIndex = LayerDataObservableCollection.IndexOf(_currentLayerItem);
                if (oldIndex >= 0)
                    LayerDataObservableCollection.Move(oldIndex, value);
                // Move raises CollectionChanged, and the handler below then clears the selection,
                // because one exists; this line then selects the item that now sits at value.
                CurrentLayerItem = LayerDataObservableCollection.ElementAt(value);
                RaisePropertyChanged("CurrentLayerItemIndex");
            }
        }

        /// <summary>
        /// 画布界面图层数据
        /// </summary>
        public ObservableCollection<ILayerItem> LayerDataObservableCollection { get; set; } = new ObservableCollection<ILayerItem>();

        /// <summary>
        /// 当前选中的图层item
        /// </summary>
        public ILayerItem CurrentLayerItem
        {
            get => _currentLayerItem;
            set
            {
                _currentLayerItem = value;
                // Sends the same ("ContentPage", false) tuple the dropper command sends when
                // unchecked, so each selection change announces the dropper as off to any receiver
                // registered for that message type.
                Messenger.Default.Send(new ValueTuple<string, bool>("ContentPage", false));
                RaisePropertyChanged("CurrentLayerItem");
                // The index is announced as well, because its getter is derived from the selected
                // item.
                RaisePropertyChanged("CurrentLayerItemIndex");
            }
        }

        /// <summary>
        /// 图层数据集合Index的最大值
        /// </summary>
        public int LayerDataObservableCollectionMaxIndex
        {
            // Count minus one: 3 layers give 2 and an empty list gives -1; the ?? 0 applies only
            // if the collection itself is null.
            get => LayerDataObservableCollection?.Count() - 1 ?? 0;
        }

        /// <summary>
        /// 保存按钮点击事件
        /// </summary>
        public RelayCommand SaveButtonClickedCommand { get; private set; }

        #endregion

        #region commands

        /// <summary>
        /// 页面加载完成（主要用于初始化一些关联控件的数据）
        /// </summary>
        public RelayCommand<DrawingCanvas> LoadedCommand { get; private set; }

        /// <summary>
        /// 页面卸载完成
        /// </summary>
        public RelayCommand UnloadedEventCommand { get; private set; }

        /// <summary>
        /// 字体大小变化
        /// </summary>
        public RelayCommand<int> FontSizeChangeCommand { get; private set; }

        /// <summary>
        /// 字体变化
        /// </summary>
        public RelayCommand FontFamilyChangeCommand { get; private set; }

        /// <summary>
        /// 旋转角度变化
        /// </summary>
        public RelayCommand<int> RotateChangeCommand { get; private set; }

        /// <summary>
        /// 不透明度变化
        /// </summary>
        public RelayCommand<double> OpacityChangeCommand { get; private set; }

        /// <summary>
        /// 左中右上中下
        /// </summary>
        public RelayCommand<string> HorizontalButtonClickedCommand { get; private set; }

        /// <summary>
        /// 吸色笔
        /// </summary>
        public RelayCommand<bool> DropperButtonCheckedChangedEventCommand { get; private set; }

        /// <summary>
        /// 图层上下移动
        /// </summary>
        public RelayCommand<string> LayerItemIndexChangedEventCommand { get; private set; }

        #endregion

        #region constructors

        /// <summary>
        /// Wires each command to its private handler and subscribes to layer-list changes; the
        /// collection is created by its initializer before the constructor body runs, so the
        /// subscription always has a target.
        /// </summary>
        public ContentPageViewModel()
        {
            //初始化命令
            LoadedCommand = new RelayCommand<DrawingCanvas>(Loaded);
            UnloadedEventCommand = new RelayCommand(UnloadedEvent);
            FontSizeChangeCommand = new RelayCommand<int>(FontSizeChange);
            FontFamilyChangeCommand = new RelayCommand(FontFamilyChange);
            RotateChangeCommand = new RelayCommand<int>(RotateChange);
            OpacityChangeCommand = new RelayCommand<double>(OpacityChange);
            SaveButtonClickedCommand = new RelayCommand(SaveButtonClicked);
            HorizontalButtonClickedCommand = new RelayCommand<string>(HorizontalButtonClicked);
            // The dropper handler takes a string, so the bool becomes "True" or "False" here and
            // is compared case-insensitively in the handler.
            DropperButtonCheckedChangedEventCommand = new RelayCommand<bool>(isChecked => DropperButtonCheckedChangedEvent(isChecked.ToString()));
            LayerItemIndexChangedEventCommand = new RelayCommand<string>(LayerItemIndexChangedEvent);

            //监听图画集合变化
            LayerDataObservableCollection.CollectionChanged += LayerDataObservableCollection_CollectionChanged;
        }

        /// <summary>
        /// Writes one fixed sample to the template database: a 2480 by 3366 canvas with an opaque
        /// white colour background and a single full-size image layer read from a local file.
        /// </summary>
        public void Add()
        {
            // The "N" format gives 32 hex digits without hyphens; the same value is the sample's
            // SampleID and each detail's SampleDetailID, which is how LoadTemplate finds a
            // sample's layers.
            var sampleId = Guid.NewGuid().ToString("N");
            var sample = new Sample
            {
                CanvasWidth = 2480,
                CanvasHeight = 3366,
                Base64 = null,
                SampleID = sampleId,
                BackgroundType = BackgroundType.Color,
                Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)).ToString(),
                Category = PosterCategory.Daysign
            };

            DBTemplateContextService.Instance.Sample.Add(sample);

            // The image layer covers the whole canvas at 2480 by 3366 with opacity 100; if the
            // file cannot be read, ImageToBase64 returns null and the layer is stored without
            // image data.
            var sampleDetail1 = new List<SampleDetail> { new SampleDetail
            {
                SampleDetailID = sampleId,
                LayerIndex = 0,
                ContentType = ContentType.Image,
                X = 0,
                Y = 0,
                Width = 2480,
                Height = 3366,
                Opacity = 100,
                Base64 = ImageToBase64(@"C:\Users\artist\Desktop\bg\bg__daysign\bg_daysign_3.jpg")
            } };

            foreach(var s in sampleDetail1)
            {
                DBTemplateContextService.Instance.SampleDetail.Add(s);
            }

            // A single SaveChanges commits the sample and its details together.
            DBTemplateContextService.Instance.SaveChanges();
        }

        #endregion

        #region command methods

        /// <summary>
        /// 初始化重绘画板画板
        /// </summary>
        /// <param name="drawingCanvas"></param>
        private void Loaded(DrawingCanvas drawingCanvas)
        {
            // Stored first, because LoadTemplate, both SetSource overloads, SetOperationType and
            // the save path all work through CurrentCanvas.
            CurrentCanvas = drawingCanvas;

            //初始化字体大小
            FontSizeCollection?.Clear();
            // A new collection replaces the old one, so the change has to be announced through
            // RaisePropertyChanged; the sizes run from 12 up to 600.
            FontSizeCollection = new ObservableCollection<int>
            {
                12, 14, 16, 18, 20, 24, 28, 32, 36, 40, 44, 48, 54, 60,
                64, 72, 80, 88, 96, 104, 120, 144, 200, 250, 300, 350, 400, 500, 600
            };
            RaisePropertyChanged("FontSizeCollection");
            RaisePropertyChanged("FontSizeCollection");

            //加载模板
            if (CurrentMaterial != null)
            {
                // Runs before InitFontCollectionAsync, so the tools it creates are drawn before
                // the font list exists; of the code shown, only the CurrentDrawTool setter needs
                // that list.
                LoadTemplate(CurrentMaterial);
            }

            // Runs synchronously through Dispatcher.Invoke, so the font list is ready by the time
            // Loaded returns.
            InitFontCollectionAsync();

        }

        /// <summary>
        /// 加载模板数据
        /// </summary>
        /// <param name="templateMaterial"></param>
        public void LoadTemplate(TemplateMaterial templateMaterial)
        {
            // A null material does nothing and leaves the canvas as it was.
            if (templateMaterial != null)
            {
                //先清除所有记录
                CurrentCanvas.Clear();
                // Both the canvas content and its history are cleared before the template is
                // built, so the loaded layers start from an empty history.
                CurrentCanvas.ClearHistory();
                //初始化模板
                Sample template = null;
                // User templates are rows in DBContextService. Built-in ones are decoded from the
                // JSON bytes of the embedded Sample resource on every load and searched by
                // SampleID.
                if (templateMaterial.IsUserCustom)
                    template = DBContextService.Instance.Sample
                        .FirstOrDefault(x => x.SampleID == templateMaterial.SampleID);
                else
                {
                    string sampleJson = System.Text.Encoding.UTF8.GetString(Resources.Sample);
                    var samples =
                        JsonConvert.DeserializeObject<IEnumerable<Sample>>(sampleJson);
                    template =
                        samples.FirstOrDefault(x => x.SampleID == templateMaterial.SampleID);
                }


                // An unknown SampleID gives null: the cleared canvas then keeps its previous size
                // and background and gets no layers.
                if (template != null)
                {
                    // A zoom of 0.3 shows the canvas at 30% scale; for example, a template 2480
                    // pixels wide appears about 744 pixels wide.
                    CurrentCanvas.Zoom = 0.3;
                    CanvasWidth = template.CanvasWidth;
                    CanvasHeight = template.CanvasHeight;
                    if (template.BackgroundType == BackgroundType.Color)
                    {
                        // Background holds a colour string such as "#FFFFFFFF", the form
                        // SolidColorBrush.ToString writes on save; ConvertFromString throws on
                        // text it cannot parse.
                        CanvasBackground = new SolidColorBrush((Color)System.Windows.Media.ColorConverter.ConvertFromString(template.Background));
                    }
                    else if (template.BackgroundType == BackgroundType.Image)
                    {
                        // Here Background holds Base64 image data; if it cannot be decoded,
                        // Base64ToImage returns null and the brush has no image.
                        CanvasBackground = new ImageBrush(Base64ToImage(template.Background));
                    }

                    List<SampleDetail> sampleDetails;
                    // Layers come from the same source as the sample and are sorted by LayerIndex.
                    // The save path sets LayerIndex from each tool's position in workingDrawTools,
                    // so a reload rebuilds the tools in their saved order.
                    if (templateMaterial.IsUserCustom)
                    {
                        sampleDetails = DBContextService.Instance.SampleDetail
                                        .Where(x => x.SampleDetailID == template.SampleID).OrderBy(x => x.LayerIndex).ToList();
                    }
                    else
                    {
                        sampleDetails = TemplateData.CreateInstance().SampleDetails
                        .Where(x => x.SampleDetailID == template.SampleID).OrderBy(x => x.LayerIndex).ToList();
                    }

                    // One converter turns each stored Foreground string back into a brush.
                    var converter = new BrushConverter();
                    foreach (var item in sampleDetails)
                    {
                        switch (item.ContentType)
                        {
                            case ContentType.Text:
                                {
                                    // Rebuilds a text tool from the stored fields; like the image
                                    // case, it is then added to the working tools, added as a
                                    // visual, and drawn.
                                    var textDrawTool = new TextDrawTool(CurrentCanvas)
                                    {
                                        FontSize = item.FontSize,
                                        ItemRect = new Rect(item.X, item.Y, item.Width, item.Height),
                                        TextContent = item.Content,
                                        ForeColor = (Brush)converter.ConvertFromString(item.Foreground),
                                        FontName = item.FontName,
                                        IsBold = item.IsBold,
                                        IsUnderLine = item.IsUnderLine,
                                        IsItalic = item.IsItalic,
                                        LineHeight = item.LineHeight,
                                        ContentOpacity = item.Opacity,
                                        Angle = item.Angle
                                    };
                                    // Each tool goes into both the working list and the visual
                                    // tree; the layer up and down commands later move a tool in
                                    // both, keeping the two in step.
                                    CurrentCanvas.AddWorkingDrawTool(textDrawTool);
                                    CurrentCanvas.AddVisual(textDrawTool);
                                    textDrawTool.Draw();
                                    break;
                                }
                            case ContentType.Image:
                                {
                                    #region create image
                                    // Everything up to and including the first comma is cut off,
                                    // which removes a data URI prefix such as
                                    // "data:image/png;base64,"; with no comma, IndexOf returns -1
                                    // and the whole string is decoded. Convert.FromBase64String
                                    // throws FormatException on invalid text, and nothing here
                                    // catches it.
                                    byte[] imageBytes = Convert.FromBase64String(item.Base64.Substring(item.Base64.IndexOf(",") + 1));
                                    System.Windows.Media.Imaging.BitmapImage bmp = new System.Windows.Media.Imaging.BitmapImage();
                                    bmp.BeginInit();
                                    bmp.StreamSource = new MemoryStream(imageBytes);
                                    bmp.EndInit();
                                    #endregion

                                    // The tool keeps the stored Base64 text as well as the decoded
                                    // image, so a later save can write the layer back as it was
                                    // read.
                                    var imageDrawTool = new ImageDrawTool(CurrentCanvas)
                                    {
                                        CurrentImage = Base64ToImage(item.Base64),
                                        Base64 = item.Base64,
                                        ItemRect = new Rect(item.X, item.Y, item.Width, item.Height),
                                        ContentOpacity = item.Opacity,
                                        Angle = item.Angle
                                    };
                                    CurrentCanvas.AddWorkingDrawTool(imageDrawTool);
                                    CurrentCanvas.AddVisual(imageDrawTool);
                                    imageDrawTool.Draw();
                                    break;
                                }
                            // Other content types produce no tool and never reach the canvas.
                            case ContentType.Other: break;
                            default: break;
                        }

                    }
                    // After all layers exist, the state is saved to history, and a clone of the
                    // working tools is added to historyRestoreDrawTools.
                    CurrentCanvas.SaveHistory();
                    CurrentCanvas.historyRestoreDrawTools.Add(CurrentCanvas.workingDrawTools.Clone());
                }
            }
        }


        /// <summary>
        /// Resets the view model to a blank 400 by 400 white canvas; it does not touch the tools
        /// already on CurrentCanvas.
        /// </summary>
        public void InitEmptyDraw()
        {
            // Cleanup also calls ViewModelBase.Cleanup, which unregisters this instance from the
            // default Messenger.
            Cleanup();
            //初始化WORKSpace的宽度和高度
            CanvasWidth = 400;
            CanvasHeight = 400;
        }

        /// <summary>
        /// 页面卸载完成
        /// </summary>
        private void UnloadedEvent()
        {

        }

        /// <summary>
        /// 字体大小变化
        /// </summary>
        /// <param name="fontSize"></param>
        private void FontSizeChange(int fontSize)
        {
            // Sizes of zero or below, and tools that are not text, are ignored.
            if (CurrentDrawTool != null)
            {
                if (CurrentDrawTool is TextDrawTool textDraw && fontSize > 0)
                {
                    textDraw.FontSize = fontSize;
                    // The text box is rebuilt at the new size and the tool is reselected; Focus
                    // then returns keyboard focus to the canvas from the size control.
                    textDraw.AddTextBox(true);
                    textDraw.Selected();
                    CurrentCanvas.Focus();
                }
            }
        }

        /// <summary>
        /// 字体变化
        /// </summary>
        private void FontFamilyChange()
        {
            if (CurrentDrawTool != null && ItemContentFontFamily != null)
            {
                if (CurrentDrawTool is TextDrawTool textDraw)
                {
                    // The family name is stripped of "Italic" and then, for italic text, given it
                    // back: choosing family "X" stores "XItalic" on italic text and "X" on upright
                    // text.
                    string fontname = textDraw.CutEndStr(ItemContentFontFamily.FontName, "Italic", "");
                    textDraw.FontName = textDraw.IsItalic ? fontname + "Italic" : fontname;
                    textDraw.Selected();
                }
            }
        }

        /// <summary>
        /// 旋转变化
        /// </summary>
        /// <param name="angle"></param>
        private void RotateChange(int angle)
        {
            if (CurrentDrawTool != null)
            {
                // Angles over 360 are capped, so 400 becomes 360; values of 360 or less, negatives
                // included, pass through unchanged.
                CurrentDrawTool.Angle = angle > 360 ? 360 : angle;
                CurrentDrawTool.Draw();
            }
        }

        /// <summary>
        /// 不透明度变化
        /// </summary>
        /// <param name="opacity"></param>
        private void OpacityChange(double opacity)
        {
            if (CurrentDrawTool != null)
            {
                // Opacity is passed through without a range check and the tool is redrawn at once;
                // unlike alignment, neither this handler nor rotation saves history.
                CurrentDrawTool.ContentOpacity = opacity;
                CurrentDrawTool.Draw();
            }
        }

        /// <summary>
        /// Moves the selected tool one step within both workingDrawTools and the canvas visuals,
        /// where "up" means towards the end of the list. The parameter is lower-cased, so "Up" also
        /// works, but a null parameter throws NullReferenceException.
        /// </summary>
        private void LayerItemIndexChangedEvent(string param)
        {
            switch (param.ToLower())
            {
                case "up":
                    {
                        if (CurrentCanvas.SelectDrawTool != null)
                        {
                            // Confirms that the selected tool is in the working list; a selection
                            // that is not in it is left where it is.
                            var curDrawTool = CurrentCanvas.workingDrawTools.FirstOrDefault(x => x == CurrentCanvas.SelectDrawTool);
                            if (curDrawTool != null)
                            {
                                int index = CurrentCanvas.workingDrawTools.IndexOf(curDrawTool);
                                // The last tool cannot move up. The tool is removed and then
                                // reinserted at index + 1: with [A, B, C] and B at 1, removal
                                // gives [A, C] and insertion at 2 gives [A, C, B].
                                if (index < CurrentCanvas.workingDrawTools.Count - 1)
                                {
                                    CurrentCanvas.DeleteWorkingDrawTool(curDrawTool);
                                    CurrentCanvas.DeleteVisual(curDrawTool as Visual);
                                    CurrentCanvas.workingDrawTools.Insert(index + 1, curDrawTool);
                                    CurrentCanvas.Insert(index + 1, curDrawTool as Visual);

                                    // Every tool is redrawn after the move, not just the one that
                                    // moved.
                                    foreach (var item in CurrentCanvas.workingDrawTools)
                                    {
                                        item.Draw();
                                    }
                                }
                            }
                        }
                        break;
                    }
                case "down":
                    {
                        if (CurrentCanvas.SelectDrawTool != null)
                        {
                            var curDrawTool = CurrentCanvas.workingDrawTools.FirstOrDefault(x => x == CurrentCanvas.SelectDrawTool);
                            if (curDrawTool != null)
                            {
                                int index = CurrentCanvas.workingDrawTools.IndexOf(curDrawTool);
                                // The first tool cannot move down; with [A, B, C] and B at 1,
                                // removal gives [A, C] and insertion at 0 gives [B, A, C].
                                if (index > 0)
                                {
                                    CurrentCanvas.DeleteWorkingDrawTool(curDrawTool);
                                    CurrentCanvas.DeleteVisual(curDrawTool as Visual);
                                    CurrentCanvas.workingDrawTools.Insert(index - 1, curDrawTool);
                                    CurrentCanvas.Insert(index - 1, curDrawTool as Visual);
                                    foreach (var item in CurrentCanvas.workingDrawTools)
                                    {
                                        item.Draw();
                                    }
                                }
                            }
                        }
                        break;
                    }
                default:
                    break;
            }

        }

        /// <summary>
        /// 吸色笔
        /// </summary>
        /// <param name="isChecked"></param>
        private void DropperButtonCheckedChangedEvent(string isChecked)
        {
            // Lower-cases the text, so "True" from bool.ToString counts as checked; any other text
            // sends false.
            Messenger.Default.Send(new ValueTuple<string, bool>("ContentPage", isChecked.ToLower().Equals("true")));
        }

        /// <summary>
        /// 实现左对齐，右对齐，垂直居中，水平居中
        /// </summary>
        /// <param name="param"></param>
        private void HorizontalButtonClicked(string param)
        {
            // Only X or only Y of the tool's rectangle changes, while width and height stay the
            // same; the centre and far-edge positions are measured against CanvasWidth and
            // CanvasHeight.
            if (CurrentDrawTool != null)
            {
                switch (param)
                {
                    case "Left":
                        {
                            CurrentDrawTool.ItemRect = new Rect(0, CurrentDrawTool.ItemRect.Y, CurrentDrawTool.ItemRect.Width, CurrentDrawTool.ItemRect.Height);
                            break;
                        }
                    case "HorizontalCenter":
                        {
                            // Worked example: a canvas 2480 wide and a tool 480 wide give X =
                            // (2480 - 480) / 2 = 1000. The width is a double, so an odd difference
                            // keeps its half: a tool 481 wide gives 999.5.
                            CurrentDrawTool.ItemRect = new Rect((CanvasWidth - CurrentDrawTool.ItemRect.Width) / 2, CurrentDrawTool.ItemRect.Y, CurrentDrawTool.ItemRect.Width, CurrentDrawTool.ItemRect.Height);

                            break;
                        }
                    case "Right":
                        {
                            // With the same sizes, X = 2480 - 480 = 2000; a tool wider than the
                            // canvas gets a negative X.
                            CurrentDrawTool.ItemRect = new Rect(CanvasWidth - CurrentDrawTool.ItemRect.Width, CurrentDrawTool.ItemRect.Y, CurrentDrawTool.ItemRect.Width, CurrentDrawTool.ItemRect.Height);

                            break;
                        }
                    case "Top":
                        {
                            CurrentDrawTool.ItemRect = new Rect(CurrentDrawTool.ItemRect.X, 0, CurrentDrawTool.ItemRect.Width, CurrentDrawTool.ItemRect.Height);

                            break;
                        }
                    case "VerticalCenter":
                        {
                            CurrentDrawTool.ItemRect = new Rect(CurrentDrawTool.ItemRect.X, (CanvasHeight - CurrentDrawTool.ItemRect.Height) / 2, CurrentDrawTool.ItemRect.Width, CurrentDrawTool.ItemRect.Height);

                            break;
                        }
                    case "Down":
                        {
                            CurrentDrawTool.ItemRect = new Rect(CurrentDrawTool.ItemRect.X, CanvasHeight - CurrentDrawTool.ItemRect.Height, CurrentDrawTool.ItemRect.Width, CurrentDrawTool.ItemRect.Height);

                            break;
                        }
                    // An unknown parameter changes nothing, but the tool is still reselected and
                    // history is still saved below.
                    default:
                        break;
                }

                //进行属性面板初始化 + 图形选中
                CurrentDrawTool.Selected();
                // Each alignment click adds a history entry, including one that moved nothing.
                CurrentCanvas.SaveHistory();
            }
        }

        /// <summary>
        /// 保存当前操作至画板中的内容为海报
        /// </summary>
        private void SaveButtonClicked()
        {
            // Only opens the save dialog; the saving itself happens in the dialog's continuation.
            ShowInteractiveDialog();
        }

        /// <summary>
        /// 自定义Dialog
        /// </summary>
        private async void ShowInteractiveDialog()
        {
            // Shows the save dialog and waits for its result; Data[0] is then read as a folder
            // name under the current directory and Data[1] as the file name.
            var dia = Dialog.Show<InteractiveDialog>();
            await dia.Initialize<InteractiveDialogViewModel>(vm =>
            {
                vm.Title = Application.Current.Resources["ContentPage_SaveButton_Content_Tip_Text"].ToString();
                vm.TipMessage = null;
                vm.InteractionType = InteractionTypes.SaveInteractive;
            }).GetResultAsync<InteractiveDialog.InteractiveDialogResultModel>().ContinueWith((result) =>
            {
                // ContinueWith is given no scheduler, so this continuation runs on the scheduler
                // current when it was attached, here the default one, and every use of WPF objects
                // below therefore goes through Application.Current.Dispatcher.Invoke. Anything
                // other than a confirmed result does nothing.
                if (result?.Result.DialogResult == true)
                {
                    try
                    {
                        if (CurrentCanvas != null)
                        {
                            // 开启存储图片功能
                            UserProduct userProduct = null;
                            var fileName = result.Result.Data[1]?.ToString();
                            // A blank name falls back to the local time as a 14-digit
                            // yyyyMMddHHmmss stamp, so two such saves within the same second get
                            // the same name.
                            if (String.IsNullOrWhiteSpace(fileName))
                            {
                                fileName = DateTime.Now.ToString("yyyyMMddHHmmss");
                            }
                            // The folder is resolved against Environment.CurrentDirectory and is
                            // created when missing.
                            DirectoryInfo directoryInfo = new DirectoryInfo(Path.Combine(Environment.CurrentDirectory, result.Result.Data[0].ToString()));
                            if (!directoryInfo.Exists)
                                directoryInfo.Create();
                            // The file always gets a .png extension, matching the PNG encoding
                            // below.
                            var filePath = Path.Combine(directoryInfo.FullName, $@"{fileName}.png");

                            using (var ms = new MemoryStream())
                            {
                                // FileMode.Create truncates an existing file, so saving under the
                                // same name overwrites the image, and SaveUserProduct then only
                                // updates that record.
                                using (var fs = new FileStream(filePath, FileMode.Create))
                                {
                                    //写入数据库，以便展示已保存的图片
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        // Renders the whole canvas at CanvasWidth by CanvasHeight,
                                        // using the visual's DPI and the current background; this
                                        // runs inside the Dispatcher.Invoke above.
                                        var renderTargetBitmap = CurrentCanvas.ToBitmapFrame(CanvasWidth, CanvasHeight, CurrentCanvas.GetDpiFromVisual(), CanvasBackground);
                                        if (renderTargetBitmap != null)
                                        {
                                            ImageHandler.GenerateImage(renderTargetBitmap, ImageType.PNG, ms);
                                            byte[] bytes = ms.ToArray();
                                            fs.Write(bytes, 0, bytes.Length);
                                            // The success dialog is shown once the bytes are
                                            // written to the file, before the database record is
                                            // stored.
                                            ShowSaveTipDialogAsync(filePath);

                                            //数据库操作（写入数据库，以便展示已保存的图片）
                                            string productId = Guid.NewGuid().ToString("N");

                                            // The new ID is both the UserProduct ID and the
                                            // SampleID of the template built below, so the product
                                            // and its template share one key.
                                            userProduct = new UserProduct
                                            {
                                                ProductID = productId,
                                                FileName = fileName,
                                                CreateTime = DateTime.Now,
                                                AbsoluteDirectory = filePath,
                                                Base64 = Convert.ToBase64String(bytes)
                                            };

                                            if (userProduct != null)
                                            {
                                                // 模板与图层只在首次保存该路径时生成
                                                SaveUserProduct(userProduct, () =>
                                                {
                                                    // Starts from opaque white, so a background of any
                                                    // other type is saved as that colour.
                                                    var background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)).ToString();
                                                    var backgroundType = BackgroundType.Color;
                                                    if (CanvasBackground is SolidColorBrush solidColorBrush)
                                                    {
                                                        background = solidColorBrush.ToString();
                                                        backgroundType = BackgroundType.Color;
                                                    }
                                                    else
                                                    if (CanvasBackground is ImageBrush imageBrush)
                                                    {
                                                        int f = @"file:///".Length;
                                                        // The image background is stored as Base64 image
                                                        // data, which LoadTemplate reads back through
                                                        // Base64ToImage.
                                                        var sourceText = imageBrush.ImageSource.ToString();
                                                        // An image loaded from a file is read again from
                                                        // disk with that prefix removed; any other source is
                                                        // encoded as PNG from the brush's BitmapSource,
                                                        // which gives null when the source is not a
                                                        // BitmapSource.
                                                        background = sourceText.StartsWith(@"file:///") ? ImageToBase64(sourceText.Substring(f, sourceText.Length - f)) : BitmapSourceToBase64(imageBrush.ImageSource as BitmapSource);
                                                        // 模板自带的背景不是文件，按PNG编码保存
                                                        if (background == null && imageBrush.ImageSource is BitmapSource bitmapSource)
                                                        {
                                                            using var backgroundStream = new MemoryStream();
                                                            ImageHandler.GenerateImage(bitmapSource, ImageType.PNG, backgroundStream);
                                                            background = Convert.ToBase64String(backgroundStream.ToArray());
                                                        }
                                                        backgroundType = BackgroundType.Image;
                                                    }

                                                    // The template stores the canvas size and
                                                    // background, plus the rendered poster as its Base64
                                                    // preview.
                                                    Sample sample = new Sample
                                                    {
                                                        CanvasWidth = CanvasWidth,
                                                        CanvasHeight = CanvasHeight,
                                                        Base64 = userProduct.Base64,
                                                        SampleID = productId,
                                                        Background = background,
                                                        BackgroundType = backgroundType
                                                    };

                                                    var sampleDetails = new List<SampleDetail>();

                                                    // LayerIndex is the tool's position in
                                                    // workingDrawTools, which records the stacking
                                                    // order; tools that are neither image nor text are
                                                    // skipped and leave a gap in the indexes.
                                                    for (int i = 0; i < CurrentCanvas.workingDrawTools.Count; i++)
                                                    {
                                                        if (CurrentCanvas.workingDrawTools[i] is ImageDrawTool imageDrawTool)
                                                        {
                                                            // Position and size are cast to int, dropping
                                                            // fractions: an X of 999.5 from centring is stored
                                                            // as 999.
                                                            sampleDetails.Add(new SampleDetail
                                                            {
                                                                SampleDetailID = productId,
                                                                LayerIndex = i,
                                                                ContentType = ContentType.Image,
                                                                X = (int)imageDrawTool.ItemRect.X,
                                                                Y = (int)imageDrawTool.ItemRect.Y,
                                                                Width = (int)imageDrawTool.ItemRect.Width,
                                                                Height = (int)imageDrawTool.ItemRect.Height,
                                                                Opacity = imageDrawTool.ContentOpacity,
                                                                Base64 = imageDrawTool.Base64,
                                                                Angle = imageDrawTool.Angle
                                                            });
                                                        }
                                                        else if (CurrentCanvas.workingDrawTools[i] is TextDrawTool textDrawTool)
                                                        {
                                                            // Text layers store the full font state, including
                                                            // the font name with any "Italic" ending, and the
                                                            // foreground brush in string form, which
                                                            // LoadTemplate turns back into a brush with
                                                            // BrushConverter.
                                                            sampleDetails.Add(new SampleDetail
                                                            {
                                                                SampleDetailID = productId,
                                                                LayerIndex = i,
                                                                ContentType = ContentType.Text,
                                                                X = (int)textDrawTool.ItemRect.X,
                                                                Y = (int)textDrawTool.ItemRect.Y,
                                                                Width = (int)textDrawTool.ItemRect.Width,
                                                                Height = (int)textDrawTool.ItemRect.Height,
                                                                Opacity = textDrawTool.ContentOpacity,
                                                                Content = textDrawTool.TextContent,
                                                                FontSize = textDrawTool.FontSize,
                                                                FontName = textDrawTool.FontName,
                                                                Foreground = textDrawTool.ForeColor.ToString(),
                                                                IsBold = textDrawTool.IsBold,
                                                                LineHeight = textDrawTool.LineHeight,
                                                                IsItalic = textDrawTool.IsItalic,
                                                                IsUnderLine = textDrawTool.IsUnderLine,
                                                                Angle = textDrawTool.Angle
                                                            });
                                                        }
                                                    }
                                                    return (sample, sampleDetails);
                                                });
                                            }
                                        }
                                    });

                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception in the save path, whether from the file, the rendering or
                        // the database, shows the failure dialog on the UI thread.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ShowSaveTipDialogAsync("", false);
                        });

                    }

                }
            });
        }

        /// <summary>
        /// 写入数据库，以便展示已保存的图片（同一路径只更新图片）
        /// </summary>
        /// <param name="userProduct">作品记录</param>
        /// <param name="createTemplate">首次保存时生成可再编辑的模板及其图层</param>
        internal static void SaveUserProduct(UserProduct userProduct, Func<(Sample, List<SampleDetail>)> createTemplate)
        {
            // Loads every UserProduct row and compares AbsoluteDirectory after ToLower, so "X.PNG"
            // and "x.png" in the same folder count as the same file.
            var existUserProduction = DBContextService.Instance.UserProduct.ToList().FirstOrDefault(item => item.AbsoluteDirectory.ToLower().Equals(userProduct.AbsoluteDirectory.ToLower()));
            if (existUserProduction != null)
            {
                // An existing record only receives the new image; createTemplate is not called, so
                // the template stored on the first save keeps its original layers.
                existUserProduction.Base64 = userProduct.Base64;
            }
            else
            {
                DBContextService.Instance.UserProduct.Add(userProduct);
                // The delegate runs only on this branch, so the template and layer rows are built
                // only for a path that is new.
                var (sample, sampleDetails) = createTemplate();
                DBContextService.Instance.Sample.Add(sample);
                DBContextService.Instance.SampleDetail.AddRange(sampleDetails);
            }

            // Waited for, so a failure reaches the caller's catch and the shared context is free for the next save.
            DBContextService.Instance.SaveChanges();
        }

        /// <summary>
        /// 保存成功时的提示
        /// </summary>
        private async void ShowSaveTipDialogAsync(string filePath, bool isSuccess = true)
        {
            // Shows a success or failure tip, with title and text taken from resource strings
            // chosen by isSuccess.
            var dia = Dialog.Show<InteractiveDialog>();
            await dia.Initialize<InteractiveDialogViewModel>(vm =>
            {
                vm.Title = Application.Current.Resources[isSuccess ? "SettingPage_Save_SaveSuccess_Title_Text" : "SettingPage_Save_SaveFailed_Title_Text"].ToString();
                vm.TipMessage = Application.Current.Resources[isSuccess ? "SettingPage_Save_SaveSuccess_Context_Text" : "SettingPage_Save_SaveFailed_Context_Text"].ToString();
                vm.InteractionType = InteractionTypes.MessageTip;
            }).GetResultAsync<InteractiveDialog.InteractiveDialogResultModel>().ContinueWith((result) =>
            {
                if (result?.Result.DialogResult == true)
                {
                    if (isSuccess)
                    {
                        try
                        {
                            // After a confirmed success tip, Explorer opens with the saved file
                            // selected; a failure to start it is ignored.
                            Process.Start(new ProcessStartInfo("Explorer.exe")
                            {
                                Arguments = "/e,/select," + filePath
                            });
                        }
                        catch (Exception)
                        {

                        }
                    }

                }
            });
        }

        #endregion

        #region event triggered

        /// <summary>
        /// Runs on every add, remove, move or reset. With no selection and at least one layer, it
        /// selects the first layer; with a selection, it clears it. It then re-announces the list,
        /// its maximum index and the selected index.
        /// </summary>
        private void LayerDataObservableCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_currentLayerItem == null && LayerDataObservableCollection.Count > 0)
            {
                // For example, adding the first layer to an empty list selects it, and adding a
                // second layer then clears that selection.
                CurrentLayerItem = LayerDataObservableCollection.First();
            }
            else
                if (_currentLayerItem != null)
            {
                CurrentLayerItem = null;
            }
            RaisePropertyChanged("LayerDataObservableCollection");
            RaisePropertyChanged("LayerDataObservableCollectionMaxIndex");
            RaisePropertyChanged("CurrentLayerItemIndex");
        }

        #endregion

        #region public methods

        /// <summary>
        /// 设置采集结果（添加画板）
        /// </summary>
        /// <param name="uri"></param>
        public void SetSource(string uri)
        {
            // Runs on the UI thread, where the bound collection lives; each call adds a 150 by 150
            // image layer at (3, 3) with the given URI as its source.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    LayerDataObservableCollection.Add(new LayerImageItem
                    {
                        Source = uri,
                        Width = 150,
                        Height = 150,
                        Position = new Point(3, 3)
                    });
                    // The CollectionChanged handler already raises these three notifications for
                    // the add; they are raised again here.
                    RaisePropertyChanged("LayerDataObservableCollection");
                    RaisePropertyChanged("LayerDataObservableCollectionMaxIndex");
                    RaisePropertyChanged("CurrentLayerItemIndex");
                }
                catch
                {
                    // A failure while adding shows the file-open-failed tip.
                    DialogTipAsync();
                }
            });
        }

        private async void DialogTipAsync()
        {
            var dia = Dialog.Show<InteractiveDialog>();
            await dia.Initialize<InteractiveDialogViewModel>(vm =>
            {
                vm.Title = Application.Current.Resources["InteractiveDialog_ButtonContext_FileOpenFailed_Text"].ToString();
                vm.InteractionType = InteractionTypes.MessageTip;
            }).GetResultAsync<InteractiveDialog.InteractiveDialogResultModel>();
        }

        /// <summary>
        /// 加载采集结果或模板图层数据
        /// </summary>
        /// <param name="item"></param>
        public void SetSource(ILayerItem item)
        {
            // Does nothing before Loaded has set CurrentCanvas. The tool that gets built depends
            // on the canvas's DrawingToolType, set through SetOperationType, not on the item's
            // type, so the item must be a LayerTextItem in Text mode and a LayerImageItem in Image
            // mode; otherwise the as cast gives null and the next property access throws.
            if (CurrentCanvas != null)
            {
                switch (CurrentCanvas.DrawingToolType)
                {
                    case DrawToolType.Text:
                        {
                            var drawTool = new TextDrawTool(CurrentCanvas) { TextContent = (item as LayerTextItem).Content };
                            // Text tools get AddTextBox(false) and no Draw call here, while image
                            // tools are drawn at once.
                            drawTool.AddTextBox(false);
                            CurrentCanvas.AddWorkingDrawTool(drawTool);
                            CurrentCanvas.AddVisual(drawTool);
                            CurrentCanvas.SelectDrawTool = drawTool;
                            break;
                        }
                    case DrawToolType.Image:
                        {
                            var imageItem = item as LayerImageItem;
                            // Source must parse as an absolute URI, and the same string is passed
                            // to ImageToBase64 as a file path, which returns null when it cannot
                            // be opened as one.
                            var drawTool = new ImageDrawTool(CurrentCanvas)
                            {
                                CurrentImage = new BitmapImage(new Uri(imageItem.Source.ToString(), UriKind.Absolute)),
                                ItemRect = new Rect(0, 0, item.Width, item.Height),
                                Base64 = ImageToBase64(imageItem.Source.ToString())

                            };
                            CurrentCanvas.AddWorkingDrawTool(drawTool);
                            CurrentCanvas.AddVisual(drawTool);
                            CurrentCanvas.SelectDrawTool = drawTool;
                            drawTool.Draw();

                            break;
                        }
                    default:
                        break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Resets the background and drops the chosen template before the base cleanup; the canvas
        /// size and the layers are left as they are.
        /// </summary>
        public override void Cleanup()
        {
            CanvasBackground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            CurrentMaterial = null;
            base.Cleanup();
        }

        /// <summary>
        /// 设置画布中图形类型
        /// </summary>
        /// <param name="drawToolType"></param>
        public void SetOperationType(DrawToolType drawToolType)
        {
            // Throws NullReferenceException if it is called before Loaded has stored the canvas.
            CurrentCanvas.DrawingToolType = drawToolType;
        }

        /// <summary>
        /// base64转换成ImageSource
        /// </summary>
        /// <param name="base64"></param>
        /// <returns></returns>
        private ImageSource Base64ToImage(string base64)
        {
            // Expects bare Base64 with no data URI prefix; null, empty or undecodable input
            // returns null instead of throwing.
            try
            {
                if (!string.IsNullOrEmpty(base64))
                {
                    var bytes = Convert.FromBase64String(base64);
                    MemoryStream stream = new MemoryStream(bytes);
                    var converter = new ImageSourceConverter();
                    // ImageSourceConverter works out the image format from the bytes in the
                    // stream.
                    var imageSource = (ImageSource)converter.ConvertFrom(stream);
                    return imageSource;
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;

        }

        /// <summary>
        /// Reads an image file and returns its content, re-encoded, as bare Base64, or null on any
        /// failure such as a missing file or an unreadable image.
        /// </summary>
        public string ImageToBase64(string fileFullName)
        {
            try
            {
                //获取System.Drawing.Image格式的图片
                System.Drawing.Bitmap _Image = new System.Drawing.Bitmap(fileFullName);
                using (System.IO.MemoryStream _MemoryStream = new System.IO.MemoryStream())
                {
                    //获取图片的格式
                    System.Drawing.Imaging.ImageFormat format = fileFullName.Substring(fileFullName.LastIndexOf('.') + 1, fileFullName.Length - fileFullName.LastIndexOf('.') - 1).ToLower() == "png" ? System.Drawing.Imaging.ImageFormat.Png :
                        ((fileFullName.Substring(fileFullName.LastIndexOf('.') + 1, fileFullName.Length - fileFullName.LastIndexOf('.') - 1).ToLower() == "jpg" || (fileFullName.Substring(fileFullName.LastIndexOf('.') + 1, fileFullName.Length - fileFullName.LastIndexOf('.') - 1).ToLower() == "jpeg")) ? System.Drawing.Imaging.ImageFormat.Jpeg :
                         (fileFullName.Substring(fileFullName.LastIndexOf('.') + 1, fileFullName.Length - fileFullName.LastIndexOf('.') - 1).ToLower() == "bmp" ? System.Drawing.Imaging.ImageFormat.Bmp :
                         fileFullName.Substring(fileFullName.LastIndexOf('.') + 1, fileFullName.Length - fileFullName.LastIndexOf('.') - 1).ToLower() == "gif" ? System.Drawing.Imaging.ImageFormat.Gif : System.Drawing.Imaging.ImageFormat.Jpeg));

                    // The format comes from the lower-cased text after the last dot: png, jpg or
                    // jpeg, bmp and gif map to their own formats and anything else to JPEG, so
                    // "a.PNG" is saved as PNG. A name with no dot is compared as a whole and falls
                    // back to JPEG. The bytes are re-encoded, not copied from the file.
                    _Image.Save(_MemoryStream, format);
                    byte[] _Bytes = new byte[_MemoryStream.Length];
                    // The stream is rewound before reading, because Save leaves its position at
                    // the end.
                    _MemoryStream.Position = 0;
                    _MemoryStream.Read(_Bytes, 0, (int)_MemoryStream.Length);
                    _MemoryStream.Close();

                    return Convert.ToBase64String(_Bytes);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// BitmapSource转换为Bgr32像素字节数组
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static byte[] BitmapImageToByteArray(System.Windows.Media.Imaging.BitmapSource bmp)
        {
            byte[] bytes;
            int height = bmp.PixelHeight;
            int width = bmp.PixelWidth;
            // Four bytes per pixel: a 100 by 50 image gives a stride of 400 and an array of 20000
            // bytes.
            int stride = width * 4;

            bytes = new byte[height * stride];
            // Bgr32 and Bgra32 pixels are copied as they are, so Bgra32 keeps its alpha bytes; any
            // other format is converted to Bgr32 first.
            if (bmp.Format == System.Windows.Media.PixelFormats.Bgr32 || bmp.Format == System.Windows.Media.PixelFormats.Bgra32)
            {
                bmp.CopyPixels(bytes, stride, 0);
            }
            else
            {
                var bmp2 = new System.Windows.Media.Imaging.FormatConvertedBitmap(bmp, System.Windows.Media.PixelFormats.Bgr32, null, 0);
                bmp2.CopyPixels(bytes, stride, 0);
            }

            return bytes;
        }

        private static string BitmapSourceToBase64(BitmapSource source)
        {
            // Encodes any BitmapSource as PNG and returns it as bare Base64; null input gives
            // null.
            if (source == null)
                return null;
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// 初始化字体Collection
        /// </summary>
        private void InitFontCollectionAsync()
        {
            // Dispatcher.Invoke blocks until the list is built, so the font list is complete when
            // this method returns. FontName is the value that the CurrentDrawTool setter and
            // FontFamilyChange read.
            Application.Current.Dispatcher.Invoke(() =>
            {
                FontfamilyCollection?.Clear();
                FontfamilyCollection = new ObservableCollection<ContentFontFamily>
                {
                    new ContentFontFamily{Describe="SourceHanSansCN-Bold", FontName="思源黑体 CN Bold" },
                    new ContentFontFamily{Describe="SourceHanSansCN-ExtraLight", FontName="思源黑体 CN ExtraLight" },
                    new ContentFontFamily{Describe="SourceHanSansCN-Heavy", FontName="思源黑体 CN Heavy" },
                    new ContentFontFamily{Describe="SourceHanSansCN-Light", FontName="思源黑体 CN Light" },
                    new ContentFontFamily{Describe="SourceHanSansCN-Medium", FontName="思源黑体 CN Medium" },
                    new ContentFontFamily{Describe="SourceHanSansCN-Normal", FontName="思源黑体 CN Normal" },
                    new ContentFontFamily{Describe="SourceHanSansCN-Regular", FontName="思源黑体 CN Regular" },
                };
                RaisePropertyChanged("FontfamilyCollection");
                RaisePropertyChanged("FontfamilyCollection");
            });

        }

    }
}

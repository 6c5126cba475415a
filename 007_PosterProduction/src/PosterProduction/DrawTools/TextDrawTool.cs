/*
 * Provides a canvas text element that draws wrapped, centred FormattedText in ItemRect with
 * rotation, opacity, bold, italic and underline, and edits it through a temporary TextBox overlay.
 * AddTextBox places the TextBox over ItemRect and hooks its Loaded, SizeChanged and LostFocus
 * events. While typing, size changes resize ItemRect and derive LineHeight. Losing focus unhooks
 * the events and removes the box, then deletes the element if the text is blank, or otherwise
 * commits the text, saves history and redraws. Italic is tracked both as a flag and as an "Italic"
 * suffix on FontName, which selects the font resource.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PosterProduction.Enums;

namespace PosterProduction.DrawTools
{
    public class TextDrawTool : DrawGeometryBase
    {
        #region 字段

        /// <summary>
        /// 右键点击的坐标
        /// </summary>
        Point TextPoint;

        /// <summary>
        /// Last size reported by the TextBox's SizeChanged event, copied into ItemRect.
        /// </summary>
        private double actualWidth;
        private double actualHeight;

        /// <summary>
        /// 行高
        /// </summary>
        public int LineHeight { get; set; }

        /// <summary>
        /// 前景色
        /// </summary>
        public Brush ForeColor { get; set; } = Brushes.Black;

        /// <summary>
        /// 文本内容
        /// </summary>
        public string TextContent { get; set; } = "请输入文本";

        /// <summary>
        /// 字体名称
        /// </summary>
        public string FontName { get; set; } = "思源黑体 CN Normal";

        /// <summary>
        /// FontName is used as an application resource key; a null lookup result falls back to a
        /// fixed default family.
        /// </summary>
        public FontFamily FontFamily
        {
            get => (FontFamily)Application.Current.Resources[FontName ?? string.Empty] ?? new FontFamily("微软雅黑");
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        private int _FontSize = 50;
        public int FontSize
        {
            get { return _FontSize; }
            set
            {
                _FontSize = value;
            }
        }

        private bool isBold;
        public bool IsBold
        {
            get => isBold;
            set
            {
                // Only a real change takes effect: it marks the element editable and redraws at
                // once.
                if(isBold != value)
                {
                    isBold = value;
                    CanEdit = true;
                    Draw();
                }
            }
        }

        private bool isItalic;
        public bool IsItalic
        {
            get => isItalic;
            set
            {
                if (isItalic != value)
                {
                    isItalic = value;
                    // The suffix is stripped first and re-added only when turning italic on, so
                    // toggling does not stack it: "AbcItalic" set to false becomes "Abc", and back
                    // to true becomes "AbcItalic".
                    FontName = CutEndStr(FontName, "Italic", "");
                    if (value)
                    {
                        FontName += "Italic";
                    }
                    CanEdit = true;
                    Draw();
                }
            }
        }

        private bool isUnderLine;
        public bool IsUnderLine
        {
            get => isUnderLine;
            set
            {
                // Unlike bold and italic, underline does not set CanEdit; it only redraws.
                if(isUnderLine != value)
                {
                    isUnderLine = value;
                    Draw();
                }
            }
        }

        /// <summary>
        /// Set only while editing: AddTextBox creates it and OnTextBoxLostFocus sets it back to
        /// null.
        /// </summary>
        private TextBox TextBox { get; set; }
        #endregion 字段
        public TextDrawTool(DrawingCanvas drawingCanvas) : base(drawingCanvas)
        {
            DrawingToolType = DrawToolType.Text;
            CanMouseDown = true;
        }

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

            var dpi = VisualTreeHelper.GetDpi(drawingCanvas).PixelsPerDip;
            FormattedText formattedText = new FormattedText(TextContent, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(FontFamily.Source), FontSize, ForeColor, null, TextFormattingMode.Ideal, dpi)
            {
                Trimming = TextTrimming.None,
                TextAlignment = TextAlignment.Center,
                LineHeight = LineHeight
            };
            // The Typeface carries only the family name, so SetFontFamily then applies the
            // FontFamily object returned by the resource lookup.
            formattedText.SetFontFamily(FontFamily);
            formattedText.SetFontWeight(IsBold ? FontWeights.Bold : FontWeights.Normal);
            formattedText.SetFontStyle(IsItalic ? FontStyles.Italic : FontStyles.Normal);
            if (IsUnderLine)
            {
                formattedText.SetTextDecorations(TextDecorations.Underline);
            }
            // Capping the width at ItemRect.Width wraps lines inside the box, and centre alignment
            // centres each line within that width from the box's top-left corner.
            formattedText.MaxTextWidth = ItemRect.Width;
            drawingContext.PushOpacity(ContentOpacity / 100d);
            drawingContext.DrawText(formattedText, this.ItemRect.Location);
            drawingContext.Pop();
            drawingContext.Pop();
        }

        public override Rect Selected()
        {
            DrawingContext drawingContext = RenderOpen();
            if (Angle != 0)
            {
                RotateTransform transform = new RotateTransform(Angle, PointCenter.X, PointCenter.Y);
                drawingContext.PushTransform(transform);
            }
            drawingContext.DrawRectangle(Brushes.Transparent, drawingCanvas.SelectBackgroundPen, ItemRect);
            drawingContext.DrawRectangle(null, drawingCanvas.SelectPen, ItemRect);
            // The outline is always drawn, but the text and rotate icon only when the canvas has a
            // selected tool.
            if(drawingCanvas.SelectDrawTool != null)
            {
                var dpi = VisualTreeHelper.GetDpi(drawingCanvas).PixelsPerDip;
                FormattedText formattedText = new FormattedText(TextContent, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(FontFamily.Source), FontSize, ForeColor, null, TextFormattingMode.Ideal, dpi)
                {
                    Trimming = TextTrimming.None,
                    TextAlignment = TextAlignment.Center,
                    LineHeight = LineHeight
                };
                formattedText.SetFontFamily(FontFamily);
                formattedText.SetFontWeight(IsBold ? FontWeights.Bold : FontWeights.Normal);
                formattedText.SetFontStyle(IsItalic ? FontStyles.Italic : FontStyles.Normal);
                if (IsUnderLine)
                {
                    formattedText.SetTextDecorations(TextDecorations.Underline);
                }
                formattedText.MaxTextWidth = ItemRect.Width;
                drawingContext.PushOpacity(ContentOpacity / 100d);
                drawingContext.DrawText(formattedText, this.ItemRect.Location);
                drawingContext.DrawImage(new BitmapImage(new Uri("pack://application:,,,/Resources/Images/rotate.png")), RotateIconRect);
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
            if (TouchId == 0 && drawingCanvas.IsMouseCaptured)
            {
                drawingCanvas.ReleaseMouseCapture();
            }
            drawingCanvas.handleCursor = false;
            return base.OnMouseUp(point);
        }

        /// <summary>
        /// 添加输入框
        /// </summary>
        /// <param name="edit">是否编辑</param>
        public void AddTextBox(bool edit = false)
        {
            // With edit false, the TextBox has no fixed width and sizes to its content; with edit
            // true, its width is fixed to ItemRect so it wraps like the drawn text. A FontSize of
            // 0 becomes 50 in the box.
            this.CanEdit = edit;
            TextBox = new TextBox()
            {
                Background = Brushes.Transparent,
                Foreground = ForeColor ?? Brushes.Black,
                BorderThickness = new Thickness(1),
                FontFamily = FontFamily,
                FontSize = FontSize == 0 ? 50 : FontSize,
                FocusVisualStyle = null,
                Style = null,
                AcceptsReturn = true,
                AcceptsTab = true,
                Text = TextContent,
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = TextAlignment.Center,
                Padding = new Thickness(0),
            };
            if (IsUnderLine)
            {
                TextBox.TextDecorations = TextDecorations.Underline;
            }
            if (edit)
            {
                TextBox.Width = ItemRect.Width;
                // A positive LineHeight switches to BlockLineHeight so every line in the box uses
                // exactly that height, as FormattedText does when drawing.
                if(LineHeight > 0)
                {
                    (_, double height) = GetFontWidthHeight();
                    TextBox.SetValue(TextBlock.LineHeightProperty, (double)LineHeight);
                    TextBox.SetValue(TextBlock.LineStackingStrategyProperty, LineStackingStrategy.BlockLineHeight);
                }
            }
            // Selecting all lets the first keystroke replace the existing text, such as the
            // placeholder.
            TextBox.SelectAll();
            // Offsetting by the pen thickness places the box just inside the outline drawn with
            // pen.
            Canvas.SetLeft(TextBox, this.ItemRect.X + pen.Thickness);
            Canvas.SetTop(TextBox, this.ItemRect.Y + pen.Thickness);
            TextBox.Loaded += OnTextBoxLoaded;
            TextBox.SizeChanged += OnTextBoxSizeChanged;
            TextBox.LostFocus += OnTextBoxLostFocus;
            drawingCanvas.Children.Add(TextBox);
        }

        private void OnTextBoxLoaded(object sender, RoutedEventArgs e)
        {
            TextBox.Focus();
            // Loaded runs after the template is applied, so PART_ContentHost can be found. The
            // origin of its content, mapped into TextBox coordinates, is the inner offset: an
            // offset of (2,1) with ItemRect at (100,50) and pen thickness 1 gives TextPoint
            // (103,52).
            Point textBoxPoint = ((Visual)((ContentControl)TextBox.Template.FindName("PART_ContentHost", TextBox)).Content).TransformToAncestor(TextBox).Transform(new Point(0, 0));
            TextPoint.X = ItemRect.X + textBoxPoint.X + pen.Thickness;
            TextPoint.Y = ItemRect.Y + textBoxPoint.Y + pen.Thickness;
        }

        private void OnTextBoxSizeChanged(object sender, SizeChangedEventArgs e)
        {
            actualWidth = e.NewSize.Width;
            actualHeight = e.NewSize.Height;
            // ItemRect keeps its location but takes the TextBox's new size, so the element grows
            // as the user types.
            ItemRect = new Rect(ItemRect.Location, new Size(actualWidth, actualHeight));
            // Average line height, truncated: a 120-high box with 2 lines gives 60, and a 125-high
            // box gives 62.
            this.LineHeight = (int)(this.ItemRect.Height / TextBox.LineCount);
            // While editing, the visual shows only the outline, and the TextBox displays the text.
            DrawingContext drawingContext = RenderOpen();
            drawingContext.DrawRectangle(Brushes.Transparent, pen, this.ItemRect);
            drawingContext.Close();
        }

        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            TextBox.Loaded -= OnTextBoxLoaded;
            TextBox.SizeChanged -= OnTextBoxSizeChanged;
            TextBox.LostFocus -= OnTextBoxLostFocus;
            drawingCanvas.Focus();
            drawingCanvas.Children.Remove(TextBox);
            // Blank or whitespace-only text removes the element from the canvas visuals and from
            // the working tools instead of keeping it empty.
            if (string.IsNullOrWhiteSpace(TextBox.Text))
            {
                drawingCanvas.DeleteVisual(this);
                drawingCanvas.DeleteWorkingDrawTool(this);
            }
            else
            {
                TextContent = TextBox.Text;
                // History is saved only when a non-blank edit is committed.
                drawingCanvas.SaveHistory();
                Draw();

                CanEdit = false;
            }
            IsFinish = true;
            TextBox = null;
        }

        public (double width, double height) GetFontWidthHeight()
        {
            // Measures the text without MaxTextWidth or LineHeight and with Display formatting.
            // The width is therefore that of the widest line, broken only at explicit line breaks,
            // and can differ from the wrapped layout Draw produces.
            var dpi = VisualTreeHelper.GetDpi(drawingCanvas).PixelsPerDip;
            FormattedText formattedText = new FormattedText(TextContent, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(FontFamily.Source), FontSize, ForeColor, null, TextFormattingMode.Display, dpi)
            {
                Trimming = TextTrimming.None,
                TextAlignment = TextAlignment.Center
            };
            formattedText.SetFontFamily(FontFamily);
            formattedText.SetFontWeight(IsBold ? FontWeights.Bold : FontWeights.Normal);
            formattedText.SetFontStyle(IsItalic ? FontStyles.Italic : FontStyles.Normal);
            if (IsUnderLine)
            {
                formattedText.SetTextDecorations(TextDecorations.Underline);
            }
            return (formattedText.Width, formattedText.Height);
        }
        public override object Clone()
        {
            // Initializer order matters. The IsBold, IsUnderLine and IsItalic setters redraw the
            // new tool, and the IsItalic setter rewrites FontName. FontName is assigned
            // afterwards, so the copy ends with the source's exact font name.
            return new TextDrawTool(drawingCanvas)
            {
                TextContent = TextContent,
                ItemRect = ItemRect,
                ContentOpacity = ContentOpacity,
                Angle = Angle,
                ForeColor = ForeColor,
                IsBold = IsBold,
                IsUnderLine = IsUnderLine,
                IsItalic = IsItalic,
                FontSize = FontSize,
                FontName = FontName,
                LineHeight = LineHeight,
            };
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as TextDrawTool);
        }

        public bool Equals(TextDrawTool other)
        {
            // ForeColor is compared with ==, so two distinct brush objects of the same colour
            // count as different.
            return other != null &&
                   EqualityComparer<Rect>.Default.Equals(ItemRect, other.ItemRect) &&
                   ContentOpacity == other.ContentOpacity &&
                   TextContent == other.TextContent &&
                   Angle == other.Angle &&
                   FontSize == other.FontSize &&
                   IsBold == other.IsBold &&
                   IsUnderLine == other.IsUnderLine &&
                   IsItalic == other.IsItalic &&
                   FontName == other.FontName &&
                   LineHeight == other.LineHeight &&
                   ForeColor == other.ForeColor &&
                   DrawingToolType == other.DrawingToolType;
        }

        public string CutEndStr(string s, string searchStr, string replaceStr)
        {
            // Removes searchStr once from the end of s with an ordinal match: ("AbcItalic",
            // "Italic") gives "Abc", while "ItalicAbc" is returned unchanged. A null or empty s,
            // an s shorter than searchStr, or any exception returns s as it was.
            string ret = s;
            try
            {
                if (string.IsNullOrEmpty(ret)) return ret;
                if (s.Length < searchStr.Length) return ret;
                if (s.IndexOf(searchStr, s.Length - searchStr.Length, searchStr.Length, StringComparison.Ordinal) > -1)
                    ret = s.Substring(0, s.Length - searchStr.Length);
                return ret;
            }
            catch (Exception)
            {
                return ret;
            }
        }
    }
}

// Stands in for HandyControl's ColorPicker: a palette of swatches and a hex box that set SelectedBrush.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace HandyControl.Controls
{
    public class ColorPicker : ContentControl
    {
        public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register(
            nameof(SelectedBrush), typeof(SolidColorBrush), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public SolidColorBrush SelectedBrush
        {
            get => (SolidColorBrush)GetValue(SelectedBrushProperty);
            set => SetValue(SelectedBrushProperty, value);
        }

        public ColorPicker()
        {
            // 12 hues in 4 shades, then a row of greys.
            var palette = new UniformGrid { Columns = 12 };
            foreach (var lightness in new[] { 0.3, 0.5, 0.7, 0.85 })
            {
                for (var hue = 0; hue < 360; hue += 30) palette.Children.Add(CreateSwatch(FromHsl(hue, 0.8, lightness)));
            }
            for (var i = 0; i < 12; i++)
            {
                var grey = (byte)(i * 255 / 11);
                palette.Children.Add(CreateSwatch(Color.FromRgb(grey, grey, grey)));
            }

            // The hex box shows the chosen colour and takes a typed one (#RRGGBB or #AARRGGBB).
            var hexBox = new TextBox { Margin = new Thickness(0, 4, 0, 0) };
            hexBox.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding(nameof(SelectedBrush)) { Source = this, Mode = System.Windows.Data.BindingMode.OneWay });
            hexBox.LostFocus += (s, e) =>
            {
                try
                {
                    SelectedBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(hexBox.Text));
                }
                catch (System.FormatException)
                {
                    // Not a colour: the box shows the chosen colour again.
                    hexBox.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
                }
            };

            var panel = new StackPanel { Width = 240 };
            panel.Children.Add(palette);
            panel.Children.Add(hexBox);
            Content = panel;
        }

        /// <summary>
        /// A swatch sets the colour on mouse down and leaves mouse up to the picker's own handlers.
        /// </summary>
        private Border CreateSwatch(Color color)
        {
            var swatch = new Border { Background = new SolidColorBrush(color), Height = 18, Margin = new Thickness(1), Cursor = Cursors.Hand };
            swatch.MouseLeftButtonDown += (s, e) => SelectedBrush = new SolidColorBrush(color);
            return swatch;
        }

        private static Color FromHsl(double hue, double saturation, double lightness)
        {
            var chroma = (1 - System.Math.Abs(2 * lightness - 1)) * saturation;
            var x = chroma * (1 - System.Math.Abs(hue / 60 % 2 - 1));
            var m = lightness - chroma / 2;
            var (r, g, b) = hue < 60 ? (chroma, x, 0d) : hue < 120 ? (x, chroma, 0d) : hue < 180 ? (0d, chroma, x)
                : hue < 240 ? (0d, x, chroma) : hue < 300 ? (x, 0d, chroma) : (chroma, 0d, x);
            return Color.FromRgb((byte)((r + m) * 255), (byte)((g + m) * 255), (byte)((b + m) * 255));
        }
    }
}

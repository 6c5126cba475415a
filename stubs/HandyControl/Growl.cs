// Stands in for HandyControl's Growl: short notices shown in the panel that carries the token.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace HandyControl.Controls
{
    public class Growl
    {
        private static readonly Dictionary<string, WeakReference<Panel>> Panels = new Dictionary<string, WeakReference<Panel>>();

        /// <summary>
        /// Marks a panel as the place where notices sent with this token appear.
        /// </summary>
        public static readonly DependencyProperty TokenProperty = DependencyProperty.RegisterAttached(
            "Token", typeof(string), typeof(Growl), new PropertyMetadata(null, (d, e) =>
            {
                if (d is Panel panel && e.NewValue is string token) Panels[token] = new WeakReference<Panel>(panel);
            }));

        public static void SetToken(DependencyObject element, string value) => element.SetValue(TokenProperty, value);

        public static string GetToken(DependencyObject element) => (string)element.GetValue(TokenProperty);

        public static void Info(string message, string token) => Show(message, token, Color.FromRgb(0x32, 0x6C, 0xF3));

        public static void Warning(string message, string token) => Show(message, token, Color.FromRgb(0xE9, 0xAF, 0x20));

        public static void Error(string message, string token) => Show(message, token, Color.FromRgb(0xDB, 0x33, 0x40));

        /// <summary>
        /// The notice goes away when clicked or after six seconds. Without a loaded panel for the
        /// token it floats over the active window.
        /// </summary>
        private static void Show(string message, string token, Color color)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var item = new Border
                {
                    Background = new SolidColorBrush(color),
                    CornerRadius = new CornerRadius(4),
                    Padding = new Thickness(12, 8, 12, 8),
                    Margin = new Thickness(8),
                    MaxWidth = 320,
                    Child = new TextBlock { Text = message, Foreground = Brushes.White, TextWrapping = TextWrapping.Wrap }
                };
                Action remove;
                if (token != null && Panels.TryGetValue(token, out var reference) && reference.TryGetTarget(out var panel) && panel.IsLoaded)
                {
                    panel.Children.Insert(0, item);
                    remove = () => panel.Children.Remove(item);
                }
                else
                {
                    var popup = new Popup
                    {
                        Child = item,
                        AllowsTransparency = true,
                        Placement = PlacementMode.Center,
                        PlacementTarget = Application.Current.Windows.OfType<System.Windows.Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current.MainWindow,
                        IsOpen = true
                    };
                    remove = () => popup.IsOpen = false;
                }
                var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(6) };
                timer.Tick += (s, e) => { timer.Stop(); remove(); };
                item.MouseLeftButtonUp += (s, e) => { timer.Stop(); remove(); };
                timer.Start();
            });
        }
    }
}

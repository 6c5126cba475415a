// Stands in for HandyControl's Dialog: shows its content over the active window until closed.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace HandyControl.Controls
{
    public class Dialog : ContentControl
    {
        private AdornerLayer _layer;
        private Adorner _adorner;
        private System.Windows.Window _hostWindow;

        public Dialog()
        {
            CommandBindings.Add(new System.Windows.Input.CommandBinding(HandyControl.Interactivity.ControlCommands.Close, (s, e) => Close()));
        }

        public bool IsClosed { get; private set; }

        internal event EventHandler Closed;

        public static Dialog Show<T>(string token = "") where T : new() => Show(new T(), token);

        /// <summary>
        /// The empty token names the active window (or the main window), the only host here.
        /// </summary>
        public static Dialog Show(object content, string token = "")
        {
            // The token is never read here, whereas HandyControl would use a non-empty token to
            // pick the registered container.
            var dialog = new Dialog { Content = content, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            var window = Application.Current.Windows.OfType<System.Windows.Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current.MainWindow;
            var element = window?.Content as UIElement;
            dialog._layer = element == null ? null : AdornerLayer.GetAdornerLayer(element);
            if (dialog._layer != null)
            {
                dialog._adorner = new DialogAdorner(element, dialog);
                dialog._layer.Add(dialog._adorner);
            }
            else
            {
                // No layer to draw over: the content gets a window of its own.
                dialog._hostWindow = new System.Windows.Window
                {
                    Content = dialog,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    WindowStartupLocation = window == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner,
                    Owner = window
                };
                dialog._hostWindow.Closed += (s, e) => dialog.Close();
                dialog._hostWindow.Show();
            }
            return dialog;
        }

        public void Close()
        {
            if (IsClosed) return;
            IsClosed = true;
            _layer?.Remove(_adorner);
            _hostWindow?.Close();
            Closed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Covers the window with a dimmed mask and centres the dialog on it.
        /// </summary>
        private class DialogAdorner : Adorner
        {
            private readonly Grid _mask = new Grid { Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)) };

            public DialogAdorner(UIElement adornedElement, Dialog dialog) : base(adornedElement)
            {
                _mask.Children.Add(dialog);
                AddVisualChild(_mask);
            }

            protected override int VisualChildrenCount => 1;

            protected override Visual GetVisualChild(int index) => _mask;

            protected override Size MeasureOverride(Size constraint)
            {
                _mask.Measure(AdornedElement.RenderSize);
                return AdornedElement.RenderSize;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                _mask.Arrange(new Rect(finalSize));
                return finalSize;
            }
        }
    }
}

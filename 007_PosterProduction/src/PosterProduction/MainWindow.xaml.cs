/*
 * Code-behind for the borderless main window, which fills the desktop work area and runs its own
 * title-bar behaviour: dragging a border moves the window, double-clicking it toggles maximised,
 * and tagged buttons close, resize, minimise or open a store review link.
 */
using System;
using PosterProduction.Handlers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PosterProduction.ViewModels;
using GalaSoft.MvvmLight.Ioc;

namespace PosterProduction
{
    public partial class MainWindow : HandyControl.Controls.Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // Clearing the gestures of this static command stops keys such as Backspace from
            // triggering back navigation anywhere in the application.
            NavigationCommands.BrowseBack.InputGestures.Clear();
            Left = Top = 0;
            Width = SystemParameters.WorkArea.Width;
            Height = SystemParameters.WorkArea.Height;
        }
        
        private void Border_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove throws unless the left button is down, so this check must come first;
            // marking the event handled stops the same move from starting a second drag.
            if (!e.Handled && e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
                e.Handled = true;
            }
            base.OnMouseMove(e);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn && btn.Tag is string tag)
            {
                switch (tag)
                {
                    case "Close":
                        // Ends the whole process at once, not just this window.
                        Environment.Exit(0);
                        break;
                    case "Resize":
                        WindowState = WindowState.Equals(WindowState.Maximized) ? WindowState.Normal : WindowState.Maximized;
                        break;
                    case "Minimized":
                        WindowState = WindowState.Minimized;
                        break;
                    case "More":
                        break;
                    case "GoEvalution":
                        SimpleIoc.Default.GetInstance<LinkHandler>().Link("ms-windows-store://review/?ProductId=YOUR_PRODUCT_ID");
                        break;
                    case "Setting":
                        break;
                    default:
                        break;
                }
            }
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A ClickCount of 2 toggles between maximised and normal, the same as the Resize
            // button.
            if (e.ClickCount == 2 && !e.Handled)
            {
                WindowState = WindowState.Equals(WindowState.Maximized) ? WindowState.Normal : WindowState.Maximized;
                e.Handled = true;
            }
            base.OnMouseDown(e);
        }
    }
}

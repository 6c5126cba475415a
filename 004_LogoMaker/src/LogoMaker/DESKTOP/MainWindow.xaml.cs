/*
 * Code-behind for the main window: mouse handlers on a border let the user drag the window with
 * the left button and toggle between maximized and normal with a double-click, and one shared
 * click handler acts on buttons by their string Tag. Both mouse handlers mark the event handled
 * only when they act, and then still pass it on to the window's own OnMouseMove or OnMouseDown.
 */
using HandyControl.Controls;
using System.Diagnostics;
using Window = HandyControl.Controls.Window;

namespace LogoMaker.DESKTOP
{
    /// <summary>
    /// 应用程序的主窗口
    /// </summary>
    public partial class MainWindow : Window   
    {
        /// <summary>
        /// 实例化
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // If another handler already consumed this move, no drag is started on top of it.
            if (!e.Handled)
            {
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    // DragMove runs a modal move loop until the button is released, and WPF throws
                    // if the left button is not down, which is why the pressed check comes first.
                    this.DragMove();
                    e.Handled = true;
                }
            }
            // Forwarded whether or not the drag ran, so the window's own move handling still sees
            // the event.
            this.OnMouseMove(e);
        }
        /// <summary>
        /// 点击按钮
        /// </summary>
        /// <param name="sender">按钮</param>
        /// <param name="e"></param>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.Button button)
            {
                // A Tag that is not a string gives null here and falls through to default, as any
                // unknown tag does.
                switch (button.Tag as string)
                {
                    case "Close":
                        // Ends the process at once with exit code 0 rather than closing the window
                        // through the usual Close path.
                        System.Environment.Exit(0);
                        break;
                    case "Resize":
                        {
                            // Any state other than Maximized, including Minimized, becomes
                            // Maximized; only Maximized goes back to Normal.
                            this.WindowState = this.WindowState.Equals(System.Windows.WindowState.Maximized) ? System.Windows.WindowState.Normal : System.Windows.WindowState.Maximized;
                        }
                        break;
                    case "Minimized":
                        this.WindowState = System.Windows.WindowState.Minimized;
                        break;
                    case "More":
                        break;
                    case "Star":
                        {
                            // Starts a hidden cmd.exe with standard input redirected, so a command
                            // line can be typed into it.
                            var Process = new Process
                            {
                                StartInfo =
                                {
                                    FileName = "cmd.exe",
                                    UseShellExecute = false,
                                    RedirectStandardInput = true,
                                    RedirectStandardOutput = false,
                                    RedirectStandardError = true,
                                    CreateNoWindow=true
                                }
                            };
                            Process.Start();
                            // The trailing &exit makes the shell quit after start launches the
                            // store URI, which is what lets WaitForExit below return.
                            Process.StandardInput.WriteLine("start ms-windows-store://review/?ProductId=PRODUCT_ID_PLACEHOLDER&exit");
                            Process.StandardInput.AutoFlush = true;
                            Process.WaitForExit();
                            Process.Close();
                        }
                        break;
                    case "Setting":
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // ClickCount 2 marks the second press of a double-click; single presses only pass
            // through to OnMouseDown.
            if (e.ClickCount == 2 && !e.Handled)
            {
                this.WindowState = this.WindowState.Equals(System.Windows.WindowState.Maximized) ? System.Windows.WindowState.Normal : System.Windows.WindowState.Maximized;
                e.Handled = true;
            }
            this.OnMouseDown(e);
        }
    }
}

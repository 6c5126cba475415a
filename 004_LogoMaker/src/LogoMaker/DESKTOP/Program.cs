/*
 * Entry point that sends both the first launch and each later launch through SIApplicationWrapper
 * events into RunCommand. The first call builds the WPF App and runs it, which blocks until the
 * app shuts down. Later calls only bring the existing main window back: shown, restored to Normal
 * and activated. OpenAppTime records whether a later launch has already found the window loaded.
 */
using Microsoft.VisualBasic.ApplicationServices;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using LogoMaker.DESKTOP.Handlers;
using HandyControl.Controls;

namespace LogoMaker.DESKTOP
{
    /// <summary>
    /// 传入参数处理类
    /// </summary>
    class Program
    {
        /// <summary>
        /// WPF应用程序
        /// </summary>
        private static App app;

        /// <summary>
        /// 应用程序启动唯一点和消息传入处理方式
        /// </summary>
        /// <param name="args"></param>
        [STAThread]
        public static void Main(string[] args)
        {
            var wrapper = new SIApplicationWrapper();

            // Both events pass the command line as an array, so first and later launches go
            // through the same method.
            wrapper.Startup += (sender, e) => RunCommand(e.CommandLine.ToArray());
            wrapper.StartupNextInstance += (sender, e) => RunCommand(e.CommandLine.ToArray());
            wrapper.Run(args);
        }

        /// <summary>
        /// Only zero versus non-zero matters: it becomes 1 the first time a later launch finds the
        /// main window loaded.
        /// </summary>
        private static int OpenAppTime { get; set; }

        /// <summary>
        /// 命令启动
        /// </summary>
        /// <param name="args"></param>
        private static void RunCommand(string[] args)
        {
            if (app == null) //第一次加载窗口
            {
                try
                {
                    app = new App();
                    app.InitializeComponent();
                    // Run blocks this thread until the WPF application ends, so this call does not
                    // return while the app is open.
                    app.Run();
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // 第二次打开应用时，窗口尚未加载完成则不处理
                if (OpenAppTime == 0)
                {
                    // If the window is missing or not yet loaded, the launch is ignored and the
                    // counter stays 0, so the next launch checks again.
                    if (app.MainWindow != null && app.MainWindow.IsLoaded)
                    {
                        OpenAppTime++;
                        app.MainWindow.Show();
                        // Setting Normal restores a minimized window and also un-maximizes a
                        // maximized one.
                        app.MainWindow.WindowState = WindowState.Normal;
                        app.MainWindow.Activate();
                        app.MainWindow.InvalidateVisual();
                    }
                }
                else
                {
                    // Once one restore has succeeded, the window is assumed to exist and no null
                    // or loaded check is made.
                    app.MainWindow.Show();
                    app.MainWindow.WindowState = WindowState.Normal;
                    app.MainWindow.Activate();
                    app.MainWindow.InvalidateVisual();
                }
            }
        }
    }
}

/*
 * Points three FFmpeg wrappers at one architecture-specific folder, builds the two static view
 * models, and loads the FFmpeg libraries in the background once startup begins. If that load
 * fails, an error dialog is shown on the UI thread and the application shuts down. Unhandled
 * exceptions in the domain are written to the log, and the configuration is saved when the
 * application exits.
 */
using System;

namespace RemoveWatermark
{
    public partial class App : System.Windows.Application
    {
        public static RemoveWatermark.ViewModels.AppViewModel AppVm { get; set; }
        public static RemoveWatermark.ViewModels.MainWindowViewModel MainWindowViewModel { get; private set; }

        public App()
        {
            // The folder comes from the current working directory, not from the executable's
            // folder, so it depends on where the process was launched. For example, a 64-bit
            // process started in C:\app looks in C:\app\x64.
            FFMediaToolkit.FFmpegLoader.FFmpegPath = System.IO.Directory.GetCurrentDirectory() + (System.Environment.Is64BitProcess ? "\\x64" : "\\x86");
            Unosquare.FFME.Library.FFmpegDirectory = System.IO.Directory.GetCurrentDirectory() + (Environment.Is64BitProcess ? "\\x64" : "\\x86");
            Unosquare.FFME.Library.FFmpegLoadModeFlags = FFmpeg.AutoGen.FFmpegLoadMode.FullFeatures;
            // Multithreaded video rendering is turned off whenever a debugger is attached.
            Unosquare.FFME.Library.EnableWpfMultiThreadedVideo = !System.Diagnostics.Debugger.IsAttached;
            // FFMpegCore reuses the folder just given to FFME, so both wrappers read the same
            // binaries.
            FFMpegCore.GlobalFFOptions.Configure(new FFMpegCore.FFOptions { BinaryFolder = Unosquare.FFME.Library.FFmpegDirectory, TemporaryFilesFolder = "/tmp" });

            // Subscribed before the view models are built, so exceptions that escape their
            // constructors are logged as well.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            // Built first because AppViewModel takes the main window view model as its argument.
            MainWindowViewModel = new ViewModels.MainWindowViewModel(null, null);
            AppVm = new ViewModels.AppViewModel(MainWindowViewModel);
        }
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Exception objects that are not .NET Exceptions are ignored.
            if (e.ExceptionObject is not Exception ex) return;
            try
            {
                Util.LogWriter.Log(ex, "CurrentDomain_UnhandledException");
            }
            catch (Exception)
            {
                Util.LogWriter.Log(ex, "CurrentDomain_UnhandledException");
            }
        }
        protected override void OnStartup(System.Windows.StartupEventArgs e)
        {
            base.OnStartup(e);
            // Runs off the UI thread, so the window can appear before FFmpeg has finished loading.
            System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    await Unosquare.FFME.Library.LoadFFmpegAsync();
                }
                catch (Exception ex)
                {
                    // Application.Current can be null while the application is shutting down; in
                    // that case the failure is dropped without a dialog.
                    System.Windows.Threading.Dispatcher? dispatcher = System.Windows.Application.Current?.Dispatcher;
                    if (dispatcher == null) return;
                    // MessageBox and Shutdown must run on the UI thread, so the work is marshalled
                    // through the dispatcher.
                    await dispatcher.BeginInvoke(new Action(() =>
                    {
                        System.Windows.MessageBox.Show(MainWindow, $"Unable to Load FFmpeg Libraries from path:\r\n    {Unosquare.FFME.Library.FFmpegDirectory}\r\nMake sure the above folder contains FFmpeg shared binaries (dll files) for the applicantion's architecture ({(Environment.Is64BitProcess ? "64-bit" : "32-bit")})\r\nTIP: You can download builds from https://ffmpeg.zeranoe.com/builds/\r\n{ex.GetType().Name}: {ex.Message}\r\n\r\nApplication will exit.", "FFmpeg Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        System.Windows.Application.Current?.Shutdown();
                    }));
                    return;
                }
            });
        }

        private void Application_Exit(object sender, System.Windows.ExitEventArgs e)
        {
            Util.Config.Save();
        }
    }
}

using System;
using System.Windows;
using System.Windows.Controls;
using RemoveWatermark.ViewModels;

namespace RemoveWatermark.Views
{
    /// <summary>
    /// VideoMakeView.xaml 的交互逻辑：在视频画面上涂抹水印区域，并把涂抹范围换算成位置和大小
    /// </summary>
    public partial class VideoMakeView : UserControl
    {
        private readonly VideoMakeViewModel vm = new VideoMakeViewModel();

        public VideoMakeView()
        {
            // Set before InitializeComponent so the XAML bindings resolve against this view model.
            DataContext = vm;
            InitializeComponent();
            Loaded += VideoMakeView_Loaded;
        }

        /// <summary>
        /// 视图模型由调用方初始化后才有视频大小和路径
        /// </summary>
        private async void VideoMakeView_Loaded(object sender, RoutedEventArgs e)
        {
            Surface.Width = vm.W;
            Surface.Height = vm.H;
            Player.Width = vm.W;
            Player.Height = vm.H;
            vm.Logo.Strokes.StrokesChanged += (s, a) => SetLogoRect();
            if (!string.IsNullOrEmpty(vm.Source))
            {
                await Player.Open(new Uri(vm.Source));
            }
        }

        /// <summary>
        /// 水印区域取所有笔迹的外接矩形，限制在画面以内且不贴边（ffmpeg 的 delogo 拒绝贴边的区域）
        /// </summary>
        private void SetLogoRect()
        {
            // Erasing every stroke leaves the last rectangle in place.
            if (vm.Logo.Strokes.Count == 0)
            {
                return;
            }
            var r = vm.Logo.Strokes.GetBounds();
            // For example, with width 1920 and strokes from 1850 to 1925, X is 1850 and W is 69,
            // so the area ends at 1919, one pixel inside the edge.
            var x = Math.Clamp((int)r.Left, 1, vm.W - 2);
            var y = Math.Clamp((int)r.Top, 1, vm.H - 2);
            vm.Logo.X = x;
            vm.Logo.Y = y;
            vm.Logo.W = Math.Max(1, Math.Min(vm.W - 1, (int)Math.Ceiling(r.Right)) - x);
            vm.Logo.H = Math.Max(1, Math.Min(vm.H - 1, (int)Math.Ceiling(r.Bottom)) - y);
        }
    }
}

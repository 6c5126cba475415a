using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using RemoveWatermark.ViewModels;

namespace RemoveWatermark.Views
{
    /// <summary>
    /// VideoView.xaml 的交互逻辑：自建视图模型，并把播放器容器交给它
    /// </summary>
    public partial class VideoView : UserControl, IViewFor<VideoViewModel>
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(VideoViewModel), typeof(VideoView));

        public VideoView()
        {
            InitializeComponent();
            // MediaCont exists only after InitializeComponent, so the view model is built here.
            ViewModel = new VideoViewModel { MediaCont = MediaCont };
            DataContext = ViewModel;
        }

        public VideoViewModel ViewModel
        {
            get { return (VideoViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            // A value of another type throws InvalidCastException; null is accepted.
            set { ViewModel = (VideoViewModel)value; }
        }
    }
}

using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using RemoveWatermark.ViewModels;

namespace RemoveWatermark.Views;

/// <summary>
/// Interaction logic for ImageView.xaml
/// </summary>
public partial class ImageView : UserControl, IViewFor<ImageViewModel>, IActivatableView
{
	public static readonly DependencyProperty ViewModelProperty =
	DependencyProperty.Register("ViewModel", typeof(ImageViewModel), typeof(ImageView));
	public ImageView()
	{
		InitializeComponent();

		this.WhenActivated(
			d =>
			{
				d(this
					 .WhenAnyValue(x => x.ViewModel)
					 .BindTo(this, x => x.DataContext));
				// 加载图片后自动适应窗口
				d(MessageBus.Current.Listen<string>().Where(x => x == "zoomauto").Subscribe(_ => ZoomAuto(this, null)));
			}
		);
	}

	/// <summary>
	/// Fits the current image into ImgGrid, resetting pan to the origin and storing the scale in
	/// Zoom.
	/// </summary>
	private void ZoomAuto(object sender, RoutedEventArgs e)
	{
		// Nothing is loaded yet, so there is no size to fit.
		if (ViewModel.CurImgdata == null)
		{
			return;
		}
		ViewModel.CurImgdata.X = 0;
		ViewModel.CurImgdata.Y = 0;
		var iw = ImgGrid.ActualWidth;
		var ih = ImgGrid.ActualHeight;
		var rect0 = new RectangleF(0, 0, (float)iw, (float)ih);
		var rect1 = new RectangleF(0, 0, ViewModel.CurImgdata!.W, ViewModel.CurImgdata.H);
		float zoom;
		// Image smaller than the grid on both sides is scaled up by one side's ratio. Grid 800x600
		// with image 400x400 gives height ratio 1.5.
		if (rect1.Width < rect0.Width && rect1.Height < rect0.Height)
		{
			if (rect0.Width / rect1.Width > rect0.Height / rect1.Height)
			{
				zoom = rect0.Height / rect1.Height;
			}
			else
			{
				zoom = rect0.Width / rect1.Width;
			}
		}
		else if (rect1.Width > rect0.Width && rect1.Height > rect0.Height)
		{
			if (rect1.Width / rect0.Width > rect1.Height / rect0.Height)
			{
				zoom = rect0.Width / rect1.Width;
			}
			else
			{
				zoom = rect0.Height / rect1.Height;
			}
		}
		else if (rect1.Width > rect0.Width)
		{
			zoom = rect0.Width / rect1.Width;
		}
		else
		{
			zoom = rect0.Height / rect1.Height;
		}
		ViewModel.CurImgdata.Zoom = zoom;
	}
	public ImageViewModel ViewModel
	{
		get { return (ImageViewModel)GetValue(ViewModelProperty); }
		set { SetValue(ViewModelProperty, value); }
	}

	object IViewFor.ViewModel
	{
		get { return ViewModel; }
		set { ViewModel = (ImageViewModel)value; }
	}
}

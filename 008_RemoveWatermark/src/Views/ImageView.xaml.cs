/*
 * Shows an ImageViewModel and refits the current image to the view whenever the ReactiveUI message
 * bus carries the string "zoomauto". The fit resets the image's X and Y offset to zero and writes
 * a zoom factor. That factor comes from ImgGrid's rendered size, so it depends on layout having
 * already run.
 */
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

	private void ZoomAuto(object sender, RoutedEventArgs e)
	{
		// With no image loaded there is nothing to fit, so the offsets and zoom are left as they
		// are.
		if (ViewModel.CurImgdata == null)
		{
			return;
		}
		ViewModel.CurImgdata.X = 0;
		ViewModel.CurImgdata.Y = 0;
		var iw = ImgGrid.ActualWidth;
		var ih = ImgGrid.ActualHeight;
		var gridRect = new RectangleF(0, 0, (float)iw, (float)ih);
		var imageRect = new RectangleF(0, 0, ViewModel.CurImgdata!.W, ViewModel.CurImgdata.H);
		float zoom;
		// When the image is smaller on both axes, it scales up by the smaller of the two ratios;
		// for example, 400x300 in an 800x900 grid gives ratios 2 and 3, so zoom is 2.
		if (imageRect.Width < gridRect.Width && imageRect.Height < gridRect.Height)
		{
			if (gridRect.Width / imageRect.Width > gridRect.Height / imageRect.Height)
			{
				zoom = gridRect.Height / imageRect.Height;
			}
			else
			{
				zoom = gridRect.Width / imageRect.Width;
			}
		}
		else if (imageRect.Width > gridRect.Width && imageRect.Height > gridRect.Height)
		{
			// When the image is larger on both axes, it shrinks by the axis that overflows most;
			// for example, 1600x900 in 800x600 gives 2 against 1.5, so zoom is 0.5.
			if (imageRect.Width / gridRect.Width > imageRect.Height / gridRect.Height)
			{
				zoom = gridRect.Width / imageRect.Width;
			}
			else
			{
				zoom = gridRect.Height / imageRect.Height;
			}
		}
		else if (imageRect.Width > gridRect.Width)
		{
			zoom = gridRect.Width / imageRect.Width;
		}
		else
		{
			zoom = gridRect.Height / imageRect.Height;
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

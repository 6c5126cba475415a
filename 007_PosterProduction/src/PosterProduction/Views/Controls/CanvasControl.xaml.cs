/*
 * A ListBox used as the drawing surface. A mouse-up directly on its ScrollViewer background clears
 * the ContentPageViewModel's CurrentLayerItem, taken from SimpleIoc. Left-drag moves are left
 * unhandled so they keep routing.
 */
using GalaSoft.MvvmLight.Ioc;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PosterProduction.Views.Controls
{
	/// <summary>
	/// CanvasControl.xaml 的交互逻辑
	/// </summary>
	public partial class CanvasControl : ListBox
	{
		public CanvasControl()
		{
			InitializeComponent();
		}
		private void Canvas_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				e.Handled = false;
			}
			base.OnPreviewMouseMove(e);
		}
		private void ListBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			// The exact type must be ScrollViewer, so releases over items have another
			// OriginalSource and keep the selection.
			if (e.OriginalSource.GetType().Equals(typeof(ScrollViewer)))
			{
				SimpleIoc.Default.GetInstance<ViewModels.PageViewModels.ContentPageViewModel>().CurrentLayerItem = null;
				e.Handled = true;
			}
			base.OnPreviewMouseUp(e);
		}
	}
}

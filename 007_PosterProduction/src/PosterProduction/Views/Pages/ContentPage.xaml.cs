/*
 * Handles toolbar input on the editing page and applies it to drawCanvas's selected draw tool:
 * opacity, angle, size, colour, zoom, undo/redo and delete. It also runs an eyedropper that
 * PART_ButtonDropper toggles. Checking the button loads a cursor and starts a global mouse hook,
 * and each hook event switches the cursor. A left press samples the screen pixel and gives the
 * colour to a selected text tool and to the current layer item. A (string,bool) message addressed
 * to "ContentPage" sets the button, so the view model turns the dropper on or off through the same
 * Checked/Unchecked path.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using HandyControl.Controls;
using PosterProduction.DrawTools;
using PosterProduction.Handlers;
using PosterProduction.ViewModels.PageViewModels;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Common.Utilities.Tools.Interop;
using Interop = Common.Utilities.Tools.Interop;

namespace PosterProduction.Views.Pages
{
	/// <summary>
	/// ContentPage.xaml 的交互逻辑
	/// </summary>
	public partial class ContentPage : Page
	{
		public ContentPage()
		{
			InitializeComponent();

			// Every (string,bool) message reaches the handler, which filters on the first item;
			// registration is removed only when the finalizer runs.
			Messenger.Default.Register<(string,bool)>(this, ViewModelEventMessageHandler);
		}
		~ContentPage()
		{
			Messenger.Default.Unregister(this);
		}

		private void DeleteLayerItemButton_Click(object sender, RoutedEventArgs e)
		=>drawCanvas.Delete();
		
		/// <summary>
		/// Setting IsChecked raises Checked or Unchecked, and those handlers start or stop the hook
		/// through UpdateCursorStyle.
		/// </summary>
		private void ViewModelEventMessageHandler((string, bool) parameter)
		{
			if (parameter.Item1 == "ContentPage")
			{
				PART_ButtonDropper.IsChecked = parameter.Item2;
			}
		}
		
		/// <summary>
		/// Records whether the dropper cursor is applied, so UpdateCursor writes
		/// Mouse.OverrideCursor only when the state changes.
		/// </summary>
		private bool _cursorIsSetted;
		private Cursor _dropperCursor;
		/// <summary>
		/// The cursor file is loaded only on the first successful call and then reused. If it
		/// cannot be loaded, the hook is not started. Turning off clears the override and the flag
		/// before stopping the hook.
		/// </summary>
		public void UpdateCursorStyle(bool isShow)
		{
			if (isShow)
			{
				if (_dropperCursor is null)
				{
					var streamResourceInfo = Application.GetResourceStream(new Uri("pack://application:,,,/PosterProduction;component/Resources/dropper.cur"));
					if (streamResourceInfo is not null)
					{
						_dropperCursor = new Cursor(streamResourceInfo.Stream);
					}
				}
				if (_dropperCursor is null) return;

				MouseHookHandler.Start();
				MouseHookHandler.StatusChanged += MouseHook_StatusChanged;
			}
			else
			{
				Mouse.OverrideCursor = null;
				_cursorIsSetted = false;
				MouseHookHandler.Stop();
				MouseHookHandler.StatusChanged -= MouseHook_StatusChanged;
			}
		}
		
		private void MouseHook_StatusChanged(object sender, MouseHookEventArgs e)
		{
			// With no window to compare against, the dropper cursor is removed and nothing is
			// sampled.
			var window = System.Windows.Window.GetWindow(RightScrollViewer);
			if (window is null)
			{
				UpdateCursor(false);
				return;
			}

			// The dropper is active only while the pointer is over this page's window but not over
			// RightScrollViewer; elsewhere the normal cursor returns.
			if (!RightScrollViewer.IsMouseOver && window.IsMouseOver)
			{
				UpdateCursor(true);
				if (e.MessageType==Interop.WindowMessage.WM_LBUTTONDOWN)
				{
					var solidColorBrush = new SolidColorBrush(GetColorAt(e.Point.X,e.Point.Y));
					// Unchecking ends the dropper after a single pick, through the Unchecked
					// handler.
					PART_ButtonDropper.IsChecked = false;
					// Text selected on the canvas takes the colour, as the colour picker gives it.
					if (drawCanvas.SelectDrawTool is TextDrawTool textDrawTool)
					{
						textDrawTool.ForeColor = solidColorBrush;
						textDrawTool.Selected();
						drawCanvas.SaveHistory();
					}

					// The layer item receives the colour whether or not a text tool is selected.
					var instance = SimpleIoc.Default.GetInstance<ContentPageViewModel>();
					if (instance.CurrentLayerItem is not null)
					{
						instance.CurrentLayerItem.OriginalForeground =solidColorBrush;
					}
				}
			}
			else
			{
				UpdateCursor(false);
			}
			
		}
		private void UpdateCursor(bool isDropper)
		{
			if (isDropper)
			{
				// Any element holding mouse capture gives it up while the dropper cursor is shown.
				if (Mouse.Captured is not null)
					Mouse.Captured.ReleaseMouseCapture();
				if (!_cursorIsSetted)
				{
					Mouse.OverrideCursor = _dropperCursor;
					_cursorIsSetted = true;
				}
			}
			else
			{
				if (_cursorIsSetted)
				{
					Mouse.OverrideCursor = null;
					_cursorIsSetted = false;
				}
			}
		}

		/// <summary>
		/// Reads one pixel at screen coordinates from the desktop window's DC and releases the DC
		/// afterward. GetPixel returns a COLORREF laid out as 0x00BBGGRR, so red is the low byte.
		/// For example, 0x00336699 gives R=0x99, G=0x66, B=0x33, and alpha is fixed at 255.
		/// </summary>
		public static System.Windows.Media.Color GetColorAt(int x, int y)
		{
			IntPtr hDC = Interop.InteropMethods.GetDesktopWindow();
			IntPtr dc = Interop.InteropMethods.GetWindowDC(hDC);
			uint pixel = Interop.InteropMethods.GetPixel(dc, x, y);
			Interop.InteropMethods.ReleaseDC(hDC, dc);
			return System.Windows.Media.Color.FromArgb(255, (byte)(pixel & 0x000000FF), (byte)((pixel & 0x0000FF00) >> 8), (byte)((pixel & 0x00FF0000) >> 16));
		}

		private void PART_ButtonDropper_Checked(object sender, RoutedEventArgs e)
		=> UpdateCursorStyle(true);
		private void PART_ButtonDropper_Unchecked(object sender, RoutedEventArgs e)
		=> UpdateCursorStyle(false);


		private void Page_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			base.OnPreviewKeyDown(e);
		}

		private void OpacitySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (drawCanvas.SelectDrawTool is not null)
			{
				drawCanvas.SelectDrawTool.ContentOpacity = e.NewValue;
				drawCanvas.SelectDrawTool.Selected();
			}
		}
		
		private void TbNum_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Typed text with any non-digit is rejected, so minus signs and decimal points cannot
			// be entered this way.
			Regex re = new Regex("[^0-9]+");
			e.Handled = re.IsMatch(e.Text);
		}

		private void TbAngle_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (int.TryParse(TbAngle.Text, out int itemAngle) && drawCanvas.SelectDrawTool is not null)
			{
				// Values above 360 are capped, so typing "450" sets 360. Text that fails to parse,
				// such as empty text, leaves the angle unchanged.
				drawCanvas.SelectDrawTool.Angle = itemAngle>360? 360 : itemAngle;
				drawCanvas.SelectDrawTool.Selected();
			}
		}
		
		private void ColorPicker_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (drawCanvas.SelectDrawTool is not null)
			{
				// Only text tools take the picked brush, and the change is saved to history at
				// once.
				if (drawCanvas.SelectDrawTool is TextDrawTool)
				{
					var colorPicker = sender as HandyControl.Controls.ColorPicker;
					(drawCanvas.SelectDrawTool as TextDrawTool).ForeColor = colorPicker.SelectedBrush;
					drawCanvas.SelectDrawTool.Selected();
					drawCanvas.SaveHistory();
				}
				
			}
		}

		private void TbItemWidth_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Negative values are skipped because a Size cannot be negative. The rect keeps its
			// location and other dimension.
			if (int.TryParse(TbItemWidth.Text, out int itemWidth) && drawCanvas.SelectDrawTool is not null&&itemWidth>=0)
			{
				drawCanvas.SelectDrawTool.ItemRect = new Rect(drawCanvas.SelectDrawTool.ItemRect.Location,
					new Size(itemWidth, drawCanvas.SelectDrawTool.ItemRect.Height));
				drawCanvas.SelectDrawTool.Selected();
			}
		}

		/// <summary>
		/// History is saved once when the field loses focus, not on every keystroke.
		/// </summary>
		private void ContentFinish_LostFocus(object sender, RoutedEventArgs e)
		{
			drawCanvas.SaveHistory();
		}

		private void TbItemHeight_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (int.TryParse(TbItemHeight.Text, out int itemHeight) && drawCanvas.SelectDrawTool is not null&&itemHeight>=0)
			{
				drawCanvas.SelectDrawTool.ItemRect = new Rect(drawCanvas.SelectDrawTool.ItemRect.Location,
					new Size(drawCanvas.SelectDrawTool.ItemRect.Width,itemHeight));
				drawCanvas.SelectDrawTool.Selected();
			}
		}

		private void BtnAddZoom_Click(object sender, RoutedEventArgs e)
		{
			// Rounding to two decimals absorbs floating-point drift from repeated 0.05 steps. From
			// 1.0, twenty presses reach 2.0, and the next press is refused.
			if (Math.Round(drawCanvas.Zoom,2) < 2)
			{
				drawCanvas.Zoom += 0.05;
			}
		}

		private void BtnMinusZoom_Click(object sender, RoutedEventArgs e)
		{
			// From 0.15, one press gives 0.10; after that, 0.10 is not above 0.1, so the zoom
			// stays there.
			if (Math.Round(drawCanvas.Zoom, 2)  > 0.1)
			{
				drawCanvas.Zoom -= 0.05;
			}
		}
		private void BtnRevoke_Click(object sender, RoutedEventArgs e)
			=> drawCanvas.Revoke();

		private void BtnRestore_Click(object sender, RoutedEventArgs e)
		=> drawCanvas.Restore();

		private void ImgFold_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Shrinks the left menu from 320 to 64 over 0.3 s. HoldEnd keeps the final width, and
			// the fold icons swap only when the animation completes.
			System.Windows.Media.Animation.DoubleAnimation animation = new System.Windows.Media.Animation.DoubleAnimation();
			animation.From = 320;
			animation.To = 64;
			animation.Duration = TimeSpan.FromSeconds(0.3);
			animation.FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd;
			animation.Completed += (a,b)=> {
				ImgFold.Visibility = Visibility.Collapsed;
				ImgUnFold.Visibility = Visibility.Visible;
			};
			gridLeftMenu.BeginAnimation(FrameworkElement.WidthProperty, animation, System.Windows.Media.Animation.HandoffBehavior.Compose);
		}

		private void ImgUnFold_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Mirrors the fold animation, widening the menu from 64 back to 320 before the icons
			// swap.
			System.Windows.Media.Animation.DoubleAnimation animation = new System.Windows.Media.Animation.DoubleAnimation();
			animation.From =64 ;
			animation.To = 320;
			animation.Duration = TimeSpan.FromSeconds(0.3);
			animation.FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd;
			animation.Completed += (a, b) => {
				ImgFold.Visibility = Visibility.Visible;
				ImgUnFold.Visibility = Visibility.Collapsed;
			};
			gridLeftMenu.BeginAnimation(FrameworkElement.WidthProperty, animation, System.Windows.Media.Animation.HandoffBehavior.Compose);
			
		}
	}
}

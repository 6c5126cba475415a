/*
 * Main application window; after loading its markup it takes its DataContext from the app-wide
 * App.MainWindowViewModel.
 */
using HandyControl.Controls;
using ReactiveUI;
using RemoveWatermark.ViewModels;

namespace RemoveWatermark.Views
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		public MainWindow()
		{
			InitializeComponent();
			DataContext = App.MainWindowViewModel;
		}
	}
}

using System.Windows;
using System.Windows.Controls;

namespace RemoveWatermark.Views
{
	/// <summary>
	/// Interaction logic for LoadingView.xaml
	/// </summary>
	public partial class LoadingView : UserControl
	{
		/// <summary>
		/// Has no view-model wiring; the markup creates its view model.
		/// </summary>
		public LoadingView()
		{
			InitializeComponent();
		}
	}
}

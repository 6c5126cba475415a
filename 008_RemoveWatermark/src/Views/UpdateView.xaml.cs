using System.Windows;
using System.Windows.Controls;

namespace RemoveWatermark.Views
{
	/// <summary>
	/// Interaction logic for UpdateView.xaml
	/// </summary>
	public partial class UpdateView : UserControl
	{
		/// <summary>
		/// Has no view-model wiring; it shows only its markup.
		/// </summary>
		public UpdateView()
		{
			InitializeComponent();
		}
	}
}

using System.Windows;
using System.Windows.Controls;

namespace RemoveWatermark.Views;

/// <summary>
/// Interaction logic for LoginTipView.xaml
/// </summary>
public partial class LoginTipView : UserControl
{
	/// <summary>
	/// Has no view-model wiring; the markup creates its view model.
	/// </summary>
	public LoginTipView()
	{
		InitializeComponent();
	}
}

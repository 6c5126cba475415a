/*
 * Loads the settings page's XAML-defined content and adds no behaviour.
 */
using System.Windows.Controls;

namespace PosterProduction.Views.Pages
{
	/// <summary>
	/// SettingPage.xaml 的交互逻辑
	/// </summary>
	public partial class SettingPage : Page
	{
		public SettingPage()
		{
			InitializeComponent();
		}
	}
}

/*
 * Title-bar content bound to App.AppVm. Its click handlers open and close two popups: a
 * configuration popup and a login popup opened from the nickname button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RemoveWatermark.Views
{
	/// <summary>
	/// NonClientAreaContent.xaml 的交互逻辑
	/// </summary>
	public partial class NonClientAreaContent : UserControl
	{
		public NonClientAreaContent()
		{
			// Setting DataContext before InitializeComponent lets the markup's bindings resolve
			// against App.AppVm as soon as they are created.
			this.DataContext = App.AppVm;
			this.InitializeComponent();        
        }
		/// <summary>
		/// The settings button closes the config popup that ButtonConfig opens.
		/// </summary>
		private void ButtonSetting_OnClick(object sender, RoutedEventArgs e)
		{
			this.PopupConfig.IsOpen = false;
		}

		private void ButtonConfig_OnClick(object sender, RoutedEventArgs e)
		{
			this.PopupConfig.IsOpen = true;
		}
        private void HideLoginPopu_Click(object sender, RoutedEventArgs e)
        {
            this.LoginPopupConfig.IsOpen = false;
        }

        private void ButtonNickname_OnClick(object sender, RoutedEventArgs e)
        {
            this.LoginPopupConfig.IsOpen = true;
        }
    }
}

/*
 * WPF user control code-behind that gives each instance its own new login view model as data
 * context.
 */
using System.Windows.Controls;
using Watermark.ViewModels;

namespace Watermark.Views
{
    /// <summary>
    /// LoginView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginView : UserControl
    {
        public LoginView()
        {
            // Set before the XAML loads, so its bindings find this view model as soon as they are
            // created.
            DataContext = new LoginViewModel();
            InitializeComponent();
        }
    }
}

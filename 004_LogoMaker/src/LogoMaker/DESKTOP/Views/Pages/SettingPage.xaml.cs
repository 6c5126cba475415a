using System.Windows.Controls;

namespace LogoMaker.DESKTOP.Views.Pages
{
    /// <summary>
    /// 设置选项
    /// </summary>
    public partial class SettingPage : Page
    {
        /// <summary>
        /// 实例化
        /// </summary>
        public SettingPage()
        {
            // Code-behind only loads the settings XAML.
            InitializeComponent();
        }
    }
}

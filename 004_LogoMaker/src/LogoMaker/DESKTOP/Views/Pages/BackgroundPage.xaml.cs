namespace LogoMaker.DESKTOP.Views.Pages
{
    /// <summary>
    /// 背景菜单
    /// </summary>
    public partial class BackgroundPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// 实例化
        /// </summary>
        public BackgroundPage()
        {
            // Code-behind only loads the XAML.
            InitializeComponent();
        }
    }
}

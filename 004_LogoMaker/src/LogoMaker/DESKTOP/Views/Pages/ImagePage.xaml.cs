namespace LogoMaker.DESKTOP.Views.Pages
{
    /// <summary>
    /// 图片菜单
    /// </summary>
    public partial class ImagePage : System.Windows.Controls.Page
    {
        /// <summary>
        /// 实例化
        /// </summary>
        public ImagePage()
        {
            // Code-behind only loads the XAML.
            InitializeComponent();
        }
    }
}

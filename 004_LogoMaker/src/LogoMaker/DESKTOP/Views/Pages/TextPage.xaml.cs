namespace LogoMaker.DESKTOP.Views.Pages
{
    /// <summary>
    /// 文本图层设置页
    /// </summary>
    public partial class TextPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// 实例化
        /// </summary>
        public TextPage()
        {
            // Code-behind only loads the text-layer XAML.
            InitializeComponent();
        }
    }
}

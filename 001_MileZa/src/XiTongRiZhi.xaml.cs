using System.Windows;

namespace MileZa
{
    /// <summary>
    /// XiTongRiZhi.xaml 的交互逻辑：列出 MainClass.gengxinrizhi 写下的操作日志
    /// </summary>
    public partial class XiTongRiZhi : Window
    {
        public XiTongRiZhi()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            dataGrid.ItemsSource = RiZhi.readrizhi();
        }
    }
}

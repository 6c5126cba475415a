using System.Windows.Controls;

namespace RemoveWatermark.Views
{
    /// <summary>
    /// VipView.xaml 的交互逻辑
    /// </summary>
    public partial class VipView : UserControl
    {
        public VipView()
        {
            InitializeComponent();
        }
    }
}

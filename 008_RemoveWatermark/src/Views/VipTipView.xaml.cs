using System.Windows.Controls;

namespace RemoveWatermark.Views
{
    /// <summary>
    /// VipTipView.xaml 的交互逻辑
    /// </summary>
    public partial class VipTipView : UserControl
    {
        public VipTipView()
        {
            InitializeComponent();
        }
    }
}

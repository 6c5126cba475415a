using System.Windows.Controls;

namespace PosterProduction.Controls
{
    /// <summary>
    /// 添加自定义文案对话框
    /// </summary>
    public partial class AddCopyWriteDialog : Border
    {
        /// <summary>
        /// Layout and bindings come from the XAML that InitializeComponent loads.
        /// </summary>
        public AddCopyWriteDialog()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a user control that only loads its XAML layout and has no logic of its own.
 */
using System.Windows.Controls;

namespace LogoMaker.DESKTOP.Views.Controls
{
    /// <summary>
    /// IndexControl.xaml 的交互逻辑
    /// </summary>
    public partial class IndexControl : UserControl
    {
        public IndexControl()
        {
            this.InitializeComponent();
        }
    }
}

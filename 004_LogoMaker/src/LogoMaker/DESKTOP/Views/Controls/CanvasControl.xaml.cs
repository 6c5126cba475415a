/*
 * A ListBox serves as the drawing canvas. Its preview handlers keep left-button drag moves
 * unhandled. A mouse-up landing directly on the list's ScrollViewer, the empty area, clears the
 * selected layer in the shared ContentPageViewModel.
 */
namespace LogoMaker.DESKTOP.Views.Controls
{
    using System.Windows.Controls;
    using System.Windows.Input;
    using LogoMaker.DESKTOP.ViewModels.PageViewModels;
    using GalaSoft.MvvmLight.Ioc;

    /// <summary>
    /// CanvasControl
    /// </summary>
    public partial class CanvasControl : ListBox
    {
        public CanvasControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 画布获取焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Canvas_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Resetting Handled lets the drag move keep routing to the elements below the
                // canvas.
                e.Handled = false;
            }

            base.OnPreviewMouseMove(e);
        }


        private void ListBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Exact type match: a release over an item's content has a different OriginalSource
            // and keeps the selection.
            if (e.OriginalSource.GetType().Equals(typeof(ScrollViewer)))
            {
                //解除图层属性绑定
                SimpleIoc.Default.GetInstance<ContentPageViewModel>().CurrentLayerItem = null;
                e.Handled = true;
            }

            base.OnPreviewMouseUp(e);
        }
    }
}

/*
 * Code-behind for the work editing page. It deletes the selected layer through view models taken
 * from SimpleIoc, syncs the dropper toggle from (string, bool) messenger messages, and implements
 * a screen color dropper. Checking the dropper button loads a cursor once and subscribes to a
 * global mouse hook. Each hook event turns the override cursor on or off by whether the pointer is
 * over the window but outside the right panel. A left press there samples the desktop pixel,
 * unchecks the button, which unhooks, and gives the color to the current layer's
 * OriginalForeground.
 */
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using LogoMaker.DESKTOP.Handlers;
using LogoMaker.DESKTOP.ViewModels;
using LogoMaker.DESKTOP.ViewModels.PageViewModels;
using Common.Utilities.Tools.Interop;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LogoMaker.DESKTOP.Views.Pages
{
    /// <summary>
    /// 作品编辑页面
    /// </summary>
    public partial class ContentPage : Page
    {
        /// <summary>
        /// 实例化
        /// </summary>
        public ContentPage()
        {
            InitializeComponent();

            // Every (string, bool) tuple sent on the default messenger reaches this handler, so it
            // filters on Item1.
            Messenger.Default.Register<(string, bool)>(this, ViewModelEventMessageHandler);
        }

        /// <summary>
        /// 析构时注销消息
        /// </summary>
        ~ContentPage()
        {
            // A finalizer runs only when the garbage collector collects the page, not when the
            // page is unloaded.
            Messenger.Default.Unregister(this);
        }

        /// <summary>
        /// 删除图层
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteLayerItemButton_Click(object sender, RoutedEventArgs e)
        {
            //图层公共视图模型
            var adorner = SimpleIoc.Default.GetInstance<LayerItemCommonViewModel>();

            //页面视图模型
            var vm = SimpleIoc.Default.GetInstance<ContentPageViewModel>();
            //获取当前删除的图层
            var delItem = vm.CurrentLayerItem;
            //删除
            adorner.LayerItemDelete(delItem);
        }
        /// <summary>
        /// 处理ViewModel发送给View的消息
        /// </summary>
        /// <param name="parameter"></param>
        private void ViewModelEventMessageHandler((string, bool) parameter)
        {
            if (parameter.Item1 == "ContentPage")
            {
                // A change of IsChecked raises Checked or Unchecked, so a message also starts or
                // stops the dropper below.
                PART_ButtonDropper.IsChecked = parameter.Item2;
            }
        }
        #region 吸色器
        /// <summary>
        /// 是否已设置光标样式
        /// </summary>
        private bool _cursorIsSetted;

        /// <summary>
        /// 吸色光标
        /// </summary>
        private Cursor _dropperCursor;

        /// <summary>
        /// 设置光标样式
        /// </summary>
        /// <param name="isShow"></param>
        public void UpdateCursorStyle(bool isShow)
        {
            if (isShow)
            {
                // The cursor is loaded once and cached; later checks reuse it.
                if (_dropperCursor == null)
                {
                    var stream = Application.GetResourceStream(new System.Uri("pack://application:,,,/LogoMaker.DESKTOP;component/Resources/dropper.cur"));
                    if (stream != null)
                    {
                        _dropperCursor = new Cursor(stream.Stream);
                    }
                }
                // Without a cursor the hook is never started, so the dropper has no effect.
                if (_dropperCursor == null)
                {
                    return;
                }
                MouseHookHandler.Start();
                // StatusChanged is reached through the type, so the page stays subscribed until
                // the matching removal in the else branch.
                MouseHookHandler.StatusChanged += MouseHook_StatusChanged;
            }
            else
            {
                // Cleared directly rather than through UpdateCursor, so it works whatever the flag
                // says.
                Mouse.OverrideCursor = null;
                _cursorIsSetted = false;
                MouseHookHandler.Stop();
                MouseHookHandler.StatusChanged -= MouseHook_StatusChanged;
            }
        }

        /// <summary>
        /// 鼠标钩子状态改变回调方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseHook_StatusChanged(object sender, MouseHookEventArgs e)
        {
            // GetWindow yields null when the page is not hosted in a window.
            var window = System.Windows.Window.GetWindow(RightScrollViewer);
            if (window == null) //如果找不到窗口，恢复光标
            {
                UpdateCursor(false);
                return;
            }

            var isInView = !RightScrollViewer.IsMouseOver && window.IsMouseOver; //鼠标在窗口范围内且不在右侧面板上

            UpdateCursor(isInView);
            if (isInView) //鼠标左键按下时吸取颜色
            {
                // Only a left-button-down message samples a color; other hook messages just update
                // the cursor.
                if (e.MessageType == WindowMessage.WM_LBUTTONDOWN)
                {
                    // The hook's point is read against the desktop device context, so it is taken
                    // as screen coordinates.
                    var brush = new SolidColorBrush(GetColorAt(e.Point.X, e.Point.Y));
                    // Unchecking raises Unchecked, which calls UpdateCursorStyle(false) and stops
                    // the hook after this pick.
                    PART_ButtonDropper.IsChecked = false;
                    


                    // With no selected layer, the sampled color is dropped.
                    if (SimpleIoc.Default.GetInstance<ContentPageViewModel>().CurrentLayerItem!=null)
                    {
                        SimpleIoc.Default.GetInstance<ContentPageViewModel>().CurrentLayerItem.OriginalForeground = brush;
                    }
                }
            }
            else
            {
                UpdateCursor(false);
            }

        }

        private void UpdateCursor(bool isDropper)
        {
            if (isDropper)
            {
                Mouse.Captured?.ReleaseMouseCapture();
                // Hook events arrive on every mouse move, so the flag makes the cursor change only
                // on transitions between inside and outside.
                if (!_cursorIsSetted)
                {
                    Mouse.OverrideCursor = _dropperCursor;
                    _cursorIsSetted = true;
                }
            }
            else
            {
                if (_cursorIsSetted)
                {
                    Mouse.OverrideCursor = null;
                    _cursorIsSetted = false;
                }
            }
        }

        /// <summary>
        /// 获取颜色
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static Color GetColorAt(int x, int y)
        {
            // Gets the desktop window's device context, reads one pixel and releases the context
            // again.
            var desktopWnd = InteropMethods.GetDesktopWindow();
            var desktopDc = InteropMethods.GetWindowDC(desktopWnd);
            var color = (int)InteropMethods.GetPixel(desktopDc, x, y);
            InteropMethods.ReleaseDC(desktopWnd, desktopDc);

            // GetPixel returns a COLORREF laid out as 0x00BBGGRR, so red is the low byte; for
            // example 0x00336699 gives R 0x99, G 0x66, B 0x33, always fully opaque.
            return Color.FromArgb(255, (byte)((color & 0x000000FF) >> 0), (byte)((color & 0x0000FF00) >> 8), (byte)((color & 0x00FF0000) >> 16));
        }
        #endregion 吸色器

        /// <summary>
        /// 选中吸色按钮时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PART_ButtonDropper_Checked(object sender, RoutedEventArgs e)
        {
            UpdateCursorStyle(true);
        }

        /// <summary>
        /// 未选中吸色按钮时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PART_ButtonDropper_Unchecked(object sender, RoutedEventArgs e)
        {
            UpdateCursorStyle(false);
        }

        private void Page_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Key presses inside a TextBox pass untouched, so Backspace still deletes text there.
            if (e.OriginalSource is TextBox)
                return;
            if (Key.Back.Equals(e.Key))
            {
                // Elsewhere on the page Backspace is marked handled, so it does not reach other
                // Backspace handlers.
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}

// Stands in for HandyControl's MessageBox: shows the WPF message box over the active window.
using System.Linq;
using System.Windows;
using HandyControl.Data;

namespace HandyControl.Controls
{
    public static class MessageBox
    {
        public static MessageBoxResult Info(string messageBoxText, string caption = null)
            => Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);

        /// <summary>
        /// Any icon key other than InfoGeometry shows no icon here, while HandyControl draws the
        /// keyed geometry.
        /// </summary>
        public static MessageBoxResult Show(MessageBoxInfo info)
            => Show(info.Message, info.Caption, info.Button,
                info.IconKey == ResourceToken.InfoGeometry ? MessageBoxImage.Information : MessageBoxImage.None, MessageBoxResult.None);

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                var owner = Application.Current.Windows.OfType<System.Windows.Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current.MainWindow;
                return owner == null
                    ? System.Windows.MessageBox.Show(messageBoxText, caption ?? string.Empty, button, icon, defaultResult)
                    : System.Windows.MessageBox.Show(owner, messageBoxText, caption ?? string.Empty, button, icon, defaultResult);
            });
        }
    }
}

/*
 * Declares a window type whose constructor performs no steps of its own.
 */
using brataLia;
using System.Windows;
using System.Windows.Controls;

namespace iNotesHelper
{
    /// <summary>
    /// WinSelector.xaml 的交互逻辑
    /// </summary>
    public partial class WinSelector : Window
    {
        public WinSelector()
        {
        }
    }
}

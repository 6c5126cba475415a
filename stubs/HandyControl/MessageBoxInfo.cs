// Stands in for HandyControl's MessageBoxInfo: what a message box shows.
using System.Windows;

namespace HandyControl.Data
{
    public class MessageBoxInfo
    {
        public string Message { get; set; }

        public string Caption { get; set; }

        public MessageBoxButton Button { get; set; }

        public string IconKey { get; set; }

        public string IconBrushKey { get; set; }
    }
}

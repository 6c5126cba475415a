/*
 * Base for handlers that raise PropertyChanged; OnPropertyChanged uses the calling member's name
 * when called without an argument.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LogoMaker.DESKTOP.Handlers
{
    public abstract class BaseHandler : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

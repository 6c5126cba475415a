/*
 * Gives derived handlers a shared property-change notification: OnPropertyChanged raises
 * PropertyChanged, and CallerMemberName fills in the calling property's name when none is passed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PosterProduction.Handlers
{
    public abstract class BaseHandler : INotifyPropertyChanged
    {
        /// <summary>
        /// PropertyChanged;
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// OnPropertyChanged;
        /// </summary>
        /// <param name="propertyName"></param>
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional invoke does nothing when no one is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

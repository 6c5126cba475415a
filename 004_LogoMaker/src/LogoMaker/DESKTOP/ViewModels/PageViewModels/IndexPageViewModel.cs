/*
 * Empty view model for the index page, holding no state or commands.
 */
using GalaSoft.MvvmLight;

namespace LogoMaker.DESKTOP.ViewModels.PageViewModels
{
    public class IndexPageViewModel : ViewModelBase
    {
        public IndexPageViewModel()
        {


        }
    }
}

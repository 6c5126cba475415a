using GalaSoft.MvvmLight;

namespace LogoMaker.DESKTOP.ViewModels.ControlViewModels
{
    /// <summary>
    /// 用户作品控件ViewModel
    /// </summary>
    public class UsersControlViewModel : ViewModelBase
    {
    }
}

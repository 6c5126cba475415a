/*
 * Holds the start-screen view model, whose single command resets the shared content-page view
 * model to an empty drawing and then navigates the frame to the content page. The file also holds
 * a small font description type.
 */
using Common.Utilities.Handlers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using PosterProduction.DrawTools;
using PosterProduction.ViewModels.ControlViewModels;
using PosterProduction.Views.Pages;

namespace PosterProduction.ViewModels.PageViewModels
{
    /// <summary>
    /// A plain pair of a description and a font name, with no behaviour.
    /// </summary>
    public class ContentFontFamily
    {
        public string Describe { get; set; }
        public string FontName { get; set; }
    }

    public class IndexPageViewModel : ViewModelBase
    {
        private readonly FrameNavigateHandler frameNavigate;
        public RelayCommand StartDesignCommand { get; private set; }
        private readonly ContentPageViewModel _cvpm;

        public IndexPageViewModel(FrameNavigateHandler frameNavigateHandler, ContentPageViewModel contentPageViewModel)
        {
            frameNavigate = frameNavigateHandler;
            _cvpm = contentPageViewModel;
            StartDesignCommand = new RelayCommand(StartDesign);
        }
        /// <summary>
        /// InitEmptyDraw runs before navigation, on the same ContentPageViewModel instance passed
        /// in, so ContentPage opens on a blank drawing.
        /// </summary>
        private void StartDesign()
        {
            _cvpm.InitEmptyDraw();
            frameNavigate.NavigateTo(nameof(ContentPage));
        }
    }
}

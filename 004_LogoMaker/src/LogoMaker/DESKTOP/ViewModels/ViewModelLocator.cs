/*
 * Registers the view models, the handlers and a configured navigation handler in MvvmLight's
 * SimpleIoc default container, and exposes each one as a property that XAML bindings can read.
 * SimpleIoc builds an instance on the first request and returns that same instance afterwards.
 * Constructor parameters are filled from the container too, so a registered type's dependencies
 * get the very instances these properties return. Every type requested through a property or a
 * constructor must be registered here, before the first request.
 */
using GalaSoft.MvvmLight.Ioc;
using LogoMaker.DESKTOP.Handlers;
using LogoMaker.DESKTOP.ViewModels.ControlViewModels;
using LogoMaker.DESKTOP.ViewModels.PageViewModels;
using Common.Utilities.Handlers;

namespace LogoMaker.DESKTOP.ViewModels
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            SimpleIoc.Default.Register<MainWindowViewModel>();
            // Its constructor takes ContentPageViewModel, so both share the single content page
            // instance that ContentPageViewModel returns.
            SimpleIoc.Default.Register<LayerItemCommonViewModel>();
            SimpleIoc.Default.Register<IndexPageViewModel>();
            SimpleIoc.Default.Register<ContentPageViewModel>();

            SimpleIoc.Default.Register<IndexControlViewModel>();
            SimpleIoc.Default.Register<UsersControlViewModel>();
            SimpleIoc.Default.Register<ContentLeftMenuControlViewModel>();




            // The factory hands out the existing static SettingHandler.Instance, so code that uses
            // the container and code that uses the static property share one object, the one
            // MainWindowViewModel subscribes to.
            SimpleIoc.Default.Register(() => SettingHandler.Instance);
            SimpleIoc.Default.Register<ProductHandler>();
            SimpleIoc.Default.Register<LinkHandler>();
            SimpleIoc.Default.Register<InteractiveDialogViewModel>();


            // Runs on the first request for FrameNavigateHandler. The keys configured here are the
            // strings that NavigateTo receives, for example "IndexPage" from MainWindowViewModel,
            // and each maps to a relative page URI.
            SimpleIoc.Default.Register(() =>
            {
                FrameNavigateHandler handler = new FrameNavigateHandler("MainWindowFrame");

                handler.Configure("IndexPage", new System.Uri("../Views/Pages/IndexPage.xaml", System.UriKind.Relative));
                handler.Configure("ContentPage", new System.Uri("../Views/Pages/ContentPage.xaml", System.UriKind.Relative));
                handler.Configure("SettingPage", new System.Uri("../Views/Pages/SettingPage.xaml", System.UriKind.Relative));

                return handler;
            });
        }

        /// <summary>
        /// Each read asks the container; the first read builds the view model and its dependencies,
        /// and later reads return the same object.
        /// </summary>
        public MainWindowViewModel MainWindowViewModel => SimpleIoc.Default.GetInstance<MainWindowViewModel>();

        public LayerItemCommonViewModel LayerItemCommonViewModel => SimpleIoc.Default.GetInstance<LayerItemCommonViewModel>();


        public FrameNavigateHandler FrameNavigateHandler => SimpleIoc.Default.GetInstance<FrameNavigateHandler>();

        public IndexPageViewModel IndexPageViewModel => SimpleIoc.Default.GetInstance<IndexPageViewModel>();

        public ContentPageViewModel ContentPageViewModel => SimpleIoc.Default.GetInstance<ContentPageViewModel>();



        public IndexControlViewModel IndexControlViewModel => SimpleIoc.Default.GetInstance<IndexControlViewModel>();

        public UsersControlViewModel UsersControlViewModel => SimpleIoc.Default.GetInstance<UsersControlViewModel>();

        public ContentLeftMenuControlViewModel ContentLeftMenuControlViewModel => SimpleIoc.Default.GetInstance<ContentLeftMenuControlViewModel>();



        public SettingHandler SettingHandler => SimpleIoc.Default.GetInstance<SettingHandler>();
        public ProductHandler ProductHandler => SimpleIoc.Default.GetInstance<ProductHandler>();

        public LinkHandler LinkHandler => SimpleIoc.Default.GetInstance<LinkHandler>();

        public InteractiveDialogViewModel InteractiveDialogViewModel => SimpleIoc.Default.GetInstance<InteractiveDialogViewModel>();


    }
}

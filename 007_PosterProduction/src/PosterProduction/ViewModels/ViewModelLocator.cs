/*
 * Sets up the application's inversion-of-control container and exposes each registered view model
 * and handler as a property for XAML bindings. The constructor registers all the types before any
 * property can be read. SimpleIoc then builds each object on first request, fills constructor
 * parameters such as MainWindowViewModel's navigation and setting handlers from the same
 * container, and returns that cached instance on later requests. Because of this sharing, the
 * ContentPageViewModel injected into LayerItemCommonViewModel is the same one bound through the
 * ContentPageViewModel property, so deletions made there show on the content page.
 */
using System;
using System.Windows;
using Common.Utilities.Handlers;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using PosterProduction.Handlers;
using PosterProduction.ViewModels.ControlViewModels;
using PosterProduction.ViewModels.PageViewModels;
using PosterProduction.Views.Controls;
using PosterProduction.Views.Pages;

namespace PosterProduction.ViewModels
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// <para>
    /// See http://www.mvvmlight.net/doc/viewmodellocator.cshtml
    /// </para>
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {

            SimpleIoc.Default.Register<MainWindowViewModel>();
            SimpleIoc.Default.Register<LayerItemCommonViewModel>();
            SimpleIoc.Default.Register<IndexPageViewModel>();
            SimpleIoc.Default.Register<ContentPageViewModel>();
            SimpleIoc.Default.Register<IndexControlViewModel>();
            SimpleIoc.Default.Register<UsersControlViewModel>();
            SimpleIoc.Default.Register<ContentLeftMenuControlViewModel>();
            SimpleIoc.Default.Register<InteractiveDialogViewModel>();
            // The factory hands back the existing singleton, so the container and any code that
            // uses SettingHandler.Instance share one object.
            SimpleIoc.Default.Register(() =>
            {
                return SettingHandler.Instance;
            });
            SimpleIoc.Default.Register<ProductHandler>();
            SimpleIoc.Default.Register<LinkHandler>();
            // Builds the navigation handler for the frame named MainWindowFrame and maps the page
            // keys that callers pass to NavigateTo, such as "IndexPage" in MainWindowViewModel,
            // onto their XAML page URIs.
            SimpleIoc.Default.Register<FrameNavigateHandler>(() =>
            {
                var frameNavigateHandler = new FrameNavigateHandler("MainWindowFrame");

                frameNavigateHandler.Configure("IndexPage", new Uri("../Views/Pages/IndexPage.xaml", UriKind.Relative));
                frameNavigateHandler.Configure("ContentPage", new Uri("../Views/Pages/ContentPage.xaml", UriKind.Relative));
                frameNavigateHandler.Configure("SettingPage", new Uri("../Views/Pages/SettingPage.xaml", UriKind.Relative));
                return frameNavigateHandler;
            });

        }

        /// <summary>
        /// Each property asks the container on every read instead of storing the result; repeated
        /// reads give back the cached instance for that type.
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

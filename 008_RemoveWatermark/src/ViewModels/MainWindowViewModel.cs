/*
 * Acts as the routing screen of the main window: it owns the RoutingState, registers itself and
 * the page views in a Splat resolver, and starts on an ImageViewModel page. IsImg and IsVideo are
 * nullable flags kept in step with navigation by a subscription to the current view model, and
 * NavigateCommand changes pages or flags from a string key.
 */
using System;
using System.Reactive;
using ReactiveUI;
using Splat;
using RemoveWatermark.Views;


namespace RemoveWatermark.ViewModels
{
    public class MainWindowViewModel : ReactiveObject, IScreen
    {

        public RoutingState Router { get; private set; }

        private bool? isImg = true;
        private bool? isVideo = false;

        public MainWindowViewModel(IMutableDependencyResolver dependencyResolver = null, RoutingState testRouter = null)
        {
            Router = testRouter ?? new RoutingState();

            // Use the 'Locator.CurrentMutable' singleton as a default
            // dependency resolver
            if (dependencyResolver == null)
            {
                dependencyResolver = Locator.CurrentMutable;
            }
            // Registration must come before the first navigation so that the view locator can
            // already resolve a view for ImageViewModel when the router shows it.
            RegisterParts(dependencyResolver);
            Router.Navigate.Execute(new ImageViewModel(this));
            this.Router.CurrentViewModel
                .Subscribe(x =>
                {
                    // Any page other than the image and video views clears IsImg; IsVideo is
                    // cleared on every page change, including those two.
                    if (x.UrlPathSegment != "ImageView" && x.UrlPathSegment != "VideoView")
                    {
                        IsImg = false;
                    }

                    IsVideo = false;

                });
        }

        private void RegisterParts(IMutableDependencyResolver dependencyResolver)
        {
            //将 MainWindowViewModel 实例 容器托管起来
            dependencyResolver.RegisterConstant(this, typeof(IScreen));

            //注册程序中所有需要容器托管的实例。。。。
            dependencyResolver.Register(() => new ImageView(), typeof(IViewFor<ImageViewModel>));
            dependencyResolver.Register(() => new VideoView(), typeof(IViewFor<VideoViewModel>));
            dependencyResolver.Register(() => new FeedbackView(), typeof(IViewFor<FeedbackViewModel>));
            dependencyResolver.Register(() => new HistoryView(), typeof(IViewFor<HistoryViewModel>));
        }


        public bool? IsImg
        {
            get { return isImg; }
            set { this.RaiseAndSetIfChanged(ref isImg, value); }
        }

        public bool? IsVideo
        {
            get { return isVideo; }
            set { this.RaiseAndSetIfChanged(ref isVideo, value); }
        }

        /// <summary>
        /// The expression body builds a new command each time the property is read.
        /// </summary>
        public ReactiveCommand<string, Unit> NavigateCommand => ReactiveCommand.Create<string>(x =>
        {
            MyNavigate(x);
        });

        private void MyNavigate(string x)
        {
            if (x == "img")
            {
                // Reuses an ImageViewModel already on the navigation stack, keeping its state, and
                // creates one only when none is found.
                var res = Router.FindViewModelInStack<ImageViewModel>();
                if (res == null)
                {
                    res = new ImageViewModel(this);
                }
                Router.Navigate.Execute(res);
            }
            else if (x == "video")
            {
                IsVideo = true;
                isImg = false;
            }
        }
    }
}

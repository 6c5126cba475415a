// Stand-in for ReactiveUI.Wpf: activates a view while it is loaded.
using System;
using System.Reactive.Linq;
using System.Windows;

namespace ReactiveUI.Wpf
{
    /// <summary>
    /// A FrameworkElement is active from its Loaded event until its Unloaded event.
    /// </summary>
    public class ActivationForViewFetcher : IActivationForViewFetcher
    {
        public int GetAffinityForView(Type view) => typeof(FrameworkElement).IsAssignableFrom(view) ? 10 : 0;

        public IObservable<bool> GetActivationForView(IActivatableView view)
        {
            if (view is not FrameworkElement fe)
            {
                return Observable.Return(false);
            }
            var loaded = Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => fe.Loaded += h, h => fe.Loaded -= h).Select(_ => true);
            var unloaded = Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => fe.Unloaded += h, h => fe.Unloaded -= h).Select(_ => false);
            return Observable.Defer(() => Observable.Return(fe.IsLoaded)).Concat(loaded.Merge(unloaded)).DistinctUntilChanged();
        }
    }
}

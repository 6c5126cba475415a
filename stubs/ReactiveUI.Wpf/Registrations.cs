// Stand-in for ReactiveUI.Wpf: what ReactiveUI registers for WPF when it starts.
using System;
using System.Reactive.Concurrency;
using System.Windows;
using System.Windows.Threading;

namespace ReactiveUI.Wpf
{
    /// <summary>
    /// Found by ReactiveUI by name at start-up: view activation, dependency-property observation
    /// and the dispatcher as the main-thread scheduler.
    /// </summary>
    public class Registrations : IWantsToRegisterStuff
    {
        public void Register(Action<Func<object>, Type> registerFunction)
        {
            registerFunction(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
            registerFunction(() => new DependencyObjectObservableForProperty(), typeof(ICreatesObservableForProperty));
            var dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
            RxApp.MainThreadScheduler = new SynchronizationContextScheduler(new DispatcherSynchronizationContext(dispatcher), false);
        }
    }
}

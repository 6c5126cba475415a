// Stand-in for ReactiveUI.Wpf: shows the view of the router's current view model.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://reactiveui.net", "ReactiveUI")]

namespace ReactiveUI
{
    public class RoutedViewHost : ContentControl
    {
        public static readonly DependencyProperty RouterProperty =
            DependencyProperty.Register(nameof(Router), typeof(RoutingState), typeof(RoutedViewHost), new PropertyMetadata(null, OnRouterChanged));

        private IDisposable subscription;

        public RoutingState Router
        {
            get => (RoutingState)GetValue(RouterProperty);
            set => SetValue(RouterProperty, value);
        }

        private static void OnRouterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var host = (RoutedViewHost)d;
            host.subscription?.Dispose();
            host.subscription = (e.NewValue as RoutingState)?.CurrentViewModel.Subscribe(host.Show);
        }

        private void Show(IRoutableViewModel viewModel)
        {
            // A null view model clears Content here; ReactiveUI's host shows DefaultContent
            // instead.
            if (viewModel == null)
            {
                Content = null;
                return;
            }
            var view = ViewLocator.Current.ResolveView(viewModel) ?? throw new InvalidOperationException("No view registered for " + viewModel.GetType().FullName);
            view.ViewModel = viewModel;
            Content = view;
        }
    }
}

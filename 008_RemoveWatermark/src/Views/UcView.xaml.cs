/*
 * A WPF user control that meets ReactiveUI's view contract, holding its view model in a dependency
 * property so XAML bindings and ReactiveUI can both see it.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using RemoveWatermark.ViewModels;

namespace RemoveWatermark.Views
{
    public partial class UcView : UserControl, IViewFor<UcViewModel>
    {
        /// <summary>
        /// Because ViewModel is a dependency property, WPF tracks its changes for bindings.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(UcViewModel), typeof(UcView));

        public UcView()
        {
            InitializeComponent();
        }

        public UcViewModel ViewModel
        {
            get => (UcViewModel) GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // Through the untyped interface, a null passes through, but any object that isn't a
            // UcViewModel throws InvalidCastException.
            set => ViewModel = (UcViewModel) value;
        }
    }
}

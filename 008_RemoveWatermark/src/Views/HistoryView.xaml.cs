using System;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using RemoveWatermark.ViewModels;

namespace RemoveWatermark.Views
{
	/// <summary>
	/// Interaction logic for HistoryView.xaml
	/// </summary>
	public partial class HistoryView : UserControl, IViewFor<HistoryViewModel>, IActivatableView
	{
		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register("ViewModel", typeof(HistoryViewModel), typeof(HistoryView));

		public HistoryView()
		{
			InitializeComponent();

			this.WhenActivated(
				d =>
				{
					d(this
						.WhenAnyValue(x => x.ViewModel)
						.BindTo(this, x => x.DataContext));
					// Bound on each activation, so the lists read ViewModel as it was at that
					// moment; the bindings registered through d last until deactivation.
					d(this.OneWayBind(ViewModel, v => v.ImgHistorys, v => v.list.ItemsSource));
					d(this.OneWayBind(ViewModel, v => v.VideoHistorys, v => v.vlist.ItemsSource));
					// Enables btnClearAll from ClearAllCmd's CanExecute and runs the command on
					// click.
					d(this.BindCommand(
					ViewModel,
					viewModel => viewModel.ClearAllCmd,
					view => view.btnClearAll));
				}
			);
		}

		public HistoryViewModel ViewModel
		{
			get { return (HistoryViewModel)GetValue(ViewModelProperty); }
			set { SetValue(ViewModelProperty, value); }
		}

		object IViewFor.ViewModel
		{
			get { return ViewModel; }
			set { ViewModel = (HistoryViewModel)value; }
		}
	}
}

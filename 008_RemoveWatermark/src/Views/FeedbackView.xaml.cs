/*
 * Holds a FeedbackViewModel in a WPF dependency property. On the first activation it mirrors that
 * view model into DataContext, so the markup's bindings resolve against it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using RemoveWatermark.ViewModels;

namespace RemoveWatermark.Views
{
	/// <summary>
	/// Interaction logic for FeedbackView.xaml
	/// </summary>
	public partial class FeedbackView : UserControl, IViewFor<FeedbackViewModel>, IActivatableView
	{
		public static readonly DependencyProperty ViewModelProperty =
			DependencyProperty.Register("ViewModel", typeof(FeedbackViewModel), typeof(FeedbackView));

		public FeedbackView()
		{
			InitializeComponent();

			IDisposable whenActivatedSubscription = null;

			whenActivatedSubscription = this.WhenActivated(
				d =>
				{
					d(this
						 .WhenAnyValue(x => x.ViewModel)
						 .BindTo(this, x => x.DataContext));
					// Disposing the WhenActivated registration from inside its own callback makes
					// this block run only on the first activation; later activations set up
					// nothing new.
					whenActivatedSubscription.Dispose();
				}
			);
		}

		public FeedbackViewModel ViewModel
		{
			get { return (FeedbackViewModel)GetValue(ViewModelProperty); }
			set { SetValue(ViewModelProperty, value); }
		}

		object IViewFor.ViewModel
		{
			get { return ViewModel; }
			set { ViewModel = (FeedbackViewModel)value; }
		}
	}
}

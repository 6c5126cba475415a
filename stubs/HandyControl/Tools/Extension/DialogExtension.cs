// Stands in for HandyControl's DialogExtension: reaches a dialog's view model and awaits its result.
using System;
using System.Threading.Tasks;
using System.Windows;
using HandyControl.Controls;

namespace HandyControl.Tools.Extension
{
    public static class DialogExtension
    {
        public static Dialog Initialize<TViewModel>(this Dialog dialog, Action<TViewModel> configure)
        {
            configure?.Invoke(dialog.GetViewModel<TViewModel>());
            return dialog;
        }

        /// <summary>
        /// The view model's CloseAction closes the dialog; the task then completes with its Result.
        /// </summary>
        public static Task<TResult> GetResultAsync<TResult>(this Dialog dialog)
        {
            var viewModel = dialog.GetViewModel<IDialogResultable<TResult>>();
            var completion = new TaskCompletionSource<TResult>();
            if (dialog.IsClosed)
            {
                completion.SetResult(viewModel.Result);
                return completion.Task;
            }
            dialog.Closed += (s, e) => completion.TrySetResult(viewModel.Result);
            viewModel.CloseAction = dialog.Close;
            return completion.Task;
        }

        /// <summary>
        /// The view model is the DataContext of the dialog's content.
        /// </summary>
        public static TViewModel GetViewModel<TViewModel>(this Dialog dialog)
        {
            if (dialog.Content is FrameworkElement element && element.DataContext is TViewModel viewModel)
            {
                return viewModel;
            }
            throw new InvalidOperationException($"The dialog's content has no DataContext of type {typeof(TViewModel).Name}.");
        }
    }
}

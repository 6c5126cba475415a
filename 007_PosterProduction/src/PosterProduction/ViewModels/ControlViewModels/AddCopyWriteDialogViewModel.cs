/*
 * Backs the dialog for typing a new copywriting text. The bound Content is copied into Result only
 * on confirm, and both buttons then call CloseAction, so a cancelled dialog leaves Result unset.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using HandyControl.Tools.Extension;
using System;

namespace PosterProduction.ViewModels.ControlViewModels
{
    public class AddCopyWriteDialogViewModel : ViewModelBase, IDialogResultable<string>
    {
        private string content;
        public string Content { get => content; set { content = value; RaisePropertyChanged(nameof(Content)); } }

        private string _result;
        public string Result { get => _result; set { _result = value; RaisePropertyChanged(nameof(Result)); } }

        /// <summary>
        /// CloseAction is assigned by whoever hosts the dialog; if it was never set, the buttons
        /// close nothing.
        /// </summary>
        public Action CloseAction { get; set; }
        public RelayCommand ConfirmButtonClickedCommand { get; private set; }
        public RelayCommand CancelButtonClickedCommand { get; private set; }

        public AddCopyWriteDialogViewModel()
        {
            ConfirmButtonClickedCommand = new Lazy<RelayCommand>(() => new RelayCommand(ConfirmButtonClicked)).Value;
            CancelButtonClickedCommand = new Lazy<RelayCommand>(() => new RelayCommand(CancelButtonClicked)).Value;
        }

        private void ConfirmButtonClicked()
        {
            // Result is the value handed back to the caller, which treats a null or empty string
            // as nothing added.
            Result = Content;
            CloseAction?.Invoke();
        }

        private void CancelButtonClicked()
        {
            CloseAction?.Invoke();
        }
    }
}

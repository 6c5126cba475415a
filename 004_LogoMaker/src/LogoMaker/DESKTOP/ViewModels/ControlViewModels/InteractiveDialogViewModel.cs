/*
 * Backs a HandyControl dialog: callers fill Title, TipMessage, InteractionType or
 * InteractiveContentUri, and the dialog hands back an InteractiveDialogResultModel through Result.
 * Confirm stores true with the values read from the dialog's child controls, Cancel stores false
 * with no values, and each then calls CloseAction if one was set.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using HandyControl.Tools.Extension;
using LogoMaker.DESKTOP.Enums;
using LogoMaker.DESKTOP.Views.Controls;
using static LogoMaker.DESKTOP.Views.Controls.InteractiveDialog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common.Utilities.Handlers;
using System.Windows.Controls;

namespace LogoMaker.DESKTOP.ViewModels.ControlViewModels
{
    public class InteractiveDialogViewModel : ViewModelBase, IDialogResultable<InteractiveDialogResultModel>
    {
        #region field
        private InteractiveDialogResultModel _result;

        private InteractionTypes _interactionType;
        private string _title;
        private string _tipMessage;
        private Uri _interactiveContentUri;
        #endregion

        #region property
        public InteractiveDialogResultModel Result { get => _result; set { _result = value; RaisePropertyChanged(nameof(Result)); } }

        public Action CloseAction { get; set; }

        public InteractionTypes InteractionType { get => _interactionType; set { _interactionType = value; RaisePropertyChanged(nameof(InteractionType)); } }

        public RelayCommand<DependencyObject> ConfirmButtonClickedCommand { get; private set; }

        public RelayCommand CancelButtonClickedCommand { get; private set; }

        public string Title { get => _title; set { _title = value; RaisePropertyChanged(nameof(Title)); } }

        public string TipMessage { get => _tipMessage; set { _tipMessage = value; RaisePropertyChanged(nameof(TipMessage)); } }

        public Uri InteractiveContentUri { get => _interactiveContentUri; set { _interactiveContentUri = value; RaisePropertyChanged(nameof(InteractiveContentUri)); } }
        #endregion

        #region get
        /// <summary>
        /// Reads values from what ControlHandler.GetAllChildrensByDepth returns at depth 2,
        /// matching exact runtime type names, so a subclass of TextBox or CheckBox is skipped. A
        /// TextBox holding "abc" followed by a checked CheckBox gives ["abc", true]. No children
        /// gives null, and children that all fail to match give an empty array.
        /// </summary>
        private object[] GetParameter(DependencyObject dependencyObject)
        {
            List<object> list = null;
            var collections = ControlHandler.GetAllChildrensByDepth(dependencyObject, 2);
            if (collections.Count() > 0)
            {
                list = new List<object>();
                foreach (var item in collections)
                {
                    // A null item gives an empty name and matches no case.
                    switch (item?.GetType()?.Name ?? "")
                    {
                        case nameof(TextBox):
                            var textbox = item as TextBox;
                            if (textbox == null)
                                break;
                            list.Add(textbox.Text);
                            break;
                        case nameof(FolderSelectControl):
                            var selectFolderControl = item as FolderSelectControl;
                            if (selectFolderControl == null)
                                break;
                            list.Add(selectFolderControl.FilePath);
                            break;
                        case nameof(CheckBox):
                            var checkbox = item as CheckBox;
                            if (checkbox != null)
                                list.Add(checkbox.IsChecked);
                            break;
                    }
                }
            }
            return list?.ToArray();
        }
        #endregion

        public InteractiveDialogViewModel()
        {
            // Lazy's Value is read at once, so both commands are created in the constructor.
            ConfirmButtonClickedCommand = new Lazy<RelayCommand<DependencyObject>>(() =>
            {
                return new RelayCommand<DependencyObject>(ConfirmButtonClicked);
            }).Value;
            CancelButtonClickedCommand = new Lazy<RelayCommand>(() => 
            {
                return new RelayCommand(CancelButtonClicked);
            }).Value;
        }

        private void ConfirmButtonClicked(DependencyObject dependencyObject)
        {
            // Result is assigned before CloseAction runs, so the result is already in place when
            // the dialog closes.
            Result = new InteractiveDialogResultModel(true, GetParameter(dependencyObject));
            CloseAction?.Invoke();
        }

        private void CancelButtonClicked()
        {
            // Cancel always carries null parameters, so readers must not expect an array here.
            Result = new InteractiveDialogResultModel(false, null);
            CloseAction?.Invoke();
        }
    }
}

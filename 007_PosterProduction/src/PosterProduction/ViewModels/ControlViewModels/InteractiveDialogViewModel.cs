/*
 * Backs an interactive dialog and exposes its outcome through IDialogResultable, so a caller
 * awaiting the dialog gets the Result object. Title, TipMessage, InteractionType and
 * InteractiveContentUri are set by the caller to shape the dialog, and each one notifies on
 * change. Confirm gathers values from input controls found under the element passed to the command
 * and pairs them with true. Cancel pairs false with null. Both set Result first and then invoke
 * CloseAction if one is set.
 */
using Common.Utilities.Handlers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using HandyControl.Tools.Extension;
using PosterProduction.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PosterProduction.ViewModels.ControlViewModels
{
    public class InteractiveDialogViewModel : ViewModelBase, IDialogResultable<Views.Controls.InteractiveDialog.InteractiveDialogResultModel>
    {
        private Views.Controls.InteractiveDialog.InteractiveDialogResultModel _result;
        public Views.Controls.InteractiveDialog.InteractiveDialogResultModel Result
        {
            get { return _result; }
            set { _result = value; RaisePropertyChanged(() => Result); }
        }
        /// <summary>
        /// May be null. It is always called after Result is assigned, so whoever closes the dialog
        /// can already read the outcome.
        /// </summary>
        public Action CloseAction { get; set; }
        private InteractionTypes _interactionType;
        public InteractionTypes InteractionType { get { return _interactionType; } set { _interactionType = value; RaisePropertyChanged(() => InteractionType); } }
        public RelayCommand<DependencyObject> ConfirmButtonClickedCommand { get; private set; }
        public RelayCommand CancelButtonClickedCommand { get; private set; }
        private string _title;
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get { return _title; } set { _title = value; RaisePropertyChanged(() => Title); } }
        private string _tipMessage;
        /// <summary>
        /// 提示信息
        /// </summary>
        public string TipMessage { get { return _tipMessage; } set { _tipMessage = value; RaisePropertyChanged(() => TipMessage); } }
        private Uri _interactiveContentUri;
        public Uri InteractiveContentUri { get { return _interactiveContentUri; } set { _interactiveContentUri = value; RaisePropertyChanged(() => InteractiveContentUri); } }

        /// <summary>
        /// 获取传入的控件参数
        /// </summary>
        /// <param name="dependencyObject"></param>
        private object[] GetParameter(DependencyObject dependencyObject)
        {
            // Returns null, not an empty array, when no children come back. Values keep the order
            // of the child list: TextBox text as a string, FolderSelectControl.FilePath, and
            // CheckBox.IsChecked as a nullable bool (null when indeterminate). For example, a
            // TextBox holding "a" followed by a ticked CheckBox gives ["a", true].
            List<object> list = null;
            List<DependencyObject> objs = ControlHandler.GetAllChildrensByDepth(dependencyObject, 2);
            if (objs?.Count() > 0)
            {
                list = new List<object>();
                foreach (var item in objs)
                {
                    // Children are matched by their exact runtime type name before the type test,
                    // so a derived control with another class name is skipped. Any other control
                    // type contributes nothing.
                    string controlName = (item?.GetType()?.Name) ?? "";
                    switch (controlName)
                    {
                        case "TextBox":
                            if (item is TextBox textBox)
                            {
                                list.Add(textBox.Text);
                            }
                            break;
                        case "FolderSelectControl":
                            if (item is Views.Controls.FolderSelectControl folderSelectControl)
                            {
                                list.Add(folderSelectControl.FilePath);
                            }
                            break;
                        case "CheckBox":
                            if (item is CheckBox checkBox)
                            {
                                list.Add(checkBox.IsChecked);
                            }
                            break;
                    }
                }
            }
            return list?.ToArray();
        }
        public InteractiveDialogViewModel()
        {
            // Calling Value straight away makes the Lazy wrapper build both commands during
            // construction.
            this.ConfirmButtonClickedCommand = new Lazy<RelayCommand<DependencyObject>>(() => new RelayCommand<DependencyObject>(ConfirmButtonClicked)).Value;
            this.CancelButtonClickedCommand = new Lazy<RelayCommand>(() => new RelayCommand(CancelButtonClicked)).Value;
        }
        private void ConfirmButtonClicked(DependencyObject dependencyObject)
        {
            // The parameter array may be null if the passed element has no children.
            Result = new Views.Controls.InteractiveDialog.InteractiveDialogResultModel(true, GetParameter(dependencyObject));
            CloseAction?.Invoke();
        }
        private void CancelButtonClicked()
        {
            Result = new Views.Controls.InteractiveDialog.InteractiveDialogResultModel(false, null);
            CloseAction?.Invoke();
        }
    }
}

/*
 * Holds view-model state shared by layer items: the font sizes and installed font families that
 * layer editors bind to, and a delete command that asks for confirmation before it removes a layer
 * from the content page. The constructor fills the size list, starts loading the fonts and wires
 * the command. A delete request opens a dialog, and a continuation on its result decides whether
 * the item leaves the page's layer collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Text;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using PosterProduction.Enums;
using PosterProduction.Models;
using PosterProduction.ViewModels.ControlViewModels;
using PosterProduction.ViewModels.PageViewModels;
using PosterProduction.Views.Controls;
using static PosterProduction.Views.Controls.InteractiveDialog;

namespace PosterProduction.ViewModels
{
    public class LayerItemCommonViewModel : ViewModelBase
    {
        /// <summary>
        /// Injected page view model whose LayerDataObservableCollection is the list that deletions
        /// act on.
        /// </summary>
        private readonly ContentPageViewModel _contentPageViewModel;

        public RelayCommand<ILayerItem> LayerItemDeleteCommand { get; private set; }

        public ObservableCollection<int> FontSizeCollection { get; private set; } = new ObservableCollection<int>();

        public ObservableCollection<FontFamily> FontfamilyCollection { get; private set; } = new ObservableCollection<FontFamily>();


        public LayerItemCommonViewModel(ContentPageViewModel contentPageViewModel)
        {
            _contentPageViewModel = contentPageViewModel;

            FontSizeCollection?.Clear();
            {
                const int number = 24;
                // Adds 49 sizes starting at 24, so the list holds 24 through 72 inclusive, since
                // 24 + 49 = 73 is the first value left out.
                for (var i = number; i < number + 49; i++) FontSizeCollection.Add(i);

            }
            RaisePropertyChanged("FontSizeCollection");

            InitFontCollectionAsync();

            LayerItemDeleteCommand = new RelayCommand<ILayerItem>(LayerItemDelete);
        }

        public void LayerItemDelete(ILayerItem targetItem)
        {
            ShowInteractiveDialog(targetItem);
        }


        /// <summary>
        /// async void because the command calls it without awaiting it; a null item returns before
        /// any dialog is shown.
        /// </summary>
        private async void ShowInteractiveDialog(ILayerItem targetItem)
        {
            if (targetItem == null)
            {
                return;
            }


            await Dialog
                .Show<InteractiveDialog>()
                .Initialize<InteractiveDialogViewModel>(vm =>
                {
                    vm.Title = Application.Current.Resources["ContentPage_DeleteButton_Content_Tip_Text"].ToString();
                    vm.TipMessage = null;
                    vm.InteractionType = InteractionTypes.MessageTip;
                })
                .GetResultAsync<InteractiveDialogResultModel>().ContinueWith(
                result =>
                {
                    // Only an explicit true from the dialog goes on to remove the item; false or
                    // no value is treated as cancel.
                    if (!(result?.Result.DialogResult ?? false))
                    {
                        return;
                    }

                    // The Contains check skips an item that is no longer in the collection, for
                    // example one removed while the dialog was open.
                    if (_contentPageViewModel.LayerDataObservableCollection.Contains(targetItem))
                    {
                        // The continuation is not bound to the UI thread, so the removal goes
                        // through the dispatcher, because a bound ObservableCollection must be
                        // changed on the thread that owns it.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            _contentPageViewModel.LayerDataObservableCollection.Remove(targetItem);
                        });
                    }
                });
        }

        private async void InitFontCollectionAsync()
        {
            await Task.Run(() =>
            {
                // The work is sent straight back onto the UI thread, where the bound collection
                // and its change notifications belong.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    FontfamilyCollection?.Clear();

                    System.Drawing.Text.InstalledFontCollection fonts = new System.Drawing.Text.InstalledFontCollection();
                    // This replaces the collection instance instead of filling the old one, so the
                    // explicit RaisePropertyChanged below is what makes bindings pick up the new
                    // list of System.Drawing font families.
                    FontfamilyCollection = new ObservableCollection<FontFamily>(fonts.Families);
                    RaisePropertyChanged("FontfamilyCollection");
                });
            });
        }
    }
}

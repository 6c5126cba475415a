/*
 * Provides the font sizes and installed font families that layer editing binds to, plus a command
 * that deletes a layer once the user confirms it. The constructor fills the size list right away,
 * starts loading fonts on a worker thread without waiting, and creates the command. A delete
 * request goes from LayerItemDelete to ShowInteractiveDialog, and on a true dialog result the item
 * is removed, on the UI thread, from the layer collection owned by the injected
 * ContentPageViewModel.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using LogoMaker.DESKTOP.Enums;
using LogoMaker.DESKTOP.Models;
using LogoMaker.DESKTOP.Properties;
using LogoMaker.DESKTOP.ViewModels.ControlViewModels;
using LogoMaker.DESKTOP.ViewModels.PageViewModels;
using LogoMaker.DESKTOP.Views.Controls;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Text;
using System.Threading.Tasks;
using System.Windows;
using Common.Utilities.Handlers;
using HandyControl.Controls;
using HandyControl.Tools.Extension;

namespace LogoMaker.DESKTOP.ViewModels
{
    /// <summary>
    /// 图层项通用ViewModel
    /// </summary>
    public class LayerItemCommonViewModel : ViewModelBase
    {

        #region 字段
        /// <summary>
        /// 字体字号集合
        /// </summary>
        public ObservableCollection<int> FontSizeCollection { get; private set; } = new ObservableCollection<int>();

        /// <summary>
        /// 字体名称集合
        /// </summary>
        public ObservableCollection<FontFamily> FontfamilyCollection { get; private set; } = new ObservableCollection<FontFamily>();


        /// <summary>
        /// 删除该图层项命令
        /// </summary>
        public RelayCommand<ILayerItem> LayerItemDeleteCommand { get; private set; }

        /// <summary>
        /// 内容页ViewModel
        /// </summary>
        private ContentPageViewModel _contentPageViewModel = null;


        #endregion

        #region 构造函数
        /// <summary>
        /// 构造
        /// </summary>
        public LayerItemCommonViewModel(ContentPageViewModel contentPageViewModel)
        {
            // Kept so deletion can reach LayerDataObservableCollection, the layer collection that
            // belongs to the content page.
            _contentPageViewModel = contentPageViewModel;

            //初始化字体集合
            FontSizeCollection?.Clear();

            // Adds 24 through 72 inclusive, 49 sizes: each value is added and then incremented,
            // and the loop stops when i reaches 73.
            for (int i = 24; i < 73;)
            {
                FontSizeCollection.Add(i++);
            }

            RaisePropertyChanged(nameof(FontSizeCollection));

            //初始化字体类型集合
            InitFontCollectionAsync();

            //命令初始化
            LayerItemDeleteCommand = new RelayCommand<ILayerItem>(LayerItemDelete);
        }


        #endregion

        #region 方法

        /// <summary>
        /// 删除该图层项方法
        /// </summary>
        /// <param name="targetItem">对应ViewModel</param>
        public void LayerItemDelete(ILayerItem targetItem)
        {
            // ShowInteractiveDialog is async void, so this returns before the user answers and the
            // command gets no result back.
            ShowInteractiveDialog(targetItem);
        }

        private async void ShowInteractiveDialog(ILayerItem targetItem)
        {
            // A null command parameter shows no dialog and changes nothing.
            if(targetItem != null)
            {
                await Dialog.Show<InteractiveDialog>()
                    .Initialize<InteractiveDialogViewModel>(vm =>
                    {
                        vm.Title = Application.Current.Resources["ContentPage_DeleteButton_Content_Tip_Text"].ToString();
                        vm.TipMessage = null;
                        vm.InteractionType = InteractionTypes.MessageTip;
                    }).GetResultAsync<InteractiveDialog.InteractiveDialogResultModel>().ContinueWith(result =>
                    {
                        // Only an explicit true DialogResult removes the layer; false or null
                        // leaves the collection unchanged.
                        if(result?.Result.DialogResult == true)
                        {
                            // Skips items that are no longer in the collection when the user
                            // confirms.
                            if(_contentPageViewModel.LayerDataObservableCollection.Contains(targetItem))
                            {
                                // ContinueWith runs on a thread-pool thread by default, so the
                                // removal is sent to the UI thread, where the bound
                                // ObservableCollection has to be changed.
                                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                                  {
                                      _ = _contentPageViewModel.LayerDataObservableCollection.Remove(targetItem);
                                  }));
                            }
                        }
                    });
            }
        }
        /// <summary>
        /// 初始化字体集
        /// </summary>
        private async void InitFontCollectionAsync()
        {
            // 在界面线程清空：绑定中的集合不能在其他线程变更
            FontfamilyCollection?.Clear();

            // The font list is built off the UI thread and swapped in as a new collection instead
            // of being filled item by item, so no bound collection is changed from the worker; the
            // property notification makes bindings pick up the new instance.
            await Task.Run(() =>
            {
                InstalledFontCollection installedFontCollection = new InstalledFontCollection();

                FontfamilyCollection = new ObservableCollection<FontFamily>(installedFontCollection.Families);

                RaisePropertyChanged(nameof(FontfamilyCollection));
            });
        }

        #endregion
    }
}

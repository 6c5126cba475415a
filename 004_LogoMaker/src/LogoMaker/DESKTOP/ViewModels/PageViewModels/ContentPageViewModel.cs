/*
 * Holds the state of a drawing canvas: its size, its background and an ordered collection of
 * layers with one current layer, all exposed to the view through bound properties and relay
 * commands. Layer commands move the selected layer within the collection, set text alignment, or
 * broadcast a dropper toggle through the default messenger. The collection's change handler and
 * the CurrentLayerItem setter work together to keep the selection consistent when layers are
 * added, moved or cleared. Saving asks for a folder, a name and a content option in a dialog. It
 * then renders the chosen element to a PNG file on the UI thread and records the result in the
 * database as a recent work.
 */
using Common.Sqlite.Service.Shared;
using Common.Sqlite.Service.Shared.Models;
using Common.Utilities.Enums;
using Common.Utilities.Handlers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using HandyControl.Tools.Extension;
using LogoMaker.DESKTOP.Enums;
using LogoMaker.DESKTOP.Models;
using LogoMaker.DESKTOP.ViewModels.ControlViewModels;
using LogoMaker.DESKTOP.Views.Controls;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace LogoMaker.DESKTOP.ViewModels.PageViewModels
{
    public class ContentPageViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// 画布宽
        /// </summary>
        public double CanvasWidth
        {
            get
            {
                return _canvasWidth;
            }
            set
            {
                _canvasWidth = value;
                RaisePropertyChanged(nameof(CanvasWidth));
            }
        }
        /// <summary>
        /// 画布高
        /// </summary>
        public double CanvasHeight
        {
            get
            {
                return _canvasHeight;
            }
            set
            {
                _canvasHeight = value;
                RaisePropertyChanged(nameof(CanvasHeight));
            }
        }
        /// <summary>
        /// 画布背景
        /// </summary>
        public object CanvasBackground
        {
            get
            {
                return _canvasBackground;
            }
            set
            {
                _canvasBackground = value;
                RaisePropertyChanged(nameof(CanvasBackground));
            }
        }
        /// <summary>
        /// 图层集合
        /// </summary>
        public ObservableCollection<ILayerItem> LayerDataObservableCollection { get; set; } = new ObservableCollection<ILayerItem>();
        /// <summary>
        /// 当前图层索引
        /// </summary>
        public int CurrentLayerItemIndex
        {

            // Returns 0 rather than -1 when nothing is selected, so 0 alone cannot tell "no
            // selection" apart from "first layer selected".
            get
            {
                if (_currentLayerItem == null)
                {
                    return 0;
                }

                return LayerDataObservableCollection.IndexOf(_currentLayerItem);
            }
            set
            {
                // Move raises CollectionChanged, and the handler clears the selection because one
                // exists. The next assignment re-selects the moved item by reading the element
                // that now sits at the target index. Example: with layers [A,B,C], B selected and
                // value 2, the order becomes [A,C,B] and B is selected again.
                int oldIndex = LayerDataObservableCollection.IndexOf(_currentLayerItem);
                LayerDataObservableCollection.Move(oldIndex, value);
                CurrentLayerItem = LayerDataObservableCollection.ElementAt(value);
                RaisePropertyChanged(nameof(CurrentLayerItemIndex));
            }
        }
        /// <summary>
        /// 当前选择的图层
        /// </summary>
        public ILayerItem CurrentLayerItem
        {
            get
            {
                return _currentLayerItem;
            }
            // Every assignment, null included, broadcasts the tuple ("ContentPage", false) on the
            // default messenger. It also raises notifications for both the item and the index,
            // because the index is derived from the item.
            set
            {
                _currentLayerItem = value;

                //通知下层变化
                Messenger.Default.Send(("ContentPage", false));
                RaisePropertyChanged(nameof(CurrentLayerItem));
                RaisePropertyChanged(nameof(CurrentLayerItemIndex));
            }
        }
        /// <summary>
        /// 集合最大长度
        /// </summary>
        public int LayerDataObservableCollectionMaxIndex
        {
            // Count minus one, so an empty collection yields -1; the fallback 0 applies only when
            // the collection reference itself is null.
            get
               => LayerDataObservableCollection?.Count() - 1 ?? 0;
        }

        #endregion

        #region 字段

        /// <summary>
        /// 当前选中的图层
        /// </summary>
        private ILayerItem _currentLayerItem = null;

        /// <summary>
        /// Both canvas dimensions start at 400.
        /// </summary>
        private double _canvasWidth = 400;

        private double _canvasHeight = 400;

        /// <summary>
        /// Opaque white; Cleanup resets the background to the same brush.
        /// </summary>
        private object _canvasBackground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));

        #endregion

        #region RelayCommand

        public RelayCommand<DependencyObject> SaveButtonClickedCommand { get; private set; }
        public RelayCommand UnloadedEventCommand { get; private set; }
        public RelayCommand<string> HorizontalButtonClickedCommand { get; private set; }
        public RelayCommand<bool> DropperButtonCheckedChangedEventCommand { get; private set; }
        public RelayCommand<string> LayerItemIndexChangedEventCommand { get; private set; }

        #endregion

        #region RelayCommand Methods

        /// <summary>
        /// Subscribing here means the selection logic in the change handler runs for every later
        /// add, move or clear. The dropper command turns its bool into a string, which
        /// DropperButtonCheckedChangedEvent then compares against "true".
        /// </summary>
        public ContentPageViewModel()
        {
            UnloadedEventCommand = new RelayCommand(UnloadedEvent);
            SaveButtonClickedCommand = new RelayCommand<DependencyObject>(SaveButtonClicked);
            HorizontalButtonClickedCommand = new RelayCommand<string>(HorizontalButtonClicked);
            DropperButtonCheckedChangedEventCommand = new RelayCommand<bool>(isChecked => DropperButtonCheckedChangedEvent(isChecked.ToString()));
            LayerItemIndexChangedEventCommand = new RelayCommand<string>(LayerItemIndexChangedEvent);
            LayerDataObservableCollection.CollectionChanged += LayerDataObservableCollection_CollectionChanged;

        }

        private void UnloadedEvent()
        {

        }

        /// <summary>
        /// 改变图层层级
        /// </summary>
        /// <param name="param"></param>
        private void LayerItemIndexChangedEvent(string param)
        {
            // Without a selection there is nothing to move.
            if (_currentLayerItem == null)
            {
                return;
            }

            int currentLayerItemIndex = CurrentLayerItemIndex;

            // Only "up" and "down", in any case, have an effect; any other value leaves the order
            // unchanged. "up" moves toward the end of the collection. Example: with three layers
            // and the selection at index 2, 2 + 1 exceeds the max index 2, so nothing happens; at
            // index 1 the layer moves to 2.
            switch (param.ToLower())
            {
                case "up":
                    if (currentLayerItemIndex + 1 > LayerDataObservableCollectionMaxIndex)
                    {
                        return;
                    }

                    currentLayerItemIndex += 1;

                    break;

                case "down":

                    if (currentLayerItemIndex - 1 < 0)
                    {
                        return;
                    }

                    currentLayerItemIndex -= 1;
                    break;

                default:
                    return;
            }

            // Goes through the index setter, which moves the item and re-selects it.
            CurrentLayerItemIndex = currentLayerItemIndex;
        }

        private void DropperButtonCheckedChangedEvent(string isChecked)
        {
            // Sends true only when the text equals "true" in any case. The same message shape
            // carrying false is sent whenever the selection changes.
            Messenger.Default.Send(("ContentPage", isChecked.ToLower().Equals("true")));
        }

        private void HorizontalButtonClicked(string param)
        {

            // Alignment applies only to text layers; any other selection, or none, is ignored. An
            // unrecognised parameter falls back to Left.
            if (CurrentLayerItem is LayerTextItem)
            {
                var item = CurrentLayerItem as LayerTextItem;
                item.HorizontalAlignment = param switch
                {
                    "Left" => HorizontalAlignment.Left,
                    "Center" => HorizontalAlignment.Center,
                    "Right" => HorizontalAlignment.Right,
                    _ => HorizontalAlignment.Left,
                };
            }
        }

        private void SaveButtonClicked(DependencyObject visual)
        {
            // 保存前 取消所选所有已选项
            CurrentLayerItem = null;

            // The selection is already null when the dialog opens and when the element is later
            // rendered.
            ShowInteractiveDialog(visual);
        }

        /// <summary>
        /// 保存弹窗
        /// </summary>
        /// <param name="visual"></param>
        private async void ShowInteractiveDialog(DependencyObject visual)
        {
            // The continuation is attached with ContinueWith rather than awaited on the UI
            // context, so it does not run on the UI thread. For that reason, every use of the
            // element and of dialogs inside it is marshalled through the Dispatcher.
            await HandyControl.Controls.Dialog.Show<InteractiveDialog>()
                .Initialize<InteractiveDialogViewModel>(vm =>
                {
                    vm.Title = Application.Current.Resources["ContentPage_SaveButton_Content_Tip_Text"].ToString();
                    vm.TipMessage = null;
                    vm.InteractionType = InteractionTypes.SaveInteractive;
                }).GetResultAsync<InteractiveDialog.InteractiveDialogResultModel>().ContinueWith(result =>
                {
                    // Anything other than a confirmed result ends here, with no save and no
                    // feedback. Data[0] holds the folder, Data[1] the optional file name and
                    // Data[2] the content-only flag.
                    if (result.Result.DialogResult == true)
                    {
                        //保存
                        try
                        {
                            // A visual that is not a FrameworkElement is skipped without any
                            // message.
                            if (visual is FrameworkElement element)
                            {
                                var fileName = result.Result.Data[1]?.ToString();

                                #region 文件名为空则以yyyyMMddHHmmss

                                if (string.IsNullOrWhiteSpace(fileName))
                                {
                                    // The fallback name is the local time to the second as 14
                                    // digits, so two saves within the same second produce the same
                                    // name.
                                    fileName = DateTime.Now.ToString("yyyyMMddHHmmss");
                                }

                                #endregion

                                // Missing folders, parents included, are created before writing;
                                // Path.Combine with a single argument just returns that argument.
                                var directoryInfo = new DirectoryInfo(Path.Combine(result.Result.Data[0].ToString()));

                                if (!directoryInfo.Exists)
                                {
                                    directoryInfo.Create();
                                }

                                var path = Path.Combine(directoryInfo.FullName, fileName + ".png");

                                //保存到文件
                                using (var ms = new MemoryStream())
                                {
                                    // FileMode.Create overwrites any existing file with the same
                                    // name.
                                    using (var fs = new FileStream(path, FileMode.Create))
                                    {
                                        UserProduct userProduct = null;

                                        // Rendering, writing and the success dialog run on the UI
                                        // thread. userProduct is captured outside the lambda so
                                        // the database write happens after Invoke returns, back on
                                        // the continuation's thread.
                                        Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            // When the third data item is true, the element is
                                            // replaced by the first result of
                                            // GetAllChildrensByDepth at depth 1.
                                            if (result.Result.Data[2] is bool onlyContent && onlyContent)
                                            {
                                                element = ControlHandler.GetAllChildrensByDepth(element, 1).FirstOrDefault() as FrameworkElement;
                                            }

                                            //按照面积裁剪
                                            ImageHandler.GenerateImage(ControlHandler.GenerateImage(element, (int)element.ActualWidth, (int)element.ActualHeight, 96, 96), ImageType.PNG, ms);

                                            // The element is rendered at its actual size,
                                            // truncated to whole pixels, at 96 DPI, and encoded as
                                            // PNG into the memory stream. The same bytes go to the
                                            // file and, as Base64, into the record.
                                            byte[] bytes = ms.ToArray();

                                            fs.Write(bytes, 0, bytes.Length);

                                            #region 弹窗提示保存成功

                                            // The success dialog opens before the database save,
                                            // so a database failure afterwards also shows the
                                            // failure dialog.
                                            ShowSaveTipDialogAsync(path);

                                            #endregion

                                            #region 保存到最近使用的资源中

                                            // AbsoluteDirectory holds the full file path, which
                                            // SaveUserProduct uses as the record's key.
                                            userProduct = new UserProduct()
                                            {
                                                FileName = fileName,
                                                CreateTime = DateTime.Now,
                                                AbsoluteDirectory = path,
                                                Base64 = Convert.ToBase64String(bytes)
                                            };

                                            #endregion
                                        });

                                        if (userProduct is not null)
                                        {
                                            SaveUserProduct(userProduct);
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // Any exception from folder creation, rendering, writing or the
                            // database save ends up here and shows the failure dialog on the UI
                            // thread.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                //反馈保存失败
                                ShowSaveTipDialogAsync(string.Empty, false);
                            });
                        }
                    }
                });
        }

        /// <summary>
        /// 保存到最近使用的资源中
        /// </summary>
        /// <param name="userProduct">作品记录</param>
        internal static void SaveUserProduct(UserProduct userProduct)
        {
            // Loads every record into memory and matches on the full path ignoring case, so saving
            // again to the same file updates that record instead of adding a new one. Only Base64
            // is refreshed; the stored FileName and CreateTime are kept.
            UserProduct userProductEntity = DBContextService.Instance.UserProduct.ToList()
               .FirstOrDefault(item => item.AbsoluteDirectory.ToLower().Equals(userProduct.AbsoluteDirectory.ToLower()));

            if (userProductEntity is not null)
            {
                userProductEntity.Base64 = userProduct.Base64;
                DBContextService.Instance.UserProduct.Update(userProductEntity);
            }
            else
            {
                DBContextService.Instance.UserProduct.Add(userProduct);
            }

            // Waited for, so a failure reaches the caller's catch and the shared context is free for the next save.
            DBContextService.Instance.SaveChanges();
        }

        /// <summary>
        /// 保存成功信息弹窗
        /// </summary>
        /// <param name="filePath">路径</param>
        /// <param name="isSuccess">判定标识</param>
        private async void ShowSaveTipDialogAsync(string filePath, bool isSuccess = true)
        {
            await HandyControl.Controls.Dialog.Show<InteractiveDialog>()
                .Initialize<InteractiveDialogViewModel>(vm =>
                {
                    // The success flag chooses both resource keys, the title and the message, from
                    // the same pair.
                    vm.Title = Application.Current.Resources[isSuccess ? "SettingPage_Save_SaveSuccess_Title_Text": "SettingPage_Save_SaveFailed_Title_Text"].ToString();
                    vm.TipMessage = Application.Current.Resources[isSuccess ? "SettingPage_Save_SaveSuccess_Context_Text" : "SettingPage_Save_SaveFailed_Context_Text"].ToString();
                    vm.InteractionType = InteractionTypes.MessageTip;
                })
                .GetResultAsync<InteractiveDialog.InteractiveDialogResultModel>().ContinueWith(result =>
                {
                    // Explorer is launched only when the dialog is confirmed after a successful
                    // save; "/e,/select," opens the folder with the saved file highlighted. The
                    // failure path passes an empty path, which isSuccess being false keeps from
                    // reaching Explorer.
                    if (result?.Result.DialogResult == true)
                    {
                        //跳转到指定文件夹
                        if (isSuccess)
                        {
                            var ps = new ProcessStartInfo("Explorer.exe")
                            {
                                Arguments = "/e,/select," + filePath
                            };

                            //跳转到指定路径
                            _ = Process.Start(ps);
                        }
                    }
                });
        }
        #endregion

        #region 集合变更通知

        private void LayerDataObservableCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any change while nothing is selected selects the first layer; any change while
            // something is selected clears the selection. Example: adding a layer while B is
            // selected leaves no selection unless the caller selects again, as
            // SetSource(ILayerItem) and the index setter do.
            if (_currentLayerItem == null && LayerDataObservableCollection.Count > 0)
            {
                CurrentLayerItem = LayerDataObservableCollection.First();
            }
            else if (_currentLayerItem != null)
            {
                CurrentLayerItem = null;
            }

            // The max index and the derived index both depend on the collection, so they are
            // refreshed after every change.
            RaisePropertyChanged(nameof(LayerDataObservableCollection));
            RaisePropertyChanged(nameof(LayerDataObservableCollectionMaxIndex));
            RaisePropertyChanged(nameof(CurrentLayerItemIndex));
        }

        #endregion

        #region 公开方法

        /// <summary>
        /// 设置渲染资源
        /// </summary>
        /// <param name="uri"></param>
        public void SetSource(string uri)
        {
            // Invoke runs the add on the UI thread, so this method can be called from another
            // thread even though the collection is bound to the view.
            Application.Current.Dispatcher.Invoke(() =>
              {
                  try
                  {
                      // The new image layer is 150 by 150 at (3, 3) and is not made current here.
                      // The change handler either selects the first layer, if nothing was
                      // selected, or clears the existing selection.
                      LayerDataObservableCollection.Add(new LayerImageItem()
                      {
                          Source = uri,
                          Width = 150,
                          Height = 150,
                          Position = new Point(3, 3)
                      });

                      RaisePropertyChanged(nameof(LayerDataObservableCollection));
                      RaisePropertyChanged(nameof(LayerDataObservableCollectionMaxIndex));
                      RaisePropertyChanged(nameof(CurrentLayerItemIndex));
                  }
                  catch
                  {
                      // Any failure while adding shows the file-open-failed tip instead of
                      // propagating.
                      DialogTipAsync();
                  }
              });
        }

        /// <summary>
        /// 弹窗提示
        /// </summary>
        private async void DialogTipAsync()
        {
            // The dialog result is awaited but not used.
            await HandyControl.Controls.Dialog.Show<InteractiveDialog>()
                .Initialize<InteractiveDialogViewModel>(vm =>
                {
                    vm.Title = Application.Current.Resources["InteractiveDialog_ButtonContext_FileOpenFailed_Text"].ToString();
                    vm.InteractionType = InteractionTypes.MessageTip;
                }).GetResultAsync<InteractiveDialog.InteractiveDialogResultModel>();
        }

        /// <summary>
        /// 设置渲染资源
        /// </summary>
        /// <param name="item"></param>
        public void SetSource(ILayerItem item)
        {
            // Adding fires the change handler first, which may select the first layer or clear the
            // selection; the assignment that follows makes the new item current in either case.
            LayerDataObservableCollection.Add(item);
            CurrentLayerItem = item;

            RaisePropertyChanged(nameof(LayerDataObservableCollection));
            RaisePropertyChanged(nameof(LayerDataObservableCollectionMaxIndex));
            RaisePropertyChanged(nameof(CurrentLayerItemIndex));
        }

        /// <summary>
        /// 清除缓存
        /// </summary>
        public override void Cleanup()
        {
            // Restores the default opaque white background.
            CanvasBackground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            // Each layer is disposed before the collection is cleared. Clear then raises a reset
            // through the change handler, which drops any selection.
            foreach (var item in LayerDataObservableCollection)
            {
                item.Dispose();
            }
            LayerDataObservableCollection?.Clear();
            base.Cleanup();
        }
        #endregion
    }
}

/*
 * Fills three side menus from folders under the application's base directory and turns clicks on
 * their entries into changes on the shared ContentPageViewModel. Each loader runs on a thread-pool
 * task and pushes entries onto the UI dispatcher one at a time, since the bound
 * ObservableCollections must be changed on the UI thread. Template and material entries are full
 * file paths; background entries are brushes. Text and image clicks build layer items that reach
 * the page through BaseAddItem and SetSource, while background clicks set CanvasBackground
 * directly. Custom picks only send a Messenger request; a chosen path re-enters through
 * AddCustomBackground or AddCustomMaterial.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using HandyControl.Tools;
using HandyControl.Tools.Extension;
using LogoMaker.DESKTOP.Enums;
using LogoMaker.DESKTOP.Models;
using LogoMaker.DESKTOP.ViewModels.PageViewModels;
using LogoMaker.DESKTOP.Views.Controls;
using static LogoMaker.DESKTOP.Views.Controls.InteractiveDialog;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using Common.Utilities.Handlers;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Markup;

namespace LogoMaker.DESKTOP.ViewModels.ControlViewModels
{
    public class ContentLeftMenuControlViewModel : ViewModelBase
    {
        private readonly static CancellationTokenSource _cts = new CancellationTokenSource();
        public ObservableCollection<string> MaterialMenuObservableCollection { get; private set; } = new ObservableCollection<string>();
        public ObservableCollection<string> TemplateMenuObservableCollection { get; private set; } = new ObservableCollection<string>();
        /// <summary>
        /// Typed as object because it mixes SolidColorBrush and ImageBrush entries, and a selected
        /// entry is handed to CanvasBackground unchanged.
        /// </summary>
        public ObservableCollection<object> BackgroundMenuObservableCollection { get; private set; } = new ObservableCollection<object>();

        public RelayCommand<string> TemplateItemButtonClickedCommand { get;private set; }
        public RelayCommand<string> MaterialItemButtonClickedCommand { get;private set; }
        public RelayCommand<object> BackgroundItemButtonClickedCommand { get;private set; }
        public RelayCommand<string> AddTextButtonClickedCommand { get; private set; }

        public RelayCommand CustomMaterialButtonClickedCommand { get; set; }
        public RelayCommand CustomBackgroundButtonClickedCommand { get; set; }

        private readonly ContentPageViewModel _cpvm;

        /// <summary>
        /// The three loaders are async void and not awaited, so they run side by side and the
        /// constructor returns before any menu is filled.
        /// </summary>
        public ContentLeftMenuControlViewModel(ContentPageViewModel cpvm)
        {
            _cts?.Cancel();
            _cpvm = cpvm;
            TemplateItemButtonClickedCommand = new RelayCommand<string>(TemplateItemButtonClicked);
            MaterialItemButtonClickedCommand = new RelayCommand<string>(MaterialItemButtonClicked);
            BackgroundItemButtonClickedCommand = new RelayCommand<object>(BackgroundItemButtonClicked);

            CustomMaterialButtonClickedCommand = new RelayCommand(CustomMaterialButtonClicked);
            CustomBackgroundButtonClickedCommand = new RelayCommand(CustomBackgroundButtonClicked);
            AddTextButtonClickedCommand = new RelayCommand<string>(AddTextButtonClicked);
            TemplateMenuInitializationAsync();
            MaterialMenuInitializationAsync();
            BackgroundMenuInitializationAsync();
        }

        private void CustomBackgroundButtonClicked()
        {
            // Sends a (string, string, string) tuple through the default Messenger; only
            // recipients registered for that exact tuple type get it, and the third element tells
            // them which menu the picked file is for.
            Messenger.Default.Send(("ContentLeftMenuControl", "SelectImageFile", "Background"));
        }

        private void CustomMaterialButtonClicked()
        {
            Messenger.Default.Send(("ContentLeftMenuControl", "SelectImageFile", "Material"));
        }

        /// <summary>
        /// The path must form an absolute Uri; if building the Uri or the bitmap throws, the
        /// exception is dropped, the file-open-failed tip is shown and CanvasBackground stays as it
        /// was.
        /// </summary>
        public void AddCustomBackground(string source)
        {
            try
            {
                BackgroundItemButtonClicked(new ImageBrush(new BitmapImage(new Uri(source))));
            }
            catch
            {
                DialogTipAsync();
            }
        }

        public void AddCustomMaterial(string source)
        {
            // No try block here because AddItem_Image catches its own failures and shows the same
            // tip.
            MaterialItemButtonClicked(source);
        }

        /// <summary>
        /// Rebuilds the background list as seven fixed opaque colours followed by one ImageBrush
        /// per file in Resources/Images/Background, in the order GetFiles returns them.
        /// </summary>
        private async void BackgroundMenuInitializationAsync()
        {
            await Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    BackgroundMenuObservableCollection?.Clear();
                });
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Alpha 255 makes each colour fully opaque; the order is black, white, red,
                    // green, blue, yellow, cyan.
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)));
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)));
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(Color.FromArgb(255, 255, 0, 0)));
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(Color.FromArgb(255, 0, 255, 0)));
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(Color.FromArgb(255, 0, 0, 255)));
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(Color.FromArgb(255, 255, 255, 0)));
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(Color.FromArgb(255, 0, 255, 255)));
                });
                string stdpath = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Resources/Images/Background");
                DirectoryInfo folder = new DirectoryInfo(stdpath);
                // Only files directly in the folder are read; its subfolders are ignored.
                FileInfo[] files = folder.GetFiles();
                foreach (FileInfo fileInfo in files)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        BackgroundMenuObservableCollection.Add(new ImageBrush(ImageHandler.FilePath2BitmapImage(fileInfo.FullName)));
                        RaisePropertyChanged("BackgroundMenuObservableCollection");
                    });
                    // The 10 ms pause per file runs on the worker thread, so the UI thread stays
                    // free between adds; 40 files take at least 400 ms to list.
                    Thread.Sleep(10);
                }
            });
        }

        /// <summary>
        /// Lists full paths of files one level down: first those inside each immediate subfolder of
        /// Resources/Images/Template, then those directly in that folder; deeper folders are not
        /// searched.
        /// </summary>
        private async void TemplateMenuInitializationAsync()
        {
            await Task.Run(() =>
            {
                string stdpath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/Images/Template");
                Application.Current.Dispatcher.Invoke(() =>
                {
                    TemplateMenuObservableCollection?.Clear();
                });
                

                DirectoryInfo folder = new DirectoryInfo(stdpath);
                DirectoryInfo[] dirs = folder.GetDirectories();
                foreach (DirectoryInfo dir in dirs)
                {
                    FileInfo[] files = dir.GetFiles();
                    foreach (FileInfo fileInfo in files)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            TemplateMenuObservableCollection.Add(fileInfo.FullName);
                            RaisePropertyChanged("TemplateMenuObservableCollection");
                        });
                        Thread.Sleep(10);
                    }
                }
                // Top-level template files are added after all subfolder files, so they appear at
                // the end of the menu.
                FileInfo[] fileInfos = folder.GetFiles();
                foreach (FileInfo fileInfo in fileInfos)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        TemplateMenuObservableCollection.Add(fileInfo.FullName);
                        RaisePropertyChanged("TemplateMenuObservableCollection");
                    });
                    Thread.Sleep(10);
                }
            });
        }

        /// <summary>
        /// Takes files only from subfolders of Resources/Images whose names int.TryParse accepts,
        /// such as "0" or "12"; "Background" and "Template" fail the parse and are skipped, and
        /// files lying directly in Resources/Images are never listed.
        /// </summary>
        private async void MaterialMenuInitializationAsync()
        {
            await Task.Run(() =>
            {
                string stdpath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/Images/");
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MaterialMenuObservableCollection?.Clear();
                });
  

                DirectoryInfo folder = new DirectoryInfo(stdpath);
                DirectoryInfo[] dirs = folder.GetDirectories();
                foreach (DirectoryInfo dir in dirs)
                {
                    if (int.TryParse(dir.Name, out _))
                    {
                        FileInfo[] files = dir.GetFiles();
                        foreach (FileInfo fileInfo in files)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                MaterialMenuObservableCollection.Add(fileInfo.FullName);
                                RaisePropertyChanged("MaterialMenuObservableCollection");
                            });
                            Thread.Sleep(10);
                        }
                    }
                }
            });
        }

        private void BackgroundItemButtonClicked(object obj)
        {
            // Whatever object arrives, a menu brush or the ImageBrush from AddCustomBackground, is
            // stored as is; no type check happens here.
            _cpvm.CanvasBackground = obj;
        }

        /// <summary>
        /// A template click first shows a message-tip dialog built from two resource strings, and
        /// only a true DialogResult replaces the canvas content; any other outcome leaves the
        /// canvas untouched.
        /// </summary>
        private async void TemplateItemButtonClicked(string uri)
        {
            var dialog = HandyControl.Controls.Dialog.Show<InteractiveDialog>("")
                .Initialize<InteractiveDialogViewModel>(vm =>
                {
                    vm.Title = Application.Current.Resources["ContentPage_Template_AddTemplate_Tip_Title_Text"].ToString();
                    vm.TipMessage = Application.Current.Resources["ContentPage_Template_AddTemplate_Tip_Content_Text"].ToString();
                    vm.InteractionType = InteractionTypes.MessageTip;
                });
            // ContinueWith runs its callback on a thread-pool thread, which is why the canvas
            // changes below go through Application.Current.Dispatcher.Invoke.
            await dialog.GetResultAsync<InteractiveDialogResultModel>().ContinueWith(result =>
            {
                if (result?.Result.DialogResult == true)
                {
                    // The image is centred horizontally by subtracting 75, half its 150 width, and
                    // raised 100 above the middle, with both coordinates floored at 0. For a 500
                    // by 400 canvas: X is 250 - 75 = 175 and Y is 200 - 100 = 100, so the image
                    // sits at (175, 100) and the text at Y 250.
                    var (imgposX, imgposY) = (_cpvm.CanvasWidth / 2 - 75, _cpvm.CanvasHeight / 2);
                    var tempImgPositionY = imgposY - 100;
                    Point imgPosition = new Point(imgposX < 0 ? 0 : imgposX, tempImgPositionY < 0 ? 0 : tempImgPositionY);
                    var tempTextPositionY = tempImgPositionY + 150;
                    // The text's Y comes from the unclamped image Y. If text plus 30 would pass
                    // the canvas bottom, the text goes to the top instead. For a height of 100:
                    // image at Y 0, tempTextPositionY is 100, 130 exceeds 100, so the text sits at Y 0.
                    Point txtPosition = new Point(imgPosition.X, (tempTextPositionY + 30) > _cpvm.CanvasHeight ? 0 : tempTextPositionY);
                    Application.Current.Dispatcher.Invoke(() => {
                        // Cleanup on the page view model is called before anything is added, and
                        // the text goes to SetSource before the image, all within one synchronous
                        // dispatcher call.
                        _cpvm.Cleanup();
                        AddItem_Text(Application.Current.Resources["LayerItemDefaultText"].ToString(), position: txtPosition, horizontalAlignment: HorizontalAlignment.Center);
                        AddItem_Image(uri, imgPosition);
                    });
                }
            });
        }

        private void MaterialItemButtonClicked(string uri)
        {
            AddItem_Image(uri);
        }

        private void AddTextButtonClicked(string str)
        {
            AddItem_Text(str);
        }

        /// <summary>
        /// Defaults give a 150 by 120 box at (1, 1), a font size of 30, left alignment and a fixed
        /// RGB(87, 34, 255) brush; a null brush or position falls back to these.
        /// </summary>
        private void AddItem_Text(string content, int fontSize = 30, SolidColorBrush solidColorBrush = null, Point? position = null, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            LayerTextItem temp = new LayerTextItem
            {
                Width = 150,
                Height = 120,
                Position = position ?? new Point(1, 1),
                Content = content,
                FontSize = fontSize,
                HorizontalAlignment = horizontalAlignment,
                Foreground = solidColorBrush ?? new SolidColorBrush(Color.FromRgb(87, 34, 255)),
            };
            BaseAddItem(temp);
        }

        /// <summary>
        /// Builds a 150 by 150 image item at (1, 1) unless a position is given; any exception from
        /// building the item or from SetSource is swallowed and shown as the file-open-failed tip,
        /// so callers never see it.
        /// </summary>
        private void AddItem_Image(string uri, Point? position = null)
        {
            try
            {
                LayerImageItem temp = new LayerImageItem
                {
                    Source = uri,
                    Width = 150,
                    Height = 150,
                    Position = position ?? new Point(1, 1),
                };
                BaseAddItem(temp);
            }
            catch
            {
                DialogTipAsync();
            }         
        }

        /// <summary>
        /// Single route for text and image items into the page view model, so both kinds share
        /// whatever SetSource does with them.
        /// </summary>
        private void BaseAddItem(ILayerItem item)
        {
            _cpvm.SetSource(item);
        }

        /// <summary>
        /// Async void, so callers continue at once without waiting for the tip to close, and the
        /// dialog's result is awaited but not read.
        /// </summary>
        private async void DialogTipAsync()
        {
            var dialog = HandyControl.Controls.Dialog.Show<InteractiveDialog>("")
                .Initialize<InteractiveDialogViewModel>(vm =>
                {
                    vm.Title = Application.Current.Resources["InteractiveDialog_ButtonContext_FileOpenFailed_Text"].ToString();
                    vm.InteractionType = InteractionTypes.MessageTip;
                });
            await dialog.GetResultAsync<InteractiveDialogResultModel>();
        }
    }
}

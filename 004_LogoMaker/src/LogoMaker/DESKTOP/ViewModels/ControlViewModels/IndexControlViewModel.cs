/*
 * Lists the files of one numbered folder, Resources/Images/{CurrentIndex}, as full paths,
 * reloading whenever CurrentIndex is set. A click on one of them starts a fresh canvas on the
 * shared ContentPageViewModel and then navigates to "ContentPage". Each reload runs on a
 * thread-pool task and adds entries one by one through the UI dispatcher. It also checks a token
 * that the next reload cancels, so only the latest folder keeps filling the list.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using HandyControl.Tools;
using HandyControl.Tools.Extension;

using LogoMaker.DESKTOP.Enums;
using LogoMaker.DESKTOP.Models;
using LogoMaker.DESKTOP.ViewModels.PageViewModels;
using LogoMaker.DESKTOP.Views.Controls;
using static LogoMaker.DESKTOP.Views.Controls.InteractiveDialog;
using LogoMaker.DESKTOP.Views.Pages;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Common.Utilities.Handlers;
using System.IO;

namespace LogoMaker.DESKTOP.ViewModels.ControlViewModels
{
    public class IndexControlViewModel : ViewModelBase
    {
        private CancellationTokenSource _cts;
        private readonly ContentPageViewModel _cpvm;
        /// <summary>
        /// Lazy's Value is read at once, so this simply builds an empty collection with its default
        /// constructor.
        /// </summary>
        public ObservableCollection<string> MaterialObservableCollection { get; private set; } = new Lazy<ObservableCollection<string>>().Value;

        private int _currentIndex = 0;
        private readonly FrameNavigateHandler _frameNavigateHandler;

        public int CurrentIndex
        {
            get => _currentIndex;
            // Every assignment starts a reload, even when the value does not change; setting 3
            // lists Resources/Images/3.
            set
            {
                _currentIndex = value;
                MaterialCollectionUpdateAsync(value);
                RaisePropertyChanged(nameof(CurrentIndex));
            }
        }

        public RelayCommand<string> MaterialClickedEventCommand { get; private set; }

        public IndexControlViewModel(FrameNavigateHandler frameNavigateHandler, ContentPageViewModel cpvm)
        {
            _cpvm = cpvm;
            _frameNavigateHandler = frameNavigateHandler;
            MaterialClickedEventCommand = new RelayCommand<string>(MaterialClickedEvent);
            // With this handler, each Clear and Add also raises PropertyChanged for the collection
            // property.
            MaterialObservableCollection.CollectionChanged += MaterialObservableCollection_CollectionChanged;
            // Loads folder 0 directly instead of through the setter, so no CurrentIndex change is
            // raised at start.
            MaterialCollectionUpdateAsync(0);
        }

        private void MaterialClickedEvent(string item)
        {
            // For a 200 by 150 canvas, X is 100 - 75 = 25, the image Y of 75 - 100 = -25 is
            // floored to 0, and the text Y of 125 plus 30 passes 150, so the text also goes to Y
            // 0.
            var (imgposX, imgposY) = (_cpvm.CanvasWidth / 2 - 75, _cpvm.CanvasHeight / 2);
            var tempImgPositionY = imgposY - 100;
            Point imgPosition = new Point(imgposX < 0 ? 0 : imgposX, tempImgPositionY < 0 ? 0 : tempImgPositionY);
            var tempTextPositionY = tempImgPositionY + 150;
            Point txtPosition = new Point(imgPosition.X, (tempTextPositionY + 30) > _cpvm.CanvasHeight ? 0 : tempTextPositionY);
            Application.Current.Dispatcher.Invoke(() =>
            {
                _cpvm.Cleanup();
                AddItem_Text(Application.Current.Resources["LayerItemDefaultText"].ToString(), position: txtPosition, horizontalAlignment: HorizontalAlignment.Center);
                AddItem_Image(item, imgPosition);
            });
            // Dispatcher.Invoke is synchronous, so both items have been handed to SetSource before
            // the frame navigates.
            _frameNavigateHandler.NavigateTo("ContentPage");
        }

        private void MaterialObservableCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(MaterialObservableCollection));
        }

        private async void MaterialCollectionUpdateAsync(int index)
        {
            // Loads are not serialised; a new load cancels the earlier one, which then stops
            // adding its files.
            _cts?.Cancel();
            _cts = new CancellationTokenSource();
            var token = _cts.Token;
            await Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Checked inside the dispatcher callback as well, because a newer load can
                    // cancel this one between queuing the callback and running it; a cancelled
                    // load then leaves the newer load's contents alone.
                    if (token.IsCancellationRequested) return;
                    MaterialObservableCollection?.Clear();
                });

                DirectoryInfo folder = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Format("Resources/Images/{0}", index)));
                // A missing folder leaves the list empty after the clear above, without an
                // exception.
                if (folder.Exists)
                {
                    FileInfo[] files = folder.GetFiles();
                    foreach (FileInfo fileInfo in files)
                    {
                        if (token.IsCancellationRequested) return;
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (token.IsCancellationRequested) return;
                            MaterialObservableCollection.Add(fileInfo.FullName);
                            RaisePropertyChanged(nameof(MaterialObservableCollection));
                        });
                        // The 5 ms pause is per file on the worker thread, so 100 files take at
                        // least half a second; a full garbage collection follows each file.
                        Thread.Sleep(5);
                        GC.Collect();
                    }
                }
            });
        }

        /// <summary>
        /// Defaults give a 150 by 120 box at (1, 1), a font size of 30, left alignment and a fixed
        /// RGB(87, 34, 255) brush.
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
        /// Any exception from building the item or from SetSource is swallowed and shown as the
        /// file-open-failed tip.
        /// </summary>
        private void AddItem_Image(string filePath, Point? position = null)
        {
            try 
            {
                LayerImageItem temp = new LayerImageItem
                {
                    Source = filePath,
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
        /// Async void: callers go on without waiting for the tip to close, and its result is not
        /// read.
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

        private void BaseAddItem(ILayerItem item)
        {
            _cpvm.SetSource(item);
        }
    }
}

/*
 * Feeds the index page's list of template materials and hands the user's choice to the shared
 * ContentPageViewModel. Changing CurrentIndex, or constructing the view model, starts a background
 * reload. The reload clears the observable collection and refills it with copies of the template
 * samples whose category matches the index. Each collection change is marshalled onto the UI
 * dispatcher. Starting a design navigates to "ContentPage", then clears the canvas and assigns the
 * chosen template. Layer items are built with fixed sizes and pass through BaseAddItem into
 * ContentPageViewModel.SetSource.
 */
using Common.Sqlite.Service.Shared;
using Common.Utilities.Handlers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using HandyControl.Tools.Extension;
using PosterProduction.Models;
using PosterProduction.Properties;
using PosterProduction.Template;
using PosterProduction.ViewModels.PageViewModels;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace PosterProduction.ViewModels.ControlViewModels
{
    public class IndexControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared content page view model; every change made to it here runs inside a synchronous
        /// Dispatcher.Invoke on the UI thread.
        /// </summary>
        private ContentPageViewModel _cpvm;
        private static readonly CancellationTokenSource _cts = new CancellationTokenSource();
        private int _currentIndex;
        /// <summary>
        /// Assigning any value, even the current one, starts a reload for that category. The reload
        /// is async void, so the change notification is raised before the list has been refilled.
        /// </summary>
        public int CurrentIndex
        {
            get { return _currentIndex; }
            set
            {
                _currentIndex = value;
                TemplateMenuInitializationAsync(value);
                RaisePropertyChanged(nameof(CurrentIndex));
            }
        }
        public RelayCommand<string> MaterialClickedEventCommand { get; private set; }
        public RelayCommand<TemplateMaterial> StartDesignCommand { get; private set; }
        /// <summary>
        /// A Lazy created with its default constructor just builds an empty collection when Value
        /// is read, so this is an empty collection from the start.
        /// </summary>
        public ObservableCollection<TemplateMaterial> MaterialObservableCollection { get; private set; } = new Lazy<ObservableCollection<TemplateMaterial>>().Value;
        private readonly FrameNavigateHandler _frameNavigateHandler;
        /// <summary>
        /// Serializes reloads, so two quick index changes cannot interleave their clear and add
        /// steps; the later reload waits until the earlier one has finished its whole loop.
        /// </summary>
        private readonly object templateLock = new object(); // 添加锁对象
        public IndexControlViewModel(FrameNavigateHandler frameNavigateHandler, ContentPageViewModel cpvm)
        {
            _cpvm = cpvm;
            _frameNavigateHandler = frameNavigateHandler;
            StartDesignCommand = new RelayCommand<TemplateMaterial>(StartDesign);
            // Re-raises the property notification for the collection itself after every clear or
            // add.
            MaterialObservableCollection.CollectionChanged += MaterialObservableCollection_CollectionChanged;
            // The list starts on category 0 before any index is chosen.
            TemplateMenuInitializationAsync(0);
        }
        private void MaterialClickedEvent(string item)
        {
            var position = (_cpvm.CanvasWidth / 2 - 75, _cpvm.CanvasHeight / 2);
            var tempImgPositionY = position.Item2 - 100;//150 - 50
            var imgPosition = new Point(position.Item1 < 0 ? 0 : position.Item1, tempImgPositionY < 0 ? 0 : tempImgPositionY);
            var tempTextPositionY = tempImgPositionY + 150;
            var textPosition = new Point(imgPosition.X, tempTextPositionY + 30 > _cpvm.CanvasHeight ? 0 : tempTextPositionY);
            Application.Current.Dispatcher.Invoke(() =>
            {
                _cpvm.Cleanup();
                AddItem_Text(Application.Current.Resources[nameof(Resources.LayerItemDefaultText)].ToString(), horizontalAlignment: HorizontalAlignment.Center, position: textPosition);
                AddItem_Image(item, position: imgPosition);
            });
            _frameNavigateHandler.NavigateTo("ContentPage");
        }
        /// <summary>
        /// Navigation comes first; cleanup and template assignment then run on the UI thread, and
        /// Invoke blocks until they finish.
        /// </summary>
        private void StartDesign(TemplateMaterial templateMaterial)
        {
            _frameNavigateHandler.NavigateTo("ContentPage");
            Application.Current.Dispatcher.Invoke(() =>
            {
                _cpvm.Cleanup();
                _cpvm.CurrentMaterial = templateMaterial;
            });
        }
        private void MaterialObservableCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(() => MaterialObservableCollection);
        }
        private async void MaterialCollectionUpdateAsync(int index)
        {
            _cts?.Cancel();
            await Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MaterialObservableCollection?.Clear();
                });
                DirectoryInfo filesFolder = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, $@"Resources/Images/{index}/"));
                if (filesFolder.Exists)
                {
                    FileInfo[] fileInfos = filesFolder.GetFiles();
                    foreach (FileInfo fileInfo in fileInfos)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            RaisePropertyChanged(() => MaterialObservableCollection);
                        });
                        Thread.Sleep(5);
                        GC.Collect();
                    }
                }
            });
        }
        /// <summary>
        /// Runs on the thread pool and holds templateLock for the whole clear-and-fill. Each add is
        /// a blocking dispatcher call followed by a 10 ms pause, so items appear one by one; 20
        /// matching samples take at least 200 ms.
        /// </summary>
        private async void TemplateMenuInitializationAsync(int index)
        {
            _cts?.Cancel();
            await Task.Run(() =>
            {
                lock (templateLock)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MaterialObservableCollection?.Clear();
                    });
                    // Compares the Category enum's integer value with the index; for example,
                    // index 2 keeps only samples whose Category value is 2. Where is deferred, so
                    // the samples are read while the loop runs, inside the lock.
                    var samples = TemplateData.CreateInstance().Samples.Where(x => (int)x.Category == index);
                    foreach (var item in samples)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // Each sample is copied field by field into a new TemplateMaterial, so
                            // the list is not filled with the sample objects themselves.
                            MaterialObservableCollection.Add(new TemplateMaterial
                            {
                                SampleID = item.SampleID,
                                SampleName = item.SampleName,
                                Base64 = item.Base64,
                                BackgroundType = item.BackgroundType,
                                Background = item.Background
                            });
                        });
                        Thread.Sleep(10);
                    }
                }
            });
        }
        /// <summary>
        /// Text layers are 150 wide and 120 high. Unless overridden, they use font size 30,
        /// position (1,1) and foreground RGB(87,34,255).
        /// </summary>
        private void AddItem_Text(string content, int fontSize = 30, SolidColorBrush solidColorBrush = null, Point? position = null, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            var model = new LayerTextItem
            {
                Width = 150d,
                Height = 120d,
                Position = position ?? new Point(1d, 1d),
                Content = content,
                FontSize = fontSize,
                HorizontalAlignment = horizontalAlignment,
                Foreground = solidColorBrush ?? new SolidColorBrush(Color.FromRgb(87, 34, 255))
            };
            BaseAddItem(model);
        }
        /// <summary>
        /// Image layers are 150 by 150 and placed at (1,1) when no position is given. Any exception
        /// while building or adding the layer is swallowed, and a tip dialog is shown instead.
        /// </summary>
        private void AddItem_Image(string filePath, Point? position = null)
        {
            try
            {
                var model = new LayerImageItem
                {
                    Source = filePath,
                    Width = 150d,
                    Height = 150d,
                    Position = position ?? new Point(1d, 1d)
                };
                BaseAddItem(model);
            }
            catch
            {
                DialogTipAsync();
            }
        }

        /// <summary>
        /// Shows a message-tip dialog titled with the file-open-failed text from application
        /// resources. Awaiting the result only keeps this call pending until the dialog closes.
        /// </summary>
        private async void DialogTipAsync()
        {
            var InteractiveDialogModel = await HandyControl.Tools.Extension.DialogExtension.Initialize<InteractiveDialogViewModel>(HandyControl.Controls.Dialog.Show<Views.Controls.InteractiveDialog>(), model =>
            {
                model.Title = Application.Current.Resources[nameof(Resources.InteractiveDialog_ButtonContext_FileOpenFailed_Text)].ToString();
                model.InteractionType = Enums.InteractionTypes.MessageTip;
            }).GetResultAsync<Views.Controls.InteractiveDialog.InteractiveDialogResultModel>();
        }
        /// <summary>
        /// Single funnel through which both text and image layers reach the content page.
        /// </summary>
        private void BaseAddItem(ILayerItem item)
        {
            _cpvm.SetSource(item);
        }
    }
}

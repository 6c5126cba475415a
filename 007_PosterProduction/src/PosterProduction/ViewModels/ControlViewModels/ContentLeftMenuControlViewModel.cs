/*
 * Drives the poster editor's left menu. It fills four bound collections (templates, materials,
 * copywriting texts and backgrounds) and turns clicks on their items into changes on the shared
 * ContentPageViewModel: it adds a text or image layer through SetSource, sets CanvasBackground, or
 * replaces the canvas with a template. Each menu is rebuilt on a background task that clears its
 * collection and then adds items one at a time through the UI dispatcher. Only the template menu
 * is built at construction; each of the others is rebuilt whenever its radio button is clicked.
 * User-added copywriting texts live both in the bound collection and in the DBContextService
 * database, linked by a shared ID.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using HandyControl.Tools.Extension;
using Common.Sqlite.Service.Shared;
using PosterProduction.Controls;
using PosterProduction.DrawTools;
using PosterProduction.Models;
using PosterProduction.Template;
using PosterProduction.ViewModels.PageViewModels;
using PosterProduction.Views.Controls;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PosterProduction.Enums;
using HandyControl.Controls;

namespace PosterProduction.ViewModels.ControlViewModels
{
    public class ContentLeftMenuControlViewModel : ViewModelBase
    {
        private static readonly CancellationTokenSource _cts = new();
        /// <summary>
        /// The content page's view model; every item, background or template chosen here is applied
        /// to it, and this menu keeps no canvas state of its own.
        /// </summary>
        private readonly ContentPageViewModel _cpvm;

        public RelayCommand<TemplateMaterial> TemplateItemButtonClickedCommand { get; private set; }
        public RelayCommand<string> MaterialItemButtonClickedCommand { get; private set; }
        public RelayCommand<object> BackgroundItemButtonClickedCommand { get; private set; }
        public RelayCommand<string> AddTextButtonClickedCommand { get; private set; }
        public RelayCommand TextItemClickedCommand { get; private set; }
        public RelayCommand AddTextItemCommand { get; private set; }
        public RelayCommand DeleteTextItemCommand { get; private set; }
        public RelayCommand DeleteTextContextMenuOpeningCommand { get; private set; }
        public RelayCommand CustomMaterialButtonClickedCommand { get; set; }
        public RelayCommand CustomBackgroundButtonClickedCommand { get; set; }
        public RelayCommand MaterialRadioButtonClickedCommand { get; set; }
        public RelayCommand TextRadioButtonClickedCommand { get; set; }
        public RelayCommand BackgroundRadioButtonClickedCommand { get; set; }
        /// <summary>
        /// The selected copywriting item; TextItemClicked and DeleteTextItem act on it and do
        /// nothing while it is null.
        /// </summary>
        public Copywriting CurrentCopywriting { get; set; }

        /// <summary>
        /// 素材菜单数据源（路径）
        /// </summary>
        public ObservableCollection<string> MaterialMenuObservableCollection { get; private set; } = new();
        /// <summary>
        /// 模板菜单数据源
        /// </summary>
        public ObservableCollection<TemplateMaterial> TemplateMenuObservableCollection { get; private set; } = new();
        /// <summary>
        /// 文案菜单数据源
        /// </summary>
        public ObservableCollection<Copywriting> CopywritingsObservableCollection { get; private set; } = new();
        /// <summary>
        /// 背景菜单数据源
        /// </summary>
        public ObservableCollection<object> BackgroundMenuObservableCollection { get; private set; } = new();

        /// <summary>
        /// 左侧菜单栏
        /// </summary>
        public ContentLeftMenuControlViewModel(ContentPageViewModel cpvm)
        {
            _cts?.Cancel();
            _cpvm = cpvm;

            // The commands are created once here. The template list is filled fire-and-forget, so
            // the constructor returns before it finishes; the other lists stay empty until their
            // radio button is clicked.
            TemplateItemButtonClickedCommand = new RelayCommand<TemplateMaterial>(TemplateItemButtonClicked);
            MaterialItemButtonClickedCommand = new RelayCommand<string>(MaterialItemButtonClicked);
            BackgroundItemButtonClickedCommand = new RelayCommand<object>(BackgroundItemButtonClicked);
            CustomMaterialButtonClickedCommand = new RelayCommand(CustomMaterialButtonClicked);
            CustomBackgroundButtonClickedCommand = new RelayCommand(CustomBackgroundButtonClicked);
            AddTextButtonClickedCommand = new RelayCommand<string>(AddTextButtonClicked);
            TextItemClickedCommand = new RelayCommand(TextItemClicked);
            AddTextItemCommand = new RelayCommand(AddTextItem);
            DeleteTextItemCommand = new RelayCommand(DeleteTextItem);

            // 左侧菜单切换按钮点击事件
            TextRadioButtonClickedCommand = new RelayCommand(TextRadioButtonClicked);
            MaterialRadioButtonClickedCommand = new RelayCommand(MaterialRadioButtonClicked);
            BackgroundRadioButtonClickedCommand = new RelayCommand(BackgroundRadioButtonClicked);

            // 初始化
            TemplateMenuInitializationAsync();
        }

        private void CustomBackgroundButtonClicked()
        {
            // No file picker is opened here. The request goes out as a string tuple on the MVVM
            // Light default messenger and reaches only recipients registered for that exact tuple
            // type; CustomMaterialButtonClicked sends the matching "Material" request.
            Messenger.Default.Send(("ContentLeftMenuControl", "SelectImageFile", "Background"));
        }

        private void CustomMaterialButtonClicked()
        {
            Messenger.Default.Send(("ContentLeftMenuControl", "SelectImageFile", "Material"));
        }

        /// <summary>
        /// 添加自定义背景
        /// </summary>
        public void AddCustomBackground(string source)
        {
            try
            {
                // Any exception from building the Uri or the bitmap, for example a relative path
                // that Uri rejects, lands in the catch and shows the file-open-failed dialog
                // instead of changing the background.
                BackgroundItemButtonClicked(new ImageBrush(new BitmapImage(new Uri(source))));
            }
            catch
            {
                DialogTipAsync();
            }
        }

        /// <summary>
        /// 添加自定义素材
        /// </summary>
        public void AddCustomMaterial(string source)
        {
            // Custom materials take the same path as built-in ones, so failure handling is
            // AddItem_Image's.
            MaterialItemButtonClicked(source);
        }

        /// <summary>
        /// 背景菜单初始化
        /// </summary>
        private async void BackgroundMenuInitializationAsync()
        {
            // The work runs on a thread-pool thread through Task.Run, so every change to the bound
            // collection is marshalled with Dispatcher.Invoke, because WPF-bound
            // ObservableCollection changes must happen on the UI thread.
            await Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    BackgroundMenuObservableCollection?.Clear();
                });
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Seven fixed solid colours (black, white, red, green, blue, yellow and cyan)
                    // always head the list, ahead of any image.
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0)));
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255)));
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0)));
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 255, 0)));
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 255)));
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 0)));
                    BackgroundMenuObservableCollection.Add(new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 255, 255)));
                });
                DirectoryInfo folder = new(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/Images/Background"));
                // Every file in the folder becomes an ImageBrush, with no extension filter. Invoke
                // blocks this worker until the UI thread has added the item, and the 10 ms sleep
                // spaces the adds so the list fills in one item at a time.
                foreach (FileInfo file in folder.GetFiles())
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        BackgroundMenuObservableCollection.Add(new ImageBrush(Common.Utilities.Handlers.ImageHandler.FilePath2BitmapImage(file.FullName)));
                    });
                    Thread.Sleep(10);
                }
            });
        }

        /// <summary>
        /// 文案菜单初始化
        /// </summary>
        private async void CopywritingInitializationAsync()
        {
            await Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CopywritingsObservableCollection?.Clear();
                });
                // Order of the merged list: built-in texts sorted by length, shortest first, then
                // database records sorted by AddTime, oldest first. For example, built-ins "Sale"
                // (4) and "New arrivals" (12) come first, then a record saved earlier, then one
                // saved later.
                var copywritings = TemplateData.CreateInstance().CommonCopywritings.OrderBy(x => x.Content.Length).ToList();
                var copywritingsFromRecord = DBContextService.Instance.CommonCopywritings.OrderBy(x => x.AddTime).ToList();
                copywritings.AddRange(copywritingsFromRecord);
                foreach (var item in copywritings)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Fresh Copywriting objects are built for the list rather than adding the
                        // source objects. The copied ID is what DeleteTextItem uses to find the
                        // database row again.
                        CopywritingsObservableCollection.Add(new Copywriting
                        {
                            ID = item.ID,
                            Content = item.Content,
                            IsBuiltIn = item.IsBuiltIn,
                            AddTime = item.AddTime
                        });
                    });
                    Thread.Sleep(10);
                }
            });
        }

        /// <summary>
        /// 模板菜单初始化(BETA)
        /// </summary>
        private async void TemplateMenuInitializationAsync()
        {
            await Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    TemplateMenuObservableCollection?.Clear();
                });
                // Templates come only from TemplateData's built-in samples; each one is copied
                // field by field into a TemplateMaterial for the menu.
                var samples = TemplateData.CreateInstance().Samples;
                foreach (var item in samples)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        TemplateMenuObservableCollection.Add(new TemplateMaterial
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
            });
        }

        /// <summary>
        /// 素材菜单初始化
        /// </summary>
        private async void MaterialMenuInitializationAsync()
        {
            await Task.Run(() =>
            {
                // Materials are listed as full file path strings, not brushes;
                // MaterialItemButtonClicked later passes that string unchanged to AddItem_Image.
                var materialFolderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/Images/Material");
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MaterialMenuObservableCollection?.Clear();
                });
                DirectoryInfo folder = new(materialFolderPath);
                foreach (FileInfo file in folder.GetFiles())
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MaterialMenuObservableCollection.Add(file.FullName);
                    });
                    Thread.Sleep(10);
                }
            });
        }

        /// <summary>
        /// 背景元素点击
        /// </summary>
        private void BackgroundItemButtonClicked(object obj)
        {
            // The value is a SolidColorBrush or ImageBrush from the background list, or an
            // ImageBrush built in AddCustomBackground, and it is handed on as is.
            _cpvm.CanvasBackground = obj;
        }

        /// <summary>
        /// 模板元素点击
        /// </summary>
        private async void TemplateItemButtonClicked(TemplateMaterial template)
        {
            // Loading a template replaces the current design, so a confirmation dialog comes
            // first.
            await DialogExtension.GetResultAsync<InteractiveDialog.InteractiveDialogResultModel>(
                Dialog.Show<InteractiveDialog>().Initialize<InteractiveDialogViewModel>(vm =>
                {
                    vm.Title = Application.Current.Resources["ContentPage_Template_AddTemplate_Tip_Title_Text"].ToString();
                    vm.TipMessage = Application.Current.Resources["ContentPage_Template_AddTemplate_Tip_Content_Text"].ToString();
                    vm.InteractionType = InteractionTypes.MessageTip;
                })
            ).ContinueWith(result =>
            {
                // The continuation is not guaranteed to run on the UI thread, hence the
                // Dispatcher.Invoke. Only an explicit true loads the template; false or null
                // leaves the canvas alone. Cleanup runs before LoadTemplate so the template lands
                // on a cleared page.
                if (result?.Result.DialogResult == true)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _cpvm.Cleanup();
                        _cpvm.LoadTemplate(template);
                    });
                }
            });
        }

        /// <summary>
        /// 素材元素点击
        /// </summary>
        private void MaterialItemButtonClicked(string uri)
        {
            AddItem_Image(uri);
        }

        /// <summary>
        /// 添加文字按钮点击
        /// </summary>
        private void AddTextButtonClicked(string str)
        {
            AddItem_Text(str);
        }

        /// <summary>
        /// 文案项点击
        /// </summary>
        private void TextItemClicked()
        {
            // The selected text is added as a new text layer with AddItem_Text's default size,
            // position and colour.
            if (CurrentCopywriting != null)
            {
                AddItem_Text(CurrentCopywriting.Content);
            }
        }

        /// <summary>
        /// 添加自定义文案项
        /// </summary>
        private async void AddTextItem()
        {
            // The dialog's view model needs no setup; its Result string is what comes back.
            await DialogExtension.GetResultAsync<string>(Dialog.Show<AddCopyWriteDialog>().Initialize<AddCopyWriteDialogViewModel>(vm =>
            {
            })).ContinueWith(result =>
            {
                // Null (cancel) or empty text, including a confirmed empty box, adds nothing.
                if (string.IsNullOrEmpty(result.Result))
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // One GUID in "N" format (32 hex digits, no hyphens) is the ID of both the
                    // list item and the database row, which is how DeleteTextItem matches them.
                    // SaveChanges runs at once, so the text reappears among the records when the
                    // list is rebuilt.
                    var id = Guid.NewGuid().ToString("N");
                    CopywritingsObservableCollection.Add(new Copywriting
                    {
                        ID = id,
                        Content = result.Result,
                        IsBuiltIn = false
                    });
                    DBContextService.Instance.CommonCopywritings.Add(new Common.Sqlite.Service.Shared.Models.CommonCopywriting
                    {
                        ID = id,
                        Content = result.Result,
                        IsBuiltIn = false
                    });
                    DBContextService.Instance.SaveChanges();
                });
            });
        }

        /// <summary>
        /// 删除文案项
        /// </summary>
        private void DeleteTextItem()
        {
            if (CurrentCopywriting != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Built-in texts cannot be removed, and clicking delete on one does nothing.
                    // For a user text, the database row is found by ID, deleted and saved before
                    // the list item is removed.
                    if (CurrentCopywriting.IsBuiltIn == false)
                    {
                        var copywriting = DBContextService.Instance.CommonCopywritings.FirstOrDefault(x => x.ID == CurrentCopywriting.ID);
                        DBContextService.Instance.CommonCopywritings.Remove(copywriting);
                        DBContextService.Instance.SaveChanges();
                        CopywritingsObservableCollection.Remove(CurrentCopywriting);
                    }
                });
            }
        }

        /// <summary>
        /// 添加文字到绘图区域
        /// </summary>
        private void AddItem_Text(string content, int fontSize = 30, SolidColorBrush solidColorBrush = null, Point? position = null, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        {
            // A text layer starts as a 150 by 120 left-aligned box at (1, 1), font size 30,
            // coloured RGB 87, 34, 255, unless the caller passes other values; the callers here
            // pass only the content.
            LayerTextItem item = new()
            {
                Width = 150,
                Height = 120,
                Position = position ?? new Point(1, 1),
                Content = content,
                FontSize = fontSize,
                HorizontalAlignment = horizontalAlignment,
                Foreground = solidColorBrush ?? new SolidColorBrush(System.Windows.Media.Color.FromRgb(87, 34, 255))
            };
            BaseAddItem(item);
        }

        /// <summary>
        /// 添加图片到绘图区域
        /// </summary>
        private void AddItem_Image(string uri, Point? position = null)
        {
            // The catch covers both building the layer and SetSource, so any failure there shows
            // the file-open-failed dialog instead of propagating.
            try
            {
                // An image starts as a 150 by 150 layer at (1, 1) whose Source is the path string
                // exactly as given.
                LayerImageItem item = new()
                {
                    Source = uri,
                    Width = 150,
                    Height = 150,
                    Position = position ?? new Point(1, 1),
                };
                BaseAddItem(item);
            }
            catch
            {
                DialogTipAsync();
            }
        }

        /// <summary>
        /// 基础添加项
        /// </summary>
        private void BaseAddItem(ILayerItem item)
        {
            // Every text and image layer from this menu reaches the canvas through this one call.
            _cpvm.SetSource(item);
        }

        /// <summary>
        /// 弹出文件打开失败弹窗
        /// </summary>
        private async void DialogTipAsync()
        {
            // A message-only dialog; its result is awaited and then ignored.
            await DialogExtension.GetResultAsync<InteractiveDialog.InteractiveDialogResultModel>(
            Dialog.Show<InteractiveDialog>().Initialize<InteractiveDialogViewModel>(vm =>
            {
                vm.Title = Application.Current.Resources["InteractiveDialog_ButtonContext_FileOpenFailed_Text"].ToString();
                vm.InteractionType = InteractionTypes.MessageTip;
            }));
        }

        /// <summary>
        /// Switching to the text tab selects the text drawing tool and rebuilds the copywriting
        /// list from scratch, so it reflects the database on every click.
        /// </summary>
        private void TextRadioButtonClicked()
        {
            ///切换时激活文本绘图工具
            _cpvm.SetOperationType(DrawToolType.Text);

            ///刷新文字素材
            CopywritingInitializationAsync();
        }

        /// <summary>
        /// Selects the image tool and re-reads the material folder on every click.
        /// </summary>
        private void MaterialRadioButtonClicked()
        {
            ///切换时激活图片绘图工具，也就是素材
            _cpvm.SetOperationType(DrawToolType.Image);

            ///刷新素材
            MaterialMenuInitializationAsync();
        }

        /// <summary>
        /// Only reloads the background list; the drawing tool is left as it was.
        /// </summary>
        private void BackgroundRadioButtonClicked()
        {
            ///刷新背景素材
            BackgroundMenuInitializationAsync();
        }
    }
}

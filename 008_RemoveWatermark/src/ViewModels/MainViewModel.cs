/*
 * Drives the main window of a WPF tool that erases marked regions from images. It holds the list
 * of loaded images, the selected image, the zoom level, the save-path settings and the signed-in
 * user's state, and the constructor exposes each action as a ReactiveUI command. Images come in by
 * drag-and-drop or a file dialog, and each becomes an Imgdata read from disk. Processing renders
 * the user's ink strokes into a mask file with MergeInk, runs OpenCV Telea inpainting in Inpaint,
 * writes the result and records it in a LiteDB file through AddRecord. Single-image runs are
 * capped for users without a pack by a use counter, batch runs need login and membership, and
 * account actions go through UrlHelp and HandyControl dialogs.
 */
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using LiteDB;
using Microsoft.Win32;
using RemoveWatermark.Ctrl;
using RemoveWatermark.Util;
using RemoveWatermark.Views;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RemoveWatermark.ViewModels
{
    public class MainViewModel : ReactiveObject
    {
        /// <summary>
        /// Set to true once images have been added by drop or dialog; nothing in this class sets it
        /// back.
        /// </summary>
        private bool init;
        private Imgdata curImgdata;
        private SavePathType savePathType;
        private string customPath;
        private LoginInfo logininfo = new LoginInfo();
        /// <summary>
        /// Zoom level as a percentage, so 100 is actual size; Zooma keeps it between 5 and 500.
        /// </summary>
        private int zoom = 100;

        /// <summary>
        /// The images loaded into the session. Commands add or remove entries, and DoMoreAsync
        /// walks them in order.
        /// </summary>
        public ObservableCollection<Imgdata> Imgdatas { get; } = new ObservableCollection<Imgdata>();
        public MainViewModel()
        {
            // Enables the zoom, revoke and processing commands only while an image is selected and
            // has a file name. This is what lets Revoke, ZoomAuto and DoOneAsync read CurImgdata
            // without a null check.
            IObservable<bool> canIndo = this.WhenAnyValue(o => o.CurImgdata, x => x != null && !string.IsNullOrEmpty(x.FileName));

            // Shows the copy cursor only when the dragged data carries files; other data gets no
            // drop effect.
            DragEnterCmd = ReactiveCommand.Create<DragEventArgs>
              (e => { e.Effects = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None; });

            DropUploadCmd = ReactiveCommand.Create<DragEventArgs>(x => DropUpload(x));

            ClearCmd = ReactiveCommand.Create(() =>
            {
                Imgdatas.Clear();
            });

            RemoveImageCmd = ReactiveCommand.Create<ObjectId>(x => RemoveImage(x));

            AddImgeCmd = ReactiveCommand.Create(AddImg);

            ZoomCmd = ReactiveCommand.Create<string>(s =>
            {
                Zooma(s);
            }, canIndo);

            Zoom100Cmd = ReactiveCommand.Create(() =>
            {
                Zoom = 100;
            }, canIndo);

            ZoomAutoCmd = ReactiveCommand.Create<ScrollViewer>(g =>
            {
                ZoomAuto(g);
            }, canIndo);

            SelectCustomPathCmd = ReactiveCommand.Create(SelectCustomPath);

            OpenImgCmd = ReactiveCommand.Create<string>(OpenImg);

            ExploreFolderCmd = ReactiveCommand.Create<string>(ExploreFolder);

            RevokeCmd = ReactiveCommand.Create(() =>
            {
                Revoke();
            }, canIndo);

            DoOneCmd = ReactiveCommand.CreateFromTask<InkCanvasExtended>(async c =>
            {
                await DoOneAsync(c);
            }, canIndo);

            IObservable<bool> canMoreDo = this.WhenAnyValue(o => o.Imgdatas, x => x != null && x.Count > 0);
            DoMoreCmd = ReactiveCommand.CreateFromTask<InkCanvasExtended>(async c =>
            {
                await DoMoreAsync(c);
            }, canIndo);

            // Starts from the persisted settings. Going through the setters writes the same values
            // straight back into Config.Instance.
            SavePathType = Config.Instance.SavePathType;
            CustomPath = Config.Instance.CustomPath;

            LoginCmd = ReactiveCommand.CreateFromTask(async () =>
            {
                await OpenLoginAsync(false);
            });

            VipCmd = ReactiveCommand.CreateFromTask(async () =>
            {
                await OpenVipAsync();
            });

            LogoutCmd = ReactiveCommand.CreateFromTask(async () =>
           {
               await LogoutAsync();
           });

            CheckUpdateCmd = ReactiveCommand.CreateFromTask(async () =>
             {
                 await CheckUpdate();
             });

            SettingCmd = ReactiveCommand.Create<string>(s =>
            {
                Setting(s);
            });

            // Fire-and-forget refresh of the stored user's account on a thread-pool thread.
            // CheckVip marshals its UI updates back through the dispatcher.
            _ = Task.Run(async () =>
             {
                 await CheckVip();
             });
        }

        public LoginInfo Login
        {
            get { return logininfo; }
            set { this.RaiseAndSetIfChanged(ref logininfo, value); }
        }

        public int Zoom
        {
            get { return zoom; }
            set
            {
                this.RaiseAndSetIfChanged(ref zoom, value);
            }
        }

        public bool Init
        {
            get => init;
            set => this.RaiseAndSetIfChanged(ref init, value);
        }
        public Imgdata CurImgdata
        {
            get => curImgdata;
            set => this.RaiseAndSetIfChanged(ref curImgdata, value);
        }
        /// <summary>
        /// Every change is mirrored into Config.Instance, but this setter does not call Config.Save
        /// itself.
        /// </summary>
        public SavePathType SavePathType
        {
            get { return savePathType; }
            set
            {
                this.RaiseAndSetIfChanged(ref savePathType, value);
                Config.Instance.SavePathType = value;
            }
        }
        /// <summary>
        /// Mirrored into Config.Instance like SavePathType; SelectCustomPath is the path that also
        /// calls Config.Save.
        /// </summary>
        public string CustomPath
        {
            get { return customPath; }
            set
            {
                this.RaiseAndSetIfChanged(ref customPath, value);
                Config.Instance.CustomPath = value;
            }
        }

        public ReactiveCommand<string, Unit> SettingCmd { get; }

        /// <summary>
        /// Dispatches a settings-menu label. Two labels open HandyControl dialogs, two open web
        /// pages through Process.Start, and any other label does nothing.
        /// </summary>
        private void Setting(string s)
        {
            switch (s)
            {
                case "历史记录":
                    Dialog.Show(new HistoryView(), "");
                    break;

                case "问题反馈":
                    Dialog.Show(new FeedbackView(), "");
                    break;

                case "联系客服":
                    System.Diagnostics.Process.Start("http://wpa.qq.com/msgrd?v=3&uin=10000&site=qq&menu=yes");
                    break;

                case "关于我们":
                    System.Diagnostics.Process.Start("http://www.vendor.example/");
                    break;

                default:
                    break;
            }
        }

        public ReactiveCommand<Unit, Unit> CheckUpdateCmd { get; }

        /// <summary>
        /// 检查更新
        /// </summary>
        /// <returns></returns>
        private async Task CheckUpdate()
        {
            // Asks the update service about the current version. A failed request returns quietly,
            // with no message to the user.
            var (isSuccess, resultOfString) = await UrlHelp.GetAsync(UrlHelp.BaseUrl + $"?class=System&type=Upgrade&token=YOUR_API_TOKEN&soft_type={UrlHelp.SoftType}&version={Config.Instance.Version}&necessary=false");
            if (!isSuccess)
            {
                return;
            }
            using var doc = JsonDocument.Parse(resultOfString);
            var root = doc.RootElement;
            var x = root.GetProperty("success").GetBoolean();

            // When the reply's success flag is true, the update dialog shows the returned version
            // and download url. A false flag shows an error growl.
            if (x)
            {
                var vm = new UpdateViewModel();
                var isNecessary = root.GetProperty("necessary").GetBoolean();
                vm.NewVer = true;
                vm.NewVersion = root.GetProperty("version").GetString();
                vm.Url = root.GetProperty("url").GetString();
                Dialog.Show(new UpdateView() { DataContext = vm });
            }
            else
            {
                Growl.Error("获取软件信息失败", "gm");
            }
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        private async Task CheckVip()
        {
            // Runs only for a user already stored in UserConfig; with no Uid there is nothing to
            // refresh.
            if (string.IsNullOrWhiteSpace(UserConfig.Instance.Uid))
            {
                return;
            }
            // 获取用户信息
            if (await UrlHelp.GetUserInfonAsync(null))
            {
                // This method runs off the UI thread from the constructor, so the bound Login
                // properties are set through the dispatcher.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Login.UserPhoto = UserConfig.Instance.Photo;
                    Login.Nickname = UserConfig.Instance.Nickname;
                    Login.PackDay = UserConfig.Instance.PackDay;
                    Login.IsLogin = true;
                });
            }
        }

        public ReactiveCommand<Unit, Unit> LoginCmd { get; }

        /// <summary>
        /// Shows the login dialog unless already logged in. On a true result it copies the saved
        /// user details into Login. With govip set, it goes straight on to the membership dialog,
        /// which is how OpenVipAsync resumes after sending an anonymous user through login.
        /// </summary>
        public async Task OpenLoginAsync(bool govip = false)
        {
            if (Login.IsLogin)
            {
                return;
            }

            var result = await Dialog.Show<Watermark.Views.LoginView>().GetResultAsync<bool?>();
            if (result == true)
            {
                Login.UserPhoto = UserConfig.Instance.Photo;
                Login.Nickname = UserConfig.Instance.Nickname;
                Login.PackDay = UserConfig.Instance.PackDay;
                Login.IsLogin = true;

                if (govip)
                {
                    // Invoke here returns the Task produced by OpenVipAsync, so the await waits
                    // for the whole membership flow.
                    await Application.Current.Dispatcher.Invoke(() => OpenVipAsync());
                }
            }
        }

        public ReactiveCommand<Unit, Unit> LogoutCmd { get; }

        /// <summary>
        /// 退出登录
        /// </summary>
        /// <returns></returns>
        public async Task LogoutAsync()
        {
            // The synchronous HTTP call runs on a background task so the UI stays responsive
            // during logout.
            await Task.Factory.StartNew(() =>
            {
                // The t value from the current ticks makes each logout URL different.
                var url = UrlHelp.BaseUrl + $"?class=WeChat&type=Logout&token=YOUR_API_TOKEN&soft_type={UrlHelp.SoftType}&user_id={UserConfig.Instance.Uid}&open_key={UserConfig.Instance.OpenKey}&t={DateTime.Now.Ticks}";
                var (isSuccess, resultOfString) = UrlHelp.Get(url);
                // If the request fails, local credentials and Login are left untouched, so the
                // user stays logged in.
                if (!isSuccess)
                {
                    return;
                }
                // The stored user config is deleted only after the server accepted the logout, and
                // then the bound display fields are reset on the UI thread.
                UserConfig.Delete();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    Login.UserPhoto = "";
                    Login.Nickname = "登录";
                    Login.PackDay = 0;
                    Login.IsLogin = false;
                });
            });
        }

        public ReactiveCommand<Unit, Unit> VipCmd { get; }

        /// <summary>
        /// An anonymous user is routed through OpenLoginAsync with govip set to true, which calls
        /// back into this method after a successful login.
        /// </summary>
        public async Task OpenVipAsync()
        {
            if (!Login.IsLogin)
            {
                await OpenLoginAsync(true);
                return;
            }

            var dialog = Dialog.Show<VipView>();
            var x = await dialog.GetResultAsync<bool?>();

            // A true dialog result means membership changed inside the dialog, so only PackDay is
            // refreshed.
            if (x == true)
            {
                Login.PackDay = UserConfig.Instance.PackDay;
                return;
            }

            // Otherwise the dialog's view model tells whether the user reached the payment page.
            // If not, the dialog was simply closed.
            var vipvm = (dialog.Content as UserControl).DataContext as VipViewModel;

            if (!vipvm.AliPaysPage)
            {
                return;
            }

            // Opens the payment page, then blocks on a message box until the user confirms they
            // have paid.
            Process.Start(vipvm.PaymentQrUrl);
            HandyControl.Controls.MessageBox.Info($"请在支付成功后点击确定重新获取会员信息。\n");

            // Limits polling to 120 seconds from this point. The same token stops the loop early
            // once a check succeeds.
            var tokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(120));

            await Task.Run(async () =>
              {
                  await Task.Delay(1000);  // 1s后才处理，查询支付状态
                  // Repeats the account check until it reports success or the 120-second token
                  // expires. A successful check refreshes PackDay on the UI thread.
                  while (!tokenSource.IsCancellationRequested)
                  {
                      if (await UrlHelp.CheckUserInfonAsync())
                      {
                          Application.Current.Dispatcher.Invoke(() =>
                            {
                                return Login.PackDay = UserConfig.Instance.PackDay;
                            });
                          tokenSource.Cancel();
                          break;
                      }
                  }
              }, tokenSource.Token);
        }

        public ReactiveCommand<Unit, Unit> RevokeCmd { get; }

        /// <summary>
        /// Undo for drawing: it removes the most recently added stroke of the selected image and
        /// does nothing when no strokes remain.
        /// </summary>
        private void Revoke()
        {
            if (CurImgdata.Strokes.Count > 0)
            {
                CurImgdata.Strokes.Remove(CurImgdata.Strokes[CurImgdata.Strokes.Count - 1]);
            }
        }

        public ReactiveCommand<string, Unit> ZoomCmd { get; }

        private void Zooma(string s)
        {
            // "+" zooms in by 5 and any other argument zooms out by 5. For example, 498 with "+"
            // gives 503, which is clamped to 500, and 7 with "-" gives 2, which is raised to 5.
            var num = s == "+" ? 5 : -5;

            var zm = Zoom + num;
            if (zm < 5) zm = 5;
            if (zm > 500) zm = 500;

            Zoom = zm;
        }

        public ReactiveCommand<Unit, Unit> Zoom100Cmd { get; }
        public ReactiveCommand<ScrollViewer, Unit> ZoomAutoCmd { get; }

        /// <summary>
        /// Picks a zoom that fits the selected image into the scroll viewer. It first scales the
        /// image's pixel size by the ratio of its DPI to the screen DPI. It then compares the width
        /// and height gaps, weighted by the image and viewport aspect ratios, and takes the zoom
        /// from one of them. Example: a 500×250 image at screen DPI in a 1000×800 viewer gives cy
        /// 500, cx 550 and per 0.4. Since 200 is not above 550, a is 500/1000, and Zoom becomes
        /// 150.
        /// </summary>
        private void ZoomAuto(ScrollViewer grid)
        {
            var dpi = VisualTreeHelper.GetDpi(grid);

            var fps = CurImgdata.Dpix / dpi.PixelsPerInchX;
            var imgw = CurImgdata.W / fps;
            var imgh = CurImgdata.H / fps;

            var bl = Convert.ToSingle(CurImgdata.H) / Convert.ToSingle(CurImgdata.W);
            var cb = grid.ActualHeight / grid.ActualWidth;

            var cy = grid.ActualWidth - imgw;
            var cx = grid.ActualHeight - imgh;

            var per = (1 * bl) * cb;

            if (Math.Abs(cy * per) > cx)
            {
                var a = cx / grid.ActualHeight / cb;

                // Height-limited case: the height gap, relative to the viewport height and
                // corrected by the viewport aspect ratio, gives the zoom. The factor is rounded to
                // two decimals before being turned into a percentage.
                Zoom = Convert.ToInt32(Math.Round(1 + a, 2) * 100);
            }
            else
            {
                var a = cy / grid.ActualWidth;

                Zoom = Convert.ToInt32(Math.Round(1 + a, 2) * 100);
            }
        }

        public ReactiveCommand<ObjectId, Unit> RemoveImageCmd { get; }
        /// <summary>
        /// Removes the image with the given Id, and ignores ids that are not in the list.
        /// CurImgdata is not changed, even when it is the image removed.
        /// </summary>
        private void RemoveImage(ObjectId id)
        {
            var img = Imgdatas.FirstOrDefault(o => o.Id == id);
            if (img != null)
                Imgdatas.Remove(img);
        }
        public ReactiveCommand<DragEventArgs, Unit> DropUploadCmd { get; }
        /// <summary>
        /// 拖拽添加图片
        /// </summary>
        /// <param name="e"></param>
        public void DropUpload(DragEventArgs e)
        {
            // Only a file drop yields a string array; anything else is ignored.
            if (e.Data.GetData(DataFormats.FileDrop) is not string[] files)
            {
                return;
            }

            if (files.Length == 0)
            {
                return;
            }

            var exts = files.Select(s => Path.GetExtension(s).ToLowerInvariant()).ToList();
            var media = new string[] { ".jpg", ".jpeg", ".bmp", ".png" };

            // Rejects the drop only when none of the files has a supported extension. In a mixed
            // drop, the unsupported files are skipped silently in the loop below.
            if (exts.Count(x => !string.IsNullOrEmpty(x) && media.Contains(Path.GetExtension(x))) == 0)
            {
                Growl.Error("无法加载文件，由于格式无效，无法加载该文件。", "gm");
                return;
            }

            foreach (var file in files)
            {
                var ext = Path.GetExtension(file).ToLowerInvariant();
                if (media.Contains(ext))
                {
                    Imgdatas.Add(CreateImgdata(file));
                }
            }
            // At least one supported file has been added by now, so the last entry exists; the
            // most recently added image becomes the selection.
            CurImgdata = Imgdatas[Imgdatas.Count - 1];
            Init = true;
        }
        public ReactiveCommand<DragEventArgs, Unit> DragEnterCmd { get; }
        public ReactiveCommand<Unit, Unit> AddImgeCmd { get; }
        /// <summary>
        /// 添加多张图片
        /// </summary>
        private void AddImg()
        {
            // The filter limits picks to the same four extensions that DropUpload accepts.
            var openFileDlg = new OpenFileDialog()
            {
                Multiselect = true,
                Filter = "图片|*.jpg;*.jpeg;*.png;*.bmp",
            };
            var result = openFileDlg.ShowDialog();
            if (result == true)
            {
                foreach (var file in openFileDlg.FileNames)
                {
                    Imgdatas.Add(CreateImgdata(file));
                }

                Init = true;
                CurImgdata = Imgdatas[Imgdatas.Count - 1];
            }
        }
        /// <summary>
        /// Builds the record for one image file. By default the output goes to a "result" subfolder
        /// beside the source file. Pixel size and resolution come from loading the image with
        /// System.Drawing, which is disposed right after. An unreadable image makes Image.FromFile
        /// throw, and nothing here catches it.
        /// </summary>
        private Imgdata CreateImgdata(string s)
        {
            var ext = Path.GetExtension(s).ToLowerInvariant();
            var filePath = new FileInfo(s);
            using var m = System.Drawing.Image.FromFile(s);
            return new Imgdata()
            {
                Id = ObjectId.NewObjectId(),
                FileName = filePath.FullName,
                InDir = filePath.DirectoryName,
                OutDir = Path.Combine(filePath.DirectoryName, "result"),
                Fmt = ext,
                Size = filePath.Length,
                State = false,
                Name = filePath.Name,
                Dpix = m.HorizontalResolution,//dpi
                Dpiy = m.VerticalResolution,//dpi
                W = m.Width,
                H = m.Height
            };
        }
        public ReactiveCommand<Unit, Unit> ClearCmd { get; }
        public ReactiveCommand<Unit, Unit> SelectCustomPathCmd { get; }
        /// <summary>
        /// Saves the chosen folder as the custom output path and persists the config at once; a
        /// cancelled dialog changes nothing.
        /// </summary>
        private void SelectCustomPath()
        {
            var fbd = new System.Windows.Forms.FolderBrowserDialog();
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                CustomPath = fbd.SelectedPath;
                Config.Save();
            }
        }
        public ReactiveCommand<string, Unit> ExploreFolderCmd { get; }
        /// <summary>
        /// Opens Explorer with the given file selected. Any failure to start Explorer is swallowed.
        /// </summary>
        private void ExploreFolder(string path)
        {
            try
            {
                Process.Start("explorer.exe", "/select,\"" + path + "\"");
            }
            catch (Exception)
            {

            }
        }
        public ReactiveCommand<string, Unit> OpenImgCmd { get; }
        /// <summary>
        /// Opens the file with its default handler, and only if it exists.
        /// </summary>
        private void OpenImg(string path)
        {
            if (File.Exists(path))
            {
                Process.Start(path);
            }
        }

        public ReactiveCommand<InkCanvasExtended, Unit> DoOneCmd { get; }
        private async Task DoOneAsync(InkCanvasExtended canvas)
        {
            // The custom-path checks come first: an empty custom path stops the run, and a missing
            // folder is created, with any creation error reported and the run stopped.
            if (SavePathType == SavePathType.Custom && string.IsNullOrEmpty(CustomPath))
            {
                Growl.Info("请选择输出路径！", "gm");
                return;
            }

            if (SavePathType == SavePathType.Custom && !string.IsNullOrEmpty(CustomPath) && !Directory.Exists(CustomPath))
            {
                try
                {
                    Directory.CreateDirectory(CustomPath);
                }
                catch
                {
                    Growl.Info("择输出路径无法创建！", "gm");
                    return;
                }
            }

            // Usage gate: without login, or without membership, five counted runs is the limit.
            // Inpaint counts a run only when PackDay is below 1. So after five saved results with
            // PackDay 0, the sixth attempt shows a tip dialog instead of processing. The login
            // check comes first, so an anonymous user sees the login tip.
            if (!Config.Instance.IsLogin && UserConfig.Instance.DoNum >= 5)
            {
                if (await Dialog.Show<LoginTipView>().GetResultAsync<string>() == "login")
                {
                    await OpenLoginAsync(false);
                }
                return;
            }

            if (!Config.Instance.IsVip && UserConfig.Instance.DoNum >= 5)
            {
                if (await Dialog.Show<VipTipView>().GetResultAsync<string>() == "buy")
                {
                    await OpenVipAsync();
                }
                return;
            }

            if (SavePathType == SavePathType.Custom)
            {
                // Only the custom mode overrides the per-image OutDir; otherwise the "result"
                // folder set in CreateImgdata is kept.
                CurImgdata.OutDir = CustomPath;
            }

            CurImgdata.State = false;

            // The loading dialog counts progress out of a single image.
            var dialog = Dialog.Show<LoadingView>().Initialize<LoadingViewModel>(c =>
            {
                c.Num = 0;
                c.All = 1;
            });

            var vm = dialog.GetViewModel<LoadingViewModel>();
            var tokenSource = new CancellationTokenSource();
            // Inpaint blocks on file and OpenCV work, so it runs on a background task; the dialog
            // state is switched on the UI thread.
            _ = Task.Factory.StartNew(() =>
            {
                var mess = Inpaint(canvas, CurImgdata);

                if (string.IsNullOrEmpty(mess))
                {
                    Application.Current.Dispatcher.Invoke(() => vm.DUIType = DUIType.Succeed);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() => vm.DUIType = DUIType.Error);
                    Growl.Error(mess, "gm");
                }
            }, tokenSource.Token);

            // When the dialog returns a result, the token is cancelled. That only stops the task
            // if it has not started yet, because Inpaint does not watch the token.
            await dialog.GetResultAsync<string>().ContinueWith(x =>
            {
                tokenSource.Cancel();
            });
        }
        public ReactiveCommand<InkCanvasExtended, Unit> DoMoreCmd { get; }
        private async Task DoMoreAsync(InkCanvasExtended canvas)
        {
            if (SavePathType == SavePathType.Custom && string.IsNullOrEmpty(CustomPath))
            {
                Growl.Info("请选择输出路径！", "gm");
                return;
            }

            if (SavePathType == SavePathType.Custom && !string.IsNullOrEmpty(CustomPath) && !Directory.Exists(CustomPath))
            {
                try
                {
                    Directory.CreateDirectory(CustomPath);
                }
                catch
                {
                    Growl.Info("择输出路径无法创建！", "gm");
                    return;
                }
            }

            // Batch runs have no free allowance: they need both login and membership. A user who
            // is not logged in is offered login, and a logged-in user who is not a member is
            // offered the purchase.
            if (!Config.Instance.IsLogin || !Config.Instance.IsVip)
            {
                if (!Config.Instance.IsLogin)
                {
                    if (await Dialog.Show<LoginTipView>().GetResultAsync<string>() == "login")
                    {
                        await OpenLoginAsync(false);
                    }
                }
                else
                {
                    if (await Dialog.Show<VipTipView>().GetResultAsync<string>() == "buy")
                    {
                        await OpenVipAsync();
                    }
                }
                return;
            }

            var dialog = Dialog.Show<LoadingView>().Initialize<LoadingViewModel>((vm) =>
            {
                vm.Num = 0;
                vm.All = Imgdatas.Count;
            });

            var vm = dialog.GetViewModel<LoadingViewModel>();
            var tokenSource = new CancellationTokenSource();
            // StartNew with an async lambda returns a nested task, and it is discarded. Completion
            // is reported only through the loading view model, with Succeed after the loop and
            // Error if anything inside throws.
            _ = Task.Factory.StartNew(async () =>
            {
                try
                {
                    foreach (var item in Imgdatas)
                    {
                        // Files that no longer exist are skipped without advancing Num.
                        if (!File.Exists(item.FileName))
                        {
                            continue;
                        }

                        // Cancellation is checked before each image, so an image already being
                        // processed is finished before the dialog closes.
                        if (tokenSource.Token.IsCancellationRequested)
                        {
                            Application.Current.Dispatcher.Invoke(() => dialog.Close());
                            break;
                        }

                        if (SavePathType == SavePathType.Custom)
                        {
                            item.OutDir = CustomPath;
                        }
                        item.State = false;
                        // Selecting each item in turn shows it while it is processed. The 500 ms
                        // delay gives the view time to switch to it before its strokes are
                        // rendered.
                        CurImgdata = item;
                        await Task.Delay(500);
                        // The returned error text is ignored here, so a failed image still
                        // advances Num and the batch still ends with Succeed.
                        Inpaint(canvas, item);
                        vm.Num += 1;
                    }

                    _ = Application.Current.Dispatcher.Invoke(() => vm.DUIType = DUIType.Succeed);
                }
                catch
                {
                    _ = Application.Current.Dispatcher.Invoke(() => vm.DUIType = DUIType.Error);
                }
            }, tokenSource.Token);

            await dialog.GetResultAsync<string>().ContinueWith(x =>
            {
                tokenSource.Cancel();
            });
        }

        /// <summary>
        /// 去处水印
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="imgdata"></param>
        /// <returns></returns>
        private string Inpaint(InkCanvasExtended canvas, Imgdata imgdata)
        {
            // Returns an empty string on success, or the text to show on failure. Every path sets
            // State to true, so State marks that processing ended, whatever the outcome.
            try
            {
                string mfn = "make.jpg";
                // Renders the ink strokes into the mask file "make.jpg" in the working directory,
                // overwriting it on each call.
                MergeInk(canvas, mfn, imgdata);
                using (var matto = OpenCvSharp.Cv2.ImRead(imgdata.FileName, OpenCvSharp.ImreadModes.AnyDepth | OpenCvSharp.ImreadModes.AnyColor))
                using (var matmark = OpenCvSharp.Cv2.ImRead(mfn, OpenCvSharp.ImreadModes.Grayscale))
                using (var matdst = matto.EmptyClone())
                {
                    // OpenCV fills the pixels where the grayscale mask is non-zero, using the
                    // Telea method with a radius of 1, so the drawn strokes mark the region to
                    // repaint.
                    OpenCvSharp.Cv2.Inpaint(matto, matmark, matdst, 1, OpenCvSharp.InpaintMethod.Telea);
                    // The output file name is the input name with a leading underscore, for
                    // example "a.png" becomes "_a.png" in OutDir.
                    var ofn = Path.Combine(imgdata.OutDir, "_" + imgdata.Name);

                    FileInfo fi = new FileInfo(ofn);  //判断目标目录文件夹是否存在如果不存在则新建
                    // An earlier result with the same name is deleted, and a missing output folder
                    // is created, before saving.
                    if (fi.Exists)
                    {
                        fi.Delete();
                    }
                    else if (fi.Directory.Exists == false)
                    {
                        fi.Directory.Create();
                    }
                    if (matdst.SaveImage(ofn))
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // FileName now points to the result, so a later run on this image
                            // starts from it. Name is unchanged, so a second pass reads "_a.png"
                            // and overwrites it. Clearing the strokes on the UI thread leaves the
                            // canvas ready for new marks.
                            imgdata.FileName = ofn;
                            imgdata.State = true;
                            imgdata.Strokes.Clear();
                        });

                        // 保存记录
                        AddRecord(imgdata);

                        // Only users with no remaining pack days use up the free allowance checked
                        // in DoOneAsync.
                        if (UserConfig.Instance.PackDay < 1)
                        {
                            UserConfig.Instance.DoNum++;
                            UserConfig.Save();
                        }
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() => imgdata.State = true);
                        return "图片保存失败";
                    }
                }
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(() => imgdata.State = true);
                return ex.Message ?? "";
            }

            return string.Empty;
        }

        /// <summary>
        /// Draws the ink canvas through a VisualBrush into a bitmap of the image's pixel size at
        /// the image's DPI, and saves it as a JPEG to mfn. The rectangle takes its size from the
        /// canvas's descendant bounds. The work is invoked on the UI thread because the canvas is a
        /// WPF visual owned by that thread.
        /// </summary>
        public static void MergeInk(InkCanvasExtended ink, string mfn, Imgdata imgdata)
        {
            var w = imgdata.W;
            var h = imgdata.H;

            Application.Current.Dispatcher.Invoke(() =>
            {
                var rtb = new RenderTargetBitmap(w, h, imgdata.Dpix, imgdata.Dpiy, PixelFormats.Default);
                var drawingv = new DrawingVisual();
                using (var dc = drawingv.RenderOpen())
                {
                    var vb = new VisualBrush(ink);
                    var rect = VisualTreeHelper.GetDescendantBounds(ink);
                    dc.DrawRectangle(vb, null, new Rect(0, 0, rect.Width, rect.Height));
                }
                rtb.Render(drawingv);

                var encoder = new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(rtb));

                // The file stream is disposed at the end of the lambda, after the encoder has
                // written to it.
                using var fs = File.Create(mfn);
                encoder.Save(fs);
            });
        }

        /// <summary>
        /// 保存记录
        /// </summary>
        /// <param name="idata"></param>
        private void AddRecord(Imgdata idata)
        {
            // CreateDate is stamped on the Imgdata instance itself, so the in-memory item carries
            // the same date as its stored record.
            idata.CreateDate = DateTime.Now;

            // Each call opens the "l.db" database in the working directory and disposes it
            // afterwards.
            using var db = new LiteDatabase("l.db");
            var col = db.GetCollection<Imgdata>(nameof(Imgdata));
            // The index on CreateDate is unique, so two records with equal timestamps cannot both
            // be stored. Such an insert throws, and Inpaint's catch turns that into an error
            // message.
            col.EnsureIndex(x => x.CreateDate, true);
            // Deleting any record with the same Id before inserting keeps one history entry per
            // image, even when it is processed again.
            if (col.Count(o => o.Id == idata.Id) > 0)
            {
                col.Delete(idata.Id);
            }

            col.Insert(idata);
        }
    }
}

/*
 * Drives a WPF page that loads .mp4 and .avi videos, lets the user mark rectangular regions on
 * each, and runs ffmpeg's delogo filter over those regions to write a new file. Clips enter
 * through drag and drop or a file dialog. Each clip gets a VideoData entry in Imgdatas, a temp
 * folder holding a first-frame shot.png, and its own FFME player placed in the MediaCont grid.
 * Changing CurImgdata hides the other players and shows and opens the chosen one, and the commands
 * that act on one clip all read CurImgdata. DoOneAsync and DoMoreAsync check the regions, the
 * output path and the usage limits, then call Inpaint on a worker thread. Inpaint runs ffmpeg,
 * names the output through GetName, stores a LiteDB record through AddRecord and counts the run.
 */
using FFMediaToolkit.Decoding;
using HandyControl.Controls;
using HandyControl.Data;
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
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;
using System.Threading;
using Unosquare.FFME.Common;
using MessageBox = HandyControl.Controls.MessageBox;

namespace RemoveWatermark.ViewModels
{
    public class VideoViewModel : ReactiveObject, IRoutableViewModel
    {
        private bool init;

        public string UrlPathSegment { get => "ImageView"; }
        public IScreen HostScreen { get; }

        /// <summary>
        /// Every entry's MediaElement is also a child of MediaCont, so entries are removed through
        /// RemoveVideo, which undoes both, and entries are added on the UI thread.
        /// </summary>
        public ObservableCollection<VideoData> Imgdatas { get; } = new ObservableCollection<VideoData>();

        private VideoData curImgdata;
        /// <summary>
        /// Assigning a clip fires the constructor's subscription, which collapses and stops the
        /// other players and then shows and opens this one. The subscription ignores null, so
        /// assigning null leaves the players as they are.
        /// </summary>
        public VideoData CurImgdata
        {
            get => curImgdata;
            set => this.RaiseAndSetIfChanged(ref curImgdata, value);
        }

        private SavePathType savePathType = SavePathType.Custom;
        /// <summary>
        /// The setter also writes the value into Config.Instance. Within this class only
        /// SelectCustomPath calls Config.Save, so a change made here is persisted only when that
        /// save runs.
        /// </summary>
        public SavePathType SavePathType
        {
            get => savePathType;
            set
            {
                this.RaiseAndSetIfChanged(ref savePathType, value);
                Config.Instance.SavePathType = value;
            }
        }
        private string customPath;
        public string CustomPath
        {
            get => customPath;
            set
            {
                this.RaiseAndSetIfChanged(ref customPath, value);
                Config.Instance.CustomPath = value;
            }
        }

        /// <summary>
        /// The commands are created here so they exist before the view binds to them. The saved
        /// output settings are then loaded, and the CurImgdata subscription is set up last.
        /// </summary>
        public VideoViewModel()
        {
            // The copy cursor shows only when the drag carries files; anything else gets the
            // no-drop cursor. Whether the files are usable videos is checked later, on drop.
            DragEnterCmd = ReactiveCommand.Create<DragEventArgs>(e => { e.Effects = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None; });
            DropUploadCmd = ReactiveCommand.CreateFromTask<DragEventArgs>(x => DropUploadAsync(x));
            // Clearing removes each clip as RemoveVideo does, with its player and temp folder, then
            // leaves no current clip and returns the view to its empty state.
            ClearCmd = ReactiveCommand.Create(() =>
            {
                foreach (var v in Imgdatas.ToList())
                {
                    RemoveVideo(v.Id);
                }
                CurImgdata = null;
                Init = false;
            });
            RemoveVideoCmd = ReactiveCommand.Create<ObjectId>(x => { RemoveVideo(x); });

            AddVideoCmd = ReactiveCommand.CreateFromTask(() => AddVideoAsync());
            SelectCustomPathCmd = ReactiveCommand.Create(() => SelectCustomPath());

            OpenImgCmd = ReactiveCommand.Create<string>(s => OpenImg(s));
            ExploreFolderCmd = ReactiveCommand.Create<string>(s => ExploreFolder(s));
            DoOneCmd = ReactiveCommand.CreateFromTask(() => DoOneAsync());
            DoMoreCmd = ReactiveCommand.CreateFromTask(() => DoMoreAsync());

            AddVideoLogoCmd = ReactiveCommand.CreateFromTask(() => AddVideoLogoAsync());
            this.WhenAnyValue(o => o.CurImgdata).Where(x => x != null && !string.IsNullOrEmpty(x.FileName));

            // These assignments go through the setters, so the values read from Config.Instance
            // are written straight back to it and raise change notifications for the bound
            // controls.
            SavePathType = Config.Instance.SavePathType;
            CustomPath = Config.Instance.CustomPath;

            // The handler touches WPF controls, so ObserveOn runs it on the UI thread whichever
            // thread set the property.
            this.WhenAnyValue(o => o.CurImgdata).ObserveOn(RxApp.MainThreadScheduler).Subscribe(x =>
            {
                if (x == null)
                {
                    return;
                }
                // Any visible player is collapsed and, if it is playing, stopped, so the previous
                // clip stops playing when the selection changes.
                foreach (var e in Imgdatas)
                {
                    if (e.MediaElement.Visibility == Visibility.Visible)
                    {
                        e.MediaElement.Visibility = Visibility.Collapsed;
                        if (e.MediaElement.IsPlaying)
                        {
                            e.MediaElement.Stop();
                        }
                    }
                }
                CurImgdata.MediaElement.Visibility = Visibility.Visible;
                // A player is opened the first time its clip becomes current. Clips added through
                // the file dialog are not opened anywhere else in this class, so this is where
                // they load.
                if (!CurImgdata.MediaElement.IsOpen)
                {
                    CurImgdata.MediaElement.Open(new Uri(CurImgdata.FileName));
                }
            });
        }

        /// <summary>
        /// Grid that hosts every clip's player. It has to be set before any clip is loaded, removed
        /// or cleared, because those paths add to and remove from its Children directly.
        /// </summary>
        public System.Windows.Controls.Grid MediaCont { get; set; }

        /// <summary>
        /// Set to true as soon as a load begins and back to false only by ClearCmd. RemoveVideo
        /// leaves it true even after the last clip is gone.
        /// </summary>
        public bool Init { get => init; set => this.RaiseAndSetIfChanged(ref init, value); }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> AddVideoLogoCmd { get; }
        /// <summary>
        /// Needs a current clip. The dialog starts with the clip's frame size, duration and source,
        /// plus a region spanning the whole clip. A region is added only when the dialog returns
        /// true and at least one stroke was drawn; otherwise nothing changes.
        /// </summary>
        private async Task AddVideoLogoAsync()
        {
            var d = Dialog.Show<VideoMakeView>().Initialize<VideoMakeViewModel>(v =>
            {
                v.W = CurImgdata.W;
                v.H = CurImgdata.H;
                v.Logo = new VideoLogo
                {
                    EndTime = CurImgdata.EndTime,
                    StratTime = TimeSpan.Zero,
                };
                v.EndTime = CurImgdata.EndTime;
                v.Source = CurImgdata.FileName;
            });
            var result = await DialogExtension.GetResultAsync<bool?>(d);
            if (result != true)
            {
                return;
            }

            VideoMakeViewModel vm = DialogExtension.GetViewModel<VideoMakeViewModel>(d);
            if (vm.Logo.Strokes.Count == 0)
            {
                return;
            }
            // The region is copied out of the dialog's model, with Strokes cloned so the stored
            // region does not share the dialog's collection. Index is one above the largest
            // existing Index, or 1 for the first region, so with indices 1 and 3 present the new
            // one gets 4, even after deletions.
            var logo = new VideoLogo
            {
                StratTime = vm.Logo.StratTime,
                EndTime = vm.Logo.EndTime,
                X = vm.Logo.X,
                Y = vm.Logo.Y,
                W = vm.Logo.W,
                H = vm.Logo.H,
                Strokes = vm.Logo.Strokes.Clone(),
                Index = CurImgdata.Logos.Count == 0 ? 1 : CurImgdata.Logos.Max(o => o.Index) + 1
            };
            CurImgdata.Logos.Add(logo);
            CurImgdata.Logo = logo;
        }
        /// <summary>
        /// The getter builds a new command on each read. Deleting removes the region from Logos and
        /// replaces Logo with a fresh whole-clip region; a null argument does nothing.
        /// </summary>
        public ReactiveCommand<VideoLogo, System.Reactive.Unit> DelVideoLogoCmd
        {
            get => ReactiveCommand.Create<VideoLogo>(x =>
            {
                if (x != null)
                {
                    CurImgdata.Logos.Remove(x);
                    CurImgdata.Logo = new VideoLogo { StratTime = TimeSpan.Zero, EndTime = CurImgdata.EndTime };
                }
            });
        }


        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> PlayCmd
        {
            get => ReactiveCommand.CreateFromTask(async () =>
            {
                // A stopped player is rewound first so that Play starts again from the beginning,
                // while a paused one resumes where it was.
                if (CurImgdata.MediaElement.MediaState == MediaPlaybackState.Stop)
                {
                    await CurImgdata.MediaElement.Seek(TimeSpan.Zero);
                }
                await CurImgdata.MediaElement.Play();
            });
        }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> PanseCmd
        {
            get => ReactiveCommand.Create(() =>
            {
                CurImgdata.MediaElement.Pause();
            });
        }


        public ReactiveCommand<ObjectId, System.Reactive.Unit> RemoveVideoCmd { get; }
        /// <summary>
        /// Removing a clip also deletes its temp folder, including shot.png, and closes and detaches
        /// its player from the host grid.
        /// </summary>
        private void RemoveVideo(ObjectId id)
        {
            // An unknown id finds nothing, and the call then does nothing.
            var idata = Imgdatas.FirstOrDefault(o => o.Id == id);

            if (idata != null)
            {
                Imgdatas.Remove(idata);
                Directory.Delete(idata.ProjectDir, true);
                idata.MediaElement.Close();
                MediaCont.Children.Remove(idata.MediaElement);
            }
        }
        public ReactiveCommand<DragEventArgs, System.Reactive.Unit> DropUploadCmd { get; }
        public async Task DropUploadAsync(DragEventArgs e)
        {
            // Only a file drop yields a string array. Any other payload, or an empty list, ends
            // the drop without a message.
            if (e.Data.GetData(DataFormats.FileDrop) is not string[] fileNames)
            {
                return;
            }
            if (fileNames.Length == 0)
            {
                return;
            }
            try
            {
                // Extensions are lowercased, so .MP4 and .Avi pass the same test as .mp4 and .avi.
                var exts = fileNames.Select(s => Path.GetExtension(s).ToLowerInvariant()).ToList();
                var media = new string[] { ".mp4", ".avi" };
                // The extensions in exts are already extensions, so Path.GetExtension(x) returns
                // them unchanged. The drop goes ahead if at least one file is .mp4 or .avi, and
                // only those files are opened in the loop below.
                if (exts.Count(x => !string.IsNullOrEmpty(x) && media.Contains(Path.GetExtension(x))) == 0)
                {
                    Growl.Error("无法加载文件，由于格式无效，无法加载该文件。", "gm");
                    return;
                }
                Init = true;

                // StartNew with an async lambda returns a Task<Task>. Unwrap waits until every
                // file is loaded, so an exception while loading reaches the catch below.
                await Task.Factory.StartNew(async () =>
                {
                    foreach (var filename in fileNames.Where(f => media.Contains(Path.GetExtension(f).ToLowerInvariant())))
                    {
                        // Each file is read once with FFMediaToolkit for its frame size, duration
                        // and first frame. The using block disposes the reader only after the shot
                        // has been saved.
                        var file = new FileInfo(filename);
                        VideoData idata;
                        using (MediaFile mediaFile = MediaFile.Open(filename))
                        {
                            var vinfo = mediaFile.Video.Info;

                            // ProjectDir is a fresh folder under a temp folder in the working
                            // directory, named by a new GUID without dashes, so two loads of the
                            // same video get separate folders.
                            idata = new VideoData
                            {
                                Id = ObjectId.NewObjectId(),
                                FileName = file.FullName,
                                Fmt = Path.GetExtension(filename),
                                Size = file.Length,
                                State = false,
                                Name = file.Name,
                                W = vinfo.FrameSize.Width,
                                H = vinfo.FrameSize.Height,
                                ProjectDir = Path.Combine(Directory.GetCurrentDirectory(),
                                "temp",
                                Guid.NewGuid().ToString().Replace("-", "")),
                                EndTime = vinfo.Duration
                            };
                            idata.BgImg = Path.Combine(idata.ProjectDir, "shot.png");
                            idata.Logo = new VideoLogo { EndTime = idata.EndTime, StratTime = TimeSpan.Zero, };

                            // The player is a WPF control, so it is created, added to Imgdatas and
                            // placed in the grid on the UI thread. Invoke blocks this worker until
                            // that is done, so the player exists by the time Open is called below.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                idata.MediaElement = new Unosquare.FFME.MediaElement()
                                {
                                    Width = idata.W,
                                    Height = idata.H,
                                    Visibility = Visibility.Collapsed
                                };
                                Imgdatas.Add(idata);
                                // The first clip loaded into an empty list becomes current, which
                                // through the subscription shows and opens its player. Later clips
                                // stay collapsed until the user selects them.
                                if (CurImgdata == null)
                                {
                                    CurImgdata = Imgdatas[Imgdatas.Count - 1];
                                }
                                MediaCont.Children.Add(idata.MediaElement);
                            });
                            Directory.CreateDirectory(idata.ProjectDir);
                            await idata.MediaElement.Open(new Uri(file.FullName));

                            // Frame 0 is saved as shot.png. BgImg is raised again because its path
                            // was set before the file existed, so bindings reload the image once
                            // it is present.
                            ImgUtil.SaveBitmap(mediaFile.Video.ReadFrame(0), idata.BgImg);
                            idata.RaisePropertyChanged(nameof(idata.BgImg));
                        }
                    }
                }).Unwrap();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
            }
        }
        public ReactiveCommand<DragEventArgs, System.Reactive.Unit> DragEnterCmd { get; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> AddVideoCmd { get; }
        /// <summary>
        /// Runs the same loading steps as DropUploadAsync for every picked file, except that
        /// players are not opened here and there is no catch. An exception from any file ends the
        /// loop and leaves through the command, with the earlier files already listed.
        /// </summary>
        private async Task AddVideoAsync()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = true;
            dialog.Filter = @"视频|*.mp4;*.avi";
            // Cancelling the dialog leaves everything unchanged.
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            if (dialog.FileNames.Length != 0)
            {
                Init = true;
            }
            var filse = dialog.FileNames;

            // The lambda is synchronous, so awaiting StartNew waits until every file is done.
            await Task.Factory.StartNew(() =>
            {
                foreach (var filename in filse)
                {
                    var file = new FileInfo(filename);
                    VideoData idata;
                    using (MediaFile mediaFile = MediaFile.Open(filename))
                    {
                        var vinfo = mediaFile.Video.Info;
                        idata = new VideoData
                        {
                            Id = ObjectId.NewObjectId(),
                            FileName = file.FullName,
                            Fmt = Path.GetExtension(filename),
                            Size = file.Length,
                            State = false,
                            Name = file.Name,
                            W = vinfo.FrameSize.Width,
                            H = vinfo.FrameSize.Height,
                            ProjectDir = Path.Combine(Directory.GetCurrentDirectory(),
                            "temp",
                            Guid.NewGuid().ToString().Replace("-", "")),
                            EndTime = vinfo.Duration
                        };
                        idata.BgImg = Path.Combine(idata.ProjectDir, "shot.png");
                        idata.Logo = new VideoLogo { EndTime = idata.EndTime, StratTime = TimeSpan.Zero, };

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            idata.MediaElement = new Unosquare.FFME.MediaElement()
                            {
                                Width = vinfo.FrameSize.Width,
                                Height = vinfo.FrameSize.Height,
                                Visibility = Visibility.Collapsed
                            };
                            Imgdatas.Add(idata);
                            if (CurImgdata == null)
                            {
                                CurImgdata = Imgdatas[Imgdatas.Count - 1];
                            }
                            MediaCont.Children.Add(idata.MediaElement);
                        });
                        // The folder must exist before the first frame is written into it on the
                        // next step.
                        Directory.CreateDirectory(idata.ProjectDir);

                        ImgUtil.SaveBitmap(mediaFile.Video.ReadFrame(0), idata.BgImg);
                        idata.RaisePropertyChanged(nameof(idata.BgImg));
                    }
                }
            });
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ClearCmd { get; }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SelectCustomPathCmd { get; }

        private void SelectCustomPath()
        {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // CustomPath's setter already stores the choice in Config.Instance, and
                // Config.Save then persists it. A cancelled folder dialog changes nothing.
                CustomPath = dialog.SelectedPath;
                Config.Instance.CustomPath = dialog.SelectedPath;
                Config.Save();
            }
        }

        public ReactiveCommand<string, System.Reactive.Unit> ExploreFolderCmd { get; }
        private void ExploreFolder(string path)
        {
            try
            {
                // /select makes Explorer open the containing folder with the file highlighted, and
                // the quotes keep paths with spaces intact. Any failure to start Explorer is
                // ignored.
                Process.Start("explorer.exe", "/select,\"" + path + "\"");
            }
            catch { }
        }

        public ReactiveCommand<string, System.Reactive.Unit> OpenImgCmd { get; }
        private void OpenImg(string path)
        {
            try
            {
                // UseShellExecute hands the path to the shell, so it opens in the program
                // associated with its type instead of being started as an executable. A failure
                // appears as a notice.
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                Growl.Info(e.Message, "gm");
            }
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> DoOneCmd { get; }
        private async Task DoOneAsync()
        {
            // Needs a current clip. The checks run in order: regions marked, output folder chosen,
            // output folder created if missing, then usage limits. Each failing check tells the
            // user and ends the call before any processing.
            if (CurImgdata.Logos.Count() == 0)
            {
                MessageBox.Show(new MessageBoxInfo
                {
                    Message = "亲，请您选择要处理的水印区域！",
                    Caption = "提示",
                    Button = MessageBoxButton.OK,
                    IconBrushKey = ResourceToken.InfoBrush,
                    IconKey = ResourceToken.InfoGeometry
                });
                return;
            }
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
            // Once DoNum reaches 5, a signed-out user gets the sign-in prompt. The call returns
            // even after the user signs in, so processing has to be started again.
            if (!Config.Instance.IsLogin && UserConfig.Instance.DoNum >= 5)
            {
                var result = await DialogExtension.GetResultAsync<string>(Dialog.Show<LoginTipView>());
                if (result == "login")
                {
                    await App.AppVm.OpenLoginAsync(false);
                }
                return;
            }
            // With DoNum at 5 or more, a signed-in user without VIP gets the VIP prompt and the
            // call returns either way. DoNum only grows inside Inpaint, and only while PackDay is
            // below 1.
            if (!Config.Instance.IsVip && UserConfig.Instance.DoNum >= 5)
            {
                var result = await DialogExtension.GetResultAsync<string>(Dialog.Show<VipTipView>());
                if (result == "buy")
                {
                    await App.AppVm.OpenVipAsync();
                }
                return;
            }

            // State is cleared before the run so the clip shows as unprocessed until Inpaint sets
            // it again.
            CurImgdata.State = false;
            // A single clip appears as 1 of 1 in the progress dialog, with the button to open the
            // result made visible.
            var dialog = Dialog.Show<LoadingView>().Initialize<LoadingViewModel>(
                d =>
                {
                    d.All = 1;
                    d.Num = 1;
                    d.Type = "视频";
                    d.ShowOpenImg = Visibility.Visible;
                });
            var vm = DialogExtension.GetViewModel<LoadingViewModel>(dialog);

            var tokenSource = new CancellationTokenSource();
            // Inpaint runs ffmpeg synchronously, so it goes to a worker thread to keep the UI
            // responsive, and dialog updates are sent back through the Dispatcher. An empty result
            // means success and shows the output file; any other text is the error message.
            var task = Task.Factory.StartNew(() =>
            {
                try
                {
                    // With SavePathType.Source the result goes beside the source video.
                    var result = Inpaint(CurImgdata, Config.Instance.OutDir(CurImgdata.FileName));
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (string.IsNullOrEmpty(result))
                        {
                            vm.DUIType = DUIType.Suc;
                            vm.ImgFileName = CurImgdata.OutFile;
                        }
                        else
                        {
                            vm.DUIType = DUIType.Error;
                            Growl.Error(result, "gm");
                        }
                    });
                }
                catch
                {
                    Application.Current.Dispatcher.Invoke(() => { vm.DUIType = DUIType.Error; });
                }

            }, tokenSource.Token);
            // The wait ends when the dialog closes, and the token is cancelled then. The
            // single-clip task never checks the token once it has started.
            await DialogExtension.GetResultAsync<string>(dialog).ContinueWith((x) =>
            {
                tokenSource.Cancel();
            });
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> DoMoreCmd { get; }
        private async Task DoMoreAsync()
        {
            // Every clip must have regions before anything runs. The first clip without any
            // becomes current, so its player is shown, and the batch stops with a prompt.
            foreach (var idata in Imgdatas)
            {
                if (idata.Logos.Count() == 0)
                {
                    CurImgdata = idata;
                    MessageBox.Show(new MessageBoxInfo()
                    {
                        Message = "亲，请您选择要处理的水印区域！",
                        Caption = "提示",
                        Button = MessageBoxButton.OK,
                        IconBrushKey = ResourceToken.InfoBrush,
                        IconKey = ResourceToken.InfoGeometry
                    });
                    return;
                }
            }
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
            // Batch processing needs both sign-in and VIP, whatever DoNum is. A signed-in user
            // without VIP gets the VIP prompt and anyone signed out gets the sign-in prompt; the
            // call returns in either case.
            if (!Config.Instance.IsLogin || !Config.Instance.IsVip)
            {
                if (Config.Instance.IsLogin)
                {
                    var result = await DialogExtension.GetResultAsync<string>(Dialog.Show<VipTipView>());
                    if (result == "buy")
                    {
                        await App.AppVm.OpenVipAsync();
                    }
                }
                else
                {
                    var result = await DialogExtension.GetResultAsync<string>(Dialog.Show<LoginTipView>());
                    if (result == "login")
                    {
                        await App.AppVm.OpenLoginAsync(false);
                    }
                }
                return;
            }

            // Progress starts at 0 of the clip count, and Num rises by one after each clip that
            // succeeds, so three clips read 0, 1, 2 and then 3 of 3.
            var dialog = Dialog.Show<LoadingView>().Initialize<LoadingViewModel>(d =>
            {
                d.Num = 0;
                d.All = Imgdatas.Count;
                d.Type = "视频";
            });
            var vm = DialogExtension.GetViewModel<LoadingViewModel>(dialog);

            var tokenSource = new CancellationTokenSource();
            // Because the lambda is async, StartNew's task completes at its first await while the
            // loop carries on by itself. Its own try/catch turns any exception into the error
            // state.
            var task = Task.Factory.StartNew(async () =>
            {
                try
                {
                    foreach (var idata in Imgdatas)
                    {
                        // Closing the dialog cancels the token. The loop sees this before the next
                        // clip, closes the dialog on the UI thread and stops, leaving the clips
                        // already processed as they are.
                        if (tokenSource.Token.IsCancellationRequested)
                        {
                            Application.Current.Dispatcher.Invoke(() => { dialog.Close(); });
                            break;
                        }
                        idata.State = false;
                        // Making each clip current shows its player while that clip is processed.
                        Application.Current.Dispatcher.Invoke(() => { CurImgdata = idata; });
                        await Task.Delay(500);
                        var result = Inpaint(idata, Config.Instance.OutDir(idata.FileName));
                        // The first failed clip ends the batch and is reported.
                        if (!string.IsNullOrEmpty(result))
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                vm.DUIType = DUIType.Error;
                                Growl.Error(result, "gm");
                            });
                            return;
                        }
                        vm.Num += 1;
                    }
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        vm.DUIType = DUIType.Suc;
                    });
                }
                catch
                {
                    Application.Current.Dispatcher.Invoke(() => { vm.DUIType = DUIType.Error; });
                }

            }, tokenSource.Token);
            await DialogExtension.GetResultAsync<string>(dialog).ContinueWith((x) =>
            {
                tokenSource.Cancel();
            });
        }

        /// <summary>
        /// Runs ffmpeg synchronously. It returns an empty string on success and the exception
        /// message on failure, which the callers report; failures are not rethrown. State is true
        /// only on success.
        /// </summary>
        private string Inpaint(VideoData vdata, string outdir)
        {
            try
            {
                if (!Directory.Exists(outdir))
                {
                    Directory.CreateDirectory(outdir);
                }
                // The output is never written under the source name: GetName returns '<name> -副本'
                // plus the first free copy number, in outdir, with the source extension.
                string ofn = GetName(Path.Combine(outdir, vdata.Name));
                StringBuilder str = new StringBuilder();
                // One delogo filter per region is chained with commas. With regions (10,20,100,50)
                // and (0,0,30,30), trimming the trailing comma gives -filter_complex
                // "delogo=x=10:y=20:w=100:h=50:show=0,delogo=x=0:y=0:w=30:h=30:show=0"; show=0
                // keeps delogo from drawing its outline rectangle.
                foreach (var logo in vdata.Logos)
                {
                    str.Append(string.Format("delogo=x={0}:y={1}:w={2}:h={3}:show=0,",
                        logo.X, logo.Y, logo.W, logo.H));
                }
                // The false argument tells FFMpegCore not to overwrite an existing file, and
                // GetName has already picked a free name. ProcessSynchronously blocks this worker
                // thread until ffmpeg exits, and a failed run raises an exception that lands in
                // the catch below.
                FFMpegCore.FFMpegArguments
                     .FromFileInput(vdata.FileName)
                     .OutputToFile(ofn, false, (options) =>
                         options.WithCustomArgument($"-filter_complex \"{str.ToString().TrimEnd(',')}\""))
                     .ProcessSynchronously();
                // The fields the view binds to are set on the UI thread. BgImg is raised again so
                // the item's image binding refreshes together with the new state.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    vdata.OutFile = ofn;
                    vdata.State = true;
                    vdata.RaisePropertyChanged(nameof(vdata.BgImg));
                });
                // The record is stored after OutFile and State are set, so the saved VideoData
                // carries the output path and the success flag.
                AddRecord(vdata);
                // The run counts toward DoNum, which the single-clip limit reads, only while
                // PackDay is below 1. The new count is saved right away.
                if (UserConfig.Instance.PackDay < 1)
                {
                    UserConfig.Instance.DoNum += 1;
                    UserConfig.Save();
                }
            }
            catch (Exception e)
            {
                // Any failure, from creating the folder through saving the count, marks the clip
                // unprocessed and returns the message for the caller to show.
                Application.Current.Dispatcher.Invoke(() => { return vdata.State = false; });
                return e.Message ?? "";
            }
            return string.Empty;
        }
        /// <summary>
        /// Builds "&lt;name&gt; -副本&lt;n&gt;&lt;ext&gt;" and picks the first free copy number. The
        /// bare name stands for 1, so the numbers go "", "(2)", "(3)". Existing copy numbers are
        /// sorted as numbers, so "10" comes after "2".
        /// </summary>
        private static string GetName(string name)
        {

            var ext = Path.GetExtension(name);
            var file = string.Format("{0} -副本", Path.GetFileNameWithoutExtension(name));

            var list = new List<string>();
            // Only files in the output folder that start with the source name and share its
            // extension are scanned, and only names containing '<name> -副本' are counted. The
            // source file itself has no such suffix, so it is skipped.
            foreach (var f in Directory.GetFiles(Path.GetDirectoryName(name), Path.GetFileNameWithoutExtension(name) + "*" + ext))
            {
                var fn = Path.GetFileNameWithoutExtension(f);
                if (fn.Contains(file))
                {
                    // The suffix left after removing the base has its parentheses trimmed: an
                    // empty suffix is the bare copy, '(3)' gives 3, and '(02)' parses to 2. A
                    // suffix that is not a number keeps the whole name, which sorts after every
                    // number and so never matches a slot.
                    var str = fn.Replace(file, string.Empty).Trim('(', ')');
                    if (str.Equals(string.Empty))
                    {
                        list.Add("1");
                    }
                    else
                    {
                        if (int.TryParse(str, out int num))
                        {
                            list.Add(num.ToString());
                        }
                        else
                        {
                            list.Add(Path.GetFileNameWithoutExtension(f));
                        }
                    }
                }
            }

            // With copies named '', '(2)' and '(4)', the sorted list is 1, 2, 4. Slots 1 and 2
            // match and slot 3 does not, so no becomes 3 and the result is '<name> -副本(3)<ext>'.
            list = list.OrderBy(s => int.TryParse(s, out var n) ? n : int.MaxValue).ThenBy(s => s, StringComparer.Ordinal).ToList();
            var no = string.Empty;
            // If every slot matches, no ends one past the last, so copies '' and '(2)' give 3. An
            // empty list skips the loop and gives the bare copy name. A list that starts above 1,
            // such as only '(2)', stops at slot 1 and also gives the bare name.
            for (int i = 0; i < list.Count; i++)
            {
                if (!list[i].Equals((i + 1).ToString()))
                {
                    no = (i + 1).Equals(1) ? string.Empty : (i + 1).ToString();
                    break;
                }
                else
                {
                    var n = i + 1 + 1;
                    no = n.ToString();
                }
            }
            if (!no.Equals(string.Empty))
            {
                no = "(" + no + ")";
            }
            return Path.Combine(Path.GetDirectoryName(name), string.Format("{0}{1}{2}",
                file, no, ext));
        }

        /// <summary>
        /// Renders an ink canvas into an image file at mfn, sized to imgdata's W and H at its DPI.
        /// Everything runs inside Dispatcher.Invoke because the canvas is a WPF visual, so the
        /// caller is blocked until the file is written.
        /// </summary>
        public static void MergeInk(InkCanvasExtended ink, string mfn, Imgdata imgdata)
        {
            var w = imgdata.W;
            var h = imgdata.H;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {

                RenderTargetBitmap bitmap = new RenderTargetBitmap(w, h, imgdata.Dpix, imgdata.Dpiy, PixelFormats.Default);
                DrawingVisual visual = new DrawingVisual();
                using (DrawingContext content = visual.RenderOpen())
                {
                    // The brush paints the canvas into a rectangle the size of its drawn content,
                    // placed at the bitmap's top-left corner. Anything beyond W by H falls outside
                    // the bitmap and is cut off.
                    VisualBrush bush = new VisualBrush(ink);
                    // 获取目标控件的大小
                    Rect r = VisualTreeHelper.GetDescendantBounds(ink);
                    content.DrawRectangle(bush, null, new Rect(0, 0, r.Width, r.Height));
                }
                bitmap.Render(visual);
                // The image is encoded as JPEG whatever extension mfn has, and File.Create
                // replaces any existing file at that path.
                JpegBitmapEncoder enc = new JpegBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmap));
                using Stream stm = File.Create(mfn);
                enc.Save(stm);
            }));
        }

        /// <summary>
        /// Keeps one record per source file in the LiteDB file l.db. The relative path resolves
        /// against the working directory, and the database is opened and disposed on every call.
        /// </summary>
        private void AddRecord(VideoData idata)
        {
            idata.CreateDate = DateTime.Now;
            using var db = new LiteDatabase(@"l.db");
            var col = db.GetCollection<VideoData>("VideoData", BsonAutoId.ObjectId);
            // The index on CreateDate is unique, so an insert whose CreateDate equals that of a
            // stored record throws, and Inpaint then reports the clip as failed.
            col.EnsureIndex(x => x.CreateDate, true);
            // An earlier record with the same FileName is deleted first, so processing a clip
            // again replaces its record. The re-inserted object keeps the Id it was given when it
            // was loaded.
            var data = col.FindOne(o => o.FileName == idata.FileName);
            if (data != null)
            {
                col.Delete(data.Id);
            }
            col.Insert(idata);
        }
    }
}

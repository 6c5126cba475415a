/*
 * Shows saved image and video history records from the local LiteDB file "l.db", each list sorted
 * newest first by CreateDate. Records are loaded once in the constructor into two SourceLists, and
 * DynamicData pipelines publish them as sorted read-only collections for binding. Delete commands
 * remove a record from the database and then from its list, and ClearAll empties whichever kinds
 * are selected through IsImg and IsVideo. Each database operation opens and disposes its own
 * LiteDatabase, and failures in deletes and folder opening are swallowed. A non-null Result calls
 * CloseAction, which is how CloseCmd closes the page.
 */
using DynamicData;
using DynamicData.Binding;
using HandyControl.Tools.Extension;
using LiteDB;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Reactive;
using System.Windows;

namespace RemoveWatermark.ViewModels
{
    public class HistoryViewModel : ReactiveObject, IDialogResultable<bool?>, IRoutableViewModel
    {
        bool? dialogResult;
        public string UrlPathSegment => "HistoryView";

        public IScreen HostScreen { get; }

        public Action CloseAction { get; set; }

        public bool? Result { get => dialogResult; set => this.RaiseAndSetIfChanged(ref dialogResult, value); }

        private readonly SourceList<Imgdata> ihistorys = new SourceList<Imgdata>();
        /// <summary>
        /// Assigned through Bind(out ...) in the constructor, which a readonly field permits only
        /// there.
        /// </summary>
        public readonly ReadOnlyObservableCollection<Imgdata> ImgHistorys;

        private readonly SourceList<VideoData> vhistorys = new SourceList<VideoData>();
        public readonly ReadOnlyObservableCollection<VideoData> VideoHistorys;

        /// <summary>
        /// IsImg and IsVideo choose which history ClearAll empties; only true counts, so null acts
        /// like false.
        /// </summary>
        bool? isImg = true;
        public bool? IsImg
        {
            get => isImg;
            set => this.RaiseAndSetIfChanged(ref isImg, value);
        }
        bool? isVideo = false;
        public bool? IsVideo
        {
            get => isVideo;
            set => this.RaiseAndSetIfChanged(ref isVideo, value);
        }

        string nickname;
        public string Nickname
        {
            get => nickname;
            set => this.RaiseAndSetIfChanged(ref nickname, value);
        }
        public HistoryViewModel(IScreen screen)
        {
            HostScreen = screen;
            OpenImgCmd = ReactiveCommand.Create<string>(s =>
            {
                OpenImg(s);
            });
            OpenFolderCmd = ReactiveCommand.Create<string>(s =>
              {
                  OpenFolder(s);
              });
            DeleteCmd = ReactiveCommand.Create<Imgdata>(s =>
            {
                Delete(s);
            });
            VDeleteCmd = ReactiveCommand.Create<VideoData>(s =>
            {
                VDelete(s);
            });
            ClearAllCmd = ReactiveCommand.Create(() =>
            {
                ClearAll();
            });
            //按创建时间倒序排序后绑定到ImgHistorys和VideoHistorys，最终展示给用户
            ihistorys.Connect().Sort(SortExpressionComparer<Imgdata>.Descending(p => p.CreateDate)).Bind(out ImgHistorys, 25).Subscribe();
            // The 25 in both Bind calls is DynamicData's reset threshold: a change set larger than
            // that, such as a long initial AddRange, resets the bound collection in one step
            // instead of item by item.
            vhistorys.Connect().Sort(SortExpressionComparer<VideoData>.Descending(p => p.CreateDate)).Bind(out VideoHistorys, 25).Subscribe();
            // The pipelines above are connected before loading, so the records added here flow
            // straight into the sorted collections; the database is disposed when the constructor
            // ends.
            using var db = new LiteDatabase("l.db");
            var col = db.GetCollection<Imgdata>("Imgdata", BsonAutoId.ObjectId);
            ihistorys.AddRange((col.Query() as LiteQueryable<Imgdata>).ToList());

            var vcol = db.GetCollection<VideoData>("VideoData", BsonAutoId.ObjectId);
            vhistorys.AddRange((vcol.Query() as LiteQueryable<VideoData>).ToList());
            // The initial null Result is ignored, so the page closes only once Result is set.
            this.WhenAnyValue(o => o.Result).Subscribe(x =>
            {
                if (x != null)
                {
                    CloseAction?.Invoke();
                }
            });
        }

        public ReactiveCommand<string, Unit> OpenImgCmd { get; }
        void OpenImg(string path)
        {
            // A path that no longer exists is ignored.
            if (File.Exists(path))
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
        }
        public ReactiveCommand<string, Unit> OpenFolderCmd { get; }
        void OpenFolder(string path)
        {
            try
            {
                // explorer's /select switch opens the containing folder with the file highlighted;
                // any start failure is caught and ignored.
                Process.Start("explorer.exe", $"/select,\"{path}\"");
            }
            catch (Exception)
            {

            }
        }
        public ReactiveCommand<Imgdata, Unit> DeleteCmd { get; }
        void Delete(Imgdata eny)
        {
            try
            {
                using (var db = new LiteDatabase("l.db"))
                {
                    var col = db.GetCollection<Imgdata>("Imgdata");
                    // The database row goes first, so if the delete throws, the item stays on
                    // screen.
                    col.Delete(eny.Id);
                    ihistorys.Remove(eny);
                }
            }
            catch (Exception)
            {

            }
        }

        public ReactiveCommand<VideoData, Unit> VDeleteCmd { get; }
        void VDelete(VideoData eny)
        {
            try
            {
                using (var db = new LiteDatabase("l.db"))
                {
                    var col = db.GetCollection<VideoData>("VideoData");
                    col.Delete(eny.Id);
                    vhistorys.Remove(eny);
                }
            }
            catch (Exception)
            {

            }
        }

        public ReactiveCommand<Unit, Unit> ClearAllCmd { get; }
        void ClearAll()
        {
            try
            {
                using var db = new LiteDatabase("l.db");
                // Both blocks run when both flags are true, clearing images and videos in one
                // call.
                if (IsImg == true)
                {
                    var col = db.GetCollection<Imgdata>("Imgdata");
                    col.DeleteAll();
                    ihistorys.Clear();
                }
                if (IsVideo == true)
                {
                    var col = db.GetCollection<VideoData>("VideoData");
                    col.DeleteAll();
                    vhistorys.Clear();
                }
            }
            catch (Exception)
            {

            }
        }
        public ReactiveCommand<Unit, Unit> CloseCmd => ReactiveCommand.Create(() =>
        {
            // Setting true trips the Result subscription in the constructor, which calls
            // CloseAction.
            Result = true;
        });
    }
}

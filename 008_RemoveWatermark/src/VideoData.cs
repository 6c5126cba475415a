/*
 * Models a video project and the regions to be cleaned from it. VideoData stores file details and
 * timing with LiteDB attributes, and keeps its player, current logo and logo list out of storage.
 * VideoLogo describes a rectangle active between two times, together with the ink strokes drawn on
 * it. Its HasStrokes property follows the stroke collection through a change handler that is
 * attached in the constructor and removed in the finalizer.
 */
using System;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using LiteDB;
using ReactiveUI;

namespace RemoveWatermark
{
    public class VideoData : ReactiveUI.ReactiveObject
    {
        string? fileName;
        string _outFile;
        bool state;
        VideoLogo logo;
        string? _bgImg;
        [BsonId]
        public ObjectId? Id { get; set; }
        public string? FileName
        {
            get => fileName;
            set
            {
                fileName = value;
                this.RaisePropertyChanged();
            }
        }
        public string OutFile
        {
            get => _outFile;
            set
            {
                _outFile = value;
                this.RaisePropertyChanged();
            }
        }
        public string? Name { get; set; }
        public string? Fmt { get; set; }
        public long Size { get; set; }
        public bool State
        {
            get => state;
            set => this.RaiseAndSetIfChanged(ref state, value);
        }
        public int W { get; set; }
        public int H { get; set; }
        public TimeSpan EndTime { get; set; }
        /// <summary>
        /// The player, the current logo and the logo list are runtime state, so LiteDB does not
        /// save them.
        /// </summary>
        [BsonIgnore]
        public Unosquare.FFME.MediaElement MediaElement { get; set; }
        [BsonIgnore]
        public VideoLogo Logo
        {
            get => logo;
            set => this.RaiseAndSetIfChanged(ref logo, value);
        }
        [BsonIgnore]
        public ObservableCollection<VideoLogo> Logos { get; } = new();
        public DateTime CreateDate { get; set; }
        public string? ProjectDir { get; set; }
        public string? BgImg
        {
            get => _bgImg;
            set => this.RaiseAndSetIfChanged(ref _bgImg, value);
        }
    }
    /// <summary>
    /// One region: position and size in X, Y, W and H, an active interval from StratTime to
    /// EndTime, and a mask drawn as ink strokes.
    /// </summary>
    public class VideoLogo : BindableBase
    {
        /// <summary>
        /// A plain property, so changing Index raises no change notification.
        /// </summary>
        public int Index { get; set; }

        int x;
        int y;
        int w;
        int h;
        TimeSpan stratTime;
        TimeSpan endTime;
        bool hasStrokes;
        public int X
        {
            get => x;
            set => SetProperty(ref x, value);
        }
        public int Y
        {
            get => y;
            set => SetProperty(ref y, value);
        }
        public int W
        {
            get => w;
            set => SetProperty(ref w, value);
        }
        public int H
        {
            get => h;
            set => SetProperty(ref h, value);
        }
        public TimeSpan StratTime
        {
            get => stratTime;
            set => SetProperty(ref stratTime, value);
        }
        public TimeSpan EndTime
        {
            get => endTime;
            set => SetProperty(ref endTime, value);
        }
        /// <summary>
        /// Derived from Strokes; it is updated by the change handler rather than set directly.
        /// </summary>
        public bool HasStrokes
        {
            get => hasStrokes;
            set => SetProperty(ref hasStrokes, value);
        }
        /// <summary>
        /// The handler is attached to the collection created here; a collection assigned later
        /// through this setter is not tracked by HasStrokes.
        /// </summary>
        [BsonIgnore]
        public System.Windows.Ink.StrokeCollection Strokes { get; set; } = new();


        public VideoLogo()
        {
            // Subscribed here so that every stroke added or removed updates HasStrokes.
            Strokes.StrokesChanged += Strokes_StrokesChanged;
        }


        private void Strokes_StrokesChanged(object sender, System.Windows.Ink.StrokeCollectionChangedEventArgs e)
        {
            // Recomputed after every add or remove, so removing the last stroke sets it back to
            // false.
            HasStrokes = Strokes.Count > 0;
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the object, on the finalizer thread.
        /// </summary>
        ~VideoLogo()
        {
            Strokes.StrokesChanged -= Strokes_StrokesChanged;
        }
    }
}

/*
 * Backs a dialog around a VideoLogo: Result stays null while the dialog is open. Any value written
 * to it, true from AddVideoLogoCmd or false from CloseCommand, closes the dialog through
 * CloseAction. W, H, EndTime and Source are plain properties without change notification, so they
 * are expected to be set before a view reads them.
 */
using System;
using HandyControl.Tools.Extension;
using ReactiveUI;
using System.Reactive;

namespace RemoveWatermark.ViewModels
{
    public class VideoMakeViewModel : ReactiveObject, IDialogResultable<bool?>
    {


        /// <summary>
        /// 显示的图片宽度
        /// </summary>
        public int W { get; set; }
        /// <summary>
        /// 显示的图片高度
        /// </summary>
        public int H { get; set; }

        /// <summary>
        /// 临时视频文件时长
        /// </summary>
        public TimeSpan EndTime { get; set; }

        /// <summary>
        /// 临时视频源
        /// </summary>
        public string Source { get; set; }
        /// <summary>
        /// 修复模型
        /// </summary>

        private VideoLogo logo;
        /// <summary>
        /// 修复模型
        /// </summary>
        public VideoLogo Logo
        {
            get { return logo; }
            set { this.RaiseAndSetIfChanged(ref logo, value); }
        }

        public VideoMakeViewModel()
        {
       
            this.WhenAnyValue(o => o.Result)
                .Subscribe(x =>
                {
                    // Both true and false close the dialog; only the initial null emitted on
                    // subscription is skipped.
                    if (x.HasValue)
                    {
                        CloseAction?.Invoke();
                    }
                   
                  
                });

            // The add command is enabled by the value of Logo.HasStrokes, tracked through the Logo
            // property so a replaced Logo is followed too.
            var canAdd = this.WhenAny(o => o.Logo.HasStrokes, o => o.Value);
            AddVideoLogoCmd = ReactiveCommand.Create(AddVideoLogo, canAdd);
        }

        public Action CloseAction { get; set; }

        private bool? dialogResult;
        public bool? Result
        {
            get { return dialogResult; }
            set { this.RaiseAndSetIfChanged(ref dialogResult, value); }
        }

        /// <summary>
        /// Built anew on each read of the property, as an expression body.
        /// </summary>
        public ReactiveCommand<Unit, Unit> CloseCommand => ReactiveCommand.Create(() =>
        {
            Result = false;
        });
        public ReactiveCommand<Unit, Unit> AddVideoLogoCmd { get; }

        private void AddVideoLogo()
        {

            // Repeats the stroke check at execution time, so a run with an empty stroke collection
            // leaves Result null and the dialog open.
            if (logo.Strokes.Count == 0)
            {
                return;
            }

            Result = true;
        }
    }
}

/*
 * Drives a progress dialog: Num counts finished items against All, Percentage derives their ratio,
 * and two commands end the dialog by writing a word into Result. A subscription set up in the
 * constructor turns any non-empty Result into a call to CloseAction, so the host has to assign
 * CloseAction for the dialog to close.
 */
using System;
using HandyControl.Tools.Extension;
using ReactiveUI;
using System.Reactive;
using System.Windows;
using RemoveWatermark.Util;
using System.Diagnostics;
using System.IO;
using HandyControl.Controls;

namespace RemoveWatermark.ViewModels
{
    class LoadingViewModel : ReactiveObject,IDialogResultable<string>
    {

        private string result;
        private int all;
        private DUIType duiType;
        private int num;
        private Visibility showOpenImg = Visibility.Collapsed;
        private string type = "图片";

        public Action CloseAction { get; set; }


        public string ImgFileName { get; set; }
        public string Result
        {
            get { return result; }
            set { this.RaiseAndSetIfChanged(ref result, value); }
        }

        public int All
        {
            get { return all; }
            set { this.RaiseAndSetIfChanged(ref all, value); }
        }

        public DUIType DUIType
        {
            get { return duiType; }
            set { this.RaiseAndSetIfChanged(ref duiType, value); }
        }

        /// <summary>
        /// 进度条百分比
        /// </summary>
        public string Percentage => (Convert.ToSingle(Num) / All).ToString("0.00");

        /// <summary>
        /// 进度 值
        /// </summary>
        public int Num
        {
            get { return num; }
            set
            {
                // Percentage is computed and has no notification of its own, so each change of Num
                // raises it here for bound views to refresh. It yields a fraction, not a percent:
                // Num 3 with All 4 gives "0.75". Num is converted to float first, so with All at
                // zero the result is an infinity or NaN string rather than an exception.
                this.RaiseAndSetIfChanged(ref num, value);
                this.RaisePropertyChanged("Percentage");
            }
        }
        /// <summary>
        /// 是否显示打开图片文件夹
        /// </summary>
        public Visibility ShowOpenImg
        {
            get { return showOpenImg; }
            set { this.RaiseAndSetIfChanged(ref showOpenImg, value); }
        }

        /// <summary>
        /// 文件类型转换
        /// (1.图片，2视频)
        /// </summary>
        public string Type
        {
            get => type;
            set => this.RaiseAndSetIfChanged(ref type, value);
        }

        public LoadingViewModel()
        {
            #region 命令

            // 取消任务
            CancelCmd = ReactiveCommand.Create(() =>
            {
                Result = "cancel";
            });

            // 打开最近修复文件
            OpenFileCmd = ReactiveCommand.Create(() =>
            {
                if (File.Exists(ImgFileName))
                {
                    // UseShellExecute lets the operating system open the file with its associated
                    // program instead of trying to run it as an executable.
                    Process.Start(new ProcessStartInfo(ImgFileName) { UseShellExecute = true });
                }
                Result = "close";
            });

            #endregion


            // WhenAnyValue also emits the current value on subscription, which is null at first,
            // so the empty check keeps the dialog from closing immediately.
            this.WhenAnyValue(o => o.Result)
                .Subscribe(x =>
                {
                    if (!string.IsNullOrEmpty(Result))
                    {
                        CloseAction?.Invoke();
                    }


                });
        }
        public ReactiveCommand<Unit, Unit> CancelCmd { get; }
        public ReactiveCommand<Unit, Unit> OpenFileCmd { get; }

        public ReactiveCommand<Unit, Unit> OpenDirCmd { get; }
    }
}

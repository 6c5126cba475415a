/*
 * Backs a prompt offering login or a free trial; each command writes a word into Result, and the
 * constructor's subscription closes the dialog as soon as Result is non-empty.
 */
using System;
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using ReactiveUI;
using RemoveWatermark.Util;
using System.Reactive;

namespace RemoveWatermark.ViewModels
{
    class LoginTipViewModel : ReactiveObject, IDialogResultable<string>
    {

        private string dialogResult;
        private int num;
        public Action CloseAction { get; set; }
        public string Result
        {
            get { return dialogResult; }
            set { this.RaiseAndSetIfChanged(ref dialogResult, value); }
        }

        public int Num
        {
            get => num;
            set => this.RaiseAndSetIfChanged(ref num, value);
        }
        public LoginTipViewModel()
        {
            this.WhenAnyValue(o => o.Result)
                .Subscribe(x =>
                {
                    if (!string.IsNullOrEmpty(x))
                    {
                        // Called without a null check, so CloseAction must be assigned before any
                        // command runs.
                        CloseAction();
                    }
                });

            CloseCmd = ReactiveCommand.Create(() =>
            {
                Result = "close";
            });
            LoginCmd = ReactiveCommand.Create(() =>
            {
                Result = "login";
            });

            TrialCmd = ReactiveCommand.Create(() =>
            {
                // Five free uses are allowed; at the limit Result is still set to "close", so the
                // dialog shuts and a warning is shown instead of starting a trial.
                if (UserConfig.Instance.DoNum >= 5)
                {
                    Result = "close";
                    Growl.Warning("您的免费试用次数已用完，请先登录会员！", "gm");
                    return;
                }
                Result = "trial";
            });
            // Remaining trials are computed once at construction: DoNum 2 gives 3.
            Num =5- UserConfig.Instance.DoNum;
        }
        public ReactiveCommand<Unit, Unit> CloseCmd { get; }
        public ReactiveCommand<Unit, Unit> LoginCmd { get; }
        public ReactiveCommand<Unit, Unit> TrialCmd { get; }
    }
}

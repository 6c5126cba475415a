/*
 * Drives a routed feedback page whose submit command stays disabled until every validation rule
 * passes. Validation needs a non-blank message, at least one of e-mail, phone or QQ, and a correct
 * format for each contact field that is filled in. Setting Result to any non-empty string calls
 * CloseAction, which is how CloseCmd closes the page. Submitting posts a form that packs the
 * contact fields into a single key value.
 */
using HandyControl.Tools.Extension;
using ReactiveUI;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using RemoveWatermark.Util;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;

namespace RemoveWatermark.ViewModels
{
    public class FeedbackViewModel : ReactiveValidationObject<FeedbackViewModel>, IDialogResultable<string>, IRoutableViewModel
    {

        public string UrlPathSegment => "FeedbackView";

        public IScreen HostScreen { get; }
        public FeedbackViewModel(IScreen screen)
        {
            HostScreen = screen;

            this.WhenAnyValue(o => o.Email, o => o.QQ, o => o.Tel, o => o.Cont, (email, qq, tel, cont) =>
              {
                  if (string.IsNullOrEmpty(email) && string.IsNullOrEmpty(qq) && string.IsNullOrEmpty(tel))
                  {
                      return false;
                  }
                  if (string.IsNullOrEmpty(cont))
                  {
                      return false;
                  }
                  return true;
              });

            // IsValid() emits the combined state of the ValidationRule calls below, so the button
            // enables and disables as those rules change.
            SubmitCmd = ReactiveCommand.CreateFromTask(() => SubmitAsync(), this.IsValid());

            // The first emission carries the initial null Result and is skipped; only a non-empty
            // value closes the page.
            this.WhenAnyValue(o => o.Result).Subscribe(x =>
            {
                if (!string.IsNullOrEmpty(Result))
                {
                    CloseAction?.Invoke();
                }
            });

            #region 规则验证
            this.ValidationRule(viewModel => viewModel.Cont, (string tn) => !string.IsNullOrWhiteSpace(tn), "必填");

            // Emits true when any contact field is non-empty, for example Email "", Tel null, QQ
            // "12345" gives true.
            var lxValid = Observable.CombineLatest(
                this.WhenAnyValue(x => x.Email),
                this.WhenAnyValue(x => x.Tel),
                this.WhenAnyValue(x => x.QQ),
                (email, tel, qq) => new
                {
                    Email = email,
                    Tel = tel,
                    QQ = qq,
                }).Select(x => !string.IsNullOrEmpty(x.Email) || !string.IsNullOrEmpty(x.Tel) || !string.IsNullOrEmpty(x.QQ));
            this.ValidationRule(_ => lxValid,
            (vm, state) => state ? string.Empty : "联系方式必须填写一种");

            // Empty is allowed and checked by the contact rule instead; otherwise 5 to 11 digits,
            // so "12345" passes and "1234" fails.
            this.ValidationRule(viewModel => viewModel.QQ, (string tn) => String.IsNullOrEmpty(tn) || Regex.IsMatch(tn, @"^\d{5,11}$"), "格式错误");
            // A phone number must be exactly 11 digits starting with 1.
            this.ValidationRule(viewModel => viewModel.Tel, (string tn) => string.IsNullOrEmpty(tn) || Regex.IsMatch(tn, @"^1\d{10}$"), "格式错误");
            // The pattern is anchored only at the end and allows one to three dot-separated domain
            // labels before a 2–5 character suffix.
            this.ValidationRule(viewModel => viewModel.Email, (string tn) => string.IsNullOrEmpty(tn) || Regex.IsMatch(tn, @"[\w_]{1,50}@([\w_]{1,50}\.){1,3}\w{2,5}$"), "格式错误");
            #endregion
        }
        public Action CloseAction { get; set; }
        /// <summary>
        /// Expression-bodied, so each read of CloseCmd builds a new command.
        /// </summary>
        public ReactiveCommand<Unit, Unit> CloseCmd => ReactiveCommand.Create(() =>
        {
            Result = "close";
        });

        string result;
        public string Result
        {
            get => result;
            set => this.RaiseAndSetIfChanged(ref result, value);
        }
        string email;
        public string Email
        {
            get => email;
            set => this.RaiseAndSetIfChanged(ref email, value);
        }
        string tel;
        public string Tel
        {
            get => tel;
            set => this.RaiseAndSetIfChanged(ref tel, value);
        }
        string qq;
        public string QQ
        {
            get => qq;
            set => this.RaiseAndSetIfChanged(ref qq, value);
        }

        string cont;
        public string Cont
        {
            get => cont;
            set => this.RaiseAndSetIfChanged(ref cont, value);
        }


        public ReactiveCommand<Unit, Unit> SubmitCmd { get; }
        async Task SubmitAsync()
        {
            var req = new Dictionary<string, string>
            {
                {"key",(Email+","+Tel+","+QQ).Trim(',') },
                {"content",Cont },
                {"class","System" },
                {"type","feedback" },
                {"token","YOUR_API_TOKEN" },
                {"soft_type",Util.UrlHelp.SoftType },
                {"user_id",Util.UserConfig.Instance.Uid },
                {"version",Util.Config.Instance.Version },
            };

            // The post's return value is not inspected, so the thank-you notice follows any post
            // that completes.
            await Util.UrlHelp.PostAsync(Util.UrlHelp.BaseUrl, req);
            HandyControl.Controls.Growl.Info("问题反馈已提交了,谢谢您支持！", "fm");
        }
    }
}

/*
 * Drives a login dialog with three steps: scanning a WeChat QR code, signing in with a phone
 * number and SMS code, and binding a phone to a WeChat account that has none. Changing Step
 * reloads the QR code on the WeChat step and swaps the tab styles and corner radii of the three
 * panes. Loading a QR code starts a background poll keyed by the server's guid. The poll runs
 * until a login is handled or a 60-second token expires. Both login paths save the uid and open
 * key, fetch user info, and set Result to true, which invokes CloseAction.
 */
using HandyControl.Tools.Extension;
using ReactiveUI;
using ReactiveUI.Validation.Contracts;
using ReactiveUI.Validation.Extensions;
using ReactiveUI.Validation.Helpers;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using RemoveWatermark.Util;

namespace Watermark.ViewModels
{
    /// <summary>
    /// Result stays null while the dialog is open, and any non-null value closes it.
    /// </summary>
    public class LoginViewModel : ReactiveValidationObject<LoginViewModel>, IDialogResultable<bool?>
    {
        /// <summary>
        /// Each Check call creates a new source that cancels itself after 60 seconds; it both stops
        /// the polling loop and shows the refresh button.
        /// </summary>
        private CancellationTokenSource tokenSource;

        /// <summary>
        /// The step to return to from Bind. The polling loop records it just before switching to
        /// Bind, and BackExecute reads it.
        /// </summary>
        private LoginStep PreStep;

        public LoginViewModel() : base(null)
        {
            CloseCmd = ReactiveCommand.Create(() => { Result = false; });

            // WhenAnyValue also emits the initial null, which the HasValue test ignores. CloseCmd
            // setting false closes the dialog the same way a successful login setting true does.
            this.WhenAnyValue(o => o.Result)
                .Subscribe(x =>
                {
                    if (x.HasValue)
                    {
                        CloseAction.Invoke();
                    }
                });

            // Enabled only while all validation rules pass: TelNum must be 1 followed by ten
            // digits, and Code must not be blank.
            LoginCmd = ReactiveCommand.CreateFromTask(() => LoginExecuteAsync(), this.IsValid());

            // After a successful SMS login this sends a statistics request. The QR path sends the
            // same request itself inside the polling loop.
            LoginCmd.Subscribe(async o =>
            {
                if (o)
                {
                    await UrlHelp.GetAsync(UrlHelp.BaseUrl + $"?class=System&type=LoginStatistics&token=YOUR_API_TOKEN&soft_type={UrlHelp.SoftType}&user_id={UserConfig.Instance.Uid}&packagename={UrlHelp.Packagename}&version={Config.Instance.Version}&mac_id={UrlHelp.MacId}&t={DateTime.Now.Ticks}");
                }
            });

            RefreshQrCmd = ReactiveCommand.CreateFromTask(RefreshQrExecute);
            ShowWechatLoginCmd = ReactiveCommand.Create(ShowWechatLoginExecute);
            ShowTelLoginCmd = ReactiveCommand.Create(ShowTelLoginExecute);

            // The Get Code button is enabled only when the number is non-empty and no request or
            // countdown is running.
            var canGetCodeObservable = this
                .WhenAnyValue(x => x.TelNum, x => x.CanGetCode, (telNum, cgc) => !string.IsNullOrEmpty(telNum) && cgc)
                .DistinctUntilChanged();

            GetCodeCmd = ReactiveCommand.CreateFromTask(GetCodeExecute, canGetCodeObservable);
            GetCodeCmd.Subscribe(o =>
            {
                // A failed send re-enables the button at once, since GetCodeExecute cleared
                // CanGetCode before its request.
                if (!o)
                {
                    Application.Current.Dispatcher.Invoke(() => CanGetCode = true);
                    return;
                }

                // Interval emits 0, 1, 2 … once a second, so the label reads 60 秒 at tick 0 and 1
                // 秒 at tick 59. At tick 60 the label is reset and the button re-enabled. The Where
                // filter keeps later ticks from reaching the handler.
                Observable.Interval(TimeSpan.FromSeconds(1))
                            .Where(s => s <= 60)
                            .Subscribe(s =>
                            {
                                if (s == 60)
                                {
                                    // Interval ticks arrive off the UI thread, so bound properties
                                    // are set through the dispatcher.
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        CodeText = "发送验证码";
                                        CanGetCode = true;
                                    });
                                    return;
                                }

                                Application.Current.Dispatcher.Invoke(() => CodeText = $"{60 - s} 秒");
                            });
            });

            BackCommand = ReactiveCommand.Create(BackExecute);

            // Fires at once with the initial Wechat value, so the QR code loads when the view
            // model is built. The active pane gets the top style and radius 0, and the other two
            // get back styles and radius 8.
            this.WhenAnyValue(o => o.Step)
                .Subscribe(async x =>
                {
                    if (x == LoginStep.Wechat)
                    {
                        await LoadImageAsync();
                        TelStyle = "back-r";
                        WechatStyle = "top";
                        BindStyle = "back-l";
                        TelRadius = 8;
                        WechatRadius = 0;
                        BindRadius = 8;
                    }
                    else if (x == LoginStep.Tel)
                    {
                        TelStyle = "top";
                        WechatStyle = "back-l";
                        BindStyle = "back-r";
                        TelRadius = 0;
                        WechatRadius = 8;
                        BindRadius = 8;
                    }
                    else
                    {
                        TelStyle = "back-l";
                        WechatStyle = "back-r";
                        BindStyle = "top";
                        TelRadius = 8;
                        WechatRadius = 8;
                        BindRadius = 0;
                    }
                });

            // Two rules watch TelNum, so an empty number reports both messages. The pattern
            // requires 11 digits starting with 1.
            this.ValidationRule(viewModel => viewModel.TelNum, tn => !string.IsNullOrWhiteSpace(tn), "必填");
            this.ValidationRule(viewModel => viewModel.TelNum, tn => System.Text.RegularExpressions.Regex.IsMatch(tn, "^1\\d{10}$"), "手机号码格式错误");
            this.ValidationRule(viewModel => viewModel.Code, code => !string.IsNullOrWhiteSpace(code), "必填");
        }

        public Action CloseAction { get; set; }

        public bool? Result
        {
            get => dialogResult;
            set => this.RaiseAndSetIfChanged(ref dialogResult, value);
        }

        private bool? dialogResult;

        public bool Loading
        {
            get => loading;
            set => this.RaiseAndSetIfChanged(ref loading, value);
        }

        private bool loading;

        public bool ShowRefresh
        {
            get => showRefresh;
            set => this.RaiseAndSetIfChanged(ref showRefresh, value);
        }

        private bool showRefresh;

        public LoginStep Step
        {
            get => step;
            set => this.RaiseAndSetIfChanged(ref step, value);
        }

        private LoginStep step = LoginStep.Wechat;

        public string Url
        {
            get => url;
            set => this.RaiseAndSetIfChanged(ref url, value);
        }

        private string url = string.Empty;

        public string TelNum
        {
            get => telNum;
            set => this.RaiseAndSetIfChanged(ref telNum, value);
        }

        private string telNum = string.Empty;

        public string Code
        {
            get => code;
            set => this.RaiseAndSetIfChanged(ref code, value);
        }

        private string code = string.Empty;

        public string CodeText
        {
            get => codeText;
            set => this.RaiseAndSetIfChanged(ref codeText, value);
        }

        private string codeText = "获取验证码";

        public bool CanGetCode
        {
            get => _canGetCode;
            set => this.RaiseAndSetIfChanged(ref _canGetCode, value);
        }

        /// <summary>
        /// Cleared while a code request or countdown is in progress; this feeds
        /// canGetCodeObservable.
        /// </summary>
        private bool _canGetCode = true;

        public string TelStyle
        {
            get => telStyle;
            set => this.RaiseAndSetIfChanged(ref telStyle, value);
        }

        private string telStyle = string.Empty;


        public string WechatStyle
        {
            get => wechatStyle;
            set => this.RaiseAndSetIfChanged(ref wechatStyle, value);
        }

        private string wechatStyle = string.Empty;

        public string BindStyle
        {
            get => bindStyle;
            set => this.RaiseAndSetIfChanged(ref bindStyle, value);
        }

        private string bindStyle = string.Empty;

        public int TelRadius
        {
            get => tRadius;
            set => this.RaiseAndSetIfChanged(ref tRadius, value);
        }

        /// <summary>
        /// All three radii start at 8 until the first Step emission sets the active one to 0.
        /// </summary>
        private int tRadius = 8;

        public int WechatRadius
        {
            get => wRadius;
            set => this.RaiseAndSetIfChanged(ref wRadius, value);
        }

        private int wRadius = 8;

        public int BindRadius
        {
            get => bRadius;
            set => this.RaiseAndSetIfChanged(ref bRadius, value);
        }

        private int bRadius = 8;

        public ReactiveCommand<Unit, Unit> CloseCmd { get; }

        #region 生成二维码

        public ReactiveCommand<Unit, Unit> RefreshQrCmd { get; }

        private async Task RefreshQrExecute()
        {
            await LoadImageAsync();
        }

        /// <summary>
        /// 加载图片
        /// </summary>
        /// <returns></returns>
        private async Task LoadImageAsync()
        {
            Application.Current.Dispatcher.Invoke(() => Loading = true);
            // The t parameter takes the current ticks, so each request URL differs.
            var (status, data) = await UrlHelp.GetAsync(UrlHelp.BaseUrl + $"?class=WeChat&type=GetCode&token=YOUR_API_TOKEN&soft_type={UrlHelp.SoftType}&web=0&t={DateTime.Now.Ticks}");
            if (!status)
                return;

            try
            {
                var json = JsonSerializer.Deserialize<JsonElement>(data);
                // result and guid are read only when success is true. GetProperty throws if either
                // is missing, and the empty catch swallows that along with parse errors.
                if (json.TryGetProperty("success", out JsonElement success) && success.GetBoolean())
                {
                    Application.Current.Dispatcher.Invoke(() => Url = json.GetProperty("result").GetString());
                    // Check starts the poll and returns without waiting for it.
                    Check(json.GetProperty("guid").GetString());
                    Application.Current.Dispatcher.Invoke(() => Loading = false);
                }
            }
            catch { }
        }

        private void Check(string guid)
        {
            Application.Current.Dispatcher.Invoke(() => ShowRefresh = false);
            // 60000 ms gives the QR code 60 seconds before polling stops.
            tokenSource = new CancellationTokenSource(60000);
            // Runs on either kind of cancellation, the timeout or the loop after a handled login.
            // The true argument captures the current synchronization context for the callback.
            tokenSource.Token.Register(() =>
            {
                Application.Current.Dispatcher.Invoke(() => ShowRefresh = true);
            }, true);

            // StartNew with an async lambda returns a Task of Task that is not awaited. The token
            // passed here only prevents the start if it is already cancelled.
            Task.Factory.StartNew(async () =>
            {
                while (!tokenSource.IsCancellationRequested)
                {
                    try
                    {
                        var (status, data) = await UrlHelp.GetAsync(UrlHelp.BaseUrl + $"?class=WeChat&type=Polling&token=YOUR_API_TOKEN&soft_type={UrlHelp.SoftType}&guid={guid}&web=0&packagename={UrlHelp.Packagename}&version={Config.Instance.Version}&mac_id={UrlHelp.MacId}&t={DateTime.Now.Ticks}");
                        // Each unsuccessful stage waits 1.5 seconds and polls again instead of
                        // ending the loop.
                        if (!status)
                        {
                            await Task.Delay(1500);
                            continue;
                        }

                        var json = JsonSerializer.Deserialize<JsonElement>(data);
                        // Only the presence of success is tested, not its value; the status inside
                        // result decides whether the scan completed.
                        if (!json.TryGetProperty("success", out JsonElement success))
                        {
                            await Task.Delay(1500);
                            continue;
                        }

                        var result = json.GetProperty("result");
                        if (result.GetProperty("status").GetString() != "success")
                        {
                            await Task.Delay(1500);
                            continue;
                        }

                        var uid = result.GetProperty("user_id").GetString();
                        var openkey = result.GetProperty("open_key").GetString();
                        // With no phone on record, the flow moves to Bind and keeps the uid and
                        // open key in UserConfig without saving them. LoginExecuteAsync then sends
                        // that uid with the SMS check.
                        if (string.IsNullOrWhiteSpace(result.GetProperty("phone").GetString()))
                        {
                            PreStep = Step;
                            Application.Current.Dispatcher.Invoke(() => Step = LoginStep.Bind);
                            UserConfig.Instance.Uid = uid;
                            UserConfig.Instance.OpenKey = openkey;
                        }
                        else
                        {
                            // The session is saved and user info loaded before Result closes the
                            // dialog, and the statistics request follows after closing.
                            SaveLoginSesstion(uid, openkey);

                            await UrlHelp.GetUserInfonAsync(uid);

                            Application.Current.Dispatcher.Invoke(() => Result = true);

                            await UrlHelp.GetAsync(UrlHelp.BaseUrl + $"?class=System&type=LoginStatistics&token=YOUR_API_TOKEN&soft_type={UrlHelp.SoftType}&user_id={UserConfig.Instance.Uid}&packagename={UrlHelp.Packagename}&version={Config.Instance.Version}&mac_id={UrlHelp.MacId}&t={DateTime.Now.Ticks}");
                        }

                        // Ends the loop after one handled login of either kind. This also fires
                        // the callback that shows the refresh button.
                        tokenSource.Cancel();
                    }
                    catch (Exception)
                    {
                        // Parse errors and missing properties wait and retry, so a malformed reply
                        // does not stop polling before the timeout.
                        await Task.Delay(1500);
                    }
                }
            }, tokenSource.Token);
        }
        #endregion

        #region 手机验证码登陆

        public ReactiveCommand<Unit, bool> GetCodeCmd { get; }

        /// <summary>
        /// Returns true only when the request succeeds and the reply has success set to true. The
        /// GetCodeCmd subscription starts the countdown on true and re-enables the button on false.
        /// </summary>
        private async Task<bool> GetCodeExecute()
        {
            CanGetCode = false;
            var (status, data) = await UrlHelp.GetAsync(UrlHelp.BaseUrl + $"?class=Sms&type=getMsm&token=YOUR_API_TOKEN&soft_type={UrlHelp.SoftType}&phone={TelNum}&t={DateTime.Now.Ticks}");
            if (!status)
                return false;

            try
            {
                var json = JsonSerializer.Deserialize<JsonElement>(data);
                if (json.TryGetProperty("success", out JsonElement success) && success.GetBoolean())
                    return true;
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }
        #endregion

        #region 切换登录方式
        public ReactiveCommand<Unit, Unit> ShowWechatLoginCmd { get; }

        public void ShowWechatLoginExecute()
        {
            if (Step != LoginStep.Wechat)
            {
                Step = LoginStep.Wechat;
            }
        }

        public ReactiveCommand<Unit, Unit> ShowTelLoginCmd { get; }

        public void ShowTelLoginExecute()
        {
            if (Step != LoginStep.Tel)
            {
                Step = LoginStep.Tel;
            }
        }

        public ReactiveCommand<Unit, Unit> BackCommand { get; }

        private void BackExecute()
        {
            // Before any switch to Bind, PreStep holds the default value of LoginStep.
            Step = PreStep;
        }
        #endregion

        public ReactiveCommand<Unit, bool> LoginCmd { get; }

        /// <summary>
        /// The returned outcome lets the LoginCmd subscription send statistics only after a
        /// successful check.
        /// </summary>
        private async Task<bool> LoginExecuteAsync()
        {
            // In the Bind step the uid left by the poll is inserted before phone=, for example
            // user_id=123&phone=…; otherwise nothing is inserted.
            var oldUid = Step == LoginStep.Bind ? $"user_id={UserConfig.Instance.Uid}&" : "";
            var (status, data) = await UrlHelp.GetAsync(UrlHelp.BaseUrl + $"?class=Sms&type=checkCode&token=YOUR_API_TOKEN&soft_type={UrlHelp.SoftType}&code={Code}&{oldUid}phone={TelNum}&packagename={UrlHelp.Packagename}&version={Config.Instance.Version}&mac_id={UrlHelp.MacId}&t={DateTime.Now.Ticks}");
            if (!status)
                return false;

            try
            {
                var json = JsonSerializer.Deserialize<JsonElement>(data);
                if (json.TryGetProperty("success", out JsonElement success) && success.GetBoolean())
                {
                    var result = json.GetProperty("result");
                    // ToString then ToLower matches status whether it is the JSON boolean false or
                    // a string such as False. Clearing a rejected Code also fails validation and
                    // disables LoginCmd.
                    if (result.GetProperty("status").ToString().ToLower() == "false")
                    {
                        Code = "";
                        return false;
                    }

                    // ToString accepts user_id as either a number or a string, unlike the
                    // GetString used in the polling loop.
                    var uid = result.GetProperty("user_id").ToString();
                    var openkey = result.GetProperty("open_key").GetString();

                    SaveLoginSesstion(uid, openkey);

                    await UrlHelp.GetUserInfonAsync(uid);

                    Result = true;
                    return true;
                }

                Code = "";
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Persists UserConfig; both login paths call this before loading user info.
        /// </summary>
        private void SaveLoginSesstion(string uid, string openkey)
        {
            UserConfig.Instance.Uid = uid;
            UserConfig.Instance.OpenKey = openkey;
            UserConfig.Save();
        }
    }
}

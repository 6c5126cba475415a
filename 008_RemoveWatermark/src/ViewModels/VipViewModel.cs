/*
 * Two dialog view models for VIP membership. VipTipViewModel offers close, buy or trial and
 * reports the choice as a string Result. VipViewModel loads up to three packages from the server,
 * requests a payment code for the selected one, then polls the order until it is paid or a
 * five-minute window runs out. In both, setting Result to a value calls CloseAction, so the owner
 * must assign CloseAction before any command runs. Loading, ShowRefresh and Step are changed
 * through the WPF dispatcher because polling runs on a thread-pool task.
 */
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace RemoveWatermark.ViewModels
{
    /// <summary>
    /// 提示VIP
    /// </summary>
    public class VipTipViewModel : ReactiveObject, IDialogResultable<string>
    {
        private string dialogResult;

        public Action CloseAction { get; set; }

        public string Result
        {
            get => dialogResult; set => this.RaiseAndSetIfChanged(ref dialogResult, value);
        }

        public VipTipViewModel()
        {
            // WhenAnyValue also emits the initial null, which the emptiness check ignores; after
            // that, each of the three commands below closes the dialog by setting Result.
            this.WhenAnyValue(o => o.Result)
             .Subscribe(x =>
             {
                 if (!string.IsNullOrEmpty(x))
                 {
                     CloseAction();
                 }
             });
            //关闭
            CloseCmd = ReactiveCommand.Create(() =>
            {
                Result = "close";
            });
            //购买
            BuyCmd = ReactiveCommand.Create(() =>
            {
                Result = "buy";
            });
            //试用
            TrialCmd = ReactiveCommand.Create(() =>
            {
                // At five or more recorded uses the trial is refused: the dialog closes with
                // "close" and a warning goes to the "gm" Growl token. For example, a DoNum of 4
                // still allows "trial".
                if (Util.UserConfig.Instance.DoNum >= 5)
                {
                    Result = "close";
                    Growl.Warning("您的免费试用次数已用完，请购买VIP服务！", "gm");
                }
                else
                {
                    Result = "trial";
                }
            });
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CloseCmd { get; }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> BuyCmd { get; }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> TrialCmd { get; }
    }

    /// <summary>
    /// VIP购买类
    /// </summary>
    public class VipViewModel : ReactiveObject, IDialogResultable<bool?>
    {
        /// <summary>
        /// Bounds the current polling session. It is replaced by each successful code request, and
        /// it is cancelled by Previous, by a newer request or by its own five-minute timeout.
        /// </summary>
        private CancellationTokenSource tokenSource;

        /// <summary>
        /// Tells CancelHandleRegister whether a cancellation should offer a refresh. CheckAsync
        /// sets it true, and only a replacing request clears it before cancelling, so a timeout and
        /// Previous both leave it true.
        /// </summary>
        private bool expireCancel;


        public Action CloseAction { get; set; }

        /// <summary>
        /// Has a private setter and raises no change notification, so only the value set by the
        /// constructor reaches bindings.
        /// </summary>
        public bool IsEnabledPayment { get; private set; } = true;

        //产品列表
        private readonly ObservableAsPropertyHelper<IEnumerable<VipPackage>> vipPackages;

        private bool? dialogResult;
        public bool? Result
        {
            get => dialogResult; set => this.RaiseAndSetIfChanged(ref dialogResult, value);
        }

        private bool loading;
        public bool Loading
        {
            get => loading; set => this.RaiseAndSetIfChanged(ref loading, value);
        }

        private bool showRefresh;
        public bool ShowRefresh
        {
            get => showRefresh; set => this.RaiseAndSetIfChanged(ref showRefresh, value);
        }

        private VipStep step;

        /// <summary>
        /// 当前步骤描述信息
        /// </summary>
        public VipStep Step
        {
            get => step; set => this.RaiseAndSetIfChanged(ref step, value);
        }

        private VipPackage selectVipPackage;
        public VipPackage SelectVipPackage
        {
            get => selectVipPackage; set => this.RaiseAndSetIfChanged(ref selectVipPackage, value);
        }

        private int paymentSelectedIndex;
        public int PaymentSelectedIndex
        {
            get => paymentSelectedIndex; set => this.RaiseAndSetIfChanged(ref paymentSelectedIndex, value);
        }
        /// <summary>
        /// The payment index used for the last code request; the initial -1 matches no real index,
        /// so the first request is never skipped.
        /// </summary>
        private int oldSelectIndex = -1;

        private string totalPrice;
        /// <summary>
        /// 支付金额
        /// </summary>
        public string TotalPrice
        {
            get => totalPrice; set => this.RaiseAndSetIfChanged(ref totalPrice, value);
        }

        private string paymentQrUrl;
        /// <summary>
        /// 支付二维码
        /// </summary>
        public string PaymentQrUrl
        {
            get => paymentQrUrl; set => this.RaiseAndSetIfChanged(ref paymentQrUrl, value);
        }

        /// <summary>
        /// 可支付的产品
        /// </summary>
        public IEnumerable<VipPackage> VipPackages => vipPackages.Value;

        private bool agree = true;
        public bool Agree
        {
            get => agree; set => this.RaiseAndSetIfChanged(ref agree, value);
        }

        //是否跳转支付宝
        public bool AliPaysPage { get; set; } = false;
        //订单ID
        public string OutTradeNo { get; set; }
        //支付类型
        public string Ptype { get; set; }

        /// <summary>
        /// The package list is requested only once. The Where filter lets only SelectPackage
        /// through, so DistinctUntilChanged drops every later return to that step, and VipPackages
        /// stays null until the first load completes.
        /// </summary>
        public VipViewModel()
        {
            //获取可领取产品列表
            vipPackages = this.WhenAnyValue(x => x.Step)
                .Where(o => o == VipStep.SelectPackage)
                .DistinctUntilChanged()
                .SelectMany(GetPackage)
                .ObserveOn(RxApp.MainThreadScheduler)
                .ToProperty(this, x => x.VipPackages);
            //关闭
            CloseCmd = ReactiveCommand.Create(() =>
            {
                Result = false;
            });

            OpenUrlCmd = ReactiveCommand.Create<string>(s =>
            {
                NavigateUri(s);
            });

            //返回
            PreviousCmd = ReactiveCommand.Create(Previous);

            // ShowPaymentQRCmd can execute only while Agree is true.
            var canShowPayment = this.WhenAnyValue(o => o.Agree).DistinctUntilChanged();
            //显示支付二维码
            ShowPaymentQRCmd = ReactiveCommand.CreateFromTask(ShowPaymentQRAsync, canShowPayment);

            // The initial null is skipped. False from CloseCmd or from the external-page path, or
            // true after a confirmed payment, closes the dialog.
            this.WhenAnyValue(o => o.Result)
             .Subscribe(x =>
             {
                 if (x.HasValue)
                 {
                     CloseAction();
                 }
             });


            this.WhenAnyValue(o => o.Step)
                 .Subscribe(x =>
                 {
                 });

            // Payment is switched off when the user's package already exceeds 18250 days.
            if (Util.UserConfig.Instance.PackDay > 18250)
            {
                IsEnabledPayment = false;
            }
        }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CloseCmd { get; }

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> PreviousCmd { get; }

        /// <summary>
        /// 返回
        /// </summary>
        private void Previous()
        {
            // Because expireCancel is still true at this point, the cancellation callback also
            // sets ShowRefresh.
            Step = VipStep.SelectPackage;
            tokenSource?.Cancel();
        }

        public ReactiveCommand<string, System.Reactive.Unit> OpenUrlCmd { get; }

        /// <summary>
        /// 打开链接
        /// </summary>
        /// <param name="url"></param>
        private void NavigateUri(string url)
        {
            // Empty input is ignored; otherwise the shell opens the string with its default
            // handler, for example a browser for a web address.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        /// <summary>
        /// 显示支付二维码
        /// </summary>
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ShowPaymentQRCmd { get; }

        private async Task ShowPaymentQRAsync()
        {
            // Requests a payment code for the selected package, shows it on the payment step and
            // starts polling. Index 0 asks for GetPayCode and any other index asks for GetAliPays.
            if (SelectVipPackage == null) { return; }
            AliPaysPage = false;
            if (Step == VipStep.Payment)
            {
                // On the payment step, a repeat press with the same index, an existing code and no
                // pending refresh does nothing. A new order needs a changed index or an expired
                // code.
                if (!ShowRefresh && oldSelectIndex == PaymentSelectedIndex && !string.IsNullOrEmpty(PaymentQrUrl))
                {
                    return;
                }
                Application.Current.Dispatcher.Invoke(() => ShowRefresh = false);
            }
            string ptype = (PaymentSelectedIndex == 0 ? "GetPayCode" : "GetAliPays");
            oldSelectIndex = PaymentSelectedIndex;
            Application.Current.Dispatcher.Invoke(() =>
            {
                Loading = true;
                ShowRefresh = false;
            });
            // For GetAliPays the server config decides the flow: an engine of "official" sets
            // AliPaysPage, which later skips the in-dialog code and the polling. A failed config
            // request ends the method here.
            if (ptype == "GetAliPays")
            {
                var config = await UrlHelp.GetAsync(UrlHelp.BaseUrl + $"?class=System&type=GetConfig&token=YOUR_API_TOKEN&soft_type={UrlHelp.SoftType}&&packagename={UrlHelp.Packagename}&version={Util.Config.Instance.Version}");
                if (!config.Item1)
                {
                    return;
                }
                var json1 = JsonSerializer.Deserialize<JsonElement>(config.Item2);
                if (json1.TryGetProperty("success", out var configFlag))
                {
                    if (configFlag.GetBoolean())
                    {
                        var result1 = json1.GetProperty("result");
                        result1 = result1.GetProperty("engine");
                        if (result1.GetString() == "official")
                        {
                            AliPaysPage = true;
                        }
                    }
                }
            }
            var (success, reason) = await UrlHelp.GetAsync(
                        UrlHelp.BaseUrl + $"?class=Pays&type={ptype}&token=YOUR_API_TOKEN&soft_type={UrlHelp.SoftType}&user_id={Util.UserConfig.Instance.Uid}&pack_id={SelectVipPackage.Id}&packagename={UrlHelp.Packagename}&version={Util.Config.Instance.Version}&mac_id=");
            Application.Current.Dispatcher.Invoke(() => Loading = false);
            if (!success) { return; }
            var json = JsonSerializer.Deserialize<JsonElement>(reason);
            // A success flag of false ends the method, but a reply without that flag continues;
            // out_trade_no must then exist, because GetProperty throws when it is missing.
            if (json.TryGetProperty("success", out var flag))
            {
                if (!flag.GetBoolean())
                {
                    return;
                }
            }
            {
                var result = json.GetProperty("out_trade_no");
                OutTradeNo = result.GetString();
            }
            // On the external-page path the url is stored, Result = false closes the dialog, and
            // any running poll is cancelled; no new polling starts.
            if (AliPaysPage)
            {
                var result = json.GetProperty("url");
                PaymentQrUrl = result.GetString();
                TotalPrice = SelectVipPackage.Price.ToString();
                Result = false;
                if (tokenSource != null && !tokenSource.IsCancellationRequested)
                {
                    tokenSource.Cancel();
                }
                return;
            }
            // Step = Payment switches the dialog to the code view, and these bound properties are
            // set on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                PaymentQrUrl = json.GetProperty("url").GetString();
                TotalPrice = SelectVipPackage.Price.ToString();
                Step = VipStep.Payment;
            });
            // The old session is cancelled with expireCancel cleared, so its callback does not
            // show the refresh prompt for a code that was just replaced.
            if (tokenSource != null)
            {
                if (!tokenSource.Token.IsCancellationRequested)
                {
                    expireCancel = false;
                    tokenSource.Cancel();
                }
            }
            //扫码时间5分钟
            tokenSource = new CancellationTokenSource(300_000);
            // The token source cancels itself after 300000 ms, which is five minutes; the callback
            // then clears Loading and, while expireCancel is true, shows the refresh prompt.
            // Passing true runs the callback on the captured synchronization context.
            tokenSource.Token.Register(() =>
            {
                CancelHandleRegister();
            }, true);
            {
                // Uses the order number from this reply, so the poll keeps its own order even if a
                // later request overwrites OutTradeNo.
                var result = json.GetProperty("out_trade_no");
                //轮询
                await CheckAsync(result.GetString(), ptype, tokenSource.Token);
            }
        }

        /// <summary>
        /// Runs whenever the polling token is cancelled, whether by timeout, by Previous or by a
        /// newer request.
        /// </summary>
        private void CancelHandleRegister()
        {
            Application.Current.Dispatcher.Invoke(() => Loading = false);
            if (expireCancel)
            {
                Application.Current.Dispatcher.Invoke(() => ShowRefresh = true);
            }
        }

        public async Task CheckAsync(string outTradeNo, string payType, CancellationToken cancellation)
        {
            // StartNew with an async lambda yields a nested task. Awaiting it resumes once the
            // lambda first awaits, so polling goes on in the background after this method returns.
            expireCancel = true;
            await Task.Factory.StartNew(async () =>
            {
                // Cancellation is checked only here, so after a cancel the loop may still finish a
                // request and a 1.5-second wait before it stops.
                while (!cancellation.IsCancellationRequested)
                {
                    var (success, reason) = await UrlHelp.GetAsync(UrlHelp.BaseUrl + $"?class=Pays&type=Polling&token=YOUR_API_TOKEN&soft_type={UrlHelp.SoftType}&out_trade_no=" + outTradeNo + "&pay_type=" + payType);
                    // A failed request, a reply without a success flag, and any status other than
                    // "success" each wait 1500 ms and then poll again.
                    if (!success)
                    {
                        await Task.Delay(1_500);
                        continue;
                    }
                    var json = JsonSerializer.Deserialize<JsonElement>(reason);
                    if (!json.TryGetProperty("success", out var flag))
                    {
                        await Task.Delay(1_500);
                        continue;
                    }
                    var result = json.GetProperty("result");
                    var status = result.GetProperty("status");
                    if (status.ToString() != "success")
                    {
                        await Task.Delay(1_500);
                        continue;
                    }
                    //成功
                    await UrlHelp.GetUserInfonAsync();
                    // User info is reloaded first; then Result = true closes the dialog and break
                    // ends the polling.
                    Application.Current.Dispatcher.Invoke(() => Result = true);
                    break;
                }
                //超时
            }, cancellation);
        }

        /// <summary>
        /// 查询可购买产品
        /// </summary>
        /// <param name="sep"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        private async Task<List<VipPackage>> GetPackage(VipStep sep, CancellationToken token)
        {
            // Any parse error is swallowed and keeps the packages added before it, so the returned
            // list may be empty but is never null.
            Loading = true;
            var result = await UrlHelp.GetAsync(UrlHelp.BaseUrl + "?class=System&type=GetMemberPrice&token=YOUR_API_TOKEN&soft_type=" + UrlHelp.SoftType);
            var success = result.Item1;
            var reason = result.Item2;
            var packages = new List<VipPackage>();
            if (success)
            {
                try
                {
                    var json = JsonSerializer.Deserialize<JsonElement>(reason);
                    if (json.TryGetProperty("success", out var flag))
                    {
                        if (flag.GetBoolean())
                        {
                            var result1 = json.GetProperty("result");
                            var jsonList = result1.EnumerateArray();
                            foreach (var item1 in jsonList)
                            {
                                var item = new VipPackage
                                {
                                    Id = Convert.ToInt32(item1.GetProperty("id").GetString()),
                                    Name = item1.GetProperty("name").GetString(),
                                    Price = Convert.ToDouble(item1.GetProperty("total_price").GetString())
                                };
                                // The first package is preselected, and the count check runs
                                // before Add, so at most three packages are returned.
                                if (packages.Count == 0)
                                {
                                    item.IsSelected = true;
                                }
                                if (packages.Count == 3)
                                {
                                    break;
                                }
                                // This package is also marked selected, so when it is not first,
                                // two packages start selected. For names A, 年度会员, 永久会员, the first
                                // and third are selected.
                                if (item.Name == "永久会员")
                                {
                                    item.Image = "/Resources/img/vip/3.png";
                                    item.SelImage = "/Resources/img/vip/v3.png";
                                    item.IsSelected = true;
                                }
                                else if (item.Name == "年度会员")
                                {
                                    item.Image = "/Resources/img/vip/2.png";
                                    item.SelImage = "/Resources/img/vip/v2.png";
                                }
                                else
                                {
                                    item.Image = "/Resources/img/vip/1.png";
                                    item.SelImage = "/Resources/img/vip/v1.png";
                                }
                                packages.Add(item);
                            }
                        }
                    }
                }
                catch
                {

                }
            }
            Loading = false;
            return packages;
        }
    }

    /// <summary>
    /// VIP类别
    /// </summary>
    public class VipPackage : BindableBase
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public double Price { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Only IsSelected raises change notifications; the other properties are set when
        /// GetPackage builds the item.
        /// </summary>
        private bool isSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        /// <summary>
        /// Resource paths chosen by package name in GetPackage.
        /// </summary>
        public string Image { get; set; }
        public string SelImage { get; set; }

    }
}

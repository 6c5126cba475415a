/*
 * Keeps the signed-in user's profile and membership days in one shared Login object and exposes
 * commands for sign-in, membership purchase, sign-out, update checks and a settings menu. Profile
 * data always comes from Util.UserConfig.Instance and is copied into Login, with updates from
 * background tasks marshalled onto the UI dispatcher. OpenVipAsync and OpenLoginAsync hand off to
 * each other: buying membership while signed out opens the login dialog with govip set, and a
 * successful login then reopens the membership dialog. The constructor also starts a background
 * membership check, so a stored session can restore Login without user action.
 */
using HandyControl.Tools.Extension;
using ReactiveUI;
using System;
using System.Diagnostics;
using System.Reactive;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace RemoveWatermark.ViewModels
{
    public class AppViewModel : ReactiveObject
    {
        public IScreen HostScreen { get; }
        public AppViewModel(IScreen screen)
        {
            HostScreen = screen;
            // The lambda fixes govip to false, so a plain login never opens the membership dialog
            // afterwards.
            LoginCmd = ReactiveCommand.CreateFromTask(() => OpenLoginAsync(false));
            VipCmd = ReactiveCommand.CreateFromTask(OpenVipAsync);
            LogoutCmd = ReactiveCommand.CreateFromTask(LogoutAsync);
            CheckUpdateCmd = ReactiveCommand.CreateFromTask(() => CheckUpdate());
            SettingCmd = ReactiveCommand.Create<string>(s =>
            {
                Setting(s);
            });
            //检测会员
            Task.Run(async () =>
            {
                await CheckVip();
            });
        }

        /// <summary>
        /// Its properties are changed in place rather than the object being replaced, so the
        /// setter's change notification fires only if a new LoginInfo is assigned.
        /// </summary>
        LoginInfo logininfo = new LoginInfo();
        public LoginInfo Login
        {
            get => logininfo;
            set => this.RaiseAndSetIfChanged(ref logininfo, value);
        }
        #region 登录，我的会员


        public ReactiveCommand<Unit, Unit> LoginCmd { get; }
        public async Task OpenLoginAsync(bool govip = false)
        {
            // Already signed in means nothing happens.
            if (!Login.IsLogin)
            {
                var result = await HandyControl.Controls.Dialog.Show(new Watermark.Views.LoginView()).GetResultAsync<bool?>();
                // A null or false result, such as a dismissed dialog, leaves Login untouched.
                if (result == true)
                {
                    Login.UserPhoto = Util.UserConfig.Instance.Photo;
                    Login.Nickname = Util.UserConfig.Instance.Nickname;
                    Login.PackDay = Util.UserConfig.Instance.PackDay;

                    // IsLogin is set last, after the profile fields are filled.
                    Login.IsLogin = true;
                    if (govip)
                    {
                        // Dispatcher.Invoke with an async lambda returns its Task, so awaiting it
                        // waits until the membership dialog flow completes.
                        await Application.Current.Dispatcher.Invoke(async () =>
                        {
                            await OpenVipAsync();
                        });
                    }
                }
            }
        }

        public ReactiveCommand<Unit, Unit> LogoutCmd { get; }
        public async Task LogoutAsync()
        {
            // The blocking Get runs on a pool thread, and only the Login reset is sent back to the
            // UI thread.
            await Task.Factory.StartNew(() =>
            {
                var (success, _) = Util.UrlHelp.Get(Util.UrlHelp.BaseUrl + $"?class=WeChat&type=Logout&token=YOUR_API_TOKEN&soft_type={Util.UrlHelp.SoftType}&user_id={Util.UserConfig.Instance.Uid}&open_key={Util.UserConfig.Instance.OpenKey}&t={DateTime.Now.Ticks}");
                // If the server call fails, the stored config is kept and the user stays signed
                // in.
                if (!success)
                {
                    return;
                }
                Util.UserConfig.Delete();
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
        public async Task OpenVipAsync()
        {
            // Signing in first with govip true makes OpenLoginAsync call back into this method
            // once login succeeds.
            if (!Login.IsLogin)
            {
                await OpenLoginAsync(true);
                return;
            }
            else
            {
                var diaglog = HandyControl.Controls.Dialog.Show(new RemoveWatermark.Views.VipView());
                var result = await diaglog.GetResultAsync<bool?>();
                if (result == true)
                {
                    Login.PackDay = Util.UserConfig.Instance.PackDay;
                }
                else
                {
                    // The dialog's view model is read to learn whether the user reached the
                    // payment page before closing.
                    var vm = (diaglog.Content as UserControl).DataContext as VipViewModel;
                    if (!vm.AliPaysPage)
                    {
                        return;
                    }

                    Process.Start(new ProcessStartInfo(vm.PaymentQrUrl) { UseShellExecute = true });
                    HandyControl.Controls.MessageBox.Info("请在支付成功后点击确定重新获取会员信息。\n", null);

                    // 1000 * 120 ms gives the polling loop a 120-second limit.
                    CancellationTokenSource tokenSource = new CancellationTokenSource(1000 * 120);
                    await Task.Run(async () =>
                    {
                        await Task.Delay(1000);
                        // Each pass awaits one user-info check, and the loop stops at the first
                        // true result or when the 120 seconds run out.
                        while (!tokenSource.IsCancellationRequested)
                        {
                            if (await Util.UrlHelp.CheckUserInfonAsync())
                            {
                                Application.Current.Dispatcher.Invoke(ds);
                                tokenSource.Cancel();
                                break;
                            }
                        }
                    }, tokenSource.Token);
                }
            }
        }

        /// <summary>
        /// Returns a value so it fits Dispatcher.Invoke's Func&lt;int&gt; overload; the assignment
        /// is the point, and it runs on the UI thread.
        /// </summary>
        private int ds() { return Login.PackDay = Util.UserConfig.Instance.PackDay; }
        #endregion

        #region 系统设置
        public ReactiveCommand<string, Unit> SettingCmd { get; }
        void Setting(string s)
        {
            // Any label other than these four cases does nothing.
            switch (s)
            {
                case "历史记录":
                    // The first two entries navigate the host router to a new page view model, and
                    // the other two open a web page in the shell's default handler.
                    HostScreen.Router.Navigate.Execute(new HistoryViewModel(HostScreen));
                    break;
                case "问题反馈":
                    HostScreen.Router.Navigate.Execute(new FeedbackViewModel(HostScreen));
                    break;
                case "联系客服":
                    Process.Start(new ProcessStartInfo("http://wpa.qq.com/msgrd?v=3&uin=123456789&site=qq&menu=yes") { UseShellExecute = true });
                    break;
                case "关于我们":
                    Process.Start(new ProcessStartInfo("http://www.watermarktool.example/") { UseShellExecute = true });
                    break;
            }
        }
        #endregion
        #region 检查更新
        public ReactiveCommand<Unit, Unit> CheckUpdateCmd { get; }
        private async Task CheckUpdate()
        {
            var (success, back) = await Util.UrlHelp.GetAsync(Util.UrlHelp.BaseUrl + "?class=System&type=Upgrade&token=YOUR_API_TOKEN&soft_type=" + Util.UrlHelp.SoftType + "&version=" + Util.Config.Instance.Version + "&necessary=false");
            // A failed request returns silently; only a reply whose success field is false shows
            // an error notice.
            if (!success)
            {
                return;
            }
            using var json = System.Text.Json.JsonDocument.Parse(back);
            var data = json.RootElement;
            if (data.GetProperty("success").GetBoolean())
            {
                var vm = new UpdateViewModel();
                var isNecessary = data.GetProperty("necessary").GetBoolean();
                vm.NewVer = true;
                vm.NewVersion = data.GetProperty("version").GetString();
                vm.Url = data.GetProperty("url").GetString();
                // The dialog is shown but not awaited, so this command completes right away.
                HandyControl.Controls.Dialog.Show(new RemoveWatermark.Views.UpdateView() { DataContext = vm });
            }
            else
            {
                HandyControl.Controls.Growl.Error("获取软件信息失败", "gm");
            }

        }
        #endregion

        #region 检查会员
        private async Task CheckVip()
        {//检查会员
            // Without a stored user id there is no session to restore.
            if (string.IsNullOrWhiteSpace(Util.UserConfig.Instance.Uid))
            {
                return;
            }
            var userInfo = await Util.UrlHelp.GetUserInfonAsync();

            if (userInfo)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Login.UserPhoto = Util.UserConfig.Instance.Photo;
                    Login.Nickname = Util.UserConfig.Instance.Nickname;
                    Login.PackDay = Util.UserConfig.Instance.PackDay;
                    Login.IsLogin = true;
                });
            }
        }
        #endregion


    }
}

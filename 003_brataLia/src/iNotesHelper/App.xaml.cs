using System.Windows;
using System.Windows.Interop;
using brataLia;
using brataLia.Zotero;
using iNotesHelper.Properties;

namespace iNotesHelper
{
    /// <summary>
    /// 后台程序入口：没有主窗口，只有接收 Quicker 消息的隐藏窗口，只在显式 Shutdown 时退出。
    /// </summary>
    public partial class App : Application
    {
        private WndProcWindow _wndProcWindow;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // /checkupdate [/apply]：只做更新检查，写完结果后进程自行退出
            if (UpdateService.HandleCommandLine(e.Args))
            {
                Shutdown();
                return;
            }
            // The command pump starts before the message window is created.
            CommandPump.Start();
            // 笔记里 http://localhost:{Port}/Zotero/… 链接的转发服务；端口被占用时只记日志，其余功能照常
            if (Settings.Default.StartServer)
            {
                try { ZoteroLinkServer.Start(Settings.Default.Port); }
                catch (System.Exception ex) { AppLog.Exception(ex, "转发服务"); }
            }
            // 只需要窗口句柄（Quicker 按窗口标题 FindWindow），窗口本身不显示
            _wndProcWindow = new WndProcWindow();
            new WindowInteropHelper(_wndProcWindow).EnsureHandle();
            AppLog.Info("iNotesHelper 已启动");
            UpdateService.ScheduleStartupCheck();
        }

        /// <summary>
        /// Also runs after a /checkupdate shutdown, when nothing was started; ZoteroLinkServer.Stop
        /// accepts a null listener.
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            CommandPump.Stop();
            ZoteroLinkServer.Stop();
        }
    }
}

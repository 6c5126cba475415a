using Microsoft.VisualBasic.ApplicationServices;

namespace LogoMaker.DESKTOP
{
    /// <summary>
    /// 单实例包装：第二次启动时把命令行交给已运行的实例
    /// </summary>
    public class SIApplicationWrapper : WindowsFormsApplicationBase
    {
        public SIApplicationWrapper()
        {
            IsSingleInstance = true;
        }

        /// <summary>
        /// WPF 应用在 Startup 事件里运行，返回 false 不再启动 WinForms 消息循环
        /// </summary>
        protected override bool OnStartup(StartupEventArgs eventArgs)
        {
            base.OnStartup(eventArgs);
            return false;
        }

        /// <summary>
        /// 后续启动由管道监听线程传入，转到 WPF 应用的线程上处理
        /// </summary>
        protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() => base.OnStartupNextInstance(eventArgs));
        }
    }
}

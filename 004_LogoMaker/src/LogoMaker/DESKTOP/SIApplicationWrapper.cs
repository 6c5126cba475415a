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
    }
}

using System.IO;
using System.Text;
using System.Windows;

namespace MileZa
{
    /// <summary>
    /// 程序入口：注册GB2312等代码页编码，读服务器设置，打开登录窗口
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // Registers the code-page encodings before any window or file code can ask for one.
            // Without it, Encoding.GetEncoding for GB2312 fails on .NET Core and later.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // config.ini [数据库] 服务器：主账套数据库的连接字符串，默认为本机
            MainClass.connString = MainClass.ReadIniData("数据库", "服务器", "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres;Database=zhangtao", Directory.GetCurrentDirectory() + "\\config.ini");
            // connString is assigned before base.OnStartup, so windows opened during startup
            // already see the configured server.
            base.OnStartup(e);
        }
    }
}

using System;
using System.IO;
using System.Windows;
using Common.Sqlite.Service.Shared;
using GalaSoft.MvvmLight.Ioc;
using PosterProduction.Handlers;
using PosterProduction.ViewModels;

namespace PosterProduction
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // 本程序的作品与文案存放在 文档\PosterProduction.db
            DBContextService.ConnStr = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PosterProduction.db");
            // 主窗口视图模型订阅语言切换后，按保存的设置切换语言
            SimpleIoc.Default.GetInstance<MainWindowViewModel>();
            SettingHandler.Instance.Language = PosterProduction.Properties.Settings.Default.Language;
        }
    }
}

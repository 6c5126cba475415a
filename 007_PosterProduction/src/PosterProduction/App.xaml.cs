using System;
using System.IO;
using System.Windows;
using Common.Sqlite.Service.Shared;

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
            // 按保存的语言加载语言字典
            foreach (ResourceDictionary dictionary in Resources.MergedDictionaries)
            {
                // Only a merged dictionary whose source names a Language file is replaced; the
                // others stay as they are.
                if (dictionary.Source?.OriginalString.Contains("/Languages/Language.") == true)
                {
                    // With Language zh-CN this loads Languages/Language.zh-CN.xaml from this
                    // assembly.
                    dictionary.Source = new Uri($"pack://application:,,,/PosterProduction;component/Languages/Language.{PosterProduction.Properties.Settings.Default.Language}.xaml");
                }
            }
        }
    }
}

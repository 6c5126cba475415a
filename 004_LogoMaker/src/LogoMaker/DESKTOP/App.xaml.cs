using System;
using System.Windows;
using LogoMaker.DESKTOP.Properties;

namespace LogoMaker.DESKTOP
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 启动时按保存的语言加载语言字典
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            foreach (ResourceDictionary dictionary in Resources.MergedDictionaries)
            {
                if (dictionary.Source?.OriginalString.Contains("/Languages/Language.") == true)
                {
                    // Only the language dictionary is swapped, to the saved code such as en-US.
                    // This happens before base.OnStartup, so Startup handlers already see that
                    // language.
                    dictionary.Source = new Uri($"pack://application:,,,/LogoMaker.DESKTOP;component/Languages/Language.{Settings.Default.Language}.xaml");
                }
            }
            base.OnStartup(e);
        }
    }
}

using System;
using LogoMaker.DESKTOP.Properties;

namespace LogoMaker.DESKTOP.Handlers
{
    /// <summary>
    /// 设置处理器
    /// </summary>
    public class SettingHandler : BaseHandler
    {
        public static SettingHandler Instance { get; } = new SettingHandler();

        /// <summary>
        /// 切换语言时触发，参数为区域代码，如 en-US
        /// </summary>
        public event Action<string> LanguageChangedHandler;

        /// <summary>
        /// 当前语言，设置页选择后通知订阅者切换
        /// </summary>
        public string Language
        {
            get => Settings.Default.Language;
            set
            {
                // The setter does not write Settings.Default.Language. The getter returns the
                // saved value until a subscriber stores the new one.
                LanguageChangedHandler?.Invoke(value);
                OnPropertyChanged();
            }
        }
    }
}

using System;

namespace PosterProduction.Handlers
{
    /// <summary>
    /// 设置（语言）
    /// </summary>
    public class SettingHandler : BaseHandler
    {
        public static SettingHandler Instance { get; } = new SettingHandler();

        /// <summary>
        /// 语言切换事件，参数为语言代码（如 zh-CN）
        /// </summary>
        public event Action<string> LanguageChangedHandler;

        private string _language;
        /// <summary>
        /// 当前语言
        /// </summary>
        public string Language
        {
            // Until set, this reads the saved setting; assigning it does not write to Settings.
            get => _language ?? Properties.Settings.Default.Language;
            set
            {
                _language = value;
                OnPropertyChanged();
                // Raised on every assignment, even when the value is unchanged.
                LanguageChangedHandler?.Invoke(value);
            }
        }

        /// <summary>
        /// 可选语言
        /// </summary>
        public string[] Languages { get; } = { "zh-CN", "en-US" };

        private SettingHandler()
        {
        }
    }
}

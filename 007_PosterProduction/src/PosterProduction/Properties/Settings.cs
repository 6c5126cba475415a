namespace PosterProduction.Properties
{
    /// <summary>
    /// 用户设置（保存在用户配置文件里，Save() 写盘）
    /// </summary>
    public sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wrapper so one shared instance can be used across threads.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// 海报保存目录（为空时首次启动设为 文档\窗口标题）
        /// </summary>
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string SaveFolderPath
        {
            get { return (string)this["SaveFolderPath"]; }
            set { this["SaveFolderPath"] = value; }
        }

        /// <summary>
        /// 界面语言
        /// </summary>
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("zh-CN")]
        public string Language
        {
            // Also the fallback for SettingHandler.Language and the file suffix of the language
            // dictionary loaded at startup.
            get { return (string)this["Language"]; }
            set { this["Language"] = value; }
        }
    }
}

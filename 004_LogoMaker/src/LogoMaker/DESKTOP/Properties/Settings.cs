using System.Configuration;

namespace LogoMaker.DESKTOP.Properties
{
    /// <summary>
    /// 用户设置
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so this one shared object can be read and written from
        /// several threads.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// 界面语言区域，如 zh-CN
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("zh-CN")]
        public string Language
        {
            // Returns zh-CN until a different value is saved.
            get => (string)this[nameof(Language)];
            set => this[nameof(Language)] = value;
        }

        /// <summary>
        /// 默认保存文件夹
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SaveFolderPath
        {
            get => (string)this[nameof(SaveFolderPath)];
            set => this[nameof(SaveFolderPath)] = value;
        }
    }
}

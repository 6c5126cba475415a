using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RemoveWatermark.Util
{
    /// <summary>
    /// 登录用户信息，加密保存在 我的文档\RemoveWatermark\user.dat
    /// </summary>
    public sealed class UserConfig
    {
        private static UserConfig instance;

        /// <summary>
        /// 保存位置
        /// </summary>
        public static string FilePath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "RemoveWatermark", "user.dat");

        /// <summary>
        /// Loaded from disk on first access, then kept in memory.
        /// </summary>
        public static UserConfig Instance => instance ??= Load();

        public string Uid { get; set; }
        public string OpenKey { get; set; }
        public string Photo { get; set; }
        public string Nickname { get; set; }
        /// <summary>
        /// 会员天数
        /// </summary>
        public int PackDay { get; set; }
        /// <summary>
        /// 已用免费次数
        /// </summary>
        public int DoNum { get; set; }

        /// <summary>
        /// A missing file, a decrypt or parse failure, or a null result all give a blank config.
        /// </summary>
        private static UserConfig Load()
        {
            try
            {
                if (File.Exists(FilePath))
                {
                    var json = AesUtil.Decrypt(File.ReadAllText(FilePath), null);
                    var config = JsonSerializer.Deserialize<UserConfig>(json);
                    if (config != null)
                    {
                        return config;
                    }
                }
            }
            catch
            {
            }
            return new UserConfig();
        }

        public static void Save()
        {
            var directory = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrWhiteSpace(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            // Serializing Instance reads the file first if nothing has been loaded yet.
            File.WriteAllText(FilePath, AesUtil.Encrypt(JsonSerializer.Serialize(Instance), null));
        }

        /// <summary>
        /// 退出登录：清除用户，保留已用免费次数
        /// </summary>
        public static void Delete()
        {
            // DoNum is carried over so that logging out does not reset the count of used free
            // tries.
            var doNum = Instance.DoNum;
            instance = new UserConfig { DoNum = doNum };
            Save();
        }
    }
}

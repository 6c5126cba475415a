using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Threading.Tasks;

namespace RemoveWatermark.Util
{
    /// <summary>
    /// 接口访问
    /// </summary>
    public static class UrlHelp
    {
        /// <summary>
        /// Every request shares this client; a call that runs past 30 seconds fails and comes back
        /// as (false, message).
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// 接口地址，取环境变量 REMOVEWATERMARK_API，未设置时为本机 5178 端口
        /// </summary>
        public static string BaseUrl { get; set; } = Environment.GetEnvironmentVariable("REMOVEWATERMARK_API") ?? "http://127.0.0.1:5178/api";

        public static string SoftType { get; } = "watermark";

        public static string Packagename { get; } = "RemoveWatermark";

        /// <summary>
        /// 本机网卡地址
        /// </summary>
        public static string MacId { get; } = GetMacId();

        /// <summary>
        /// Runs once, on first use of the class. An empty string means no non-loopback adapter had
        /// an address, or listing the adapters threw.
        /// </summary>
        private static string GetMacId()
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces()
                    .Where(o => o.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(o => o.GetPhysicalAddress().ToString())
                    .FirstOrDefault(o => !string.IsNullOrEmpty(o)) ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        public static (bool, string) Get(string url)
        {
            return GetAsync(url).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Never throws. The body is returned even for an error status; on an exception, the text
        /// is the exception's message.
        /// </summary>
        public static async Task<(bool, string)> GetAsync(string url)
        {
            try
            {
                using var response = await client.GetAsync(url);
                return (response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                return (false, ex.Message);
            }
        }

        public static async Task<(bool, string)> PostAsync(string url, Dictionary<string, string> form)
        {
            try
            {
                using var response = await client.PostAsync(url, new FormUrlEncodedContent(form));
                return (response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
            }
            catch (Exception ex)
            {
                return (false, ex.Message);
            }
        }

        /// <summary>
        /// 获取用户信息（头像、昵称、会员天数）写入 UserConfig 并保存
        /// </summary>
        public static async Task<bool> GetUserInfonAsync(string uid = null)
        {
            var user = UserConfig.Instance;
            // A null uid falls back to the stored user. A blank uid returns false without sending
            // a request.
            uid ??= user.Uid;
            if (string.IsNullOrWhiteSpace(uid))
            {
                return false;
            }
            // The tick count makes each URL distinct.
            var (success, data) = await GetAsync(BaseUrl + $"?class=User&type=GetUserInfo&token=YOUR_API_TOKEN&soft_type={SoftType}&user_id={uid}&open_key={user.OpenKey}&t={DateTime.Now.Ticks}");
            if (!success)
            {
                return false;
            }
            try
            {
                var json = JsonSerializer.Deserialize<JsonElement>(data);
                // A missing or false success field counts as failure; a non-boolean value throws
                // and ends in false below.
                if (!json.TryGetProperty("success", out var flag) || !flag.GetBoolean())
                {
                    return false;
                }
                var result = json.GetProperty("result");
                user.Uid = uid;
                user.Nickname = result.GetProperty("nickname").GetString();
                user.Photo = result.GetProperty("photo").GetString();
                user.PackDay = result.GetProperty("pack_day").GetInt32();
                // Reached only after all four fields were read, so a reply missing any of them is
                // never saved.
                UserConfig.Save();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 重新获取用户信息，会员天数增加时返回 true（支付后确认）
        /// </summary>
        public static async Task<bool> CheckUserInfonAsync()
        {
            // Read before the refresh. For example, 30 days before and 60 after gives true; an
            // unchanged count or a failed refresh gives false.
            var packDay = UserConfig.Instance.PackDay;
            return await GetUserInfonAsync() && UserConfig.Instance.PackDay > packDay;
        }
    }
}

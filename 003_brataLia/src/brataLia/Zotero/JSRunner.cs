using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json.Linq;

namespace brataLia.Zotero
{
    /// <summary>
    /// 在 Zotero 内执行特权 JS，返回脚本 return 的值（JSON）。
    /// 脚本经本机 Zotero 的 HTTP 服务（端口见设置 ZoteroPort）的 debug-bridge 端点执行，
    /// 请求带 Authorization: Bearer 设置 ZoteroToken（与 Zotero 首选项 debug-bridge.token 相同），
    /// 脚本体按 async function 执行，可用顶层 await 与 return。
    /// </summary>
    public static class JSRunner
    {
        private static readonly HttpClient Client = new HttpClient() { Timeout = TimeSpan.FromSeconds(60) };

        public static string Url
        {
            get { return $"http://127.0.0.1:{iNotesHelper.Properties.Settings.Default.ZoteroPort}/debug-bridge/execute"; }
        }

        public static JToken RunJsCode(string code)
        {
            HttpResponseMessage resp;
            try
            {
                var req = new HttpRequestMessage(HttpMethod.Post, Url) { Content = new StringContent(code, Encoding.UTF8, "application/javascript") };
                req.Headers.Authorization = new AuthenticationHeaderValue("Bearer", iNotesHelper.Properties.Settings.Default.ZoteroToken);
                resp = Client.SendAsync(req).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                throw new Exception("无法连接 Zotero，请确认 Zotero 已启动！", ex);
            }
            string body = resp.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            if (!resp.IsSuccessStatusCode)
            {
                throw new Exception("Zotero 执行脚本出错：" + body);
            }
            // 脚本没有返回值时为空
            return string.IsNullOrWhiteSpace(body) ? JValue.CreateNull() : JToken.Parse(body);
        }
    }
}

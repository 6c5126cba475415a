using System;
using System.Net;
using System.Threading;

namespace brataLia.Zotero
{
    /// <summary>
    /// 设置 StartServer 打开时，笔记里的 zotero:// 链接写成 http://localhost:{Port}/Zotero/…（见 AnnotationManager），
    /// 方便不认 zotero:// 的笔记软件点开。这里在该端口收这些链接，把浏览器重定向回原来的 zotero:// 地址，由系统交给 Zotero 打开。
    /// </summary>
    public static class ZoteroLinkServer
    {
        private const string Prefix = "/Zotero/";
        private static HttpListener _http;

        public static void Start(int port)
        {
            var http = new HttpListener();
            // Only paths under /Zotero/ on localhost are received. If the prefix cannot be
            // registered, Start throws before _http is set.
            http.Prefixes.Add($"http://localhost:{port}{Prefix}");
            http.Start();
            _http = http;
            // Background thread, so it does not keep the process alive.
            new Thread(() => Listen(http)) { IsBackground = true }.Start();
        }

        public static void Stop()
        {
            _http?.Close();
            _http = null;
        }

        private static void Listen(HttpListener http)
        {
            while (http.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext throws once Stop closes the listener, which ends the loop.
                try { ctx = http.GetContext(); }
                catch { return; }
                // /Zotero/select/library/items/KEY → zotero://select/library/items/KEY，查询串（page、annotation）照带
                ctx.Response.Redirect("zotero://" + ctx.Request.RawUrl.Substring(Prefix.Length));
                ctx.Response.Close();
            }
        }
    }
}

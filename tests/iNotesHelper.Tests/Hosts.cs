using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using brataLia;
using brataLia.QuickerWndMessage;
using Microsoft.Office.Interop.Word.InMemory;
using Newtonsoft.Json;
using ZoteroStandIn;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace iNotesHelper.Tests
{
    /// <summary>
    /// 本机的宿主替身：Zotero（端口由设置 ZoteroPort 指向，令牌与设置 ZoteroToken 相同）、内存里的 Word 文档，以及命令队列。
    /// </summary>
    internal static class Hosts
    {
        /// <summary>
        /// Document preference data as stored in ZOTERO_PREF_1: APA style with a bibliography.
        /// </summary>
        public const string Prefs = "<data data-version=\"3\"><style id=\"http://www.zotero.org/styles/apa\" hasBibliography=\"1\"/></data>";
        private static readonly object Gate = new object();
        private static Thread _pump;

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static ZoteroServer StartZotero()
        {
            int port = FreePort();
            iNotesHelper.Properties.Settings.Default.ZoteroPort = port;
            iNotesHelper.Properties.Settings.Default.ZoteroToken = "token-" + port;
            return new ZoteroServer(port, Path.Combine(Path.GetTempPath(), "zotero-standin-" + port), "token-" + port);
        }

        /// <summary>
        /// CommandPump.Start 要 STA 线程，只有 Windows 有；这里在普通后台线程上跑同一个队列循环。
        /// </summary>
        private static void StartPump()
        {
            lock (Gate)
            {
                // One pump serves the whole test run. The lock stops concurrent callers from
                // starting a second one.
                if (_pump != null) return;
                // Loop is private, so it is found by name through reflection. Renaming it breaks
                // every queued Send.
                var loop = typeof(CommandPump).GetMethod("Loop", BindingFlags.NonPublic | BindingFlags.Static);
                _pump = new Thread(() => loop.Invoke(null, null)) { IsBackground = true };
                _pump.Start();
            }
        }

        /// <summary>与 WndProcWindow 相同：JSON → Message → CommandHandler；等排队的命令跑完。</summary>
        public static void Send(string json, bool queued = true)
        {
            StartPump();
            // A command counts as done once Executed or Failed moves past the count taken before
            // sending. Polling every 50 ms, more than 300 polls (about 15 s) throws with the
            // command's JSON.
            int before = CommandPump.Executed + CommandPump.Failed;
            MessageHelper.CommandHandler(JsonConvert.DeserializeObject<Message>(json));
            for (int i = 0; queued && CommandPump.Executed + CommandPump.Failed == before; i++)
            {
                if (i > 300) throw new TimeoutException(json);
                Thread.Sleep(50);
            }
        }

        /// <summary>本机上按路径送出文件内容的 HTTP 服务（更新源等）。</summary>
        public static string Serve(Dictionary<string, byte[]> files)
        {
            int port = FreePort();
            var http = new HttpListener();
            http.Prefixes.Add($"http://127.0.0.1:{port}/");
            http.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx = http.GetContext();
                    // Known paths are sent with the default 200 status; any other path gets 404.
                    if (files.TryGetValue(ctx.Request.Url.AbsolutePath, out byte[] body)) ctx.Response.OutputStream.Write(body, 0, body.Length);
                    else ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return $"http://127.0.0.1:{port}";
        }
    }
}

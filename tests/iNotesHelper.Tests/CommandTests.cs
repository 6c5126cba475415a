using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using brataLia;
using brataLia.QuickerWndMessage;
using Newtonsoft.Json;
using Xunit;

namespace iNotesHelper.Tests
{
    public class CommandTests
    {
        /// <summary>
        /// CommandPump.Start 要 STA 线程，只有 Windows 有；这里在普通后台线程上跑同一个队列循环。
        /// </summary>
        internal static void StartPump()
        {
            lock (typeof(CommandTests))
            {
                if (_pump != null) return;
                var loop = typeof(CommandPump).GetMethod("Loop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                _pump = new Thread(() => loop.Invoke(null, null)) { IsBackground = true };
                _pump.Start();
            }
        }
        private static Thread _pump;

        [Fact]
        public async Task CommandFromQuickerReachesZoteroAndMalformedIsRefused()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var http = new HttpListener();
            http.Prefixes.Add($"http://127.0.0.1:{port}/");
            http.Start();
            iNotesHelper.Properties.Settings.Default.ZoteroPort = port;
            StartPump();

            // 与 WndProcWindow 相同：JSON → Message → CommandHandler
            MessageHelper.CommandHandler(JsonConvert.DeserializeObject<Message>("{\"CMD\":\"NoSuchCommand\"}"));
            MessageHelper.CommandHandler("{\"CMD\":\"OPENPDFINZOTERONEWWINDOW\"}");
            MessageHelper.CommandHandler(JsonConvert.DeserializeObject<Message>("{\"CMD\":\"openPdfInZoteroNewWindow\"}"));

            var ctx = http.GetContextAsync();
            Assert.Same(ctx, await Task.WhenAny(ctx, Task.Delay(10000)));
            string script = new StreamReader((await ctx).Request.InputStream).ReadToEnd();
            Assert.Contains("openInWindow: true", script);
            (await ctx).Response.Close();
            var next = http.GetContextAsync();
            Assert.NotSame(next, await Task.WhenAny(next, Task.Delay(1000)));
            http.Stop();
        }
    }
}

// Stand-in for the program's sign-in, billing, update and feedback web service.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace WatermarkService
{
    /// <summary>
    /// Answers GET BaseUrl?class=..&amp;type=.. and the feedback form POST with JSON in the shapes the
    /// program reads. Nobody can scan its QR codes or receive its SMS codes, and no payment is
    /// ever made: sign-in and payment finish only when a caller in the same process (a test)
    /// asks for them through ScanQr, SmsCode and MarkPaid.
    /// </summary>
    public sealed class Server : IDisposable
    {
        public sealed class User
        {
            public string Id;
            public string OpenKey;
            public string Phone;
            public string Nickname;
            public int PackDay;
        }

        private sealed class Order
        {
            public string UserId;
            public string PackId;
            public bool Paid;
        }

        private static readonly (string id, string name, string price, int days)[] Packages =
        {
            ("1", "月度会员", "29.00", 30),
            ("2", "年度会员", "99.00", 365),
            ("3", "永久会员", "199.00", 36500),
        };

        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, User> users = new();
        private readonly ConcurrentDictionary<string, string> qrScans = new();
        private readonly ConcurrentDictionary<string, string> smsCodes = new();
        private readonly ConcurrentDictionary<string, Order> orders = new();
        private int nextUserId = 10000;

        public Server(int port)
        {
            BaseUrl = $"http://127.0.0.1:{port}/api";
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public string BaseUrl { get; }

        /// <summary>Version the upgrade call serves to a caller that sends an older one.</summary>
        public string LatestVersion { get; set; } = "1.0.0.0";

        public List<Dictionary<string, string>> Feedbacks { get; } = new();

        public void Start()
        {
            listener.Start();
            Task.Run(Loop);
        }

        public void Dispose() => listener.Close();

        /// <summary>Test hook: the user with this phone scans the QR code of guid (user made if new).</summary>
        public void ScanQr(string guid, string phone) => qrScans[guid] = phone;

        /// <summary>Test hook: the last SMS code sent to this phone.</summary>
        public string SmsCode(string phone) => smsCodes.TryGetValue(phone, out var code) ? code : null;

        /// <summary>Test hook: marks an order paid, which adds the package's days to its user.</summary>
        public void MarkPaid(string outTradeNo)
        {
            if (orders.TryGetValue(outTradeNo, out var order) && !order.Paid)
            {
                order.Paid = true;
                users[order.UserId].PackDay += Packages.First(p => p.id == order.PackId).days;
            }
        }

        public User FindUser(string id) => id != null && users.TryGetValue(id, out var u) ? u : null;

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await listener.GetContextAsync();
                }
                catch
                {
                    return;
                }
                try
                {
                    Handle(ctx);
                }
                catch (Exception ex)
                {
                    Write(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message));
                }
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            var path = ctx.Request.Url.AbsolutePath;
            if (path.StartsWith("/qr/") || path.StartsWith("/pay/"))
            {
                Write(ctx, 200, "image/png", BlankPng);
                return;
            }
            if (path.StartsWith("/download"))
            {
                Write(ctx, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("No download is offered by this stand-in."));
                return;
            }
            var q = ctx.Request.QueryString;
            if (ctx.Request.HttpMethod == "POST")
            {
                using var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8);
                q = HttpUtility.ParseQueryString(reader.ReadToEnd());
            }
            object reply = Answer(q[ "class"] + "&" + q["type"], q);
            Write(ctx, 200, "application/json; charset=utf-8", JsonSerializer.SerializeToUtf8Bytes(reply));
        }

        private object Answer(string call, System.Collections.Specialized.NameValueCollection q)
        {
            var root = BaseUrl.Substring(0, BaseUrl.Length - "/api".Length);
            switch (call)
            {
                case "WeChat&GetCode":
                    var guid = Guid.NewGuid().ToString("N");
                    return new { success = true, result = $"{root}/qr/{guid}.png", guid };
                case "WeChat&Polling":
                    if (q["guid"] == null || !qrScans.TryRemove(q["guid"], out var scanner))
                        return new { success = true, result = new { status = "wait" } };
                    var scanned = UserByPhone(scanner);
                    return new { success = true, result = new { status = "success", user_id = scanned.Id, open_key = scanned.OpenKey, phone = scanned.Phone ?? "" } };
                case "Sms&getMsm":
                    if (string.IsNullOrEmpty(q["phone"])) return new { success = false };
                    smsCodes[q["phone"]] = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
                    return new { success = true };
                case "Sms&checkCode":
                    var phone = q["phone"];
                    if (phone == null || q["code"] == null || !smsCodes.TryGetValue(phone, out var code) || code != q["code"])
                        return new { success = true, result = new { status = false } };
                    smsCodes.TryRemove(phone, out _);
                    var user = FindUser(q["user_id"]);
                    if (user != null) user.Phone = phone; else user = UserByPhone(phone);
                    return new { success = true, result = new { status = true, user_id = user.Id, open_key = user.OpenKey } };
                case "User&GetUserInfo":
                    var u = FindUser(q["user_id"]);
                    if (u == null || u.OpenKey != q["open_key"]) return new { success = false };
                    return new { success = true, result = new { nickname = u.Nickname, photo = $"{root}/qr/photo{u.Id}.png", pack_day = u.PackDay } };
                case "WeChat&Logout":
                case "System&LoginStatistics":
                    return new { success = true };
                case "System&Upgrade":
                    if (!Version.TryParse(q["version"], out var sent) || sent >= Version.Parse(LatestVersion))
                        return new { success = false, msg = "no newer version" };
                    return new { success = true, necessary = false, version = LatestVersion, url = $"{root}/download" };
                case "System&GetMemberPrice":
                    return new { success = true, result = Packages.Select(p => new { p.id, p.name, total_price = p.price }) };
                case "System&GetConfig":
                    return new { success = true, result = new { engine = "qrcode" } };
                case "Pays&GetPayCode":
                case "Pays&GetAliPays":
                    if (FindUser(q["user_id"]) == null || Packages.All(p => p.id != q["pack_id"])) return new { success = false };
                    var no = DateTime.Now.ToString("yyyyMMddHHmmss") + RandomNumberGenerator.GetInt32(1000, 10000);
                    orders[no] = new Order { UserId = q["user_id"], PackId = q["pack_id"] };
                    return new { success = true, out_trade_no = no, url = $"{root}/pay/{no}.png" };
                case "Pays&Polling":
                    var paid = q["out_trade_no"] != null && orders.TryGetValue(q["out_trade_no"], out var order) && order.Paid;
                    return new { success = true, result = new { status = paid ? "success" : "unpaid" } };
                case "System&feedback":
                    lock (Feedbacks) Feedbacks.Add(q.AllKeys.Where(k => k != null).ToDictionary(k => k, k => q[k]));
                    return new { success = true };
                default:
                    return new { success = false, msg = "unknown call " + call };
            }
        }

        private User UserByPhone(string phone)
        {
            var existing = users.Values.FirstOrDefault(x => x.Phone == phone);
            if (existing != null) return existing;
            var id = System.Threading.Interlocked.Increment(ref nextUserId).ToString();
            var user = new User { Id = id, Phone = phone, OpenKey = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)), Nickname = "用户" + id };
            users[id] = user;
            return user;
        }

        private static void Write(HttpListenerContext ctx, int status, string type, byte[] body)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        /// <summary>A 1×1 white PNG: the stand-in's QR codes and photos carry no content.</summary>
        private static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");
    }
}

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;
using RemoveWatermark.Util;
using RemoveWatermark.ViewModels;
using WatermarkService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RemoveWatermark.Tests
{
    /// <summary>
    /// Sign-in, logout and membership against the web-service stand-in on this machine.
    /// </summary>
    public class SignInTests : IDisposable
    {
        private readonly Server server;
        private readonly string dir = Directory.CreateTempSubdirectory("rw").FullName;

        public SignInTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server = new Server(port);
            server.Start();
            UrlHelp.BaseUrl = server.BaseUrl;
            UserConfig.FilePath = Path.Combine(dir, "user.dat");
            // Each test starts with no signed-in user, whatever an earlier test left behind.
            UserConfig.Delete();
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(dir, true);
        }

        /// <summary>The SMS sign-in as the login dialog runs it; returns the stored user id.</summary>
        private async Task<string> SignInAsync(string phone)
        {
            Assert.True((await UrlHelp.GetAsync(UrlHelp.BaseUrl + $"?class=Sms&type=getMsm&phone={phone}")).Item1);
            var (_, data) = await UrlHelp.GetAsync(UrlHelp.BaseUrl + $"?class=Sms&type=checkCode&code={server.SmsCode(phone)}&phone={phone}");
            var result = JsonDocument.Parse(data).RootElement.GetProperty("result");
            // ToString rather than GetString, so a user_id sent as a JSON number is accepted as
            // well as a string.
            UserConfig.Instance.Uid = result.GetProperty("user_id").ToString();
            UserConfig.Instance.OpenKey = result.GetProperty("open_key").GetString();
            UserConfig.Save();
            Assert.True(await UrlHelp.GetUserInfonAsync(UserConfig.Instance.Uid));
            return UserConfig.Instance.Uid;
        }

        /// <summary>
        /// Reads the AES-encrypted file itself, so the assertions check what was persisted rather
        /// than the in-memory instance.
        /// </summary>
        private static JsonElement Stored() => JsonDocument.Parse(AesUtil.Decrypt(File.ReadAllText(UserConfig.FilePath), null)).RootElement;

        [Fact]
        public async Task SignInStoresTheUserAndLogoutKeepsTheFreeRunCount()
        {
            var uid = await SignInAsync("13800000001");
            Assert.Equal(server.FindUser(uid).Nickname, UserConfig.Instance.Nickname);
            Assert.Equal(uid, Stored().GetProperty("Uid").GetString());

            // Set before the user file is cleared, to show that Delete drops the user but keeps
            // the run count: Uid becomes null while DoNum stays 4.
            UserConfig.Instance.DoNum = 4;
            var (success, _) = UrlHelp.Get(UrlHelp.BaseUrl + $"?class=WeChat&type=Logout&user_id={uid}&open_key={UserConfig.Instance.OpenKey}");
            Assert.True(success);
            UserConfig.Delete();

            Assert.Null(UserConfig.Instance.Uid);
            Assert.Equal(JsonValueKind.Null, Stored().GetProperty("Uid").ValueKind);
            Assert.Equal(4, Stored().GetProperty("DoNum").GetInt32());
        }

        [Fact]
        public async Task MembershipComesOnlyWithAPaidOrder()
        {
            await SignInAsync("13800000003");
            var (_, data) = await UrlHelp.GetAsync(UrlHelp.BaseUrl + $"?class=Pays&type=GetPayCode&user_id={UserConfig.Instance.Uid}&pack_id=2");
            var order = JsonDocument.Parse(data).RootElement.GetProperty("out_trade_no").GetString();

            // With the order created but unpaid, none of the three checks may report a membership.
            Assert.False(await UrlHelp.CheckUserInfonAsync());
            Assert.False(new LoginInfo { PackDay = UserConfig.Instance.PackDay }.IsVip);
            Assert.False(Config.Instance.IsVip);

            // Paying the order on the server is what grants the 365 days read back below.
            server.MarkPaid(order);
            Assert.True(await UrlHelp.CheckUserInfonAsync());
            Assert.Equal(365, UserConfig.Instance.PackDay);
            // The object is discarded on purpose. Only its PackDay setter runs, and it runs before
            // Config.Instance.IsVip is read below.
            new LoginInfo { PackDay = UserConfig.Instance.PackDay };
            Assert.True(Config.Instance.IsVip);
        }
    }
}

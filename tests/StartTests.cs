using System.IO;
using System.Threading;
using Launcher;
using Xunit;
using static App1.Tests.Phone;

namespace App1.Tests
{
    /// <summary>
    /// The start, the in-app update and the background reconnect (MainActivity, App, UpApp,
    /// VersionManager, YourJobIntentService).
    /// </summary>
    [Collection("app")]
    public class StartTests
    {
        readonly StubServer server;

        public StartTests(StubServer server)
        {
            this.server = server;
        }

        [Fact]
        public void FirstStartAsksConsentThenShowsTheGuest()
        {
            string device = Start(server);
            See("服务协议和隐私政策");
            Do("tap 《服务协议》和《隐私政策》");
            Until(() => Printed.Contains("browser: https://www.divination-site.example/yszc.html"), 5000, "no browser");
            Do("tap 同意");
            Do("tab 我的");
            See("注册成用户");
            See("用户登录");
            Assert.Contains("游客", Screen.Render());
            Assert.DoesNotContain("●", Screen.Render());
            // The policy page comes from the server the setting names.
            Do("tap 《服务协议》");
            See("<h1>隐私政策</h1>");
            Do("back");
            // The server's versionCode is the installed one: no update.
            Assert.DoesNotContain("发现有新的版本", Screen.Render());

            Start(server, device);
            See("title: 云石子六爻盘");
            Do("tab 我的");
            See("用户登录");
            Assert.DoesNotContain("服务协议和隐私政策", Screen.Render());
        }

        [Fact]
        public void NewerVersionOnTheServerIsDownloadedAndInstalled()
        {
            using var newer = StubServer.With("--VersionCode", "2");
            string device = Start(newer);
            See("发现有新的版本是否要更新？");
            Do("tap 更新");
            See("progress 1.00");
            Until(() => Printed.Contains("start activity: android.intent.action.VIEW content://com.companyname.app1.fileprovider/files/DirectoryDownloads/yyzfs/app.apk application/vnd.android.package-archive"), 10000, "no install intent");
            Assert.Equal(200000, new FileInfo(Path.Combine(device, "files/DirectoryDownloads/yyzfs/app.apk")).Length);
            Do("tap 取消");
            Until(() => !Screen.Render().Contains("发现有新的版本"), 5000, "UpApp stays");

            // With the server gone, the failed download shows in the popup.
            Start(newer, device);
            See("发现有新的版本是否要更新？");
            newer.Dispose();
            Do("tap 更新");
            See("更新失败");
        }

        [Fact]
        public void SavedDivinerGetsAHubConnectionFromTheLoop()
        {
            string device = StartAgreed(server);
            Login("guashi", "guashi123");
            Until(() => Connections() > 0, 10000, "login gave no connection");

            // A new start with the saved sign-in: only the background loop connects.
            int before = Connections();
            Start(server, device);
            Until(() => Connections() > before, 70000, "the loop gave no connection");
        }

        [Fact]
        public void ServerRestartLeavesOneHubConnection()
        {
            var first = StubServer.With();
            StartAgreed(first);
            Login("guashi", "guashi123");
            Until(() => Connections(first) > 0, 10000, "login gave no connection");
            first.Dispose();
            using var second = StubServer.At(first.Url);
            // The loop's pass while the old connection still reconnects: a new sign-in and connection.
            new SignalRService().ReStartConnection().Wait();
            Until(() => Connections(second) > 0, 10000, "no new connection");
            // The old connection's next reconnect, ten seconds on, would carry the new token too.
            Thread.Sleep(15000);
            Assert.Equal(1, Connections(second) - (second.Output.Split("hub: guashi disconnected").Length - 1));
        }

        int Connections(StubServer on = null)
        {
            return (on ?? server).Output.Split("hub: guashi connected").Length - 1;
        }
    }
}

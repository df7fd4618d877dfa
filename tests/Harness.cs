// Test helpers: the stub server as its own process on a free port of 127.0.0.1, the app started in
// this process the way the launcher starts it (MainActivity.OnCreate), and what both printed.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Launcher;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App1.Tests
{
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<StubServer>
    {
    }

    public sealed class StubServer : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();
        static readonly HttpClient Http = new HttpClient();

        public string Url { get; }

        /// <param name="settings">Settings that override appsettings.json, e.g. "--VersionCode", "2".</param>
        public static StubServer With(params string[] settings)
        {
            return new StubServer(null, settings);
        }

        /// <summary>A new server process on the address of one that has stopped.</summary>
        public static StubServer At(string url)
        {
            return new StubServer(url, new string[0]);
        }

        StubServer(string url, string[] settings)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Url = url ?? "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The server is built beside the tests: tests/bin/<Configuration>/net10.0 → stubs/Server/bin/<Configuration>/net10.0.
            var bin = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
            var dll = Path.Combine(bin.Parent.Parent.Parent.Parent.FullName, "stubs", "Server", "bin", bin.Parent.Name, bin.Name, "Server.dll");
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            foreach (var arg in new[] { dll, "--urls", Url }.Concat(settings))
                start.ArgumentList.Add(arg);
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            Phone.Until(() => Output.Contains("server: listening"), 30000, "the server did not start: " + dll + "\n" + Output);
        }

        public string Output { get { lock (output) return output.ToString(); } }

        public void Dispose()
        {
            process.Kill(true);
        }

        public StubServer() : this(null, new string[0])
        {
        }

        /// <summary>A call of the server contract, as another device would make it.</summary>
        public T Get<T>(string path, string token)
        {
            return Send<T>(new HttpRequestMessage(HttpMethod.Get, Url + path), token);
        }

        public T Post<T>(string path, string token, params (string name, string value)[] form)
        {
            var content = new MultipartFormDataContent();
            foreach (var (name, value) in form)
                content.Add(new StringContent(value), name);
            return Send<T>(new HttpRequestMessage(HttpMethod.Post, Url + path) { Content = content }, token);
        }

        T Send<T>(HttpRequestMessage request, string token)
        {
            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            return JsonConvert.DeserializeObject<T>(Http.Send(request).Content.ReadAsStringAsync().Result);
        }

        public string Token(string user, string password)
        {
            return Post<string>("/api/Account/GetTocken", null, ("UserName", user), ("Password", password));
        }

        /// <summary>Registers a user and gives its token.</summary>
        public string Register(string user, string password)
        {
            Assert.True(Post<long>("/api/Account/AddAdmin", null, ("UserName", user), ("Password", password)) > 0);
            return Token(user, password);
        }

        public int AddRecord(string token, string question, string yao = "000000")
        {
            var json = JsonConvert.SerializeObject(new { Zs = question, Yao = yao, AddDate = DateTime.Today });
            return Send<int>(new HttpRequestMessage(HttpMethod.Post, Url + "/api/Gua/AddGuaExample") { Content = new StringContent(json, Encoding.UTF8, "application/json") }, token);
        }
    }

    /// <summary>
    /// The phone: each Start is a new start of the app on a device folder of its own.
    /// </summary>
    public static class Phone
    {
        static readonly StringBuilder printed = new StringBuilder();

        static Phone()
        {
            Console.SetOut(TextWriter.Synchronized(new StringWriter(printed)));
        }

        /// <summary>What the app printed (notifications, the browser, started activities).</summary>
        public static string Printed { get { lock (printed) return printed.ToString(); } }

        public static string Start(StubServer server, string device = null)
        {
            device ??= Directory.CreateTempSubdirectory("app1-device").FullName;
            // What a new process has: no signed-in user and no hub connection.
            Views.HomePage.user = null;
            var hub = SignalRService._hubConnection;
            if (hub != null)
            {
                // No longer the current connection, so its Closed handler builds no other.
                SignalRService._hubConnection = null;
                hub.DisposeAsync().AsTask().Wait();
            }
            Views.HomePage.tockenStr = null;
            Views.HomePage.url = server.Url;
            Environment.SetEnvironmentVariable("APP1_DEVICE", device);
            Screen.Start();
            return device;
        }

        /// <summary>Runs a command, waiting up to five seconds for what it names to show.</summary>
        public static void Do(string command)
        {
            var watch = Stopwatch.StartNew();
            string error;
            while ((error = Screen.Do(command)) != null && watch.ElapsedMilliseconds < 5000)
                Thread.Sleep(100);
            Assert.True(error == null, error + "\n" + Screen.Render());
        }

        public static void See(string text, int timeoutMs = 10000)
        {
            Assert.True(Screen.WaitFor(text, timeoutMs), $"not seen: {text}\n{Screen.Render()}");
        }

        public static void Until(Func<bool> condition, int timeoutMs, string what)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < timeoutMs, what);
                Thread.Sleep(100);
            }
        }

        /// <summary>Signs in through 我的 → 用户登录 and waits for the signed-in 我的.</summary>
        public static void Login(string user, string password)
        {
            Do("tab 我的");
            See("用户登录");
            Do("tap 用户登录");
            Do($"type 账号 {user}");
            Do($"type 密码 {password}");
            Do("tap 登录");
            See("账号：" + user);
        }

        /// <summary>A fresh start past the privacy popup.</summary>
        public static string StartAgreed(StubServer server)
        {
            string device = Start(server);
            See("[同意]");
            Do("tap 同意");
            Until(() => !Screen.Render().Contains("[同意]"), 10000, "the privacy popup stays");
            return device;
        }
    }
}

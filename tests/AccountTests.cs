/*
 * Drives the app through whole account flows as a user would, by sending text commands such as
 * tab, tap, type and back, then checking the rendered screen text and the stub server's log. Each
 * test starts the app through StartAgreed, which returns a device folder, and one test starts it
 * again on that folder to check what a restart keeps. The StubServer comes through the constructor
 * from the "app" collection, while the last test builds its own server with StubServer.With so
 * that it can shut that one down partway through.
 */
using System;
using System.IO;
using Launcher;
using Xunit;
using static App1.Tests.Phone;

namespace App1.Tests
{
    /// <summary>
    /// Login, registration, profile editing, pull to refresh and logout (LoginPage, UseerModifyPage,
    /// SettingsPage, YaoGuaRecord and their models).
    /// </summary>
    [Collection("app")]
    public class AccountTests
    {
        readonly StubServer server;

        public AccountTests(StubServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// A back while an alert is up answers it as cancel, so this dismisses the message and then
        /// waits for the screen to lose it before the next command runs.
        /// </summary>
        static void Close(string message)
        {
            See(message);
            Do("back");
            Until(() => !Screen.Render().Contains(message), 5000, message + " stays");
        }

        [Fact]
        public void RegisterLoginEditRefreshAndLogout()
        {
            // A fresh random account name each run, because the server refuses to register a name
            // it already holds.
            string user = "r" + Guid.NewGuid().ToString("N").Substring(0, 10);
            string device = StartAgreed(server);
            Do("tab 我的");
            Do("tap 注册成用户");
            See("title: 新用户注册");
            foreach (var (field, text) in new[] { ("账号", user), ("密码", "pw1"), ("确认密码", "pw1"), ("称呼", "张三"), ("手机号", "13800000000"), ("地址", "北京") })
                Do($"type {field} {text}");
            Do("tap 保存信息");
            Close("保存成功!请登录");
            See("title: 我的");

            Do("tap 用户登录");
            Do("type 账号 " + user);
            Do("type 密码 wrong");
            Do("tap 登录");
            See("alert: 提示 | 用户名密码不正确");
            Do("tap 确定");
            Do("type 密码 pw1");
            Do("tap 登录");
            See("张三  账号：" + user);
            Assert.Contains("余卦  1", Screen.Render());
            // The password is kept in secure storage, not in the saved settings.
            Assert.DoesNotContain("pw1", File.ReadAllText(Path.Combine(device, "properties.xml")));

            Do("tap 修改用户信息");
            See("<称呼: 张三>");
            Do("type 称呼 张老三");
            Do("tap 保存信息");
            Close("保存成功!请登录");
            See("张老三  账号：" + user);

            // The record is added on the server directly, so the profile still shows 摇卦 0 until
            // the tap below sets the RefreshView refreshing and the page reloads.
            string token = server.Token(user, "pw1");
            server.AddRecord(token, "counted");
            Assert.Contains("摇卦  0", Screen.Render());
            Do("tap pull to refresh");
            See("摇卦  1");
            See("(pull to refresh)");

            // A new password is kept for the next start's sign-in.
            Do("tap 修改用户信息");
            Do("type 密码 pw2");
            Do("type 确认密码 pw2");
            Do("tap 保存账号");
            Close("修改成功");
            Assert.DoesNotContain("pw2", File.ReadAllText(Path.Combine(device, "properties.xml")));
            // Restarting on the same device folder shows whether the sign-in survives with the new
            // password.
            Start(server, device);
            Do("tab 我的");
            See("张老三  账号：" + user);

            Do("tap 设置");
            Do("tap 退出登录");
            See("退出成功!");
            // Each back answers an alert, closes a popup or pops a pushed page, whichever comes
            // first.
            Do("back");
            Do("back");
            See("游客  游客");
            See("用户登录");
        }

        [Fact]
        public void RegistrationChecksEachField()
        {
            StartAgreed(server);
            Do("tab 我的");
            Do("tap 注册成用户");
            Do("tap 保存账号");
            Close("用户名不能为空");
            Do("type 账号 guashi");
            Do("tap 保存账号");
            Close("密码不能为空");
            Do("type 密码 a");
            Do("type 确认密码 b");
            Do("tap 保存账号");
            Close("密码不一样");
            Do("type 确认密码 a");
            Do("tap 保存账号");
            // guashi is already known to the server, as the login in the last test shows.
            Close("账号已注册");

            Do("type 账号 n" + Guid.NewGuid().ToString("N").Substring(0, 10));
            Do("tap 保存账号");
            Do("tap 保存信息");
            Close("称呼不能为空");
            Do("type 称呼 李四");
            Do("tap 保存信息");
            Close("手机号不能为空");
            Do("type 手机号 139");
            Do("tap 保存信息");
            Close("地址不能为空");

            // A registration whose account step fails sends no profile.
            Do("back");
            Do("tap 注册成用户");
            foreach (var (field, text) in new[] { ("称呼", "王五"), ("手机号", "137"), ("地址", "上海") })
                Do($"type {field} {text}");
            Do("tap 保存信息");
            Close("用户名不能为空");
            // AddAdmin gives id 0 when it refuses, and a profile save sent with that id would log
            // "profile: id 0 refused", so its absence shows no profile request went out.
            Assert.DoesNotContain("profile: id 0", server.Output);
        }

        [Fact]
        public void ProfileSaveWithTheServerDownSaysItFailed()
        {
            // A separate server, so disposing it before the save fails only this test's request.
            using var gone = StubServer.With();
            StartAgreed(gone);
            Login("guashi", "guashi123");
            Do("tap 修改用户信息");
            Do("type 手机号 139");
            Do("type 地址 北京");
            gone.Dispose();
            Do("tap 保存信息");
            See("alert: 提示 | 保存失败");
        }
    }
}

/*
 * Checks the user's record list and the diviner's list of asked records, driving the app and
 * reading the stub server directly. The first test pages through twelve records ten at a time,
 * then deletes, remarks and opens one. The second posts a reply on one of two records, signs in as
 * the diviner and expects only that record, with its bell, then opens it and waits for the
 * diviner's unread flag to clear. Page and Record deserialize just the fields compared here;
 * AskTests reuses Record.
 */
using System;
using Launcher;
using Xunit;
using static App1.Tests.Phone;

namespace App1.Tests
{
    /// <summary>
    /// 记录 and 用户问卦记录 (MyPage, AskGuaListPage, RemarkPage and their models).
    /// </summary>
    [Collection("app")]
    public class ListTests
    {
        readonly StubServer server;

        public ListTests(StubServer server)
        {
            this.server = server;
        }

        static string NewName()
        {
            return "u" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        [Fact]
        public void RecordsPageDeleteRemarkAndOpen()
        {
            string user = NewName();
            string token = server.Register(user, "pw");
            // Two-digit numbers keep text matches unique: "问题1" would also match "问题12".
            for (int i = 1; i <= 12; i++)
                server.AddRecord(token, $"问题{i:00}");
            StartAgreed(server);
            Login(user, "pw");
            Do("tab 记录");
            // The newest ten, 问题12 down to 问题03, fill the first page, so 问题02 and 问题01 sit on the
            // second.
            See("问题12");
            Assert.Contains("问题03", Screen.Render());
            Assert.DoesNotContain("问题02", Screen.Render());

            // Paging stops at both ends.
            Do("tap ▲");
            // ▲ on the first page stays put; ▼ then shows only 问题02 and 问题01.
            Do("tap ▼");
            See("问题01");
            Assert.DoesNotContain("问题03", Screen.Render());
            // ▼ on the last page stays, ▲ goes back, and a further ▲ stays on page one.
            Do("tap ▼");
            Do("tap ▲");
            See("问题12");
            Do("tap ▲");
            See("问题12");

            // The first row, 问题12, is the one deleted.
            Do("tap 删除");
            Until(() => !Screen.Render().Contains("问题12"), 10000, "not deleted");
            // total counts records on every page, not just the ten requested.
            Assert.Equal(11, server.Get<Page>("/api/Gua/GetGuaExamples?pageIndex=1&pageSize=10", token).total);

            Do("tap 备注");
            Do("type txtRemark 已应验");
            Do("tap 确定");
            // The list reloads with the saved remark: opening 备注 again reads it back.
            Until(() =>
            {
                // Each try opens, waits half a second for the saved value, then cancels so the
                // next try can open the dialog again.
                Do("tap 备注");
                bool saved = Screen.WaitFor("<txtRemark: 已应验>", 500);
                Do("tap 取消");
                return saved;
            }, 10000, "the remark is not read back");

            Do("tap 问题11");
            See("占问：问题11");
            See("本卦：乾为天");
        }

        [Fact]
        public void DivinerSeesAskedRecordsWithTheirBell()
        {
            string user = NewName();
            string token = server.Register(user, "pw");
            int asked = server.AddRecord(token, "asked " + user);
            server.AddRecord(token, "kept " + user);
            // The reply marks this record asked; the other record is never asked and must not show
            // in the diviner's list.
            Assert.True(server.Post<int>("/api/Gua/AddReplygua", token, ("guid", asked.ToString()), ("TheContent", "请看")) > 0);

            StartAgreed(server);
            Login("guashi", "guashi123");
            See("用户问卦记录  ●");
            Do("tap 用户问卦记录");
            See("asked " + user + "  🔔");
            // The row shows a fee of 0 next to the reply icon.
            Assert.Contains("卦金：  0  💬", Screen.Render());
            Assert.DoesNotContain("kept " + user, Screen.Render());

            // Opening it as the diviner clears the diviner's unread flag.
            Do("tap asked " + user);
            See("请看");
            // Polls the server until the cleared flag is stored.
            Until(() => server.Get<Record>($"/api/Gua/GetGuaExample?id={asked}", token).AIsRead == 0, 5000, "AIsRead stays 1");
            Do("back");
            Until(() => !Screen.Render().Contains("asked " + user + "  🔔"), 5000, "the bell stays");
        }

        public class Page
        {
            public int total { get; set; }
        }

        public class Record
        {
            public int IsAsk { get; set; }
            public int IsRead { get; set; }
            public int UIsRead { get; set; }
            public int AIsRead { get; set; }
            public decimal total_fee { get; set; }
        }
    }
}

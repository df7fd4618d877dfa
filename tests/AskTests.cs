/*
 * Drives the app through the phone harness against the stub server to check asking on a saved
 * record. The first test signs a new user in, sends a question from a record and checks that a
 * SignalR client signed in as the diviner receives it. It then posts the diviner's reply over HTTP
 * and follows the notification, the reply bubble, the bell and the read flags. The second test
 * posts a reply on one record first, so asking on another goes through payment, which fails or
 * succeeds as the static PayTask.Paid says. Direct server reads check the stored flags apart from
 * the screen.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Com.Alipay.Sdk.App;
using Launcher;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;
using static App1.Tests.Phone;

namespace App1.Tests
{
    /// <summary>
    /// Asking the diviner on a record, replies over the hub, read flags and paying for an ask
    /// (GuDetailPage, GuDetailViewModel, SignalRService, App.ReceiveMessage, AlipayService).
    /// </summary>
    [Collection("app")]
    public class AskTests
    {
        readonly StubServer server;

        public AskTests(StubServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Reads the record with the asker's token; only the fields declared on ListTests.Record
        /// are kept from the JSON.
        /// </summary>
        ListTests.Record Record(int id, string token)
        {
            return server.Get<ListTests.Record>($"/api/Gua/GetGuaExample?id={id}", token);
        }

        [Fact]
        public void AskAndReplyInRealTime()
        {
            // "a" plus ten hex characters of a new GUID keeps each run's user apart on the shared
            // server.
            string user = "a" + Guid.NewGuid().ToString("N").Substring(0, 10);
            string token = server.Register(user, "pw");
            int id = server.AddRecord(token, "ask " + user);
            string diviner = server.Token("guashi", "guashi123");
            var received = new ConcurrentQueue<string>();
            var hub = new HubConnectionBuilder()
                .WithUrl(server.Url + "/chat", o => o.AccessTokenProvider = () => System.Threading.Tasks.Task.FromResult(diviner))
                .Build();
            // Keys each message as "guid:text", so for record 7 the wait below looks for "7:此事能成否"
            // and matches record and question together.
            hub.On<string, string, string>("ReceiveMessage", (from, text, guid) => received.Enqueue(guid + ":" + text));
            // Started before the app sends, so the message cannot arrive before the handler
            // listens.
            hub.StartAsync().Wait();

            StartAgreed(server);
            Login(user, "pw");
            Do("tab 记录");
            Do("tap ask " + user);
            See("本卦：乾为天");
            Do("type 把问题描述详细点 此事能成否");
            Do("tap 发送");
            Until(() => received.Contains(id + ":此事能成否"), 10000, "the diviner got nothing");
            var asked = Record(id, token);
            // After the first ask, IsAsk, IsRead and AIsRead are 1 and the fee stays 0.
            Assert.Equal((1, 1, 1, 0m), (asked.IsAsk, asked.IsRead, asked.AIsRead, asked.total_fee));
            See("此事能成否  (img:user.png)");

            Assert.True(server.Post<int>("/api/Gua/AddReplygua", diviner, ("guid", id.ToString()), ("TheContent", "能成")) > 0);
            Until(() => Printed.Contains("notification: 收到卦师回复 | 能成"), 10000, "no notification");
            See("(img:guashi.png)  能成");
            // The reply turns IsRead to 0 and sets UIsRead, the asker's unread flag behind the
            // bell on the list.
            Assert.Equal((0, 1), (Record(id, token).IsRead, Record(id, token).UIsRead));

            Do("back");
            See("ask " + user + "  🔔");
            // Opening the record clears the asker's unread flag, and the bell goes.
            Do("tap ask " + user);
            Until(() => Record(id, token).UIsRead == 0, 5000, "UIsRead stays 1");
            Do("back");
            // Requires the row itself to show, so a screen still empty after back cannot pass as
            // "no bell".
            Until(() => Screen.Render().Contains("ask " + user) && !Screen.Render().Contains("ask " + user + "  🔔"), 5000, "the bell stays");
            hub.DisposeAsync().AsTask().Wait();
        }

        [Fact]
        public void AskWithoutFreeAskIsPaidFirst()
        {
            string user = "p" + Guid.NewGuid().ToString("N").Substring(0, 10);
            string token = server.Register(user, "pw");
            int free = server.AddRecord(token, "free " + user);
            int paid = server.AddRecord(token, "paid " + user);
            // After this reply on the first record, asking on the second one asks for payment.
            Assert.True(server.Post<int>("/api/Gua/AddReplygua", token, ("guid", free.ToString()), ("TheContent", "first")) > 0);

            StartAgreed(server);
            Login(user, "pw");
            Do("tab 记录");
            Do("tap paid " + user);
            See("本卦：乾为天");
            Do("type 把问题描述详细点 second");
            Do("tap 发送");
            See("支付未完成，未能问卦");
            // A failed payment leaves the record unasked and stores no reply.
            Assert.Equal(0, Record(paid, token).IsAsk);
            Assert.Empty(server.Get<object[]>($"/api/Gua/GetReplyguas?guid={paid}", token));
            Do("back");

            try
            {
                // PayTask.Paid is static, so the finally resets it even when an assertion fails,
                // and later tests see payment fail again.
                PayTask.Paid = true;
                Do("tap 发送");
                See("second  (img:user.png)");
            }
            finally
            {
                PayTask.Paid = false;
            }
            // The paid ask is stored as asked with a fee of 9.9.
            Assert.Equal((1, 9.9m), (Record(paid, token).IsAsk, Record(paid, token).total_fee));
        }
    }
}

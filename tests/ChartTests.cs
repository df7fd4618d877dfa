using System;
using System.Linq;
using Launcher;
using Xunit;
using static App1.Tests.Phone;

namespace App1.Tests
{
    /// <summary>
    /// The 排盘 tab and its chart (HomePage, ShowPage, GuaChart).
    /// </summary>
    [Collection("app")]
    public class ChartTests
    {
        readonly StubServer server;

        public ChartTests(StubServer server)
        {
            this.server = server;
        }

        static readonly string[] Positions = { "初爻", "二爻", "三爻", "四爻", "五爻", "上爻" };

        [Fact]
        public void CoinsGiveTheChartOfTheirFaces()
        {
            StartAgreed(server);
            string question = "coins " + Guid.NewGuid().ToString("N");
            Do("type 把占卜的事写详细些 " + question);
            var drawn = new string[6];
            for (int toss = 0; toss < 6; toss++)
            {
                See($"开始第：  {toss + 1}  次");
                Do("tap " + Coin());
                Do("tap " + Coin());
                // The backs (yao1.png) give the line: one 单, two 拆, three 重, none 交.
                int backs = Screen.Render().Split('\n').First(l => l.Contains("[img:yao")).Split("yao1.png").Length - 1;
                drawn[toss] = new[] { "▅▅ ▅▅ ×", "▅▅▅▅▅", "▅▅ ▅▅", "▅▅▅▅▅ ○" }[backs];
            }
            string coins = Screen.Render().Split('\n').First(l => l.Contains("[img:yao"));
            Do("tap " + Coin());
            Do("tap " + Coin());
            Assert.Contains(coins, Screen.Render());  // after the sixth the coins take no more taps

            Do("tap 排盘");
            See("本卦：");
            string chart = Screen.Render();
            Assert.Contains("占问：" + question, chart);
            for (int i = 0; i < 6; i++)
                Assert.Contains(Positions[i] + "  " + drawn[i] + "\n", chart);
            Assert.Equal(drawn.Any(l => l.EndsWith("○") || l.EndsWith("×")), chart.Contains("变卦："));

            Do("back");
            Do("tab 记录");
            See(question);
        }

        static string Coin()
        {
            return Screen.Render().Contains("[img:yao1.png]") ? "yao1.png" : "yao0.png";
        }

        [Fact]
        public void ChosenLinesGiveTheirNamesAndRearrangeClears()
        {
            StartAgreed(server);
            Do("pick qiGuaFs 1");
            See("初爻");
            Assert.DoesNotContain("[img:yao", Screen.Render());
            // 初爻 重 (old yang), the rest 单: 乾为天, changing to 天风姤.
            Do("pick pickerYao1 2");
            for (int i = 2; i <= 5; i++)
                Do($"pick pickerYao{i} 0");
            Assert.DoesNotContain("[排盘]", Screen.Render());
            Do("pick pickerYao6 0");
            Do("tap 排盘");
            See("本卦：乾为天");
            See("变卦：天风姤");
            Assert.Contains("初爻  ▅▅▅▅▅ ○", Screen.Render());

            Do("back");
            Do("tap 重排");
            Assert.DoesNotContain("[排盘]", Screen.Render());
            Assert.DoesNotContain("{请选择: 单}", Screen.Render());
            Do("pick qiGuaFs 0");
            See("开始第：  1  次");
        }

        [Fact]
        public void NamesFollowTheUpperAndLowerTrigram()
        {
            // Lines 初爻 first: 0 单, 1 拆, 2 重, 3 交.
            Assert.Equal("地天泰", Views.GuaChart.Name("000111", false));
            Assert.Equal("天地否", Views.GuaChart.Name("111000", false));
            Assert.Equal("水火既济", Views.GuaChart.Name("010101", false));
            Assert.Equal("坤为地", Views.GuaChart.Name("111111", false));
            // 重 turns to yin and 交 to yang; the unchanged name keeps them as they are.
            Assert.Equal("乾为天", Views.GuaChart.Name("222222", false));
            Assert.Equal("坤为地", Views.GuaChart.Name("222222", true));
            Assert.Equal("地天泰", Views.GuaChart.Name("333111", true));
        }
    }
}

using System.Linq;
using App1.Models;
using Xamarin.Forms;

namespace App1.Views
{
    /// <summary>
    /// Draws a record's chart: the question, the date, the six lines from 上爻 down, and the names
    /// of the hexagram and of the one its moving lines change it to.
    /// </summary>
    public static class GuaChart
    {
        static readonly string[] Positions = { "初爻", "二爻", "三爻", "四爻", "五爻", "上爻" };

        /// <summary>
        /// The trigrams in the order of the table below; a trigram's lines, 初 first, 1 for yang.
        /// </summary>
        static readonly string[] Trigrams = { "111", "110", "101", "100", "011", "010", "001", "000" };

        /// <summary>
        /// Row: the upper trigram, column: the lower, both in the order 乾 兑 离 震 巽 坎 艮 坤.
        /// </summary>
        static readonly string[][] Names =
        {
            new[] { "乾为天", "天泽履", "天火同人", "天雷无妄", "天风姤", "天水讼", "天山遁", "天地否" },
            new[] { "泽天夬", "兑为泽", "泽火革", "泽雷随", "泽风大过", "泽水困", "泽山咸", "泽地萃" },
            new[] { "火天大有", "火泽睽", "离为火", "火雷噬嗑", "火风鼎", "火水未济", "火山旅", "火地晋" },
            new[] { "雷天大壮", "雷泽归妹", "雷火丰", "震为雷", "雷风恒", "雷水解", "雷山小过", "雷地豫" },
            new[] { "风天小畜", "风泽中孚", "风火家人", "风雷益", "巽为风", "风水涣", "风山渐", "风地观" },
            new[] { "水天需", "水泽节", "水火既济", "水雷屯", "水风井", "坎为水", "水山蹇", "水地比" },
            new[] { "山天大畜", "山泽损", "山火贲", "山雷颐", "山风蛊", "山水蒙", "艮为山", "山地剥" },
            new[] { "地天泰", "地泽临", "地火明夷", "地雷复", "地风升", "地水师", "地山谦", "坤为地" },
        };

        /// <summary>
        /// The hexagram's name; with changed, the name after the moving lines (重, 交) turn.
        /// </summary>
        public static string Name(string yao, bool changed)
        {
            string yang = string.Concat(yao.Select(c => IsYang(c) != (changed && c >= '2') ? '1' : '0'));
            return Names[System.Array.IndexOf(Trigrams, yang.Substring(3))][System.Array.IndexOf(Trigrams, yang.Substring(0, 3))];
        }

        static bool IsYang(char line)
        {
            return line == '0' || line == '2';
        }

        public static View Create(GuaExample item)
        {
            var chart = new StackLayout { Padding = new Thickness(10) };
            chart.Children.Add(new Label { Text = "占问：" + item.Zs });
            chart.Children.Add(new Label { Text = "时间：" + item.AddDate.ToString("yyyy-MM-dd") });
            for (int i = 5; i >= 0; i--)
            {
                char line = item.Yao[i];
                string mark = line == '2' ? " ○" : line == '3' ? " ×" : "";
                chart.Children.Add(new Label { Text = Positions[i] + "  " + (IsYang(line) ? "▅▅▅▅▅" : "▅▅ ▅▅") + mark });
            }
            chart.Children.Add(new Label { Text = "本卦：" + Name(item.Yao, false), FontAttributes = FontAttributes.Bold });
            if (item.Yao.Any(c => c >= '2'))
                chart.Children.Add(new Label { Text = "变卦：" + Name(item.Yao, true), FontAttributes = FontAttributes.Bold });
            return chart;
        }
    }
}

using System;
using App1.Models;
using App1.Services;
using Xamarin.Forms;

namespace App1.Views
{
    /// <summary>
    /// The 排盘 tab: six lines from the coins or chosen by hand, then the chart.
    /// </summary>
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// The server's base address: the APP1_URL setting, else the local server.
        /// </summary>
        public static string url = Environment.GetEnvironmentVariable("APP1_URL") ?? "http://127.0.0.1:5080";
        public static UserModel user;
        public static string tockenStr;

        Entry inpzs;
        DatePicker qiGuaSj;
        Picker qiGuaFs, pickerYao1, pickerYao2, pickerYao3, pickerYao4, pickerYao5, pickerYao6;
        StackLayout dnmnyg, sdzd;
        ImageButton img1, img2, img3;
        Label tossLabel, tossNumber, tossUnit;
        Button Button1, Butppan;
        Frame contentFrame;

        static readonly Random random = new Random();
        /// <summary>
        /// The lines tossed so far, 初爻 first, each 0 单, 1 拆, 2 重, 3 交.
        /// </summary>
        string yao = "";
        bool tossing;

        public HomePage()
        {
            InitializeComponent();
            qiGuaFs.ItemsSource = new[] { "电脑模拟摇卦", "手动指定" };
            foreach (var picker in Pickers())
                picker.ItemsSource = new[] { "单", "拆", "重", "交" };
        }

        Picker[] Pickers()
        {
            return new[] { pickerYao1, pickerYao2, pickerYao3, pickerYao4, pickerYao5, pickerYao6 };
        }

        private void qiGuaFs_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool manual = qiGuaFs.SelectedIndex == 1;
            dnmnyg.IsVisible = !manual;
            sdzd.IsVisible = manual;
            contentFrame.HeightRequest = manual ? 560 : 360;
            Button1_Clicked(sender, e);
        }

        /// <summary>
        /// The first tap starts a toss, the next ends it: the three coins land and the backs
        /// (yao1.png) give the line, one 单, two 拆, three 重, none 交.
        /// </summary>
        private void Button3_Clicked(object sender, EventArgs e)
        {
            if (yao.Length == 6)
                return;
            tossing = !tossing;
            if (tossing)
                return;
            int backs = 0;
            foreach (var img in new[] { img1, img2, img3 })
            {
                int face = random.Next(2);
                backs += face;
                img.Source = $"yao{face}.png";
            }
            yao += "3012"[backs];
            tossNumber.Text = Math.Min(yao.Length + 1, 6).ToString();
            Butppan.IsVisible = yao.Length == 6;
        }

        private void pickerYao_SelectedIndexChanged()
        {
            Butppan.IsVisible = Array.TrueForAll(Pickers(), p => p.SelectedIndex >= 0);
        }

        private void pickerYao1_SelectedIndexChanged(object sender, EventArgs e) => pickerYao_SelectedIndexChanged();
        private void pickerYao2_SelectedIndexChanged(object sender, EventArgs e) => pickerYao_SelectedIndexChanged();
        private void pickerYao3_SelectedIndexChanged(object sender, EventArgs e) => pickerYao_SelectedIndexChanged();
        private void pickerYao4_SelectedIndexChanged(object sender, EventArgs e) => pickerYao_SelectedIndexChanged();
        private void pickerYao5_SelectedIndexChanged(object sender, EventArgs e) => pickerYao_SelectedIndexChanged();
        private void pickerYao6_SelectedIndexChanged(object sender, EventArgs e) => pickerYao_SelectedIndexChanged();

        /// <summary>
        /// 重排: clears the lines, the counter and the pickers.
        /// </summary>
        private void Button1_Clicked(object sender, EventArgs e)
        {
            yao = "";
            tossing = false;
            tossNumber.Text = "1";
            foreach (var picker in Pickers())
                picker.SelectedIndex = -1;
            Butppan.IsVisible = false;
        }

        /// <summary>
        /// 排盘: saves the record and opens its chart.
        /// </summary>
        private async void Button2_Clicked(object sender, EventArgs e)
        {
            string lines = sdzd.IsVisible ? string.Concat(Array.ConvertAll(Pickers(), p => p.SelectedIndex)) : yao;
            var item = new GuaExample { Zs = inpzs.Text, AddDate = qiGuaSj.Date, Yao = lines };
            int id = await DependencyService.Get<GuaDataStore>().AddItemAsync(item);
            App.OnNumChanged();
            await Shell.Current.GoToAsync($"{nameof(ShowPage)}?ItemId={id}");
        }
    }
}

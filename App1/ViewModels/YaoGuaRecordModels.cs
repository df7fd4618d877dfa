/*
 * Backs the profile page. Its labels and actions depend on HomePage.user's Role, and unless Role
 * is 3 it loads a StatisticalEntity that pull-to-refresh reloads. Each command navigates with
 * Shell, pushes a popup or opens a web page, and the role-based ones read Role at the moment they
 * run. The role labels and UserName are computed getters with no change notification of their own.
 */
using System;
using System.Threading.Tasks;
using App1.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using App1.Views;
using Rg.Plugins.Popup.Services;
using System.Windows.Input;

namespace App1.ViewModels
{
    public class YaoGuaRecordModels : BaseViewModel
    {

        private StatisticalEntity _statisticalEntity;
        private bool isRefreshing;
        public ICommand RefreshCommand { get; set; }

        public YaoGuaRecordModels()
        {
            GotoAskCommand = new Command(GotoAsk);
            GotoSetCommand = new Command(GotoSet);
            IsloginOutCommand = new Command(IsloginOutF);
            UseerModifyCommand = new Command(UseerModifyF);
            YuGuaCommand = new Command(YuGua);
            YszcCommand = new Command(Yszc);
            AboutMeCommand = new Command(AboutMe);
            GoyyzfsCommand = new Command(Goyyzfs);
            // Statistics are requested only when Role isn't 3, the same rule RefreshPage keeps.
            if (UserInf.Role != 3)
            {
                GetStatistical();
            }
           
            RefreshCommand = new Command(async () => await RefreshPage());
        }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            // Raises PropertyChanged on every assignment, whether or not the value changed.
            set
            {
                isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }
        /// <summary>
        /// Pull to refresh: reloads the counts, then ends the refresh.
        /// </summary>
        async Task RefreshPage()
        {
            IsRefreshing = true;
            if (UserInf.Role != 3)
            {
                await GetStatistical();
            }
            IsRefreshing = false;
        }
        private async Task GetStatistical()
        {          
            // The GET reply is deserialized into statisticalEntity, whose setter raises
            // PropertyChanged for the bound counts.
            statisticalEntity= JsonConvert.DeserializeObject<StatisticalEntity>(await HttpClientHelper.GetResponseByGet("/api/Gua/GetStatistical"));         
        }

        public string UserName
        {
            get
            {
                // Falls back to the guest text when no "UserName" property is saved; with "abc"
                // stored the result is 账号：abc.
                string result = "游客";
                if (Application.Current.Properties.ContainsKey("UserName"))
                {
                    result ="账号：" + Application.Current.Properties["UserName"].ToString();
                }
                return result;
            }
        }

        public string MyYaoGuaRecord
        {
            get
            {
                // Role 1 and role 3 each get their own label; role 2 and any other value keep the
                // default text.
                string resultStr="申请成为卦师";
                if (UserInf.Role==1)
                {
                    resultStr = "用户问卦记录";
                }
                if (UserInf.Role == 2)
                {
                    resultStr = "申请成为卦师";
                }
                if (UserInf.Role == 3)
                {
                    resultStr = "注册成用户";
                }
                return resultStr;
            }
        }

        public string IsloginOut
        {
            get
            {
                // Roles 1 and 2 share the settings text and role 3 gets the login text; any other
                // value keeps the default.
                string resultStr = "申请成为卦师";
                if (UserInf.Role == 1)
                {
                    resultStr = "设置";
                }
                if (UserInf.Role == 2)
                {
                    resultStr = "设置";
                }
                if (UserInf.Role == 3)
                {
                    resultStr = "用户登录";
                }
                return resultStr;
            }
        }
        public Command GotoAskCommand { get; }
        public Command GotoSetCommand { get; set; }

        public Command IsloginOutCommand { get; }
        public Command UseerModifyCommand { get; }

        public Command YuGuaCommand { get; }

        public Command YszcCommand { get; }

        public Command AboutMeCommand { get; }

        public Command GoyyzfsCommand { get; }
        private async void YuGua(object obj)
        {
            // Shows a fixed message popup and changes nothing else.
            await PopupNavigation.Instance.PushAsync(new ShowMsg("剩余的免费问卦次数，用完后问卦会收费。"), true);
        }
        private async void Yszc(object obj)
        {

            // Shows HTML through ShowHtml rather than opening the browser.
            ShowHtml();
        }

        private async void Goyyzfs(object obj)
        {

            await OpenBrowser(new Uri("https://www.divination-site.example"));
        }
        private async void GotoAsk(object obj)
        {
            // Role 1 opens AskGuaListPage, role 2 gets a message popup, and role 3 opens
            // UseerModifyPage with UserId 0, which that form treats as registration. Any other
            // role does nothing.
            if (UserInf.Role == 1)
            {
                await Shell.Current.GoToAsync("AskGuaListPage");
            }
            if (UserInf.Role == 2)
            {
                await PopupNavigation.Instance.PushAsync(new ShowMsg("请发送contact@divination-site.example邮件申请"), true);
            }
            if (UserInf.Role == 3)
            {
                await Shell.Current.GoToAsync("UseerModifyPage?UserId=0");
            }
        }
        private async void GotoSet(object obj)
        {

            await Shell.Current.GoToAsync("SettingsPage");
        }
        private async void IsloginOutF(object obj)
        {
            // Role 3 gets the LoginPage popup instead of SettingsPage.
            if (UserInf.Role != 3)
            {
                await Shell.Current.GoToAsync("SettingsPage");
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new LoginPage(), true);
            }
        }
        private async void UseerModifyF(object obj)
        {

            // Passes the current id in the query, so id 12 gives UseerModifyPage?UserId=12 and the
            // form loads that user's fields.
            await Shell.Current.GoToAsync("UseerModifyPage?UserId=" + UserInf.id.ToString());
        }
        public StatisticalEntity statisticalEntity
        {

            get => _statisticalEntity;

            set => SetProperty(ref _statisticalEntity, value);           

        }

        /// <summary>
        /// 关于卦师
        /// </summary>
        /// <param name="obj"></param>
        private async void AboutMe(object obj)
        {
            
            // The string that GetHTMLByURL returns is handed, with 880, to a ShowHtmlPage popup.
            string htmlStr = GetHTMLByURL("https://yao.divination-site.example/grjs.html");
            await PopupNavigation.Instance.PushAsync(new ShowHtmlPage(htmlStr,880), true);
        }
    }
}

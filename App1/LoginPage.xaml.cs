/*
 * Login popup that checks the entered credentials through a helper and, on success, keeps the user
 * name in application properties and the password in secure storage. It then awaits App.AutoLogin
 * and, only if that returns true, starts a SignalR connection. After that, the page signals a
 * change and closes every open popup.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.AspNetCore.Http.Connections;
using Newtonsoft.Json;
using Xamarin.Essentials;
using System.Net.Http.Headers;
namespace App1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : PopupPage
    {
        public LoginPage()
        {

            InitializeComponent();

        }

        private async void Button_Clicked(object sender, EventArgs e)
        {


            // A false result covers both empty fields, already alerted inside Gettocken, and
            // credentials the helper rejected.
            if (await Gettocken())
            {
                App.OnNumChanged();
                await PopupNavigation.Instance.PopAllAsync(true);
            }
            else
                await DisplayAlert("提示", "用户名密码不正确", "确定");


        }

        private void OnCloseButtonTapped(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PopAllAsync(true);

        }


        private async Task<bool> Gettocken()
        {
            bool signedIn = false;
            string userName = entryUserName.Text;
            string password = entryPassword.Text;
            // Null or empty input returns false before any network call.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                await DisplayAlert("提示", "用户名密码不能为空", "确定");
                return signedIn;
            }
            if (await HttpClientHelper.Gettocken(userName, password))
            {
                // Credentials are persisted before auto-login runs; signedIn stays true whatever
                // AutoLogin returns.
                Application.Current.Properties["UserName"] = userName;
                await SecureStorage.SetAsync("Password", password);
                await Application.Current.SavePropertiesAsync();
                signedIn = true;
                if (await App.AutoLogin())
                {
                    var signalR = new SignalRService();
                    await signalR.StartConnection();
                }
            }
            return signedIn;

        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {

            // Navigates to the user page with UserId 0, then clears the popups.
            await Shell.Current.GoToAsync($"UseerModifyPage?UserId=0");
            await PopupNavigation.Instance.PopAllAsync(true);
        }
    }




}

using System;
using System.Threading.Tasks;
using App1.Services;
using App1.Views;
using Plugin.LocalNotification;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App1
{
    public class App : Application
    {
        /// <summary>
        /// Raised when the records or counters of the signed-in user change.
        /// </summary>
        public static event Action ChangeNum;

        /// <summary>
        /// Raised when the asked records change.
        /// </summary>
        public static event Action ChangeAsk;

        public App()
        {
            DependencyService.Register<GuaDataStore>();
            MainPage = new AppShell();
        }

        public static void OnNumChanged()
        {
            ChangeNum?.Invoke();
        }

        public static void OnChangeAskChanged()
        {
            ChangeAsk?.Invoke();
        }

        /// <summary>
        /// Signs in with the saved user name and the password kept in secure storage, else as the
        /// guest.
        /// </summary>
        public static async Task<bool> AutoLogin()
        {
            var properties = Current.Properties;
            string password = await SecureStorage.GetAsync("Password");
            if (properties.ContainsKey("UserName") && password != null)
                return await HttpClientHelper.Gettocken(properties["UserName"].ToString(), password);
            return await HttpClientHelper.GuestTocken();
        }

        /// <summary>
        /// A message from the hub: shows a notification and refreshes the lists and counters.
        /// </summary>
        public static void ReceiveMessage(string user, string message, string guid)
        {
            LocalNotificationCenter.Current.Show(new NotificationRequest
            {
                NotificationId = 100,
                Title = "收到卦师回复",
                Description = message,
                ReturningData = guid
            });
            Device.BeginInvokeOnMainThread(() =>
            {
                OnNumChanged();
                OnChangeAskChanged();
            });
        }

        protected override async void OnStart()
        {
            if (!Properties.ContainsKey("Yszc"))
                await PopupNavigation.Instance.PushAsync(new ShowPrivacyPage());
            await AutoLogin();
            var versionManager = DependencyService.Get<IVersionManager>();
            if (long.Parse(await HttpClientHelper.GetResponseByGet("/api/Account/GetVersionCode")) > versionManager.VersionCode)
                await PopupNavigation.Instance.PushAsync(new UpApp(versionManager));
        }
    }
}

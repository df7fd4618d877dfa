/*
 * Logs the current user out. The saved credentials are removed and persisted, the in-memory user
 * and token are cleared, and App.AutoLogin runs before a success popup.
 */
using App1.Models;
using App1.Views;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace App1.ViewModels
{
    public class SettingsModels:BaseViewModel
    {
        public SettingsModels()
        {
            IsloginOutCommand = new Command(IsloginOutF);
        }

        public Command  IsloginOutCommand { get; }

        private async void IsloginOutF(object obj)
        {
            // Credentials are removed from both stores and saved before App.AutoLogin, so none are
            // left stored when that call runs.
            Application.Current.Properties.Remove("UserName");
            Application.Current.Properties.Remove("Password");
            SecureStorage.Remove("Password");
            await Application.Current.SavePropertiesAsync();
            HomePage.user = null;
            HomePage.tockenStr = "";
            await App.AutoLogin();
            App.OnNumChanged();
            await PopupNavigation.Instance.PushAsync(new ShowMsg("退出成功!"), true);
        }

       
    }
}

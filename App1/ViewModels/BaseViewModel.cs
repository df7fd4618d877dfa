/*
 * Base for view models. It gives bindings change notification and offers shortcuts to the
 * GuaDataStore registered in App and to the signed-in user in HomePage.user. It also has helpers
 * to open links and show the policy page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using App1.Models;
using App1.Services;
using App1.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace App1.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Looked up on each read; it yields the instance App's constructor registers, so it needs
        /// App to exist first.
        /// </summary>
        public GuaDataStore DataStore => DependencyService.Get<GuaDataStore>();

        /// <summary>
        /// Read live from the static field, so it follows a new sign-in, but nothing here raises
        /// PropertyChanged for it.
        /// </summary>
        public UserModel UserInf => HomePage.user;

        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            // An equal value returns false and notifies nothing; for example, setting IsBusy to
            // false while it is already false raises no event.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Opens the address in the device's browser.
        /// </summary>
        public Task OpenBrowser(Uri uri)
        {
            Device.OpenUri(uri);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the service agreement and privacy policy in a popup.
        /// </summary>
        public async void ShowHtml()
        {
            await PopupNavigation.Instance.PushAsync(new ShowHtmlPage(GetHTMLByURL("https://www.divination-site.example/yszc.html")), true);
        }

        /// <summary>
        /// Fetches a page of the site; the pages are served beside the API, at HomePage.url.
        /// </summary>
        public string GetHTMLByURL(string url)
        {
            // Only the path of the given address is kept and appended to HomePage.url, so the host
            // named in ShowHtml is never contacted; the caller blocks until the page arrives.
            return Task.Run(() => HttpClientHelper.HttpClient.GetStringAsync(HomePage.url + new Uri(url).AbsolutePath)).Result;
        }
    }
}

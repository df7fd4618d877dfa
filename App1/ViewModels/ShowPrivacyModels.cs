/*
 * Opens a fixed web page in the browser through OpenBrowser when YszcCommand runs; the command
 * parameter is ignored. UseerModifyModels opens the same page.
 */
using App1.Models;
using App1.Views;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Xamarin.Forms;

namespace App1.ViewModels
{
    public class ShowPrivacyModels:BaseViewModel
    {
        public ShowPrivacyModels()
        {
            YszcCommand = new Command(Yszc);
        }

        public Command YszcCommand { get; }

        private async void Yszc(object obj)
        {
            await OpenBrowser(new Uri("https://www.divination-site.example/yszc.html"));
        }
       
    }
}

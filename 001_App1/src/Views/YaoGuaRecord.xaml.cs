using Newtonsoft.Json;
using App1.Helper;
using App1.ViewModels;
using App1.Models;
using App1.Helper.ApiHelper;
using App1.Enum;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App1.Models.Response;
using App1.Popups;
using System.Dynamic;

using Xamarin.Essentials;
using System.Net.NetworkInformation;
using Xamarin.Forms.Internals;
using System.Web.Services.Description;
using static Xamarin.Essentials.Permissions;

namespace App1.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YaoGuaRecord : ContentPage
    {
        public YaoGuaRecord()
        {
            // Spins on the calling thread until HomePage.tockenStr is non-empty; nothing here
            // waits or yields, so the page cannot finish constructing before that value is set.
            do
            {
               
            } while (string.IsNullOrEmpty(HomePage.tockenStr));
            BindingContext = new YaoGuaRecordModels();
            InitializeComponent();
            App.ChangeNum += App_ChangeNum;            
        }

        /// <summary>
        /// Swaps in a fresh view model so every binding reloads its counts.
        /// </summary>
        private void App_ChangeNum()
        {
            BindingContext = new YaoGuaRecordModels();
        }
    }
}

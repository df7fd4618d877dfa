/*
 * Page bound to a YaoGuaRecordModels instance, created only once HomePage.tockenStr is set and
 * replaced by a fresh instance whenever App.ChangeNum fires.
 */
using Newtonsoft.Json;
using App1.ViewModels;
using App1.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Dynamic;

using Xamarin.Essentials;
using System.Net.NetworkInformation;
using Xamarin.Forms.Internals;
using static Xamarin.Essentials.Permissions;

namespace App1.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class YaoGuaRecord : ContentPage
    {
        public YaoGuaRecord()
        {
            // Loops with no pause until the token string is non-empty, so the constructor does not
            // return before then.
            do
            {
               
            } while (string.IsNullOrEmpty(HomePage.tockenStr));
            BindingContext = new YaoGuaRecordModels();
            InitializeComponent();
            App.ChangeNum += App_ChangeNum;            
        }

        /// <summary>
        /// A new instance rebinds the page's XAML bindings to freshly built model state.
        /// </summary>
        private void App_ChangeNum()
        {
            BindingContext = new YaoGuaRecordModels();
        }
    }
}

/*
 * Popup page that shows one image in the XAML-defined ewmimg element, taken from the given string
 * as a URL or file path.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowImgPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ShowImgPage(string imgurl)
        {
            

            InitializeComponent();
            ewmimg.Source = imgurl;

        }
    }
}

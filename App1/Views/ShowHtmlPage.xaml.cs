/*
 * Popup page that shows an HTML string in a WebView built at runtime and appended to the
 * XAML-defined stackLayout. Tapping the dimmed background closes it.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowHtmlPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ShowHtmlPage(string str, int h = 1100)
        {
            
            CloseWhenBackgroundIsClicked = true;
            InitializeComponent();
            // InitializeComponent must run first so that stackLayout exists; the WebView is then
            // queued on the main thread, where UI changes must happen.
            Device.BeginInvokeOnMainThread(() =>
            {
                WebView webview = new WebView();
                // Only h sets the height, 1100 by default, whatever the HTML's length.
                webview.HeightRequest = h;
                HtmlWebViewSource htmlWebViewSource = new HtmlWebViewSource();
                htmlWebViewSource.Html = str;
                webview.Source = htmlWebViewSource;
            
                stackLayout.Children.Add(webview);


            });
            

          

        }
    }
}

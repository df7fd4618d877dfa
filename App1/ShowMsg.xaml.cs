/*
 * Shows a popup page with the given message text, closing when the user taps outside it.
 */
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowMsg : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ShowMsg(string str)
        {
            CloseWhenBackgroundIsClicked = true;
            InitializeComponent();
            // This runs after InitializeComponent, which creates the label from the XAML.
            LabMsg.Text = str;
        }
    }
}

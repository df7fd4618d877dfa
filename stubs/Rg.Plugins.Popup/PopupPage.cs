// Stands in for the Rg.Plugins.Popup package's PopupPage (Rg.Plugins.Popup.Pages): a ContentPage shown
// above the current page by PopupNavigation. Only the members App1 calls.
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        // A tap outside the popup's content closes it (the launcher's `back` closes the top popup either way).
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        // Set from XAML; the text screen does not animate.
        public ScaleAnimation Animation { get; set; }
    }
}

/*
 * Popup page whose whole layout comes from its compiled XAML markup.
 */
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup;

namespace App1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePage:PopupPage
	{
		public UpdatePage ()
		{
			// Builds the controls declared in the XAML; the page does no other setup.
			InitializeComponent ();
		}
	}
}

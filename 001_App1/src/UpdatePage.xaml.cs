using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup;
using App1.TeamList.MyTeam;
using App1.TeamList.Staff;
using App1.TeamList.Lists;
using App1.Messages.Chat;
using App1.Schedule;
using App1.Notifications;
using App1.Start_up;
using App1.HR;

namespace App1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePage:PopupPage
	{
		public UpdatePage ()
		{
			// Builds the label from UpdatePage.xaml; without this call the popup shows nothing.
			InitializeComponent ();
		}
	}
}

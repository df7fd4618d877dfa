/*
 * Builds the app's Shell from its XAML, then registers six page types as named navigation routes.
 */
using App1.Views;
using Xamarin.Forms;

namespace App1
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();

            // Each route is keyed by the page's class name, so Shell navigation to a string such
            // as "ShowPage" creates a new instance of that page type.
            Routing.RegisterRoute(nameof(ShowPage), typeof(ShowPage));
            Routing.RegisterRoute(nameof(GuDetailPage), typeof(GuDetailPage));
            Routing.RegisterRoute(nameof(AskGuaListPage), typeof(AskGuaListPage));
            Routing.RegisterRoute(nameof(UseerModifyPage), typeof(UseerModifyPage));
            Routing.RegisterRoute(nameof(YaoGuaRecord), typeof(YaoGuaRecord));
            Routing.RegisterRoute(nameof(SettingsPage), typeof(SettingsPage));
        }
    }
}

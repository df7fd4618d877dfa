using System;
using App1.ViewModels;
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowPrivacyPage
    {
        /// <summary>
        /// Privacy-consent popup; background taps do not close it, so it is left only through its
        /// button handlers.
        /// </summary>
        public ShowPrivacyPage()
        {
            InitializeComponent();
            //点击非弹出区域不关闭弹出页
            this.CloseWhenBackgroundIsClicked = false;
            this.BindingContext = new ShowPrivacyModels();
        }
        void Button_Clicked(object sender, EventArgs e)
        {
            // Declining ends the whole process with exit code 0.
            System.Environment.Exit(0);
        }
        // 同意隐私政策
        private async void butsave_Clicked(object sender, EventArgs e)
        {
            // The "Yszc" key records consent; when it already exists the handler does nothing and
            // the popup stays open.
            if (!Application.Current.Properties.ContainsKey("Yszc"))
            {
                Application.Current.Properties["Yszc"] = 1;
                // Consent is saved before popping, so it stays stored even if closing the popups
                // fails.
                await Application.Current.SavePropertiesAsync();
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync();
            }
        }
    }
}

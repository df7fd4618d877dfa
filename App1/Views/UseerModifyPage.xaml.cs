using App1.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1.Views
{
    /// <summary>
    /// Registration (UserId 0) or editing the signed-in user; Shell fills the model's UserId.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UseerModifyPage : ContentPage
    {
        public UseerModifyPage()
        {
            InitializeComponent();
            BindingContext = new UseerModifyModels();
        }
    }
}

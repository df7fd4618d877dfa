/*
 * Shows a page bound to a MyPageModels view model. The constructor waits for HomePage.tockenStr,
 * then loads items. Each App.ChangeNum event swaps in a fresh view model and reloads, while the
 * buttons forward paging to the current one.
 */
using App1.Models;
using App1.ViewModels;
using App1.Views;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPage : ContentPage
    {
        MyPageModels _viewModel;

        public MyPage()
        {
            // Spins without pausing until HomePage.tockenStr holds text, so item loading starts
            // only once it is set.
            do
            {
            }
            while (String.IsNullOrEmpty(HomePage.tockenStr));
            InitializeComponent();
            BindingContext = _viewModel = new MyPageModels(); //创建viewModel的实例
            _viewModel.ExecuteLoadItemsCommand();
            App.ChangeNum += App_ChangeNum;
        }

        private async void App_ChangeNum()
        {
            // Replacing BindingContext makes the page's bindings read the new instance.
            BindingContext = _viewModel = new MyPageModels(); //创建viewModel的实例
            await _viewModel.ExecuteLoadItemsCommand();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.OnAppearing();

        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            _viewModel.PreviousPage(null);
        }

        private void Button_Clicked_1(object sender, EventArgs e)
        {
            _viewModel.NextPage(null);
        }
    }
}

/*
 * Shows a list held by its view model, reloading it whenever App.ChangeAsk fires and forwarding
 * appearance and paging clicks to that view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App1.Models;
using App1.Views;
using App1.ViewModels;

namespace App1.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AskGuaListPage : ContentPage
    {
        AskGuaListModels _viewModel;
        public AskGuaListPage()
        {
            InitializeComponent();

            // Making the view model the binding context lets reloads and paging update what the
            // XAML bindings show.
            BindingContext = _viewModel = new AskGuaListModels();
            _viewModel.ExecuteLoadItemsCommand();
            App.ChangeAsk += App_ChangeAsk;
        }

        /// <summary>
        /// This is async void because it is an event handler, and it awaits the full reload.
        /// </summary>
        private async void App_ChangeAsk()
        {
            await _viewModel.ExecuteLoadItemsCommand();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        /// <summary>
        /// The previous and next handlers both pass null to the view model's paging methods.
        /// </summary>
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

/*
 * Sends the login command straight to the absolute Shell route //AboutPage; the command parameter
 * is ignored and nothing is checked.
 */
using System;

using Xamarin.Forms;

using App1.Views;

namespace App1.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
  

        public Command LoginCommand { get; }

        public LoginViewModel()
        {
           

            LoginCommand = new Command(OnLoginClicked);
        }

        async void OnLoginClicked(object obj)
        {
            await Shell.Current.GoToAsync("//AboutPage");

        }

    }
}

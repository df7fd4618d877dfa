/*
 * Gives the About page its title and shows one fixed local notification through
 * Plugin.LocalNotification when ShowNotificationCommand runs.
 */
using System;
using System.Windows.Input;

using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.LocalNotification;

namespace App1.ViewModels
{
    /// <summary>
    /// Shows the test local notification.
    /// </summary>
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "About";
            ShowNotificationCommand = new Command(ShowNotification);
        }

        public ICommand ShowNotificationCommand { get; }

        public async void ShowNotification()
        {

            // Permission is requested only when notifications are off, and the notification is
            // shown afterwards whatever the answer was.
            if (!await LocalNotificationCenter.Current.AreNotificationsEnabled())
            {
                await LocalNotificationCenter.Current.RequestNotificationPermission();
            }

            var notification = new NotificationRequest
            {
                NotificationId = 100,
                Title = "收到卦师回复",
                Description = "把问题描述详细点！",
                ReturningData = "Dummy data" // Returning data when tapped on notification.
               
            };

            await LocalNotificationCenter.Current.Show(notification);
        }

    }
}

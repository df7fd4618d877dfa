// Stands in for the Plugin.LocalNotification package: a notification is a line on stdout.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Plugin.LocalNotification
{
    public static class LocalNotificationCenter
    {
        public static NotificationService Current { get; } = new NotificationService();

        public static Activity MainActivity { get; set; }

        public static void CreateNotificationChannel(AndroidOption.NotificationChannelRequest request) { }

        /// <summary>No notification is ever tapped here.</summary>
        public static bool NotifyNotificationTapped(Intent intent) => false;
    }

    public sealed class NotificationService
    {
        /// <summary>
        /// Always true here, whatever the device allows; the package itself checks the system's
        /// notification settings.
        /// </summary>
        public Task<bool> AreNotificationsEnabled() => Task.FromResult(true);

        public Task<bool> RequestNotificationPermission() => Task.FromResult(true);

        public Task<bool> Show(NotificationRequest request)
        {
            Console.WriteLine($"notification: {request.Title} | {request.Description}");
            return Task.FromResult(true);
        }
    }

    public class NotificationRequest
    {
        public int NotificationId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ReturningData { get; set; }
    }
}

namespace Plugin.LocalNotification.AndroidOption
{
    public class NotificationChannelRequest
    {
        public string Sound { get; set; }
    }
}

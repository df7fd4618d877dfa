/*
 * An unbound Android service: it returns no binder, does nothing when started, and asks to be kept
 * running.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using App1.Droid;
using Plugin.LocalNotification;
using Xamarin.Forms;

namespace App1.Droid
{
    [Service]
    public class SignalRBackgroundService : Service
    {
        SignalRService _signalRService;

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }



        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Sticky tells the system to recreate the service after killing it, calling
            // OnStartCommand again with a null intent.
            return StartCommandResult.Sticky;
        }
        

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}

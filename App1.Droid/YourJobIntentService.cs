using System;
using System.Net.NetworkInformation;
using System.Threading;
using Android.App;
using Android.Content;
using AndroidX.Core.App;

using Xamarin.Forms;

namespace App1.Droid
{
    /// <summary>
    /// The permission lets the job scheduler bind to this service, which JobIntentService needs on
    /// newer Android versions.
    /// </summary>
    [Service(Name = "App1.Droid.YourJobIntentService", Permission = "android.permission.BIND_JOB_SERVICE")]
    [Obsolete]
    public class YourJobIntentService : JobIntentService
    {
        SignalRService _signalRService;
        /// <summary>
        /// Loops forever on the job's thread, retrying the connection every 60 seconds while any
        /// network is reported available; without a network it just sleeps.
        /// </summary>
        protected override void OnHandleWork(Intent intent)
        {
            // From here you can do the work of connecting to SignalR, but 
            // remember, it has a different context. You must NEVER use UI
            // related aspects.
            while (true)
            {
                try
                {
                    // Only the presence of some interface is checked, not whether the server can
                    // be reached.
                    if (NetworkInterface.GetIsNetworkAvailable())
                    {
                        if (_signalRService == null) _signalRService = new SignalRService();
                        _signalRService.ReStartConnection().Wait();
                    }
                }
                catch (Java.Lang.InterruptedException ex)
                {
                }
                catch (Exception ex)
                {
                    Console.WriteLine("SignalR reconnect failed: " + ex.Message);
                }
                // Blocks the worker thread between attempts.
                Java.Lang.Thread.Sleep(60000);
            }
        }
        



        /// <summary>
        /// The job id 123 must stay the same for every enqueue of this service.
        /// </summary>
        public static void EnqueueWork(Context context, Intent work)
        {
            // Point to the YourJobIntentService class.
            EnqueueWork(context, Java.Lang.Class.FromType(typeof(YourJobIntentService)), 123, work);
        }
    }
}

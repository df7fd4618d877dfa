using System.Threading;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.OS;
using Android.Util;
using App1.Droid;
using Xamarin.Forms;

namespace App1.Droid
{
    /// <summary>
    /// Reconnects through SignalRService every 30 seconds until its thread is interrupted;
    /// StartConnection blocks till then, so call it only on a dedicated thread.
    /// </summary>
    public class JobSchedulerService : ISignalRService
    {
        SignalRService _signalRService;
        

        public void StartConnection()

        {
            while (true)
            {
                    try
                {
                    // Created lazily and reused across every pass of the loop.
                    if (_signalRService == null) _signalRService = new SignalRService();
                    _signalRService.ReStartConnection();
                    Java.Lang.Thread.Sleep(30000);

                }
                catch (Java.Lang.InterruptedException ex)
                {
                    // Restore interrupted state and stop.
                    Java.Lang.Thread.CurrentThread().Interrupt();
                    return;
                }
                
            }


        }
    }
}

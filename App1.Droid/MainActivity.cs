/*
 * Hosts the Xamarin.Forms app on Android. The launcher activity initializes the platform
 * libraries, registers the storage permission type, sets up local notifications and popups, and
 * bridges "Pay" messages from shared code to the Alipay SDK, which answers with a "Payed" message.
 * After the app loads, it hands the launch intent to the notification plugin and queues the
 * background reconnect job. Permission results pass through the activity to Essentials, and
 * PermisionUtils offers a one-shot request for a wider set of permissions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;



using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using AndroidX.Core.App;
using Com.Alipay.Sdk.App;

using Java.Net;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Android.App.Application;
using Environment = Android.OS.Environment;
using Task=System.Threading.Tasks.Task;

using Android.Content.PM;



using Console = System.Diagnostics.Debug;



using Plugin.LocalNotification;
using Rg.Plugins.Popup;




namespace App1.Droid
{
    [Activity(Label = "六爻卦摊", Icon = "@drawable/favicon", Theme = "@style/MainTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        [Obsolete]
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            // Forms must be initialized before DependencyService is used and before
            // LoadApplication runs.
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            DependencyService.Register<IReadWritePermission, ReadWriteStoragePermission>();

            LocalNotificationCenter.MainActivity = this;
            // The channel sound is given as the raw resource's integer id turned into a string.
            var channelRequest = new Plugin.LocalNotification.AndroidOption.NotificationChannelRequest
            {
                Sound = Resource.Raw.warning.ToString()
            };
            LocalNotificationCenter.CreateNotificationChannel(channelRequest);

            Rg.Plugins.Popup.Popup.Init(this);

            // The subscription is made before LoadApplication so a "Pay" sent while the app starts
            // is not missed. PayV2 blocks until the payment ends, so it runs on a pool thread, and
            // the result dictionary is published as "Payed" from that thread.
            MessagingCenter.Subscribe<object, string>(this, "Pay", (sender, body) => {
                Task.Run(() =>
                {
                    PayTask alipay = new PayTask(this);
                    System.Collections.Generic.IDictionary<string, string> result = alipay.PayV2(body, true);//ZfbPay(填写的订单字符串)
                    
                    MessagingCenter.Send<object, System.Collections.Generic.IDictionary<string, string>>(new object(), "Payed", result);
                });


            });

            LoadApplication(new App());



            // Passes the launch intent so a tap that started the activity is reported; with
            // SingleTop, taps made while the activity is on top arrive through OnNewIntent
            // instead.
            LocalNotificationCenter.NotifyNotificationTapped(Intent);
            YourJobIntentService.EnqueueWork(Application.Context, new Android.Content.Intent(Application.Context, typeof(YourJobIntentService)));

        }
        protected override void OnNewIntent(Intent intent)
        {
            LocalNotificationCenter.NotifyNotificationTapped(intent);



            base.OnNewIntent(intent);
        }
 
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Asks for write storage after a result that did not answer it, before passing the
            // result on to Essentials; its own answer, allowed or denied, asks nothing more.
            if (!permissions.Contains(Android.Manifest.Permission.WriteExternalStorage))
                ActivityCompat.RequestPermissions(this, new string[] { Android.Manifest.Permission.WriteExternalStorage }, requestCode);
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
    public class PermisionUtils
    {

        private static int REQUEST_EXTERNAL_STORAGE = 1;
        private static string[] PERMISSIONS_STORAGE = {
        "android.permission.READ_EXTERNAL_STORAGE",
        "android.permission.ACCESS_COARSE_LOCATION",
        "android.permission.REQUEST_INSTALL_PACKAGES",
        "android.permission.WRITE_EXTERNAL_STORAGE"
                                                       };

        /// <summary>
        /// Only starts the request and returns false at once; the answer comes later in the
        /// activity's OnRequestPermissionsResult with code 1, and since the list holds write
        /// storage, no extra write request follows there.
        /// </summary>
        public static bool VerifyStoragePermissions(Activity activity)
        {
            ActivityCompat.RequestPermissions(activity, PERMISSIONS_STORAGE, REQUEST_EXTERNAL_STORAGE);

            return false;
        }
    }


    public class ReadWriteStoragePermission : Xamarin.Essentials.Permissions.BasePlatformPermission, IReadWritePermission
    {
        /// <summary>
        /// Both read and write storage are runtime permissions, so Essentials checks and requests
        /// the pair together.
        /// </summary>
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions
        => new List<(string androidPermission, bool isRuntime)>
        {
            (global::Android.Manifest.Permission.ReadExternalStorage, true),
            (global::Android.Manifest.Permission.WriteExternalStorage, true)
        }.ToArray();
    }
}

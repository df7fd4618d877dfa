// Stands in for the AndroidX.Core package: permission checks and requests against the device,
// FileProvider's content:// addresses, PackageInfoCompat, and JobIntentService.
using System;
using System.IO;
using System.Threading;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>The user allows at once what the manifest declares; no result is called back.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => Phone.Grant(permissions);
    }

    public abstract class JobIntentService : Service
    {
        protected virtual void OnHandleWork(Intent intent) { }

        public override IBinder OnBind(Intent intent) => null;

        /// <summary>Creates the service and runs its work on a background thread.</summary>
        public static void EnqueueWork(Context context, Java.Lang.Class cls, int jobId, Intent work)
        {
            var service = (JobIntentService)Activator.CreateInstance(cls.Type);
            new Thread(() => service.OnHandleWork(work)) { IsBackground = true, Name = "job " + jobId }.Start();
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) =>
            Phone.IsGranted(permission) ? Permission.Granted : Permission.Denied;
    }

    public static class FileProvider
    {
        /// <summary>content://AUTHORITY/PATH, PATH relative to the device folder.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            var root = Phone.Folder + Path.DirectorySeparatorChar;
            var path = Path.GetFullPath(file.Path);
            if (!path.StartsWith(root))
                throw new ArgumentException("Failed to find configured root that contains " + path);
            return new Android.Net.Uri($"content://{authority}/{path.Substring(root.Length).Replace('\\', '/')}");
        }
    }
}

namespace AndroidX.Core.Content.PM
{
    public static class PackageInfoCompat
    {
        public static long GetLongVersionCode(PackageInfo info) => info.LongVersionCode;
    }
}

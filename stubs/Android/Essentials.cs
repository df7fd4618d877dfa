// Stands in for the Android side of Xamarin.Essentials: Platform and Permissions, checked and
// requested against the device.
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle) { }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public class BasePlatformPermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions => new (string, bool)[0];

            /// <summary>Granted when the device has granted every required permission.</summary>
            public virtual Task<PermissionStatus> CheckStatusAsync() =>
                Task.FromResult(RequiredPermissions.All(p => Phone.IsGranted(p.androidPermission)) ? PermissionStatus.Granted : PermissionStatus.Denied);

            /// <summary>Asks the device (the user allows what the manifest declares), then checks.</summary>
            public virtual Task<PermissionStatus> RequestAsync()
            {
                Phone.Grant(RequiredPermissions.Select(p => p.androidPermission));
                return CheckStatusAsync();
            }
        }
    }
}

// Stands in for the Android side of Xamarin.Essentials: Platform and Permissions, checked and
// requested against the device, and SecureStorage, kept by the device's keystore.
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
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

    /// <summary>
    /// Each value AES-encrypted under a key that the device keeps apart from the app's settings
    /// (DEVICE/keystore), one file a key in DEVICE/securestorage.
    /// </summary>
    public static class SecureStorage
    {
        static string PathOf(string key) => Path.Combine(Directory.CreateDirectory(Path.Combine(Phone.Folder, "securestorage")).FullName, key);

        static byte[] Key
        {
            get
            {
                var file = Path.Combine(Phone.Folder, "keystore");
                if (!File.Exists(file))
                    using (var aes = Aes.Create())
                        File.WriteAllBytes(file, aes.Key);
                return File.ReadAllBytes(file);
            }
        }

        /// <summary>The value, or null when none is kept.</summary>
        public static Task<string> GetAsync(string key)
        {
            if (!File.Exists(PathOf(key)))
                return Task.FromResult<string>(null);
            var data = File.ReadAllBytes(PathOf(key));
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                aes.IV = data.Take(16).ToArray();
                return Task.FromResult(Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16)));
            }
        }

        public static Task SetAsync(string key, string value)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                var plain = Encoding.UTF8.GetBytes(value);
                File.WriteAllBytes(PathOf(key), aes.IV.Concat(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length)).ToArray());
            }
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            if (!File.Exists(PathOf(key)))
                return false;
            File.Delete(PathOf(key));
            return true;
        }
    }
}

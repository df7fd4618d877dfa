// Stands in for Mono.Android: the Android.* types the app calls (activities, services, intents,
// the package manager, Build, Uri, the manifest's permission names and the attributes).
using System;
using System.IO;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.App
{
    public class Activity : Context
    {
        public Intent Intent { get; set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnNewIntent(Intent intent) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Runtime.GeneratedEnum] Permission[] grantResults) { }
    }

    public class Application : Context
    {
        /// <summary>
        /// This stub hands out a fresh Application object, whereas on Android Application.Context
        /// is the running app's own context.
        /// </summary>
        public static Context Context { get; } = new Application();
    }

    public abstract class Service : Context
    {
        public abstract IBinder OnBind(Intent intent);

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public virtual void OnDestroy() { }
    }

    public enum StartCommandResult { Sticky = 1 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public string Permission { get; set; }
    }
}

namespace Android.App.Job
{
    public static class JobScheduler { }
}

namespace Android.Content
{
    public class Context
    {
        public PackageManager PackageManager { get; } = new PackageManager();

        public string PackageName => Phone.PackageName;

        public Java.IO.File GetExternalFilesDir(string type)
        {
            var dir = Path.Combine(Phone.Folder, "files", type);
            Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }

        /// <summary>What Android would open (the update's installer) is printed instead.</summary>
        public void StartActivity(Intent intent) =>
            Console.WriteLine($"start activity: {intent.Action} {intent.Data} {intent.Type} flags={intent.Flags.ToString().Replace(", ", "|")}");
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action) => Action = action;

        /// <summary>
        /// This stub ignores both arguments and leaves Action null; on Android this constructor
        /// names the component that the intent starts.
        /// </summary>
        public Intent(Context context, Type type) { }

        public string Action { get; }
        public Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetDataAndType(Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }
    }

    [Flags]
    public enum ActivityFlags { GrantReadUriPermission = 0x1, NewTask = 0x10000000 }
}

namespace Android.Content.PM
{
    public class PackageManager
    {
        /// <summary>
        /// This stub ignores both arguments and returns the configured version code for any package
        /// name; Android throws NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            new PackageInfo { LongVersionCode = Phone.VersionCode };
    }

    public class PackageInfo
    {
        public long LongVersionCode { get; set; }
    }

    [Flags]
    public enum PackageInfoFlags { Activities = 0x1 }

    public enum LaunchMode { SingleTop = 1 }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800 }

    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.OS
{
    public class Bundle { }

    public interface IBinder { }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// This stub fixes SdkInt at Q (29), while on Android it is the API level of the
            /// running device, so every version check here sees Q.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }

    public enum BuildVersionCodes { N = 24, Q = 29 }

    public static class Environment { }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        internal Uri(string text) => this.text = text;

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.Path);

        public override string ToString() => text;
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Util
{
    public static class Log { }
}

namespace Android.Provider
{
    public static class Settings { }
}

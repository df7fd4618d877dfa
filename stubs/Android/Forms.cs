// Stands in for the Xamarin.Forms Android platform (Xamarin.Forms.Platform.Android.dll):
// Forms.Init with the platform services the netstandard core needs, and FormsAppCompatActivity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new ScreenInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, PropertyStore>();
        }
    }

    sealed class PlatformServices : IPlatformServices
    {
        static readonly HttpClient Http = new HttpClient();

        public bool IsInvokeRequired => !Looper.IsMainThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here, unlike Xamarin.Forms on Android, which follows the device's dark
        /// theme setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Looper.Post(action);

        public Ticker CreateTicker() => new MainThreadTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small:
                case NamedSize.Caption: return 12;
                case NamedSize.Medium:
                case NamedSize.Body:
                case NamedSize.Subtitle: return 16;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await Http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStore();

        /// <summary>The device browser is a line on stdout.</summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("browser: " + uri);

        /// <summary>Calls back on the main thread after each interval while the callback answers true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            async void Next()
            {
                await Task.Delay(interval).ConfigureAwait(false);
                Looper.Post(() => { if (callback()) Next(); });
            }
            Next();
        }

        public void QuitApplication() => System.Environment.Exit(0);

        /// <summary>
        /// Every native size is an empty SizeRequest here, whereas Xamarin.Forms on Android
        /// measures the view through its renderer.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }

    /// <summary>Drives animations: signals about 60 times a second on the main thread while enabled.</summary>
    /// <summary>
    /// The app's private storage (XF keeps its image cache there): a folder in the device folder.
    /// </summary>
    sealed class AppStore : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(Phone.Folder, "store", path);
        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)File.GetLastWriteTimeUtc(Full(path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    sealed class MainThreadTicker : Ticker
    {
        int run;

        protected override void EnableTimer() => Next(++run);

        protected override void DisableTimer() => run++;

        async void Next(int id)
        {
            await Task.Delay(16).ConfigureAwait(false);
            Looper.Post(() =>
            {
                if (id != run) return;
                SendSignals();
                Next(id);
            });
        }
    }

    sealed class ScreenInfo : DeviceInfo
    {
        /// <summary>
        /// A fixed screen here, 1080 by 1920 pixels shown as 360 by 640 at scale 3, where
        /// Xamarin.Forms on Android reads the display's metrics.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    sealed class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary here, so the Device.Styles keys that Xamarin.Forms on Android
        /// supplies are missing.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Keeps Application.Properties in DEVICE/properties.xml (a DataContractSerializer dictionary).</summary>
    sealed class PropertyStore : IDeserializer
    {
        static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(Dictionary<string, object>));

        static string FilePath => Path.Combine(Phone.Folder, "properties.xml");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            if (!File.Exists(FilePath))
                return Task.FromResult<IDictionary<string, object>>(null);
            using (var stream = File.OpenRead(FilePath))
                return Task.FromResult((IDictionary<string, object>)Serializer.ReadObject(stream));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            var temp = FilePath + ".tmp";
            using (var stream = File.Create(temp))
                Serializer.WriteObject(stream, new Dictionary<string, object>(properties));
            if (File.Exists(FilePath)) File.Delete(FilePath);
            File.Move(temp, FilePath);
            return Task.CompletedTask;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        /// <summary>Shows the app; its OnStart follows once OnCreate has returned, as in Android's lifecycle.</summary>
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            Looper.Post(application.SendStart);
        }
    }
}

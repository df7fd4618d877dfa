/*
 * Registers an Android implementation of IVersionManager with the Xamarin.Forms dependency
 * service, reads the installed package's version code once at construction, and can download and
 * install a new APK. Update streams the HTTP response into app.apk under the app's external files
 * folder on a thread-pool task, raising CountNumberEvent after each chunk, then passes the file to
 * InstallApk. InstallApk opens the system package installer through a view intent.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using AndroidX.Core.Content;
using System;
using System.IO;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(App1.Droid.VersionManager))]

namespace App1.Droid
{
    public class VersionManager : IVersionManager
    {
        /// <summary>
        /// 定义一个VersionManager的构造函数.
        /// </summary>
        public VersionManager()
        {
            this._context = Android.App.Application.Context;
            //获取PackageManager的实例
            this._packageManager = this._context.PackageManager;
            //获取当前程序的包名
            this._packageName = this._context.PackageName;
            PackageInfo packageInfo = this._packageManager.GetPackageInfo(_packageName, PackageInfoFlags.Activities);
            // PackageInfoCompat merges versionCode with versionCodeMajor on newer Android
            // versions, which is why the result is a long.
            VersionCode = AndroidX.Core.Content.PM.PackageInfoCompat.GetLongVersionCode(packageInfo);
        }

        /// <summary>
        /// android程序的上下文.
        /// </summary>
        private Context _context;

        /// <summary>
        /// 程序包PackageManager的实例.
        /// </summary>
        private PackageManager _packageManager;

        /// <summary>
        /// 程序的包名.
        /// </summary>
        private string _packageName;

        public long VersionCode { get; }

        /// <summary>
        /// 带计数的回调函数进度条
        /// </summary>
        public event CountNumberHandler CountNumberEvent;
        /// <summary>
        /// 下载apk并更新程序
        /// </summary>
        /// <param name="apkurl">String 服务器的网址</param>
        public Task Update(string apkurl)
        {
            // Network and file work run on a thread-pool task, so exceptions from the download
            // surface through the returned Task.
            return Task.Run(() =>
            {
                int i = 0;
                int count = 0;
                // The argument is used as literal text, so the folder really is named
                // DirectoryDownloads under the app's external files root, with yyzfs inside it.
                var dir = $"{_context.GetExternalFilesDir("DirectoryDownloads")}/yyzfs";
                string Download_Path = Path.Combine(dir, "app.apk");
                var url = new Java.Net.URL(apkurl);
                Java.Net.HttpURLConnection Connection = (Java.Net.HttpURLConnection)url.OpenConnection();
                Connection.Connect();
                using var inputs = Connection.InputStream;
                // HttpURLConnection reports -1 when the server sends no length, and listeners then
                // receive -1 as the total.
                count =Connection.ContentLength;
                // The app's own external folder needs no storage permission.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                else
                {
                    if (File.Exists(Download_Path)) File.Delete(Download_Path);
                }
                using (FileStream fileStream = new FileStream(Download_Path, FileMode.Create))
                {
                    byte[] array = new byte[512];
                    while (true)
                    {
                        // Each read returns up to 512 bytes, and a result of zero or less ends the
                        // loop; for example, after three full reads the handler gets 1536 and
                        // count.
                        var len = inputs.Read(array, 0, array.Length);
                        i += len;
                        if (len <= 0)
                            break;
                        fileStream.Write(array, 0, len);
                        if (this.CountNumberEvent != null)
                        {
                            this.CountNumberEvent(i, count);
                        }
                    }
                }
                Connection.Disconnect();
                // Installation starts only after the using block has closed the file stream.
                this.InstallApk(Download_Path);
            });
        }

        /// <summary>
        /// 安装apk
        /// </summary>
        /// <param name="apkPath">String Apk的绝对路径</param>
        private void InstallApk(string apkPath)
        {
            try
            {
                var intent = new Intent(Intent.ActionView);
                // NewTask is required because the intent is started from the application context
                // rather than from an activity.
                intent.AddFlags(ActivityFlags.NewTask);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                Java.IO.File file = new Java.IO.File(apkPath);
                var type = "application/vnd.android.package-archive";
                // From Android 7.0 on, a file URI in an intent throws, so a content URI from the
                // FileProvider is used, whose authority must match the provider declared in the
                // manifest.
                if (Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.N)
                    intent.SetDataAndType(Android.Net.Uri.FromFile(file), type);
                else
                {
                    Android.Net.Uri fileUri = AndroidX.Core.Content.FileProvider.GetUriForFile(_context, this._packageName + ".fileprovider", file);
                    intent.SetDataAndType(fileUri, type);
                }
                this._context.StartActivity(intent);
            }
            catch (Exception)
            {
            }
        }

        public void StartBackgroundService()
        {
        }
    }
}

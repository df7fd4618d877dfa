// Stands in for the phone itself: its storage (the folder named by APP1_DEVICE), the installed
// package's manifest, and the permissions the user has allowed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android
{
    static class Phone
    {
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        static readonly Lazy<XElement> Manifest = new Lazy<XElement>(() =>
            XElement.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml")));

        /// <summary>The device folder: APP1_DEVICE, else ./device, made absolute.</summary>
        public static string Folder
        {
            get
            {
                var dir = Path.GetFullPath(System.Environment.GetEnvironmentVariable("APP1_DEVICE") ?? "device");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string PackageName => (string)Manifest.Value.Attribute("package");

        public static long VersionCode => (long)Manifest.Value.Attribute(A + "versionCode");

        static IEnumerable<string> Declared =>
            Manifest.Value.Elements("uses-permission").Select(e => (string)e.Attribute(A + "name"));

        static string GrantsFile => Path.Combine(Folder, "permissions.txt");

        static IEnumerable<string> Grants => File.Exists(GrantsFile) ? File.ReadAllLines(GrantsFile) : new string[0];

        public static bool IsGranted(string permission) => Declared.Contains(permission) && Grants.Contains(permission);

        /// <summary>The user taps "allow": every requested permission that the manifest declares is granted.</summary>
        public static void Grant(IEnumerable<string> permissions)
        {
            lock (Manifest)
                File.WriteAllLines(GrantsFile, Grants.Union(permissions.Intersect(Declared)).ToArray());
        }
    }
}

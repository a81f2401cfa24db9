// Stands in for Mono.Android's Android.Content (+PM, Res): the process-wide context state, services, permissions and configuration.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string LocationService = "location";
        public const string ConnectivityService = "connectivity";
        public const string TelephonyService = "phone";

        // Shared by every context of the process, as Android's application context owns them.
        static readonly Resources resources = new Resources();
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        static readonly HashSet<string> granted = new HashSet<string>();

        public Resources Resources => resources;

        public PackageManager PackageManager { get; } = new PackageManager();

        public string PackageName => System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name?.ToLowerInvariant();

        public Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (!services.TryGetValue(name, out var service))
                {
                    // For TelephonyService this stub returns null and caches that null, unlike
                    // Android, which returns a TelephonyManager.
                    service = name == InputMethodService ? new Android.Views.InputMethods.InputMethodManager()
                        : name == LocationService ? new Android.Locations.LocationManager()
                        : name == ConnectivityService ? new Android.Net.ConnectivityManager()
                        : (Java.Lang.Object)null;   // no telephony on this device
                    services[name] = service;
                }
                return service;
            }
        }

        /// <summary>Deletes a file of the app's private files directory ($HOME); false when it is missing.</summary>
        public bool DeleteFile(string name)
        {
            if (name.IndexOf('/') >= 0)
                throw new ArgumentException($"File {name} contains a path separator");
            var path = Path.Combine(System.Environment.GetEnvironmentVariable("HOME") ?? "", name);
            if (!File.Exists(path))
                return false;
            File.Delete(path);
            return true;
        }

        /// <summary>
        /// Only permissions granted through Activity.RequestPermissions count here, unlike Android,
        /// which also grants normal manifest permissions at install.
        /// </summary>
        public Permission CheckSelfPermission(string permission)
        {
            lock (granted)
                return granted.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        internal static void Grant(string permission)
        {
            lock (granted)
                granted.Add(permission);
        }
    }

    public static class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Locale = 0x4, Orientation = 0x80, ScreenSize = 0x400 }

    public enum Permission { Granted = 0, Denied = -1 }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        // The head's AndroidManifest.xml, which its build puts beside the output.
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            // packageName and flags are ignored here, unlike Android, which looks up the package
            // and throws NameNotFoundException for an unknown one.
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
            return new PackageInfo { VersionName = (string)manifest.Attribute(android + "versionName"), VersionCode = (int)manifest.Attribute(android + "versionCode") };
        }
    }
}

namespace Android.Content.Res
{
    [Flags]
    public enum UiMode { NightUndefined = 0, NightNo = 0x10, NightYes = 0x20, NightMask = 0x30, TypeNormal = 1 }

    public class Configuration : Java.Lang.Object
    {
        /// <summary>The device's night mode: on when ANDROID_NIGHT_MODE is "yes".</summary>
        public UiMode UiMode { get; set; } = (Environment.GetEnvironmentVariable("ANDROID_NIGHT_MODE") == "yes" ? UiMode.NightYes : UiMode.NightNo) | UiMode.TypeNormal;
        public float FontScale { get; set; } = 1;
        public Java.Util.Locale Locale { get; set; } = new Java.Util.Locale(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName);

        public void SetLocale(Java.Util.Locale locale) => Locale = locale;
    }

    public class Resources : Java.Lang.Object
    {
        internal Resources()
        {
            Configuration = new Configuration();
            DisplayMetrics = new Android.Util.DisplayMetrics(Configuration);
        }

        public Configuration Configuration { get; }
        public Android.Util.DisplayMetrics DisplayMetrics { get; }

        /// <summary>
        /// Every other name gives 0 in this stub, while Android looks the name up in its resource
        /// tables.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) =>
            name == "android:id/search_mag_icon" ? Android.Widget.SearchView.SearchMagIconId : 0;
    }
}

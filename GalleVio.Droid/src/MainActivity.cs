/*
 * Android entry activity that starts the platform plugins and Xamarin.Forms, loads shared
 * configuration, asks for camera access on Android 6.0 and later, and then loads the shared App.
 * Because of its intent filter, it also receives links with the isproworkflow scheme. Permission
 * answers come back through OnRequestPermissionsResult, which passes them to ZXing,
 * Xamarin.Essentials and the base activity. Both methods log any exception under the same tag and
 * rethrow it.
 */
using System;
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using Core;
using Plugin.CurrentActivity;
using Plugin.Fingerprint;
using Xamarin.Essentials;

namespace GalleVio.Droid
{

    /// <summary>
    /// Screen size, orientation and locale changes go to the running activity instead of recreating
    /// it, so OnCreate does not run again on rotation.
    /// </summary>
    [Activity(Label = "ISpro: Workflow", Icon = "@drawable/icon", Theme = "@style/MyTheme.Splash", MainLauncher = true, NoHistory = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Locale)]
    [IntentFilter(new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "isproworkflow")]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightNo;
                // Assigned before base.OnCreate so the toolbar and tab bar layouts are set when
                // the Forms activity builds its views.
                TabLayoutResource = Resource.Layout.Tabbar;
                ToolbarResource = Resource.Layout.Toolbar;
                Platform.Init(this, savedInstanceState);
                ZXing.Net.Mobile.Forms.Android.Platform.Init();

                CrossCurrentActivity.Current.Init( this, savedInstanceState);
                // The fingerprint plugin gets its activity through this lambda, which always
                // returns this instance.
                CrossFingerprint.SetCurrentActivityResolver(() => this);

                base.OnCreate(savedInstanceState);

                Xamarin.Forms.Forms.Init( this, savedInstanceState);
                // Once, right after Forms.Init (DependencyService needs the platform services) and
                // before the App loads: the platform services, defaults, logger and config file.
                Config.init(Xamarin.Forms.DependencyService.Get<IPlatformInfo>(), () => { });
                // Runtime permission requests exist only from API 23; older devices grant manifest
                // permissions at install.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    var requiredPermissions = new List<String>();

                    foreach (var item in CameraPermissions)
                    {
                        // Only permissions that are still denied are collected, so no dialog
                        // appears once all are granted.
                        if (CheckSelfPermission(item) == Permission.Denied)
                        {
                            requiredPermissions.Add(item);

                        }
                    }

                    if (requiredPermissions.Count > 0)
                    {
                        // The answer arrives asynchronously in OnRequestPermissionsResult, and
                        // LoadApplication runs without waiting for it.
                        RequestPermissions(requiredPermissions.ToArray(), PERMISSION_REQUEST_CODE);
                    }
                }

                LoadApplication(new App());
            }
            catch (Exception exception)
            {
                // Logged, then rethrown, so startup still fails visibly.
                Logger.LogException("AppDelegate", exception);
                throw;
            }
        }

        // Every entry here is checked and requested on startup.
        readonly string[] CameraPermissions =
        {
                Manifest.Permission.Camera
            };

        public static int PERMISSION_REQUEST_CODE = 1;

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                // The live grant state is read here instead of grantResults, so ZXing gets the
                // result only once the camera is allowed.
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.Camera) == Permission.Granted)
                {
                    ZXing.Net.Mobile.Android.PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                }

                if (requestCode == PERMISSION_REQUEST_CODE)
                {
                    // Only the first result is examined, which with the one-item request is the
                    // camera.
                    if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                    {
                        Android.Util.Log.Info("value", "Надано дозволу, тепер можна використовувати локальний диск");

                    }
                    else
                    {
                        Android.Util.Log.Info("value", "Відмова в дозволі, ви не можете використовувати локальний диск");
                    }
                }

                // Forwarded so that Xamarin.Essentials can finish any permission request it is
                // waiting on.
                Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);


                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            catch (Exception exception)
            {
                Logger.LogException("AppDelegate", exception);
                throw;
            }


        }

    }
}

/*
 * Android side of IPlatformInfo, registered with the Xamarin.Forms DependencyService. It gives
 * shared code window and theme control, app version, barcode images, location, sounds, file
 * access, image shrinking, gzip and URI launching. Window, thread and exit calls go through the
 * activity from CrossCurrentActivity, so one must be current. AppFolder and CertFolder come from
 * the HOME variable, read once in the constructor. Sounds are passed to the AudioPlayer singleton,
 * and location requests share one GPS object created on first use.
 */
using Android.App;
using Android.Content;
using Plugin.CurrentActivity;
using Android.Views;
using Android.Views.InputMethods;
using ZXing.Mobile;
using ZXing.Common;
using System.IO;
using Android.Graphics;
using Android.OS;
using System.Text;
using System;
using Core;
using static Core.Events;
using System.IO.Compression;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;
using Path = System.IO.Path;
using Environment = System.Environment;

[assembly: Xamarin.Forms.Dependency(typeof(YourTime.Droid.PlatformInfo))]
namespace YourTime.Droid
{
    public class PlatformInfo : IPlatformInfo
    {
        /// <summary>
        /// Value of HOME taken in the constructor. AppFolder returns it and CertFolder builds on
        /// it.
        /// </summary>
        string rootFolder;
        /// <summary>
        /// Created by the first GeoLoc call and reused afterwards.
        /// </summary>
        GPS gps;
        /// <summary>
        /// Does nothing unless the window context is an Activity. Clearing focus from the decor
        /// view leaves no view focused once the keyboard is hidden.
        /// </summary>
        public void HideKeyboard()
        {
            // GetCurrentWindow also changes the window's system bar flags as a side effect.
            var context = GetCurrentWindow().Context;

            var inputMethodManager = context.GetSystemService(Context.InputMethodService) as InputMethodManager;
            if (inputMethodManager != null && context is Activity)
            {
                var activity = context as Activity;
                var token = activity.CurrentFocus?.WindowToken;
                inputMethodManager.HideSoftInputFromWindow(token, HideSoftInputFlags.None);

                activity.Window.DecorView.ClearFocus();
            }
        }

        /// <summary>
        /// Both bars take the MainBack color whatever the theme. Light only adds LightStatusBar,
        /// which draws dark status bar icons.
        /// </summary>
        public void ChangeTheme(Theme theme)
        {
            Window window = GetCurrentWindow();
            window.SetNavigationBarColor(GalleVio.Style.StyleColor.MainBack.ToAndroid());
            window.SetStatusBarColor(GalleVio.Style.StyleColor.MainBack.ToAndroid());
            window.DecorView.SystemUiVisibility = theme == Theme.Light ? (StatusBarVisibility)SystemUiFlags.Visible | (StatusBarVisibility)SystemUiFlags.LightStatusBar : (StatusBarVisibility)SystemUiFlags.Visible;
            
        }

        /// <summary>
        /// Clearing TranslucentStatus and adding DrawsSystemBarBackgrounds are what let
        /// SetStatusBarColor and SetNavigationBarColor take effect.
        /// </summary>
        private Window GetCurrentWindow()
        {
            Window window = CrossCurrentActivity.Current.Activity.Window;
            window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            return window;
        }

        public Task<Theme> GetOperatingSystemTheme()
        {
            // Defaulting to the Light theme if not supported
            if (Build.VERSION.SdkInt < BuildVersionCodes.Froyo)
                return Task.FromResult(Theme.Light);

            // Only the night bits of the configuration are kept: NightNo maps to Light and
            // NightYes to Dark.
            var uiModeFlags = CrossCurrentActivity.Current.AppContext.Resources.Configuration.UiMode & Android.Content.Res.UiMode.NightMask;
            switch (uiModeFlags)
            {
                case Android.Content.Res.UiMode.NightNo:
                    return Task.FromResult(Theme.Light);
                case Android.Content.Res.UiMode.NightYes:
                    return Task.FromResult(Theme.Dark);
            }

            // An undefined night mode throws here directly instead of returning a faulted task,
            // because the method is not async.
            throw new NotSupportedException($"UiMode {uiModeFlags} not supported");
        }
        public PlatformInfo()
        {
            rootFolder = Environment.GetEnvironmentVariable("HOME");
        }

        public PlatformType Platform
        {
            get { return PlatformType.Adnroid; }
        }

        public string PlatformVersion
        {
            get { return "1"; }
        }

        public string GetVersion()
        {
            var context = Android.App.Application.Context;
            // VersionName is the readable version. GetBuild below reports VersionCode as a string.
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        public string GetBuild()
        {
            var context = Android.App.Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode.ToString();
        }

        /// <summary>
        /// Draws text as a PNG barcode. Unless a QR code is asked for, the format follows the
        /// length: 13 characters give EAN-13, 8 give EAN-8 and anything else Code 128, so
        /// "12345678" becomes EAN-8.
        /// </summary>
        public byte[] ConvertImageStream(string text, int width = 300, int height = 80, bool IsQR_CODE = false)
        {
            byte[] retValue = null;
            var writer = new BarcodeWriter
            {
                Format = IsQR_CODE ? ZXing.BarcodeFormat.QR_CODE : text.Length == 13 ? ZXing.BarcodeFormat.EAN_13 :
                                               text.Length == 8 ? ZXing.BarcodeFormat.EAN_8 : ZXing.BarcodeFormat.CODE_128,
                Options = new EncodingOptions
                {
                    Width = width,
                    Height = height,
                    Margin = 2
                },
                Renderer = new BitmapRenderer()
            };

            //// Generating the barcode.
            var bitmap = writer.Write(text);
            //// Compressing the barcode in PNG lossless format.
            var stream = new MemoryStream();
            //  Convert barcode into byte array with 100% quality out of maximum 100.
            bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
            // Compress leaves the position at the end, so the stream is rewound before its whole
            // length is read into the array.
            stream.Position = 0;
            retValue = new byte[stream.Length];
            stream.Read(retValue, 0, retValue.Length);

            return retValue;
        }

        public void OpenRouteYNavigator(GeoLocation fr, GeoLocation to)
        {
        }

        public void OpenRouteGoogleNavigator(GeoLocation fr, GeoLocation to)
        {
        }

        public string AppFolder
        {
            get
            {
                return rootFolder;
            }
        }

        public string DeviceUUID
        {
            get
            {
                string android_id = "5b02fa7dad34985c9bdefffa89ddd77935aecd4e";

                return android_id;
            }
        }

        public string CertFolder
        {
            get
            {
                return Path.Combine(rootFolder, "cert");
            }
        }

        public string sdcardCertFolderCanonical
        {
            get
            {
                // Downloads folder under the resolved canonical external storage path.
                return Path.Combine(Android.OS.Environment.ExternalStorageDirectory.CanonicalPath, Android.OS.Environment.DirectoryDownloads);
            }
        }

        public string sdcardCertFolder
        {
            get
            {
                // Same Downloads folder under the fixed /mnt/sdcard prefix instead of the resolved
                // path.
                return Path.Combine("/mnt/sdcard", Android.OS.Environment.DirectoryDownloads);
            }
        }

        public string GetFileName(string path)
        {
            return Path.GetFileName(path);
        }

        /// <summary>
        /// The callback is added to the shared GPS instance for this one request and removed after
        /// it, so earlier callbacks are not raised again.
        /// </summary>
        public void GeoLoc(Obj callback)
        {
            gps = gps ?? new GPS();
            gps.OnLocation += callback;

            // Only OnLocation events raised before GetLoacation returns reach this callback,
            // because it is detached straight after.
            gps.GetLoacation();
            gps.OnLocation -= callback;
        }

        /// <summary>
        /// The sound is picked by file-name prefix, ignoring case: tick or final. A repeatCount of
        /// 0 loops forever, any other value plays once, and other names play nothing.
        /// </summary>
        public void PlaySound(string fileName, int repeatCount, EmptyDelegate callback = null)
        {
            if (fileName.StartsWith("tick", StringComparison.OrdinalIgnoreCase))
            {
                AudioPlayer.Instance.Play(AudioPlayer.Songs.IdTick, repeatCount == 0);
            }
            else if (fileName.StartsWith("final", StringComparison.OrdinalIgnoreCase))
            {
                AudioPlayer.Instance.Play(AudioPlayer.Songs.IdFinal, repeatCount == 0);
            }
        }

        public void StopSound()
        {
            AudioPlayer.Instance.Stop();
        }

        public void RegisterLocalNotification(DateTime dateFired, string strAlert, string strBody, bool IsBadgeNumber = true, bool IsSound = true)
        {

        }

        public void RebuildLocalNotification()
        {
        }

        public void MakeShot(DialogResultDelegate callback)
        {
        }

        /// <summary>
        /// Shrinks encoded image bytes in two passes. The first decodes only the size, and the
        /// second decodes with subsampling and re-encodes as PNG. Null input returns null.
        /// </summary>
        public byte[] BitmapResize(byte[] data, int width, int height)
        {
            if (data == null)
                return null;

            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            BitmapFactory.DecodeByteArray(data, 0, data.Length, options);
            int photoW = options.OutWidth;
            int photoH = options.OutHeight;

            // For example, 1200x800 into 300x300 gives min(4, 2) + 1 = 3. An image already smaller
            // than the target gives 1, so it is never enlarged. A width or height of 0 throws
            // DivideByZeroException.
            int scaleFactor = Math.Min(photoW / width, photoH / height) + 1;
            options.InJustDecodeBounds = false;
            options.InSampleSize = scaleFactor;
            options.InPurgeable = true;

            using (Bitmap bmp = BitmapFactory.DecodeByteArray(data, 0, data.Length, options))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    bmp.Compress(Bitmap.CompressFormat.Png, 75, ms);
                    data = ms.ToArray();
                    // Frees the native pixel memory now instead of waiting for the bitmap to be
                    // collected.
                    bmp.Recycle();
                }
            }
            return data;
        }

        public byte[] BitmapResize(byte[] data, int size)
        {
            return BitmapResize(data, size, size);
        }

        /// <summary>
        /// Opens the scanner with its default overlay and returns at once. The callback runs later
        /// on the UI thread.
        /// </summary>
        public void ScanCode(DialogResultDelegate callback)
        {
            var result = new MobileBarcodeScanner()
            {
                UseCustomOverlay = false
            }.Scan();

            // A completed scan gives OK with its result. A faulted or cancelled task gives Cancel
            // with null.
            result.ContinueWith(t => { InvokeOnMainThread(() => callback(t.Status == TaskStatus.RanToCompletion ? DialogResultType.OK : DialogResultType.Cancel, t.Status == TaskStatus.RanToCompletion ? t.Result : null)); });
        }

        public string PathCombine(params string[] paths)
        {
            return Path.Combine(paths);
        }

        public bool DirectoryExists(string dir)
        {
            return Directory.Exists(dir);
        }

        public void CreateDirectory(string dir)
        {
            Directory.CreateDirectory(dir);
        }

        public void DeleteDirectory(string dir)
        {
            // Not recursive: throws IOException when the directory still holds files or
            // subfolders.
            Directory.Delete(dir);
        }

        /// <summary>
        /// Returns null when the folder is missing. When the search throws, it logs the error and
        /// returns an empty array. A null mask is replaced by an empty one.
        /// </summary>
        public string[] DirectoryGetFiles(string dir, string mask, bool recursively)
        {
            if (!Directory.Exists(dir))
                return null;

            if (mask == null)
                mask = string.Empty;

            string[] retValue = new string[0];
            try
            {
                retValue = Directory.GetFiles(dir, mask, recursively ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            }
            catch (Exception ex)
            {
                Logger.LogException("DirectoryGetFiles", ex);
            }

            return retValue;
        }

        public bool FileExists(string file)
        {
            return File.Exists(file);
        }

        public StreamWriter CreateWriter(string fileName, Encoding enc)
        {
            return new StreamWriter(fileName, false, enc);
        }

        public void FileWriteAllBytes(string fileName, byte[] buf)
        {
            File.WriteAllBytes(fileName, buf);
        }

        public byte[] FileReadAllBytes(string fileName)
        {
            return File.ReadAllBytes(fileName);
        }

        public Stream FileOpen(string fileName)
        {
            return File.OpenRead(fileName);
        }

        public void FileDelete(string fileName)
        {
            File.Delete(fileName);
        }

        /// <summary>
        /// Context.DeleteFile takes a bare name inside the app's private files folder, not a full
        /// path, and returns false when nothing was deleted.
        /// </summary>
        public bool FileDeleteWithCheck(string fileName)
        {
            Android.Content.Context context = Android.App.Application.Context;
            return context.DeleteFile(fileName);
        }

        public void InvokeOnMainThread(Action proc, bool immediately = false)
        {
            Activity activity = CrossCurrentActivity.Current.Activity;
            // RunOnUiThread runs the action at once when already on the UI thread and otherwise
            // posts it.
            activity.RunOnUiThread(proc);
        }

        public void ExitApp()
        {
            Activity activity = CrossCurrentActivity.Current.Activity;
            activity.Finish();
        }

        /// <summary>
        /// Whether some app can open the URI, as OpenURL and CallNumberPhone would.
        /// </summary>
        public bool IsOpenUri(string url) => Launcher.CanOpenAsync(new Uri(url, UriKind.RelativeOrAbsolute)).Result;

        public void CallNumberPhone(string strNumbPhone)
        {
            // The task from Launcher is not awaited, so this returns before the dialer opens.
            Launcher.OpenAsync(new Uri("tel:" + strNumbPhone));
        }

        public void OpenURL(string url)
        {
            if (url.IndexOf("://") <= 0)
                url = "http://" + url;

            Launcher.OpenAsync(new Uri(url, UriKind.RelativeOrAbsolute));
        }

        public void GetMyPhoneNumber(Obj success)
        {
            // Stays empty when the telephony service is unavailable. The callback is called
            // synchronously with whatever was found.
            string number = "";

            var tMgr = (Android.Telephony.TelephonyManager)Android.App.Application.Context.GetSystemService(Context.TelephonyService);
            if (tMgr != null)
                number = tMgr.Line1Number;

            if (success != null)
                success(number);
        }

        /// <summary>
        /// Gzips the data but hands back the input unchanged when it is null or empty, when the
        /// output would be empty or larger, or when compression throws.
        /// </summary>
        public byte[] Compress(byte[] data)
        {
            if (data == null || data.Length == 0)
                return data;

            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // leaveOpen is true so ms can still be read after the GZipStream is disposed.
                    // Disposing it first flushes the gzip trailer before ToArray.
                    using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
                        zip.Write(data, 0, data.Length);

                    byte[] retValue = ms.ToArray();
                    if (retValue.Length == 0 || retValue.Length > data.Length)
                        return data;

                    return retValue;
                }
            }
            catch
            {
                return data;
            }
        }

        /// <summary>
        /// Returns null for empty input, for data without the gzip header, or when decompressing
        /// fails. A negative count means up to the end: index 4 in 100 bytes reads 96.
        /// </summary>
        public byte[] Decompress(byte[] data, int index = 0, int count = -1)
        {
            if (data == null || data.Length == 0)
                return null;

            if (!IsCompressed(data, index, count))
                return null;

            try
            {
                using (MemoryStream dest = new MemoryStream())
                {
                    using (MemoryStream ms = new MemoryStream(data, index, count < 0 ? data.Length - index : count))
                    {
                        using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
                            zip.CopyTo(dest);
                    }

                    return dest.ToArray();
                }
            }
            catch
            {
                return null;
            }
        }

        public bool IsCompressed(byte[] data, int index = 0, int count = -1)
        {
            // Counts of 1 or 2 are rejected outright. A negative count means the rest of the
            // array.
            if (data == null || data.Length == 0 || (count > 0 && count <= 2))
                return false;

            // Only the first two bytes at index are tested, read in the device's byte order. An
            // index too near the end makes BitConverter throw, and the catch turns that into
            // false.
            try
            {
                //GZIP_MAGIC = 0x8b1f
                if (BitConverter.ToUInt16(data, index) != 0x8b1f)
                    return false;
            }
            catch
            {
                return false;
            }

            return true;
        }

        public byte[] CreatePCKFile(string xml)
        {
            return null;
        }
    }
}

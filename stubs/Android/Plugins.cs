// Stands in for AndroidX (AppCompat, Core), Plugin.CurrentActivity, Plugin.Fingerprint and ZXing.Net.Mobile's Android part (no camera here).
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;
using Bitmap = Android.Graphics.Bitmap;
using Permission = Android.Content.PM.Permission;

namespace AndroidX.AppCompat.App
{
    public static class AppCompatDelegate
    {
        public const int ModeNightNo = 1;

        public static int DefaultNightMode { get; set; }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        Context AppContext { get; }
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        sealed class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity { get; set; }
            public Context AppContext => Application.Context;

            /// <summary>
            /// Only the activity is stored here; the plugin's Init also registers lifecycle
            /// callbacks so Activity follows later activities.
            /// </summary>
            public void Init(Activity activity, Bundle bundle) => Activity = activity;
        }
    }
}

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        /// <summary>
        /// The resolver is ignored here; the plugin keeps it to find the activity.
        /// </summary>
        public static void SetCurrentActivityResolver(Func<Activity> resolver) { }
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static void Init() { }
    }
}

namespace ZXing.Net.Mobile.Android
{
    public static class PermissionsHandler
    {
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}

namespace ZXing.Mobile
{
    public class BarcodeWriter : BarcodeWriter<Bitmap> { }

    /// <summary>Paints the matrix black on white, one bitmap pixel per matrix cell.</summary>
    public class BitmapRenderer : IBarcodeRenderer<Bitmap>
    {
        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content) => Render(matrix, format, content, null);

        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            var bitmap = Bitmap.CreateBitmap(matrix.Width, matrix.Height, Bitmap.Config.Argb8888);
            int black = global::Android.Graphics.Color.Black.ToArgb(), white = global::Android.Graphics.Color.White.ToArgb();
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
                    bitmap.SetPixel(x, y, matrix[x, y] ? black : white);
            return bitmap;
        }
    }

    /// <summary>There is no camera here, so every scan ends cancelled.</summary>
    public class MobileBarcodeScanner
    {
        public bool UseCustomOverlay { get; set; }

        public Task<Result> Scan() => Task.FromCanceled<Result>(new System.Threading.CancellationToken(true));
    }
}

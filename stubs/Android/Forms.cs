// Stands in for Xamarin.Forms.Platform.Android's Forms.Init, ExportRendererAttribute and the platform services (main-thread loop, timers, device info).
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Bundle = Android.OS.Bundle;
using Context = Android.Content.Context;
using DisplayMetrics = Android.Util.DisplayMetrics;
using Looper = Android.OS.Looper;
using UiMode = Android.Content.Res.UiMode;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Sets up Device (services on the main looper, 1080x1920 phone at density 3), the system resources, and the
        /// renderers and dependencies of the loaded assemblies. The calling thread becomes the main thread if none is prepared.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            if (Looper.MainLooper == null)
                Looper.PrepareMainLooper();
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo(activity.Resources.DisplayMetrics);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            if (!IsInitialized)
                Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    sealed class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    sealed class AndroidDeviceInfo : DeviceInfo
    {
        readonly DisplayMetrics metrics;

        public AndroidDeviceInfo(DisplayMetrics metrics)
        {
            this.metrics = metrics;
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);
        public override Size ScaledScreenSize => new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);
        public override double ScalingFactor => metrics.Density;
    }

    /// <summary>Runs the animation ticker on the main looper every 16 ms while enabled.</summary>
    sealed class LooperTicker : Ticker
    {
        int generation;

        protected override void EnableTimer()
        {
            int current = ++generation;
            void Tick()
            {
                if (current != generation)
                    return;
                SendSignals();
                Looper.MainLooper.PostDelayed(Tick, 16);
            }
            Looper.MainLooper.PostDelayed(Tick, 16);
        }

        protected override void DisableTimer() => generation++;
    }

    sealed class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme
        {
            get
            {
                var mode = global::Android.App.Application.Context.Resources.Configuration.UiMode & UiMode.NightMask;
                return mode == UiMode.NightYes ? OSAppTheme.Dark : mode == UiMode.NightNo ? OSAppTheme.Light : OSAppTheme.Unspecified;
            }
        }

        public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);

        public Ticker CreateTicker() => new LooperTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return useOldSizes ? 12 : 14;
                case NamedSize.Medium: return useOldSizes ? 14 : 17;
                case NamedSize.Large: return useOldSizes ? 18 : 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) { }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            void Tick()
            {
                if (callback())
                    Looper.MainLooper.PostDelayed(Tick, (long)interval.TotalMilliseconds);
            }
            Looper.MainLooper.PostDelayed(Tick, (long)interval.TotalMilliseconds);
        }

        public void QuitApplication() => Looper.MainLooper.Quit();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }
}

using System.Threading;
using Android.OS;

namespace Tests
{
    /// <summary>
    /// Runs the stand-in Android main looper on a thread of its own, as the device does, so the work
    /// queued by Device.BeginInvokeOnMainThread runs while a test waits for its callback.
    /// </summary>
    public static class MainLoop
    {
        static readonly object gate = new object();

        public static void Start()
        {
            lock (gate)
            {
                if (Looper.MainLooper != null)
                    return;
                using var ready = new ManualResetEventSlim();
                new Thread(() =>
                {
                    Xamarin.Forms.Forms.Init(new Android.Content.Context(), null);
                    ready.Set();
                    Looper.Loop();
                }) { IsBackground = true, Name = "main" }.Start();
                ready.Wait();
            }
        }
    }
}

using System.Threading;
using Android.OS;
using Core;
using GalleVio.Droid;
using Xamarin.Forms;

namespace Tests
{
    /// <summary>
    /// The process's main thread as stubs/DroidHost has it: the stand-in main looper runs on a thread of its own and the
    /// program is started on it from MainActivity, so Forms and the platform are set up as on a device, and the work
    /// queued by Device.BeginInvokeOnMainThread runs while a test waits for its callback.
    /// </summary>
    public static class MainLoop
    {
        static readonly object gate = new object();

        /// <summary>Runs the main thread and, the first time, starts the program once in a temp app folder.</summary>
        public static void Start()
        {
            lock (gate)
            {
                if (Looper.MainLooper != null)
                    return;
                using var ready = new ManualResetEventSlim();
                new Thread(() =>
                {
                    Looper.PrepareMainLooper();
                    ready.Set();
                    Looper.Loop();
                }) { IsBackground = true, Name = "main" }.Start();
                ready.Wait();
                StartProgram();
            }
        }

        /// <summary>
        /// Starts the program as DroidHost does, in the app folder given (a new temp folder if none; HOME is set to it),
        /// and waits until MainActivity is created. Each start stands for a new process, so the PlatformInfo that an
        /// earlier start made (it keeps the HOME it was made with) is dropped first, and so are its registered station
        /// and session ping, its encrypted exchange, its language, and its settings, which Config.init would write into
        /// the new app folder.
        /// </summary>
        public static MainActivity StartProgram(string folder = null)
        {
            Start();
            Core.Common.CurentUser.stationId = 0;
            Core.Common.CurentUser.IsCript = false;
            Authorization.Auth.Instance().StartPing();
            GalleVio.Language.Settings.ChangeCurrentCultureInfo(GalleVio.Language.Settings.Languages["UA"]);
            new Handler(Looper.MainLooper).Post(Config.Values.Settings.Clear);
            DependencyService.Register<IPlatformInfo, YourTime.Droid.PlatformInfo>();
            var activity = DroidHost.Program.Start(folder);
            TestPlatform.Wait<bool>(done => new Handler(Looper.MainLooper).Post(() => done(true)));
            return activity;
        }
    }
}

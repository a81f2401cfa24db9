// Stands in for Android launching the app: the app folder as HOME, the main looper, and MainActivity created and started on it.
using System;
using System.IO;
using Android.App;
using Android.OS;
using GalleVio.Droid;

namespace DroidHost
{
    public static class Program
    {
        /// <summary>dotnet run --project stubs/DroidHost -- [app folder]</summary>
        public static void Main(string[] args)
        {
            Looper.PrepareMainLooper();
            var activity = Start(args.Length > 0 ? args[0] : null);
            var screen = new TextScreen(activity);
            screen.Attach();
            new System.Threading.Thread(screen.ReadCommands) { IsBackground = true, Name = "stdin" }.Start();
            Looper.Loop();
        }

        /// <summary>
        /// Launches the app as the system does: HOME is the app folder (a new temp folder if none) with the
        /// Documents folder the database goes in; the launcher activity is created here and its create, start
        /// and resume are posted to the prepared main looper.
        /// </summary>
        public static MainActivity Start(string folder)
        {
            folder = Path.GetFullPath(folder ?? Path.Combine(Path.GetTempPath(), "gallevio-" + Guid.NewGuid().ToString("N")));
            Directory.CreateDirectory(Path.Combine(folder, "Documents"));
            System.Environment.SetEnvironmentVariable("HOME", folder);
            var activity = new MainActivity();
            var system = new Instrumentation();
            new Handler(Looper.MainLooper).Post(() =>
            {
                system.CallActivityOnCreate(activity, null);
                system.CallActivityOnStart(activity);
                system.CallActivityOnResume(activity);
            });
            return activity;
        }
    }
}

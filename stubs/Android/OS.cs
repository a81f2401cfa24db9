// Stands in for Mono.Android's Android.OS: build info, storage paths, and the Looper/Handler main-thread message loop.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public interface IBinder { }

    public class Binder : Java.Lang.Object, IBinder { }

    public enum BuildVersionCodes { Froyo = 8, M = 23, R = 30 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
        }
    }

    public static class Environment
    {
        public static string DirectoryDownloads => "Download";

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE")
            ?? System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("HOME") ?? "", "sdcard"));
    }

    /// <summary>
    /// A message queue bound to one thread. Loop runs it until Quit.
    /// </summary>
    public sealed class Looper : Java.Lang.Object
    {
        [ThreadStatic] static Looper current;
        static Looper main;
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread = Thread.CurrentThread;
        readonly SynchronizationContext context;

        Looper() { context = new LooperContext(this); }

        public static Looper MainLooper => main;

        public bool IsCurrentThread => thread == Thread.CurrentThread;

        public static void Prepare()
        {
            if (current != null)
                throw new InvalidOperationException("Only one Looper may be created per thread");
            current = new Looper();
        }

        public static void PrepareMainLooper()
        {
            if (main != null)
                throw new InvalidOperationException("The main Looper has already been prepared.");
            Prepare();
            main = current;
        }

        /// <summary>Runs the calling thread's queue until Quit. An exception in a posted action ends the loop.</summary>
        public static void Loop()
        {
            var looper = current ?? throw new InvalidOperationException("No Looper; Looper.Prepare() wasn't called on this thread.");
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(looper.context);
            try
            {
                foreach (var action in looper.queue.GetConsumingEnumerable())
                    action();
            }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
        }

        public void Quit() => queue.CompleteAdding();

        internal bool Post(Action action)
        {
            try { queue.Add(action); return true; }
            catch (InvalidOperationException) { return false; }
        }

        internal bool PostDelayed(Action action, long delayMillis)
        {
            if (queue.IsAddingCompleted)
                return false;
            Task.Delay(TimeSpan.FromMilliseconds(Math.Max(0, delayMillis))).ContinueWith(_ => Post(action));
            return true;
        }

        sealed class LooperContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperContext(Looper looper) { this.looper = looper; }

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (looper.IsCurrentThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    looper.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;

        public Handler(Looper looper) { this.looper = looper; }

        public bool Post(Action action) => looper.Post(action);

        public bool PostDelayed(Action action, long delayMillis) => looper.PostDelayed(action, delayMillis);
    }
}

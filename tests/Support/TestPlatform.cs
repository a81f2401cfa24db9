/*
 * Gives Core and Logic an IPlatformInfo backed by the local file system in a new temp folder, plus
 * two waiting helpers the tests share. Test parallelisation is turned off for the assembly because
 * the tests share process-wide state: the HOME variable, static CurentUser fields and the single
 * main loop. Init runs MainLoop.Start before Config.init, and each new TestPlatform moves HOME to
 * its own folder. Wait blocks on a callback with a timeout, and Until polls a condition.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A file-system IPlatformInfo on a new temp app folder, for the Core and Logic tests that run
    /// without the Android head. HOME points at the folder too, as the Android PlatformInfo expects.
    /// </summary>
    public class TestPlatform : IPlatformInfo
    {
        public TestPlatform()
        {
            // A GUID in the name gives every instance its own folder, so files left by earlier
            // tests are never seen.
            AppFolder = Path.Combine(Path.GetTempPath(), "gallevio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(AppFolder);
            // The variable is process-wide, so the latest TestPlatform wins for any code that
            // reads HOME.
            Environment.SetEnvironmentVariable("HOME", AppFolder);
        }

        /// <summary>Config.init on a fresh app folder, after the program's own start (MainLoop); returns the platform.</summary>
        public static TestPlatform Init()
        {
            MainLoop.Start();
            var p = new TestPlatform();
            // The empty callback means nothing extra runs after Config.init finishes.
            Config.init(p, () => { });
            return p;
        }

        public static T Wait<T>(Action<Action<T>> start, int ms = 20000)
        {
            // Continuations run asynchronously, so the thread that calls back is not made to run
            // the waiting code inline.
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            // TrySetResult keeps only the first value; later calls of the same callback are
            // ignored.
            start(v => done.TrySetResult(v));
            // After 20 s by default the test fails with "no callback".
            Assert.True(done.Task.Wait(ms), "no callback");
            return done.Task.Result;
        }

        public static void Until(Func<bool> cond, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            // The condition is checked before the deadline, so one that is already true passes at
            // once. Otherwise it is retried every 50 ms for up to 10 s by default.
            while (!cond())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }

        public PlatformType Platform => PlatformType.Adnroid;
        public string PlatformVersion => "1";
        public string DeviceUUID => "test-device";
        public string AppFolder { get; }
        public string CertFolder => Path.Combine(AppFolder, "cert");
        public string sdcardCertFolder => Path.Combine(AppFolder, "sdcard");
        public string sdcardCertFolderCanonical => sdcardCertFolder;
        public void HideKeyboard() { }
        public void ChangeTheme(Theme theme) { }
        public Task<Theme> GetOperatingSystemTheme() => Task.FromResult(Theme.Light);
        public string GetVersion() => "1.0";
        public string GetBuild() => "1";
        public string GetFileName(string path) => Path.GetFileName(path);
        public string PathCombine(params string[] paths) => Path.Combine(paths);
        public bool DirectoryExists(string dir) => Directory.Exists(dir);
        public void CreateDirectory(string dir) => Directory.CreateDirectory(dir);
        /// <summary>
        /// Deletes the folder and everything in it.
        /// </summary>
        public void DeleteDirectory(string dir) => Directory.Delete(dir, true);
        public string[] DirectoryGetFiles(string dir, string mask, bool recursively) =>
            Directory.GetFiles(dir, mask, recursively ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        public bool FileExists(string file) => File.Exists(file);
        /// <summary>
        /// Overwrites any existing file rather than appending.
        /// </summary>
        public StreamWriter CreateWriter(string fileName, Encoding enc) => new StreamWriter(fileName, false, enc);
        public void FileWriteAllBytes(string fileName, byte[] buf) => File.WriteAllBytes(fileName, buf);
        public byte[] FileReadAllBytes(string fileName) => File.ReadAllBytes(fileName);
        public Stream FileOpen(string fileName) => File.OpenRead(fileName);
        public void FileDelete(string fileName) => File.Delete(fileName);
        /// <summary>
        /// Returns false when there was no file to delete.
        /// </summary>
        public bool FileDeleteWithCheck(string fileName) { if (!File.Exists(fileName)) return false; File.Delete(fileName); return true; }
        /// <summary>
        /// Runs the action at once on the calling thread, whatever immediately says.
        /// </summary>
        public void InvokeOnMainThread(Action proc, bool immediately = false) => proc();
        /// <summary>
        /// Compression and image conversion throw NotSupportedException, and IsCompressed always
        /// answers false.
        /// </summary>
        public byte[] Compress(byte[] data) => throw new NotSupportedException();
        public byte[] Decompress(byte[] data, int index = 0, int count = -1) => throw new NotSupportedException();
        public bool IsCompressed(byte[] data, int index = 0, int count = -1) => false;
        public bool IsOpenUri(string url) => false;
        public byte[] ConvertImageStream(string text, int width = 300, int height = 80, bool IsQR_CODE = false) => throw new NotSupportedException();
        public void GeoLoc(Events.Obj callback) { }
        public void MakeShot(Events.DialogResultDelegate callback) { }
        public void ScanCode(Events.DialogResultDelegate callback) { }
        public void CallNumberPhone(string strNumbPhone) { }
        public void OpenURL(string strNumbPhone) { }
        public void GetMyPhoneNumber(Events.Obj success) { }
        /// <summary>
        /// Both resize overloads return the input bytes unchanged.
        /// </summary>
        public byte[] BitmapResize(byte[] data, int width, int height) => data;
        public byte[] BitmapResize(byte[] data, int size) => data;
        public void RegisterLocalNotification(DateTime dateFired, string strAlert, string strBody, bool IsBadgeNumber = true, bool IsSound = true) { }
        public void RebuildLocalNotification() { }
        public byte[] CreatePCKFile(string xml) => null;
    }
}

/*
 * Declares the host-platform contract: device identity and version, theme, file and directory
 * access, camera, code scanning and location callbacks, main-thread dispatch, phone and URL
 * actions, local notifications, image resizing and byte compression. Location, photo, code
 * scanning and phone-number lookup report back through Events delegates rather than return values,
 * and GetOperatingSystemTheme is the only member returning a Task.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System;

namespace Core
{
    /// <summary>
    /// Values are implicit: pdf is 0 and html is 1.
    /// </summary>
    public enum eDocType
    {
        pdf,
        html,
    }
    public interface IPlatformInfo
    {
        PlatformType Platform { get; }
        string PlatformVersion { get; }
        string DeviceUUID { get; }

        void HideKeyboard();
        void ChangeTheme(Theme theme);
        Task<Theme> GetOperatingSystemTheme();
        string GetVersion();
        string GetBuild();
        /// <summary>
        /// The defaults of 300 by 80 and IsQR_CODE false are compiled into each caller, so changing
        /// them needs the callers rebuilt.
        /// </summary>
        byte[] ConvertImageStream(string text, int width = 300, int height = 80, bool IsQR_CODE = false);
        string AppFolder { get; }
        string CertFolder { get; }
        string sdcardCertFolder { get; }
        string sdcardCertFolderCanonical { get; }
        string GetFileName(string Path); 
        void GeoLoc(Events.Obj callback);
        void MakeShot(Events.DialogResultDelegate callback);
        void ScanCode(Events.DialogResultDelegate callback);
        string PathCombine(params string[] paths);
        bool DirectoryExists(string dir);
        void CreateDirectory(string dir);
        void DeleteDirectory(string dir);
        string[] DirectoryGetFiles(string dir, string mask, bool recursively);
        bool FileExists(string file);
        StreamWriter CreateWriter(string fileName, Encoding enc);
        void FileWriteAllBytes(string fileName, byte[] buf);
        byte[] FileReadAllBytes(string fileName);
        Stream FileOpen(string fileName);
        void FileDelete(string fileName);
        bool FileDeleteWithCheck(string fileName);
        void InvokeOnMainThread(Action proc, bool immediately = false);
        void CallNumberPhone(string strNumbPhone);
        void OpenURL(string url);
        void GetMyPhoneNumber(Events.Obj success);
        byte[] BitmapResize(byte[] data, int width, int height);
        byte[] BitmapResize(byte[] data, int size);
        void RegisterLocalNotification(DateTime dateFired, string strAlert, string strBody, bool IsBadgeNumber = true, bool IsSound = true);
        void RebuildLocalNotification();

        byte[] Compress(byte[] data);
        /// <summary>
        /// Shares its index and count parameters, defaulting to 0 and -1, with IsCompressed below.
        /// </summary>
        byte[] Decompress(byte[] data, int index = 0, int count = -1);
        bool IsCompressed(byte[] data, int index = 0, int count = -1);
        bool IsOpenUri(string url);
        byte[] CreatePCKFile(string xml);
    }
}

// Stands in for Xamarin.Essentials' device services: connectivity from ESSENTIALS_NETWORK_ACCESS, permissions granted,
// the file picker from ESSENTIALS_PICK_FILES, the launcher logging to the app folder, and the Android Platform hooks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        /// <summary>
        /// Reads the state from the environment variable instead of the device. An unset or
        /// unparsable value gives Internet.
        /// </summary>
        public static NetworkAccess NetworkAccess =>
            Enum.TryParse(Environment.GetEnvironmentVariable("ESSENTIALS_NETWORK_ACCESS"), out NetworkAccess access) ? access : NetworkAccess.Internet;
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public abstract class BasePermission { }
        public class StorageRead : BasePermission { }
        public static Task<PermissionStatus> CheckStatusAsync<T>() where T : BasePermission, new() => Task.FromResult(PermissionStatus.Granted);
        public static Task<PermissionStatus> RequestAsync<T>() where T : BasePermission, new() => Task.FromResult(PermissionStatus.Granted);
    }

    public readonly struct DevicePlatform
    {
        readonly string name;
        DevicePlatform(string name) => this.name = name;
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public override string ToString() => name;
    }

    public class FilePickerFileType
    {
        /// <summary>
        /// The type map is dropped, so picks are never filtered by file type, unlike
        /// Xamarin.Essentials.
        /// </summary>
        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes) { }
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }
        public FilePickerFileType FileTypes { get; set; }
    }

    public class FileResult
    {
        public FileResult(string fullPath) => FullPath = fullPath;
        public string FullPath { get; }
    }

    public static class FilePicker
    {
        public static Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null)
        {
            var files = Environment.GetEnvironmentVariable("ESSENTIALS_PICK_FILES");
            return Task.FromResult(string.IsNullOrEmpty(files) ? null
                : files.Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries).Select(f => new FileResult(f)));
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            File.AppendAllText(FileStore.AppFile("essentials.launcher.log"), uri + Environment.NewLine);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Any absolute URI counts as openable, unlike Xamarin.Essentials, which asks the platform.
        /// </summary>
        public static Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(uri.IsAbsoluteUri);
    }

    public static class Platform
    {
        public static void Init(object activity, object bundle) { }
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, object grantResults) { }
    }
}

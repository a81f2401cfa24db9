// Stands in for Xamarin.Essentials' Preferences and SecureStorage: string values kept in JSON files in the app folder ($HOME).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    internal static class FileStore
    {
        static readonly object sync = new object();

        internal static string AppFile(string name) => Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", name);

        static Dictionary<string, string> Load(string file) =>
            File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        internal static string Get(string name, string key)
        {
            lock (sync) return Load(AppFile(name)).TryGetValue(key, out var v) ? v : null;
        }

        internal static void Set(string name, string key, string value)
        {
            lock (sync)
            {
                var file = AppFile(name);
                var values = Load(file);
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, JsonSerializer.Serialize(values));
            }
        }
    }

    public static class Preferences
    {
        const string File = "essentials.preferences.json";
        public static string Get(string key, string defaultValue) => FileStore.Get(File, key) ?? defaultValue;
        public static void Set(string key, string value) => FileStore.Set(File, key, value);
        public static void Set(string key, bool value) => FileStore.Set(File, key, value.ToString());
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values are stored as plain JSON text, unlike Xamarin.Essentials, which encrypts them
        /// with the platform's key store.
        /// </summary>
        const string File = "essentials.securestorage.json";
        public static Task<string> GetAsync(string key) => Task.FromResult(FileStore.Get(File, key));
        public static Task SetAsync(string key, string value) { FileStore.Set(File, key, value); return Task.CompletedTask; }
    }
}

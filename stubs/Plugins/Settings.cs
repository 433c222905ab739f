// Stand-in for Xam.Plugins.Settings (Plugin.Settings): a key/value store kept in settings.json in the device's data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Stubs;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, bool value);
    }
}

namespace Plugin.Settings
{
    using Plugin.Settings.Abstractions;

    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    /// <summary>Values are kept as invariant text; the file is read on each access, so a new data folder (or a file
    /// changed between runs) is always what counts.</summary>
    internal sealed class FileSettings : ISettings
    {
        private readonly object _lock = new object();

        private static string FilePath => DeviceState.DataFolder == null ? null : Path.Combine(DeviceState.DataFolder, "settings.json");

        private static readonly Dictionary<string, string> s_memory = new Dictionary<string, string>();

        private static Dictionary<string, string> Values()
        {
            string file = FilePath;
            // With no data folder set, values are kept only in this process's memory and are lost
            // when it ends, unlike the plugin, which stores them in the platform's preferences.
            if (file == null) return s_memory;
            return File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        private string Get(string key)
        {
            lock (_lock)
                return Values().TryGetValue(key, out var v) ? v : null;
        }

        private bool Set(string key, string value)
        {
            lock (_lock)
            {
                var values = Values();
                // The plugin removes a key when a null string is stored.
                if (value == null) values.Remove(key); else values[key] = value;
                string file = FilePath;
                if (file != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
                }
                return true;
            }
        }

        public string GetValueOrDefault(string key, string defaultValue) => Get(key) ?? defaultValue;

        public int GetValueOrDefault(string key, int defaultValue) =>
            int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

        public bool GetValueOrDefault(string key, bool defaultValue) =>
            bool.TryParse(Get(key), out var v) ? v : defaultValue;

        public bool AddOrUpdateValue(string key, string value) => Set(key, value);

        public bool AddOrUpdateValue(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public bool AddOrUpdateValue(string key, bool value) => Set(key, value ? "True" : "False");
    }
}

// Stands in for the Android key stores behind Xamarin.Essentials' Preferences and SecureStorage: a json file of strings.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Values are written as plain json text, with no encryption, unlike the keystore behind the
    /// real SecureStorage.
    /// </summary>
    internal class KeyValueFile
    {
        readonly string path;
        readonly object gate = new object();

        public KeyValueFile(string fileName)
        {
            path = Path.Combine(Platform.DeviceDirectory("files"), fileName);
        }

        Dictionary<string, string> Load()
        {
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }

        public string Get(string key)
        {
            lock (gate)
            {
                return Load().TryGetValue(key, out var value) ? value : null;
            }
        }

        public void Set(string key, string value)
        {
            lock (gate)
            {
                var all = Load();
                if (value == null)
                    all.Remove(key);
                else
                    all[key] = value;
                File.WriteAllText(path, JsonSerializer.Serialize(all));
            }
        }
    }
}

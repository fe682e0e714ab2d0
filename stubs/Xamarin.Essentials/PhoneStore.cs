// Stands in for Xamarin.Essentials off a phone: the phone's storage, a JSON file per store under PHR_DATA_DIR.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Key/value stores kept as JSON files in the folder named by PHR_DATA_DIR (default: phr-data
    /// under the temp folder). The setting is read at each call, so a test can switch folders.
    /// </summary>
    internal static class PhoneStore
    {
        static readonly object gate = new object();

        static string FilePath(string store) => Path.Combine(FileSystem.AppDataDirectory, store + ".json");

        static Dictionary<string, JToken> Load(string path) =>
            File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path)) ?? new Dictionary<string, JToken>()
                : new Dictionary<string, JToken>();

        static void Save(string path, Dictionary<string, JToken> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        internal static T Get<T>(string store, string key, T defaultValue)
        {
            lock (gate)
            {
                return Load(FilePath(store)).TryGetValue(key, out var value) && value.Type != JTokenType.Null
                    ? value.ToObject<T>()
                    : defaultValue;
            }
        }

        internal static void Set(string store, string key, object value)
        {
            lock (gate)
            {
                var path = FilePath(store);
                var values = Load(path);
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = JToken.FromObject(value);
                Save(path, values);
            }
        }

        internal static bool ContainsKey(string store, string key)
        {
            lock (gate)
                return Load(FilePath(store)).ContainsKey(key);
        }

        internal static bool Remove(string store, string key)
        {
            lock (gate)
            {
                var path = FilePath(store);
                var values = Load(path);
                var removed = values.Remove(key);
                Save(path, values);
                return removed;
            }
        }

        internal static void Clear(string store)
        {
            lock (gate)
                Save(FilePath(store), new Dictionary<string, JToken>());
        }
    }
}

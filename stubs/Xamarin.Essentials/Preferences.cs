// Stand-in for Xamarin.Essentials Preferences and SecureStorage: key/value stores kept as JSON files under
// the phone's app-data folder (shared_prefs), so they outlive a restart of the app.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using Android.Runtime;

namespace Xamarin.Essentials
{
    static class PreferenceFile
    {
        static readonly object Gate = new object();

        static string PathFor(string sharedName)
        {
            var name = string.IsNullOrWhiteSpace(sharedName) ? PhoneHost.PackageName + ".xamarinessentials" : sharedName;
            foreach (var c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            var folder = Path.Combine(PhoneHost.AppDataDirectory, "shared_prefs");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name + ".json");
        }

        public static Dictionary<string, string> Read(string sharedName)
        {
            lock (Gate)
            {
                var path = PathFor(sharedName);
                if (!File.Exists(path))
                    return new Dictionary<string, string>();
                using (var stream = File.OpenRead(path))
                {
                    if (stream.Length == 0)
                        return new Dictionary<string, string>();
                    var serializer = new DataContractJsonSerializer(typeof(Dictionary<string, string>), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
                    return (Dictionary<string, string>)serializer.ReadObject(stream);
                }
            }
        }

        public static void Change(string sharedName, Action<Dictionary<string, string>> change)
        {
            lock (Gate)
            {
                var values = Read(sharedName);
                change(values);
                var serializer = new DataContractJsonSerializer(typeof(Dictionary<string, string>), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
                using (var stream = new MemoryStream())
                {
                    serializer.WriteObject(stream, values);
                    File.WriteAllBytes(PathFor(sharedName), stream.ToArray());
                }
            }
        }

        public static void Delete(string sharedName)
        {
            lock (Gate)
            {
                var path = PathFor(sharedName);
                if (File.Exists(path))
                    File.Delete(path);
            }
        }
    }

    public static class Preferences
    {
        public static bool ContainsKey(string key) => ContainsKey(key, null);

        public static bool ContainsKey(string key, string sharedName) => PreferenceFile.Read(sharedName).ContainsKey(key);

        public static void Remove(string key) => Remove(key, null);

        public static void Remove(string key, string sharedName) => PreferenceFile.Change(sharedName, v => v.Remove(key));

        public static void Clear() => Clear(null);

        public static void Clear(string sharedName) => PreferenceFile.Delete(sharedName);

        static T Get<T>(string key, T defaultValue, string sharedName, Func<string, T> parse)
            => PreferenceFile.Read(sharedName).TryGetValue(key, out var value) && value != null ? parse(value) : defaultValue;

        static void Store(string key, string value, string sharedName)
            => PreferenceFile.Change(sharedName, v =>
            {
                // Android's store drops a key set to null.
                if (value == null)
                    v.Remove(key);
                else
                    v[key] = value;
            });

        public static string Get(string key, string defaultValue) => Get(key, defaultValue, null);

        public static bool Get(string key, bool defaultValue) => Get(key, defaultValue, null);

        public static int Get(string key, int defaultValue) => Get(key, defaultValue, null);

        public static double Get(string key, double defaultValue) => Get(key, defaultValue, null);

        public static float Get(string key, float defaultValue) => Get(key, defaultValue, null);

        public static long Get(string key, long defaultValue) => Get(key, defaultValue, null);

        public static DateTime Get(string key, DateTime defaultValue) => Get(key, defaultValue, null);

        public static void Set(string key, string value) => Set(key, value, null);

        public static void Set(string key, bool value) => Set(key, value, null);

        public static void Set(string key, int value) => Set(key, value, null);

        public static void Set(string key, double value) => Set(key, value, null);

        public static void Set(string key, float value) => Set(key, value, null);

        public static void Set(string key, long value) => Set(key, value, null);

        public static void Set(string key, DateTime value) => Set(key, value, null);

        public static string Get(string key, string defaultValue, string sharedName) => Get(key, defaultValue, sharedName, v => v);

        public static bool Get(string key, bool defaultValue, string sharedName) => Get(key, defaultValue, sharedName, bool.Parse);

        public static int Get(string key, int defaultValue, string sharedName) => Get(key, defaultValue, sharedName, v => int.Parse(v, CultureInfo.InvariantCulture));

        public static double Get(string key, double defaultValue, string sharedName) => Get(key, defaultValue, sharedName, v => double.Parse(v, CultureInfo.InvariantCulture));

        public static float Get(string key, float defaultValue, string sharedName) => Get(key, defaultValue, sharedName, v => float.Parse(v, CultureInfo.InvariantCulture));

        public static long Get(string key, long defaultValue, string sharedName) => Get(key, defaultValue, sharedName, v => long.Parse(v, CultureInfo.InvariantCulture));

        public static DateTime Get(string key, DateTime defaultValue, string sharedName) => Get(key, defaultValue, sharedName, v => DateTime.FromBinary(long.Parse(v, CultureInfo.InvariantCulture)));

        public static void Set(string key, string value, string sharedName) => Store(key, value, sharedName);

        public static void Set(string key, bool value, string sharedName) => Store(key, value.ToString(), sharedName);

        public static void Set(string key, int value, string sharedName) => Store(key, value.ToString(CultureInfo.InvariantCulture), sharedName);

        public static void Set(string key, double value, string sharedName) => Store(key, value.ToString("R", CultureInfo.InvariantCulture), sharedName);

        public static void Set(string key, float value, string sharedName) => Store(key, value.ToString("R", CultureInfo.InvariantCulture), sharedName);

        public static void Set(string key, long value, string sharedName) => Store(key, value.ToString(CultureInfo.InvariantCulture), sharedName);

        public static void Set(string key, DateTime value, string sharedName) => Store(key, value.ToBinary().ToString(CultureInfo.InvariantCulture), sharedName);
    }

    public static class SecureStorage
    {
        static string SharedName => PhoneHost.PackageName + ".xamarinessentials.securestorage";

        public static Task<string> GetAsync(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));
            PreferenceFile.Read(SharedName).TryGetValue(key, out var value);
            return Task.FromResult(value);
        }

        public static Task SetAsync(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            // Kept as plain text in this stub's JSON file, while the real Android SecureStorage
            // encrypts each value with a key held in the Android Keystore before saving it.
            PreferenceFile.Change(SharedName, v => v[key] = value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var removed = false;
            PreferenceFile.Change(SharedName, v => removed = v.Remove(key));
            return removed;
        }

        public static void RemoveAll() => PreferenceFile.Delete(SharedName);
    }
}

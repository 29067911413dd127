/*
 * Wraps Xamarin.Essentials SecureStorage and adds named groups. A grouped key is stored as
 * sharedName plus "_" plus key, and every grouped key written is also recorded in a JSON list kept
 * in Preferences under the group's own key. That index is what lets RemoveAll(sharedName) find the
 * secure entries to delete; ungrouped calls pass straight through and never touch it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Elnobex.Mobile.Core.Helpers
{
    /// <summary>
    /// Provides an interface for XamarinEssentialsSecureStorage wrapper utility.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SecureStorageWrapper : ISecureStorageWrapper
    {
        public async Task<string> GetAsync(string key)
        {
            return await SecureStorage.GetAsync(key);
        }

        public async Task<string> GetAsync(string key, string sharedName)
        {
            return await SecureStorage.GetAsync(ConvertToSharedNameKey(key, sharedName));
        }

        public async Task SetAsync(string key, string value)
        {
            await SecureStorage.SetAsync(key, value);
        }

        public async Task SetAsync(string key, string value, string sharedName)
        {
            // Key "token" in group "user" is stored as "user_token", and the index lives under
            // "user_SecureStorageKeys".
            var sharedNameKey = ConvertToSharedNameKey(key, sharedName);

            await SecureStorage.SetAsync(sharedNameKey, value);

            // The index is updated only after the value is written, and a key already listed is
            // not added twice.
            var sharedNameKeys = GetKeysForSharedName(sharedName);

            if (!sharedNameKeys.Contains(sharedNameKey))
            {
                sharedNameKeys.Add(sharedNameKey);

                SetKeysForSharedName(sharedNameKeys, sharedName);
            }
        }

        public bool Remove(string key)
        {
            return SecureStorage.Remove(key);
        }

        public bool Remove(string key, string sharedName)
        {
            var sharedNameKey = ConvertToSharedNameKey(key, sharedName);

            // The index entry is dropped even when SecureStorage reports nothing was removed; the
            // return value is the SecureStorage result.
            var removed = SecureStorage.Remove(sharedNameKey);

            var sharedNameKeys = GetKeysForSharedName(sharedName);

            if (sharedNameKeys.Remove(sharedNameKey))
            {
                SetKeysForSharedName(sharedNameKeys, sharedName);
            }

            return removed;
        }

        public void RemoveAll()
        {
            SecureStorage.RemoveAll();
        }

        public void RemoveAll(string sharedName)
        {
            // Only keys recorded in the index are deleted, and then the index itself is removed
            // from Preferences.
            var sharedNameKeys = GetKeysForSharedName(sharedName);

            foreach (var sharedNameKey in sharedNameKeys)
            {
                SecureStorage.Remove(sharedNameKey);
            }

            Preferences.Remove(GetPreferencesKey(sharedName));
        }

        private string ConvertToSharedNameKey(string key, string sharedName)
        {
            return $"{sharedName}_{key}";
        }

        private string GetPreferencesKey(string sharedName)
        {
            return $"{sharedName}_SecureStorageKeys";
        }

        private List<string> GetKeysForSharedName(string sharedName)
        {
            // With no index yet, the default "[]" deserializes to an empty list, so first use
            // starts with no keys.
            return JsonConvert.DeserializeObject<List<string>>(Preferences.Get(GetPreferencesKey(sharedName), "[]"));
        }

        private void SetKeysForSharedName(List<string> sharedNameKeys, string sharedName)
        {
            var json = JsonConvert.SerializeObject(sharedNameKeys);

            Preferences.Set(GetPreferencesKey(sharedName), json);
        }
    }
}

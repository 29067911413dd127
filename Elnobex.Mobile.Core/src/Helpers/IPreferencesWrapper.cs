/*
 * Key-value preference access in which every operation has an overload taking sharedName to
 * address a named store, and Set accepts only string values.
 */
namespace Elnobex.Mobile.Core.Helpers
{
    public interface IPreferencesWrapper
    {
        void Clear();
        void Clear(string sharedName);
        T Get<T>(string key, T defaultValue);
        T Get<T>(string key, T defaultValue, string sharedName);
        void Remove(string key);
        void Remove(string key, string sharedName);
        void Set(string key, string value);
        void Set(string key, string value, string sharedName);
    }
}

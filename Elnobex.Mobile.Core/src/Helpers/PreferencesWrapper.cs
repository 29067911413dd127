/*
 * Wraps Xamarin.Essentials Preferences, adding a typed Get that converts values through
 * TypeDescriptor converters and falls back to a second, prefixed preferences group. Reads go
 * through string storage: the default is turned into text, the stored text is read and then
 * converted back to T. Write and remove calls pass straight through with string values only.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Xamarin.Essentials;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.IocContainer;

namespace Elnobex.Mobile.Core.Helpers
{
    /// <summary>
    /// Provides an interface for XamarinEssentialsPreferences wrapper utility.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PreferencesWrapper : IPreferencesWrapper
    {
        /// <summary>
        /// Fallback prefix for shared names; a lookup that misses under sharedName is retried under
        /// this prefix plus sharedName.
        /// </summary>
        public const string TmcPrefix = "Tmc.";
        private readonly ILogger _logger;

        public PreferencesWrapper()
        {
            // The logger is taken from the service locator, so the IoC container must be set up
            // before an instance is created.
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
        }

        public void Clear()
        {
            Preferences.Clear();
        }

        public void Clear(string sharedName)
        {
            Preferences.Clear(sharedName);
        }

        public T Get<T>(string key, T defaultValue)
        {    
            // An empty shared name means the default group first, then the group named "Tmc." on a
            // miss.
            return Get<T>(key, defaultValue, string.Empty);
        }

        public T Get<T>(string key, T defaultValue, string sharedName)
        {
            // Key "Timeout" with sharedName "App": if "App" lacks it, the call recurses with
            // "Tmc.App"; if that also lacks it, the prefix check returns defaultValue, so there
            // are at most two lookups.
            if (Preferences.ContainsKey(key, sharedName))
            {
                try
                {
                    // The stored value is read through the string overload, so the default must
                    // also be passed as text.
                    string defaultValueText = Convert(defaultValue);
          
                    string storedValue = Preferences.Get(key, defaultValueText, sharedName);
    
                    return Convert(storedValue, defaultValue);
                }
                catch (Exception e)
                {
                    // Any failure in reading or converting is logged and yields defaultValue
                    // rather than propagating.
                    _logger.LogMessage(LogLevel.Error, "Error getting config value " + key);
                    _logger.LogException(LogLevel.Error, e);  
                    return defaultValue;
                }
            }

            if (sharedName.StartsWith(TmcPrefix))
            {
                return defaultValue;
            }

            return Get(key, defaultValue, TmcPrefix + sharedName);
        }

        public void Remove(string key)
        {
            Preferences.Remove(key);
        }

        public void Remove(string key, string sharedName)
        {
            Preferences.Remove(key, sharedName);
        }

        public void Set(string key, string value)
        {
            Preferences.Set(key, value);
        }

        public void Set(string key, string value, string sharedName)
        {
            Preferences.Set(key, value, sharedName);
        }

        private string Convert<T>(T value)
        {
            var converter = TypeDescriptor.GetConverter(typeof(T));

            if (converter.CanConvertTo(typeof(string)))
            {
                return converter.ConvertToString(value);
            }

            // A type with no string converter yields empty default text.
            return string.Empty;
        }

        private T Convert<T>(string value, T defaultValue)
        {
            var converter = TypeDescriptor.GetConverter(typeof(T));
            T result = defaultValue;

            if (converter.CanConvertFrom(typeof(string)))
            {
                // When T cannot be converted from a string, the default is returned unchanged even
                // though the key exists.
                result = (T)converter.ConvertFromString(value);
            }

            return result;
        }
    }
}

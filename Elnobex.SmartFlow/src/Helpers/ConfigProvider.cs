/*
 * Holds the preferences and secure storage wrappers given to the constructor and exposes them as
 * read-only properties of one provider.
 */
using Elnobex.Mobile.Core.Helpers;

namespace Elnobex.SmartFlow.Helpers
{
    public class ConfigProvider : IConfigProvider
    {
        public ConfigProvider(IPreferencesWrapper preferences, ISecureStorageWrapper secureStorage)
        {
            Preferences = preferences;
            SecureStorage = secureStorage;
        }

        public IPreferencesWrapper Preferences { get; }

        public ISecureStorageWrapper SecureStorage { get; }
    }
}

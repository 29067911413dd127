/*
 * Exposes preference and secure storage wrappers from one provider.
 */
using Elnobex.Mobile.Core.Helpers;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IConfigProvider
    {
        IPreferencesWrapper Preferences { get; }
        ISecureStorageWrapper SecureStorage { get; }
    }
}

/*
 * Tells whether the app is running on Android major version 5 or on iOS major version 14.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Essentials;

namespace Elnobex.SmartFlow.Helpers
{
    [ExcludeFromCodeCoverage]
    public static class PlatformVersionHelper
    {
        public static bool IsLollipop => DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version.Major == 5;
        public static bool IsIOS14 => DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Version.Major == 14;
    }
}

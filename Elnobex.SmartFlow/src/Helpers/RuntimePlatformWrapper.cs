/*
 * Reports whether the Xamarin.Forms runtime platform string is "Android" or "iOS".
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Helpers
{
    [ExcludeFromCodeCoverage]
    public class RuntimePlatformWrapper : IRuntimePlatformWrapper
    {
        public bool IsOnAndroid => Device.RuntimePlatform == "Android";
        public bool IsOnIos => Device.RuntimePlatform == "iOS";
    }
}

/*
 * Declares two flags that tell callers whether the app runs on Android or iOS.
 */
namespace Elnobex.SmartFlow.Helpers
{
    public interface IRuntimePlatformWrapper
    {
        bool IsOnAndroid { get; }
        bool IsOnIos { get; }
    }
}

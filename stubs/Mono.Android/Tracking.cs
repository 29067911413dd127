// Stand-in for Mono.Android's Android.Provider.Settings, as far as the tracking module uses it: the
// action that opens the phone's location settings.
namespace Android.Provider
{
	public static class Settings
	{
		public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
	}
}

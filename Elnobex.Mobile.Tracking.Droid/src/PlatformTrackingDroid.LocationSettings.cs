using Android.Content;

namespace Elnobex.Mobile.Tracking.Droid
{
    public partial class PlatformTrackingDroid
    {
        /// <summary>
        /// Opens the phone's location settings, where the user can turn GPS on.
        /// </summary>
        private void ShowLocationSettings()
        {
            var intent = new Intent(global::Android.Provider.Settings.ActionLocationSourceSettings);
            intent.AddFlags(ActivityFlags.NewTask);
            _context.StartActivity(intent);
        }
    }
}

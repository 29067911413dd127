/*
 * Serves the page orientation service on Android by setting the requested orientation of the
 * activity Xamarin.Essentials reports as current: fixed landscape, fixed portrait, or unspecified
 * so the system chooses.
 */
using Android.Content.PM;
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms;

[assembly: Dependency(typeof(Elnobex.Mobile.Core.Droid.OrientationService))]
namespace Elnobex.Mobile.Core.Droid
{
    /// <summary>
    /// Locks or frees the orientation of the activity on screen.
    /// </summary>
    public class OrientationService : IOrientationService
    {
        public void SetLandscape()
        {
            SetRequestedOrientation(ScreenOrientation.Landscape);
        }

        public void SetPortrait()
        {
            SetRequestedOrientation(ScreenOrientation.Portrait);
        }

        public void SetLandscapeOrPortrait()
        {
            SetRequestedOrientation(ScreenOrientation.Unspecified);
        }

        private static void SetRequestedOrientation(ScreenOrientation orientation)
        {
            // Applies to the activity that is current at call time, not to activities created
            // later.
            Xamarin.Essentials.Platform.CurrentActivity.RequestedOrientation = orientation;
        }
    }
}

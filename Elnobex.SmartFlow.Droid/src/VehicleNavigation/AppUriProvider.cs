using Elnobex.SmartFlow.Droid.VehicleNavigation;
using Elnobex.SmartFlow.Helpers;
using Xamarin.Forms;

[assembly: Dependency(typeof(AppUriProvider))]

namespace Elnobex.SmartFlow.Droid.VehicleNavigation
{
    /// <summary>
    /// The navigation apps as Android opens them: Google Maps takes geo URIs, CoPilot its own scheme.
    /// </summary>
    public class AppUriProvider : IAppUriProvider
    {
        public string GetGoogleMapsUri()
        {
            return "geo:0,0";
        }

        public string GetCopilotUri()
        {
            return "copilot://";
        }
    }
}

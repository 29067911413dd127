/*
 * Supplies two app URIs as strings, one for Google Maps.
 */
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IAppUriProvider
    {
        string GetGoogleMapsUri();
        string GetCopilotUri();
    }
}

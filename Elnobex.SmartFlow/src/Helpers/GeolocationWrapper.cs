/*
 * Forwards each location request to the Xamarin.Essentials Geolocation API, so callers can use it
 * through the IGeolocationWrapper interface; results and exceptions come straight from the
 * platform calls.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Elnobex.SmartFlow.Helpers
{
    public class GeolocationWrapper : IGeolocationWrapper
    {
        /// <summary>
        /// Only this last-known-location call is excluded from code coverage.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async Task<Location> GetLastKnownLocationAsync()
        {
            return await Geolocation.GetLastKnownLocationAsync();
        }

        public async Task<Location> GetLocationAsync()
        {
            return await Geolocation.GetLocationAsync();
        }

        public async Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            return await Geolocation.GetLocationAsync(request);
        }

        public async Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            return await Geolocation.GetLocationAsync(request, cancelToken);
        }
    }
}

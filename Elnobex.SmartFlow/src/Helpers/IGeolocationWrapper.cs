/*
 * Declares access to the device position as Xamarin.Essentials Location results: a last known fix,
 * or a fresh fix with an optional request and cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IGeolocationWrapper
    {
        Task<Location> GetLastKnownLocationAsync();
        Task<Location> GetLocationAsync();
        Task<Location> GetLocationAsync(GeolocationRequest request);
        Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken);
    }
}

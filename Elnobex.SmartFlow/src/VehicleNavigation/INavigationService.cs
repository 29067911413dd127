/*
 * Contract for checking which navigation apps are available and for launching one at a location.
 * It also sets vehicle profiles itself and can register another profile setter.
 */
using System.Threading;
using System.Threading.Tasks;
using Elnobex.SmartFlow.Data.Tmc;
using Xamarin.Essentials;

namespace Elnobex.SmartFlow.VehicleNavigation
{
    public interface INavigationService : IVehicleProfileSetter
    {
        Task<bool> IsGoogleMapsSupportedAsync();
        Task<bool> IsSatNavAvailableAsync();
        bool IsVehicleProfilesSupported { get; }
        Task LaunchSatNavApplicationAsync(Location location, MapLaunchOptions options);
        void Register(IVehicleProfileSetter profileSetter);
    }
}

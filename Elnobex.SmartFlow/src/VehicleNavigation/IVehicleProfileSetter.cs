/*
 * Contract for setting a vehicle profile asynchronously with cancellation; the call answers a
 * bool.
 */
using System.Threading;
using System.Threading.Tasks;
using Elnobex.SmartFlow.Data.Tmc;

namespace Elnobex.SmartFlow.VehicleNavigation
{
    public interface IVehicleProfileSetter
    {
        Task<bool> SetVehicleProfileAsync(VehicleProfile vehicleProfile, CancellationToken cancellationToken);
    }
}

/*
 * Optional odometer reading in metres for activation; it is null when not supplied.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class JourneyActivateVehicle
    {
        public int? OdometerInMetres { get; set; }
    }
}

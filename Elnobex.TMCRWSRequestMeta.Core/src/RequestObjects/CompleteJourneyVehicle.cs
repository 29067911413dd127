/*
 * Two optional odometer readings in metres, each null when not supplied.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class CompleteJourneyVehicle
    {
        public int? OdometerInMetres { get; set; }
        public int? AlteredStartOfJourneyOdometerInMetres { get; set; }
    }
}

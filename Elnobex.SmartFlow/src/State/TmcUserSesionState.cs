/*
 * Defines three Realm-persisted records: a driver session that keeps its driver, vehicle and
 * journey data as JSON strings alongside a tracking status and card-logon flag, a backend user
 * session with an order-download flag and flow data JSON, and a vehicle's profile and dimensions.
 */
using Realms;
using Realms.DataBinding;

namespace Elnobex.SmartFlow.State
{
    public class TmcUserSesionState : RealmObject
    {
        [Preserve]
        public string Username { get; set; }

        [Preserve]
        public string DriverJson { get; set; }

        [Preserve]
        public string PlannedVehicleJson { get; set; }

        [Preserve]
        public string TractorJson { get; set; }

        [Preserve]
        public string TrailerJson { get; set; }

        [Preserve]
        public int GeofenceTrackingStatusId { get; set; }

        /// <summary>
        /// Exposes GeofenceTrackingStatusId as the enum by casting both ways, so an id with no
        /// matching member comes back as an unnamed enum value instead of throwing.
        /// </summary>
        public GeofenceTrackingStatus GeofenceTrackingStatus
        {
            get { return (GeofenceTrackingStatus)GeofenceTrackingStatusId; }
            set { GeofenceTrackingStatusId = (int)value; }
        }

        [Preserve]
        public bool LoggedOnViaDriverCard { get; set; }

        [Preserve]
        public string AvailableJourneysJson { get; set; }
    }

    public class MicroServiceUserSessionState : RealmObject
    {
        [Preserve]
        public string Username { get; set; }

        [Preserve]
        public string UsersFullName { get; set; }

        [Preserve]
        public bool AllOrdersDownloadedFromBackend { get; set; }

        [Preserve]
        public string SiteIds { get; set; }

        [Preserve]
        public string OrderFlowDataJson { get; set; }
    }

    public class VehicleState : RealmObject
    {
        [Preserve]
        public string VehicleId { get; set; }

        [Preserve]
        public string VehicleProfileName { get; set; }

        /// <summary>
        /// Nullable, so each dimension can stay unset (null) rather than being stored as zero.
        /// </summary>
        [Preserve]
        public double? HeightInMetres { get; set; }

        [Preserve]
        public double? WidthInMetres { get; set; }

        [Preserve]
        public double? LengthInMetres { get; set; }

        [Preserve]
        public double? WeightInKg { get; set; }
    }
}

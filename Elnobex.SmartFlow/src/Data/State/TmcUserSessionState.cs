/*
 * Holds the TMC login session. The driver, the vehicles and the available journeys are each stored
 * as JSON strings rather than as objects, next to the geofence tracking status.
 */
using Elnobex.SmartFlow.State;

namespace Elnobex.SmartFlow.Data.State
{
    public class TmcUserSessionState
    {
        public string Username { get; set; }
        public string DriverJson { get; set; }
        public string PlannedVehicleJson { get; set; }
        public string TractorJson { get; set; }
        public string TrailerJson { get; set; }
        public GeofenceTrackingStatus GeofenceTrackingStatus { get; set; }
        public bool LoggedOnViaDriverCard { get; set; }
        public string AvailableJourneysJson { get; set; }
    }
}

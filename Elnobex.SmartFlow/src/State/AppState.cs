/*
 * Holds the app's persisted session state as a Realm object: culture, the current workflow as JSON
 * with its type, haulier, tracking flag and nested session and vehicle states, with enum values
 * stored as integers behind enum-typed wrappers.
 */
using Realms;

namespace Elnobex.SmartFlow.State
{
    public class AppState : RealmObject
    {
        [Preserve]
        public AppState()
        {
            // Creating the nested states here means a freshly constructed AppState starts with all
            // three set.
            TmcUserSesionState = new TmcUserSesionState();
            MicroServiceUserSessionState = new MicroServiceUserSessionState();
            VehicleState = new VehicleState();
        }

        [Preserve]
        public string CurrentCulture { get; set; }

        [Preserve]
        public string CurrentWorkflowJson { get; set; }

        [Preserve]
        public string CurrentWorkflowType { get; set; }

        [Preserve]
        public int StatusId { get; set; }
        /// <summary>
        /// Reads and writes go through StatusId; an integer with no matching member casts to an
        /// unnamed AppStateStatus value rather than failing.
        /// </summary>
        public AppStateStatus Status
        {
            get => (AppStateStatus)StatusId;
            set => StatusId = (int)value;
        }

        [Preserve]
        public int HaulierId { get; set; }

        [Preserve]
        public TmcUserSesionState TmcUserSesionState { get; set; }

        [Preserve]
        public MicroServiceUserSessionState MicroServiceUserSessionState { get; set; }

        [Preserve]
        public VehicleState VehicleState { get; set; }

        [Preserve]
        public bool IsTracking { get; set; }

        /// <summary>
        /// Private backing integer for VehiclePlatformState, which converts the same way as Status.
        /// </summary>
        [Preserve]
        private int VehiclePlatformStateId { get; set; }
        public VehiclePlatform.VehiclePlatformState VehiclePlatformState
        {
            get => (VehiclePlatform.VehiclePlatformState)VehiclePlatformStateId;
            set => VehiclePlatformStateId = (int)value;
        }
    }
}

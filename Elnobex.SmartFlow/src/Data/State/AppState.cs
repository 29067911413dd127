/*
 * Holds the app's saved state as a single Couchbase entity. The constructor fixes Id to AppStateId
 * and derives Key from it, so every new instance points at the same document. The nested session
 * and vehicle state objects are created up front, but VehiclePlatformState is not and starts as
 * null.
 */
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.SmartFlow.State;
using Elnobex.SmartFlow.VehiclePlatform;

namespace Elnobex.SmartFlow.Data.State
{
    public class AppState : EntityBase<AppState>
    {
        public const string AppStateId = "AppState";

        public AppState()
        {
            Id = AppStateId;
            Key = KeyForId(AppStateId);

            TmcUserSessionState = new TmcUserSessionState();
            MicroServiceUserSessionState = new MicroServiceUserSessionState(); 
            VehicleState = new VehicleState();
        }

        public string CurrentCulture { get; set; }
        /// <summary>
        /// The current workflow is held as serialized text, with its type name kept in
        /// CurrentWorkflowType.
        /// </summary>
        public string CurrentWorkflowJson { get; set; }
        public string CurrentWorkflowType { get; set; }
        public int HaulierId { get; set; }
        public AppStateStatus Status { get; set; }
        public TmcUserSessionState TmcUserSessionState { get; set; }
        public MicroServiceUserSessionState MicroServiceUserSessionState { get; set; }
        public VehicleState VehicleState { get; set; }
        public bool IsTracking { get; set; }
        public VehiclePlatformState VehiclePlatformState { get; set; }
        public bool HasAskedForBackgroundLocationPermission { get; set; }
    }
}

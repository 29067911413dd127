/*
 * Moves the app state from Realm into Couchbase as one step of a Realm schema migration, for
 * stores older than a set schema version. It reads the AppState records from the new realm and
 * copies the first one into a new Couchbase AppState, together with its session and vehicle state
 * objects. It saves that object through the Couchbase data service from the service locator, then
 * deletes the AppState and nested state records from the realm. A nested object missing in Realm
 * stays unset on the new state.
 */
using System;
using System.Linq;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Data.State;
using Elnobex.SmartFlow.State;
using Elnobex.SmartFlow.VehiclePlatform;
using Realms;
using AppState = Elnobex.SmartFlow.Data.State.AppState;
using MicroServiceUserSessionState = Elnobex.SmartFlow.Data.State.MicroServiceUserSessionState;
using VehicleState = Elnobex.SmartFlow.Data.State.VehicleState;

namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
        /// <summary>
        /// The migration must still have NewRealm open, since records are both read from it and
        /// removed from it here.
        /// </summary>
        [Obsolete("AppState has moved to Couchbase")]
        static void MigrateAppStateToCouchbase(ulong oldSchemaVersion, Migration migration,
            ILogger logger)
        {
            // Runs only for databases older than the migration version, so a store already on that
            // schema or newer is never migrated twice.
            if (oldSchemaVersion >= MigrateAppStateToCouchbaseVersion)
                return;

            // This start message is logged even when the realm later turns out to hold nothing to
            // migrate.
            logger.LogMessage(LogLevel.Info, "DataMigration - Migrating AppState to couchbase");

            // The service is resolved before the realm is read, so it is obtained even when there
            // is nothing to migrate.
            var dataService = IoC.ServiceLocator.Resolve<ICouchbaseDataService>();

            // Reads through migration.NewRealm, since the records are removed from that same realm
            // once copied.
            var allRealmRecords = RealmGetAll(migration.NewRealm, nameof(AppState));

            // With no records nothing is saved and nothing is removed, so the realm is left as it
            // was.
            if (allRealmRecords == null || !allRealmRecords.Any())
                return;
            
            // Only the first AppState record is carried over; any further records are deleted
            // without being copied.
            var oldAppStateRealm = allRealmRecords.FirstOrDefault();

            // This guards against a null first element, since Any has already confirmed the list
            // is not empty.
            if (oldAppStateRealm == null)
                return;

            // StatusId is cast straight to AppStateStatus, and C# enum casts do not check the
            // value, so an id with no defined member passes through unchanged.
            var newAppState = new AppState
            {
                CurrentCulture = oldAppStateRealm.CurrentCulture,
                CurrentWorkflowJson = oldAppStateRealm.CurrentWorkflowJson,
                CurrentWorkflowType = oldAppStateRealm.CurrentWorkflowType,
                HaulierId = (int)oldAppStateRealm.HaulierId,
                IsTracking = oldAppStateRealm.IsTracking,
                Status = (AppStateStatus)oldAppStateRealm.StatusId,
                VehiclePlatformState = oldAppStateRealm.VehiclePlatformState
            };

            // Move state objects
            if (oldAppStateRealm.MicroServiceUserSessionState != null)
            {
                // This builds the Data.State type named by the alias at the top, not the Realm
                // class of the same name.
                newAppState.MicroServiceUserSessionState = new MicroServiceUserSessionState
                {
                    AllOrdersDownloadedFromBackend = oldAppStateRealm.MicroServiceUserSessionState.AllOrdersDownloadedFromBackend,
                    OrderFlowDataJson = oldAppStateRealm.MicroServiceUserSessionState.OrderFlowDataJson,
                    SiteIds = oldAppStateRealm.MicroServiceUserSessionState.SiteIds,
                    Username = oldAppStateRealm.MicroServiceUserSessionState.Username,
                    UsersFullName = oldAppStateRealm.MicroServiceUserSessionState.UsersFullName
                };
            }

            // The old property keeps the misspelled name TmcUserSesionState; its values go to the
            // correctly spelled TmcUserSessionState.
            if (oldAppStateRealm.TmcUserSesionState != null)
            {
                // GeofenceTrackingStatusId gets the same unchecked enum cast as the app status.
                newAppState.TmcUserSessionState = new TmcUserSessionState
                {
                    AvailableJourneysJson = oldAppStateRealm.TmcUserSesionState.AvailableJourneysJson,
                    DriverJson = oldAppStateRealm.TmcUserSesionState.DriverJson,
                    GeofenceTrackingStatus = (GeofenceTrackingStatus)oldAppStateRealm.TmcUserSesionState.GeofenceTrackingStatusId,
                    LoggedOnViaDriverCard = oldAppStateRealm.TmcUserSesionState.LoggedOnViaDriverCard,
                    PlannedVehicleJson = oldAppStateRealm.TmcUserSesionState.PlannedVehicleJson,
                    TractorJson = oldAppStateRealm.TmcUserSesionState.TractorJson,
                    TrailerJson = oldAppStateRealm.TmcUserSesionState.TrailerJson,
                    Username = oldAppStateRealm.TmcUserSesionState.Username
                };
            }

            // Only the six size, weight and identity fields below are carried over into the new
            // vehicle state.
            if (oldAppStateRealm.VehicleState != null)
            {
                newAppState.VehicleState = new VehicleState
                {
                    HeightInMetres = oldAppStateRealm.VehicleState.HeightInMetres,
                    LengthInMetres = oldAppStateRealm.VehicleState.LengthInMetres,
                    WeightInKg = oldAppStateRealm.VehicleState.WeightInKg,
                    WidthInMetres = oldAppStateRealm.VehicleState.WidthInMetres,
                    VehicleId = oldAppStateRealm.VehicleState.VehicleId,
                    VehicleProfileName = oldAppStateRealm.VehicleState.VehicleProfileName
                };
            }

            // Save app state
            dataService.Save(newAppState);

            // Remove from realm
            RealmRemoveAll(migration.NewRealm, nameof(AppState));
            // The string literal matches the old Realm property spelling "TmcUserSesionState", so
            // nameof cannot be used here; correcting the spelling would leave those records
            // behind.
            RealmRemoveAll(migration.NewRealm, "TmcUserSesionState");
            // Removal happens only after Save returns, so if the save throws, the Realm records
            // stay in place.
            RealmRemoveAll(migration.NewRealm, nameof(MicroServiceUserSessionState));
            // nameof gives the alias names, which here equal the Realm class names that
            // RealmRemoveAll looks up.
            RealmRemoveAll(migration.NewRealm, nameof(VehicleState));

            // Reached only when a record existed; an empty realm returns early without logging a
            // result.
            logger.LogMessage(LogLevel.Info, "DataMigration - Migration of AppState was successful");
        }
    }
}

/*
 * Copies session fields from the first AppState in the old Realm into new nested session objects
 * on the first AppState in the new Realm during a schema migration. It runs only when upgrading
 * from a schema version below 5. It returns quietly if either realm has no AppState.
 */
using Elnobex.Mobile.Logging;
using Realms;
using System.Linq;

namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
		private static void MigrateTmcUserSessionState(ulong oldSchemaVersion, Migration migration, ILogger logger)
		{
			// For example, an old version of 4 proceeds, while 5 or higher skips this step
			// entirely.
			if (oldSchemaVersion >= 5)
			{
				return;
			}

			logger.LogMessage(LogLevel.Debug, "DataMigration - Migrating TmcUserSessionState");

			var oldAppState = RealmGetAll(migration.OldRealm, "AppState");

			if (oldAppState == null || !oldAppState.Any())
			{
				return;
			}

			// Only the first AppState in each realm is read or written; any others are ignored.
			var oldState = oldAppState.FirstOrDefault();

			if (oldState == null)
			{
				return;
			}

			var newAppState = RealmGetAll(migration.NewRealm, "AppState");

			if (newAppState == null || !newAppState.Any())
			{
				return;
			}
			
			var newState = newAppState.FirstOrDefault();

			if (newState == null)
			{
				return;
			}

			// Create new properties and set default values on the AppState instance
			newState.TmcUserSesionState = new State.TmcUserSesionState();
			// The microservice session state is created empty here and none of its fields are
			// filled.
			newState.MicroServiceUserSessionState = new State.MicroServiceUserSessionState();

			// Migrate username and json data for four properties
			newState.TmcUserSesionState.Username = oldState.Username ?? "";
			// Null old values become empty strings, so these new fields are never left null.
			newState.TmcUserSesionState.DriverJson = oldState.DriverJson ?? "";
			newState.TmcUserSesionState.PlannedVehicleJson = oldState.PlannedVehicleJson ?? "";
			newState.TmcUserSesionState.TractorJson = oldState.TractorJson ?? "";
			newState.TmcUserSesionState.TrailerJson = oldState.TrailerJson ?? "";

			// Migrate geofence tracking status, defaulting to 0 when not set
			newState.TmcUserSesionState.GeofenceTrackingStatusId = oldState.GeofenceTrackingStatusId != null ? (int)oldState.GeofenceTrackingStatusId : 0;

			logger.LogMessage(LogLevel.Debug, "DataMigration - Migration of TmcUserSessionState was successful");
		}
    }
}

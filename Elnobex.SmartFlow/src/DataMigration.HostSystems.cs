/*
 * Moves every HostSystem record from the Realm database being migrated into the Couchbase data
 * service, then deletes those Realm records. It runs only when the old schema version is below
 * MigrateHostSystemToCouchbaseVersion. Records are read dynamically from migration.NewRealm,
 * rebuilt field by field as HostSystem objects, and saved one at a time. The Realm copies are
 * removed only after the save loop finishes.
 */
using System;
using System.Linq;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Data;
using Realms;

namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
        [Obsolete("HostSystem has moved to Couchbase")]
        private static void MigrateHostSystemToCouchbase(ulong oldSchemaVersion, Migration migration,
            ILogger logger)
        {
            if (oldSchemaVersion >= MigrateHostSystemToCouchbaseVersion)
            {
                return;
            }

            logger.LogMessage(LogLevel.Warning, $"{nameof(DataMigration)} - Migrating HostSystem to couchbase");

            var database = IoC.ServiceLocator.Resolve<ICouchbaseDataService>();

            // Reads from NewRealm, so records are copied in the migrated schema's shape. A null or
            // empty result ends the method here, without saving, removing or logging success.
            var hostSystems = RealmGetAll(migration.NewRealm, nameof(HostSystem));
            if (hostSystems == null || !hostSystems.Any())
            {
                return;
            }

            logger.LogMessage(LogLevel.Warning,
                $"{nameof(DataMigration)} - Migrating {hostSystems.Count()} HostSystems to couchbase");
            foreach (dynamic hostSystem in hostSystems)
            {
                if (hostSystem == null) continue;
                // The system keeps its id: its service connection, vehicle profiles, task
                // definitions, clauses and preferences are all stored under it.
                var newHostSystem = new HostSystem
                {
                    Id = hostSystem.Id,
                    Name = hostSystem.Name,
                    IsActive = hostSystem.IsActive,
                    WorkflowId = hostSystem.WorkflowId,
                    WorkflowVersion = hostSystem.WorkflowVersion,
                    ConfigurationVersion = hostSystem.ConfigurationVersion,
                    Capabilities = MigrateRealmString2ListToStringList(hostSystem.Capabilities),
                    CapabilitiesVersion = hostSystem.CapabilitiesVersion,
                    VehicleProfilesVersion = hostSystem.VehicleProfilesVersion,
                    TaskDefinitionsVersion = hostSystem.TaskDefinitionsVersion,
                    ClauseCodeVersion = hostSystem.ClauseCodeVersion,
                    TmcBaseUrl = hostSystem.TmcBaseUrl
                };
                // Each record is saved separately. If a save throws, the method exits before the
                // removal below, so the Realm records stay in place.
                database.Save(newHostSystem);
            }


            // This runs after the loop so Realm data is dropped only once every non-null record
            // has been passed to Couchbase.
            RealmRemoveAll(migration.NewRealm, nameof(HostSystem));

            logger.LogMessage(LogLevel.Warning,
                $"{nameof(DataMigration)} - Migration of HostSystem was successful");
        }
    }
}

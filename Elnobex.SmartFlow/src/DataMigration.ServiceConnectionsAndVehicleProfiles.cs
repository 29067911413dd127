/*
 * Three Realm schema-migration steps, each skipped when the old schema version is already at or
 * past its own threshold constant. The first sets a flag on every task definition in the new
 * realm. The other two read legacy host-system records from the new realm and build documents that
 * keep the host system's id and take a key derived from it. They save these documents through a
 * Couchbase data service taken from the service locator. The vehicle-profile step then removes the
 * vehicle-profile objects from the realm by type name, after all documents are saved.
 */
namespace Elnobex.SmartFlow
{
    using System.Linq;
    using Elnobex.Mobile.Core.Data.Couchbase;
    using Elnobex.Mobile.IocContainer;
    using Elnobex.Mobile.Logging;
    using Elnobex.SmartFlow.Data;
    using Elnobex.SmartFlow.Data.Tmc;
    using Realms;
    using Entities = Elnobex.SmartFlow.Data.SmartFlow;

    public static partial class DataMigration
    {
        private static void MigrateCombinedActivities(ulong oldSchemaVersion, Migration migration, ILogger logger)
        {
            // A version equal to the threshold counts as already migrated. With a threshold of 5,
            // an old version of 5 returns at once and an old version of 4 runs the step.
            if (oldSchemaVersion >= MigrateCombinedActivitiesVersion)
            {
                return;
            }

            logger.LogMessage(LogLevel.Information, "DataMigration - Migrating CombineActivities");

            // Objects are read from NewRealm, so the changes land in the upgraded schema that this
            // migration is building.
            var taskDefinitions = migration.NewRealm.All<Entities.TaskDefinition>();
            if (taskDefinitions != null)
            {
                foreach (var taskDefinition in taskDefinitions)
                {
                    if (taskDefinition != null)
                    {
                        // Every existing task definition gets an explicit false, whatever value it
                        // held before.
                        taskDefinition.CombineActivities = false;
                    }
                }
            }

            logger.LogMessage(LogLevel.Information, "DataMigration - Migration of CombineActivities was successful");
        }

        [System.Obsolete("ServiceConnection has moved to Couchbase")]
        private static void MigrateServiceConnectionToCouchbase(ulong oldSchemaVersion, Migration migration, ILogger logger)
        {
            if (oldSchemaVersion >= MigrateServiceConnectionToCouchbaseVersion)
            {
                return;
            }

            logger.LogMessage(LogLevel.Information, "DataMigration - Migrating ServiceConnection to couchbase");

            // The Couchbase service is looked up while the migration runs, so its registration has
            // to be available before the realm is opened with this migration.
            var couchbaseDataService = IoC.ServiceLocator.Resolve<ICouchbaseDataService>();

            var hostSystems = migration.NewRealm.All<Data.Legacy.HostSystem>();

            // On a null result this returns without logging the success message.
            if (hostSystems == null)
            {
                return;
            }

            // Count() runs the query an extra time just for this log line.
            logger.LogMessage(LogLevel.Information, $"{nameof(DataMigration)} - Migrating {hostSystems.Count()} ServiceConnections to couchbase");

            foreach (var sys in hostSystems)
            {
                // TmcBaseUrl comes from Connection, while the document's fields come from
                // ServiceConnection. Both navigation properties are dereferenced, so a null one
                // throws here.
                sys.TmcBaseUrl = sys.Connection.BaseAPIURI;
                // The document reuses the host system's Id, and its Key comes from KeyForId. A
                // later lookup by host-system id can therefore find it.
                var serviceConnection = new ServiceConnection
                {
                    Id = sys.Id,
                    Key = ServiceConnection.KeyForId(sys.Id),
                    Name = sys.ServiceConnection.Name,
                    Environment = sys.ServiceConnection.Environment,
                    BaseAPIURI = sys.ServiceConnection.BaseAPIURI,
                    SSOClientId = sys.ServiceConnection.SSOClientId,
                    SSOSecret = sys.ServiceConnection.SSOSecret,
                    SSOBaseURI = sys.ServiceConnection.SSOBaseURI,
                    SSOScopes = sys.ServiceConnection.SSOScopes,
                    SSORedirectURILoggedIn = sys.ServiceConnection.SSORedirectURILoggedIn,
                    SSORedirectURILoggedOut = sys.ServiceConnection.SSORedirectURILoggedOut,
                    ReplicationUri = sys.ServiceConnection.ReplicationUri,
                };
                // One document is saved per host system inside the loop. If Save throws, the
                // systems after it are not saved.
                couchbaseDataService.Save(serviceConnection);
            }

            logger.LogMessage(LogLevel.Information, "DataMigration - Migration of ServiceConnection was successful");
        }

        [System.Obsolete("VehicleProfiles have moved to Couchbase")]
        private static void MigrateVehicleProfilesToCouchbase(ulong oldSchemaVersion, Migration migration, ILogger logger)
        {
            if (oldSchemaVersion >= MigrateVehicleProfilesToCouchbaseVersion)
            {
                return;
            }

            logger.LogMessage(LogLevel.Information, "DataMigration - Migrating VehicleProfile to couchbase");

            var couchbaseDataService = IoC.ServiceLocator.Resolve<ICouchbaseDataService>();

            var hostSystems = migration.NewRealm.All<Data.Legacy.HostSystem>();

            if (hostSystems == null)
            {
                return;
            }

            foreach (var sys in hostSystems)
            {
                // The realm record's version marker is cleared to an empty string.
                sys.VehicleProfilesVersion = string.Empty;
                // One document is built per host system to hold all of that system's profiles. A
                // system with no profiles still gets a document, with an empty list.
                var vehicleProfiles = new VehicleProfiles
                {
                    Id = sys.Id,
                    Key = VehicleProfiles.KeyForId(sys.Id),
                    Profiles = new System.Collections.Generic.List<VehicleProfile>(),
                };
                foreach (var v in sys.VehicleProfiles)
                {
                    // Each profile is copied field by field into a new object inside the
                    // document's list.
                    vehicleProfiles.Profiles.Add(new VehicleProfile
                    {
                        Name = v.Name,
                        IsTrailer = v.IsTrailer,
                        MaxAxleLoadInKg = v.MaxAxleLoadInKg,
                        WeightInKg = v.WeightInKg,
                        MaxLadenWeightInKg = v.MaxLadenWeightInKg,
                        PayloadUom = v.PayloadUom,
                        PayloadValue = v.PayloadValue,
                        IsSecureDoors = v.IsSecureDoors,
                        HeightInMetres = v.HeightInMetres,
                        WidthInMetres = v.WidthInMetres,
                        LengthInMetres = v.LengthInMetres,
                    });
                }

                logger.LogMessage(LogLevel.Information, $"{nameof(DataMigration)} - Migrating {vehicleProfiles.Profiles.Count} VehicleProfiles to couchbase for system - {sys.Id}");
                couchbaseDataService.Save(vehicleProfiles);
            }

            // Removal happens only after every system's profiles have been read and saved.
            // Deleting earlier would leave nothing to copy.
            RealmRemoveAll(migration.NewRealm, nameof(VehicleProfile));

            logger.LogMessage(LogLevel.Information, "DataMigration - Migration of VehicleProfile was successful");
        }
    }
}

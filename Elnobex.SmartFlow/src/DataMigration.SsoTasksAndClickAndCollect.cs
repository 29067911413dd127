using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.SSO.Model;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Realms;
using TaskLocation = Elnobex.SmartFlow.Data.Tmc.TaskLocation;
using HostSystem = Elnobex.SmartFlow.Data.Legacy.HostSystem;

namespace Elnobex.SmartFlow
{
    /// <summary>
    /// Data migration.
    /// Note: migration is only with objects saved in Realm.  If realm is not going to be abandoned, and a change to one of the realm persisted objects is required,
    /// then it has been a requirement to migrate any changes.  With objects going to Couchbase, it has been decided that there is no reason to specifically 
    /// migrate any data if the object has changed, as it will not cause the app to crash.  So when objects that have been realm persisted are being
    /// moved to Couchbase ensure that there are no objects that have been amended between the last official release of the App and the AfterVersion13 build
    /// or this will require an addition migration method to deal with those amends.
    /// </summary>
    public static partial class DataMigration
    {
        private static class Log
        {
            public const string SfDataMigration = nameof(DataMigration);
        }

        [System.Obsolete("SSO has moved to Couchbase")]
        private static void MigrateSsoToCouchbase(ulong oldSchemaVersion, Migration migration, ILogger logger)
        {
            // Schemas at or above the cut-off already keep SSO in Couchbase, so this step runs
            // only on an older database.
            if (oldSchemaVersion >= MigrateSsoToCouchbaseVersion)
            {
                return;
            }

            logger.LogMessage(LogLevel.Status, $@"{Log.SfDataMigration} - Migrating SSO to couchbase");

            // The Couchbase service is resolved only after the version check, so databases that
            // need no migration never touch it.
            var couchbaseDataService = IoC.ServiceLocator.Resolve<ICouchbaseDataService>();

            var objects = RealmGetAll(migration.NewRealm, "SsoAuthTokensState");

            // An empty store means there are no tokens to carry over, and the early return also
            // skips the removal and the success log.
            if (objects == null || !objects.Any())
            {
                return;
            }

            // The first row is the only one migrated; any further SsoAuthTokensState rows are
            // discarded by the removal below.
            var ssoAuthTokensState = objects.FirstOrDefault();

            if (ssoAuthTokensState == null)
            {
                return;
            }

            var ssoObject = new SsoAuthTokensState
            {
                IdentityToken = ssoAuthTokensState.IdentityToken,
                AccessToken = ssoAuthTokensState.AccessToken,
                RefreshToken = ssoAuthTokensState.RefreshToken
            };

            // Claims are copied into new SsoClaim objects so the saved document holds only plain
            // values, not live Realm objects.
            foreach (var claim in ssoAuthTokensState.Claims)
            {
                ssoObject.Claims.Add(
                    new SsoClaim
                    {
                        Type = claim.Type,
                        Value = claim.Value
                    }
                );
            }

            couchbaseDataService.Save(ssoObject);

            // Realm rows are removed only after the Couchbase save returns, so a failure in Save
            // leaves the old tokens in place and nothing is lost.
            RealmRemoveAll(migration.NewRealm, "SsoAuthTokensState");

            // Claims are cleared separately because removing the token state does not remove the
            // SsoClaim rows it referred to.
            RealmRemoveAll(migration.NewRealm, "SsoClaim");

            logger.LogMessage(LogLevel.Status, $@"{Log.SfDataMigration} - Migration of SSO was successful");
        }

        [System.Obsolete("TaskDefinition have moved to Couchbase")]
        private static void MigrateTaskDefinitionsToCouchbase(ulong oldSchemaVersion, Migration migration, ILogger logger)
        {
            if (oldSchemaVersion >= MigrateTaskDefinitionsToCouchbaseVersion)
            {
                return;
            }

            logger.LogMessage(LogLevel.Status, $@"{Log.SfDataMigration} - Migrating TaskDefinitions to couchbase");

            var couchbaseDataService = IoC.ServiceLocator.Resolve<ICouchbaseDataService>();

            // The Realm TaskDefinitions are embedded under the HostSystem so all TaskDefinition & TaskLocation entries are also deleted.
            // Keeping this should ensure that a new version of the App being installed on a device won't crash due to a TaskLocation not
            // over 50000 chars issue.

            var objects = migration.NewRealm.All<HostSystem>();
            if (objects == null)
            {
                return;
            }

            foreach (var hostSystem in objects)
            {
                // Allow a refresh of the TaskDefinitions (which is keyed to the host system) from the mobile gateway - to allow full coverage of all data points.
                hostSystem.TaskDefinitionsVersion = string.Empty;

                // This is a bit messy from wp a basic .Map()
                var taskDefinitions = new TaskDefinitions
                {
                    Id = hostSystem.Id,
                    Key = TaskDefinitions.KeyForId(hostSystem.Id),
                    Definitions = new System.Collections.Generic.List<Data.Tmc.TaskDefinition>()
                };

                foreach (var taskDefinition in hostSystem.TaskDefinitions)
                {
                    taskDefinitions.Definitions.Add(
                        new Data.Tmc.TaskDefinition
                        {
                            TimeClassification = taskDefinition.TimeClassification,
                            StartOfShift = MigrateTaskLocation(taskDefinition.StartOfShift),
                            OnShiftNonJourney = MigrateTaskLocation(taskDefinition.OnShiftNonJourney),
                            StartOfJourney = MigrateTaskLocation(taskDefinition.StartOfJourney),
                            BetweenSites = MigrateTaskLocation(taskDefinition.BetweenSites),
                            OnSite = MigrateTaskLocation(taskDefinition.OnSite),
                            EndOfJourney = MigrateTaskLocation(taskDefinition.EndOfJourney),
                            EndOfShift = MigrateTaskLocation(taskDefinition.EndOfShift),
                            StartOfVehicleUsage = MigrateTaskLocation(taskDefinition.StartOfVehicleUsage),
                            OnConsignment = MigrateTaskLocation(taskDefinition.OnConsignment),
                            RecordAgainstVehicle = taskDefinition.RecordAgainstVehicle,
                            VehicleCheck = taskDefinition.VehicleCheck,
                            CaptureSignature = taskDefinition.CaptureSignature,
                            IncludeInOnSiteSummary = taskDefinition.IncludeInOnSiteSummary,
                            VehicleCheckExpiryTimeInHours = taskDefinition.VehicleCheckExpiryTimeInHours,
                            VehicleCheckDriverDependant = taskDefinition.VehicleCheckDriverDependant,
                            Id = taskDefinition.Id,
                            Name = taskDefinition.Name,
                            CombineActivities = taskDefinition.CombineActivities,
                            Activities = MigrateActivityDefinitions(taskDefinition.Activities)
                        }
                        );
                }

                // The count is logged per host system, so a system with no definitions still logs
                // zero and saves an empty list.
                logger.LogMessage(LogLevel.Status, $"{Log.SfDataMigration} - Migrating {taskDefinitions.Definitions.Count} TaskDefinitions to couchbase for system - {hostSystem.Id}");

                couchbaseDataService.Save(taskDefinitions);
            }

            // Child types are removed before TaskDefinition and after every host system has been
            // saved, so the copy above always reads intact Realm data.
            RealmRemoveAll(migration.NewRealm, "TaskLocation");

            RealmRemoveAll(migration.NewRealm, "FailOrPass");

            RealmRemoveAll(migration.NewRealm, "ActivityDefinition");

            RealmRemoveAll(migration.NewRealm, "TaskDefinition");

            logger.LogMessage(LogLevel.Status, $@"{Log.SfDataMigration} - Migration of TaskDefinitions was successful");
        }

        [System.Obsolete("ClickAndCollect objects have moved to Couchbase")]
        private static void MigrateClickAndCollectObjectsToCouchbase(ulong oldSchemaVersion, Migration migration, ILogger logger)
        {
            // Unlike the other two steps, the cut-off here is the literal schema version 34 rather
            // than a named constant; schemas at 34 or above skip this step.
            if (oldSchemaVersion >= 34)
            {
                return;
            }

            logger.LogMessage(LogLevel.Status, $@"{Log.SfDataMigration} - Migrating ClickAndCollect to couchbase");

            var couchbaseDataService = IoC.ServiceLocator.Resolve<ICouchbaseDataService>();

            // The three parts run in this order within the same migration, each saving to
            // Couchbase through the one resolved data service.
            MigrateInactivityStateToCouchbase(migration, couchbaseDataService);
            MigrateReasonCodeToCouchbase(migration, couchbaseDataService);
            MigrateOrdersToCouchbase(migration, couchbaseDataService);

            logger.LogMessage(LogLevel.Status, $@"{Log.SfDataMigration} - Migration of ClickAndCollect was successful");
        }
    }
}

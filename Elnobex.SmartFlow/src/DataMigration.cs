/*
 * Runs the Realm schema migration. Execute takes the migration context and the schema version the
 * stored data was written with. It calls each upgrade step in a fixed order, passing both values
 * and a resolved logger. MigrateAuthToken does nothing when the old version has already reached
 * its threshold, so it acts only on older data. Any failure is logged as fatal and surfaces as a
 * DataMigrationException carrying both the existing and the target schema versions.
 */
namespace Elnobex.SmartFlow
{
    using Exceptions;
    using Elnobex.Mobile.Logging;
    using Mobile.IocContainer;
    using Realms;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    [ExcludeFromCodeCoverage]
    public static partial class DataMigration
    {
        /// <summary>
        /// Execute stamps this version onto any DataMigrationException as the target schema
        /// version.
        /// </summary>
        public const ulong SchemaVersion = 34;

        /// <summary>
        /// Version thresholds compared against the old schema version. For example, old version 2
        /// is below 3, so MigrateAuthToken runs, while old version 3 or later skips it.
        /// </summary>
        private const ulong MigrateAuthTokenVersion = 3;
        private const ulong MigrateTmcUserSessionVersion = 5;
        private const ulong MigrateTmcConfigurationVersion = 6;
        private const ulong MigrateRealmStringsVersion = 10;
        private const ulong MigrateAppCultureVersion = 14;
        private const ulong MigrateHostSystemConnectionsVersion = 15;
        private const ulong MigrateCombinedActivitiesVersion = 18;
        private const ulong MigrateServiceConnectionToCouchbaseVersion = 25;
        private const ulong MigrateVehicleProfilesToCouchbaseVersion = 26;
        private const ulong MigrateAppStateToCouchbaseVersion = 27;
        private const ulong MigrateNotificationToCouchbaseVersion = 28;
        private const ulong MigrateSsoToCouchbaseVersion = 29;
        private const ulong MigrateTaskDefinitionsToCouchbaseVersion = 30;
        private const ulong MigrateClauseCodesToCouchbaseVersion = 31;
        private const ulong MigrateHostSystemToCouchbaseVersion = 32;
        private const ulong MigrateRmqMessagesToCouchbaseVersion = 33;
        private const ulong MigrateClickAndCollectObjectsToCouchbaseVersion = 34;

        public static void Execute(Migration migration, ulong oldSchemaVersion)
        {
            var logger = IoC.ServiceLocator.Resolve<ILogger>();

            try
            {
                // The steps run one after another, and an exception from any step stops the
                // remaining ones and goes to the handlers below.
                MigrateAuthToken(oldSchemaVersion, migration, logger);
                MigrateTmcUserSessionState(oldSchemaVersion, migration, logger);
                MigrateTmcConfiguration(oldSchemaVersion, migration, logger);
                MigrateRealmStringsInActivityDefinition(oldSchemaVersion, migration, logger);
                MigrateRealmStringsInClauseCode(oldSchemaVersion, migration, logger);
                MigrateRealmStringsInHostSystem(oldSchemaVersion, migration, logger);
                MigrateAppCulture(oldSchemaVersion, migration, logger);
                MigrateHostSystemConnections(oldSchemaVersion, migration, logger);
                MigrateCombinedActivities(oldSchemaVersion, migration, logger);
                MigrateServiceConnectionToCouchbase(oldSchemaVersion, migration, logger);
                MigrateVehicleProfilesToCouchbase(oldSchemaVersion, migration, logger);
                MigrateAppStateToCouchbase(oldSchemaVersion, migration, logger);
                MigrateNotificationToCouchbase(oldSchemaVersion, migration, logger);
                MigrateSsoToCouchbase(oldSchemaVersion, migration, logger);
                MigrateTaskDefinitionsToCouchbase(oldSchemaVersion, migration, logger);
                MigrateClausesToCouchbase(oldSchemaVersion, migration, logger);
                MigrateHostSystemToCouchbase(oldSchemaVersion, migration, logger);
                MigrateRmqMessagesToCouchbase(oldSchemaVersion, migration, logger);
                MigrateClickAndCollectObjectsToCouchbase(oldSchemaVersion, migration, logger);
            }
            catch (DataMigrationException ex)
            {
                // A DataMigrationException from a step gets both versions filled in and is
                // rethrown with a bare throw, which keeps its original stack trace.
                ex.TargetSchemaVersion = SchemaVersion;
                ex.ExistingSchemaVersion = oldSchemaVersion;

                logger.LogException(LogLevel.Fatal, ex);
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is wrapped as the inner exception, so a caller of Execute
                // only ever sees DataMigrationException.
                var dataMigrationException = new DataMigrationException(
                    "An unexpected error occurred during Realm migration, see the inner exception for more details.",
                    ex, oldSchemaVersion, SchemaVersion);

                logger.LogException(LogLevel.Fatal, ex);
                throw dataMigrationException;
            }
        }

        private static void MigrateAuthToken(ulong oldSchemaVersion, Migration migration, ILogger logger)
        {
            const string authTokenKey = "TmcAuthToken";
            const string appState = "AppState";

            // Data written at or after MigrateAuthTokenVersion is left alone, so running this on
            // already upgraded data has no effect.
            if (oldSchemaVersion >= MigrateAuthTokenVersion)
                return;

            logger.LogMessage(LogLevel.Information, "DataMigration - Migrating AuthTokens");

            // AppState objects are read from the old Realm, and a null or empty result means there
            // is nothing to move.
            var appStateOld = RealmGetAll(migration.OldRealm, appState);
            if (appStateOld == null || !appStateOld.Any())
                return;

            // Only the first AppState object is used, and any others are ignored.
            var oldAppState = appStateOld.FirstOrDefault();
            if (oldAppState == null)
                return;

            // The property is read through dynamic, so the name AuthToken is resolved at runtime
            // rather than checked by the compiler.
            var tokenValue = ((dynamic)oldAppState).AuthToken;
            if (string.IsNullOrEmpty(tokenValue))
                return;

            // The token goes into the platform secure storage under the TmcAuthToken key, and a
            // null or empty token is never written.
            Xamarin.Essentials.SecureStorage.SetAsync(authTokenKey, tokenValue);
            logger.LogMessage(LogLevel.Information, "DataMigration - Migration of AuthTokens was successful");
        }
    }
}

/*
 * Copies clause codes from Realm into Couchbase during a Realm schema migration, then deletes them
 * from Realm, unless the old schema version is already at or past the migration threshold. Each
 * HostSystem object yields one Clauses document, built from the codes that
 * MigrateClauseToCouchbase converts, and saved under that system's key.
 */
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.IocContainer;
using Elnobex.SmartFlow.Data.Tmc;
using Realms;
using System;

namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
        /// <summary>
        /// Migrate ClauseCodes from Realm to a document in Couchbase.
        /// </summary>
        [Obsolete("Clause codes have moved to Couchbase")]
        private static void MigrateClausesToCouchbase(ulong oldSchemaVersion, Migration migration, ILogger logger)
        {
            // Return if we have already migrated Clause Codes
            if (oldSchemaVersion >= MigrateClauseCodesToCouchbaseVersion)
                return;

            logger.LogMessage(LogLevel.Information, "DataMigration - Migrating ClauseCodes to couchbase");
            var couchbaseDataService = IoC.ServiceLocator.Resolve<ICouchbaseDataService>();

            // Objects are looked up by class name, so this depends on the new realm still having a
            // HostSystem class.
            var systems = migration.NewRealm.All("HostSystem");
            if (systems == null)
                return;
            foreach (var system in systems)
            {
                var systemClause = new Clauses
                {
                    Id = system.Id,
                    Key = Clauses.KeyForId(system.Id)
                };
                // get Clause from realm and migrate to couchbase
                foreach (var code in system.ClauseCodes)
                {
                    // Each Realm clause code becomes one entry, so the logged count matches the
                    // Realm collection size.
                    systemClause.Codes.Add(MigrateClauseToCouchbase(code));
                }
                logger.LogMessage(LogLevel.Information, $"DataMigration - Migrating {systemClause.Codes.Count} ClauseCodes to couchbase for system - {system.Id}");
                couchbaseDataService.Save(systemClause);
            }
            // remove old data
            migration.NewRealm.RemoveAll("ClauseCode");
            // Deletion runs only after every system's document is saved, so the Realm data stays
            // until the copy finishes.
            migration.NewRealm.RemoveAll("SubClause");
            migration.NewRealm.RemoveAll("ClauseGroup");
            logger.LogMessage(LogLevel.Information, "DataMigration - Migration of ClauseCodes was successful");
        }
    }
}

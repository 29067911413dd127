/*
 * Copies and resets data while a Realm database moves to a newer schema, as three steps that each
 * run only when the old schema version is below their own version constant. The first two read
 * string lists from untyped old-realm objects and append them to the matching typed objects in the
 * new realm, pairing objects by position. The third sets a fixed culture on every app state
 * object. Each step logs before starting and after finishing.
 */
using System.Linq;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.State;
using Realms;
using HostSystem = Elnobex.SmartFlow.Data.Legacy.HostSystem;

namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
        private static void MigrateRealmStringsInClauseCode(ulong oldSchemaVersion, Migration migration, ILogger logger)
        {
            // Databases already at or past this version skip the step, so running it again on an
            // upgraded database changes nothing.
            if (oldSchemaVersion >= MigrateRealmStringsVersion)
                return;

            logger.LogMessage(LogLevel.Info, "DataMigration - Migrating RealmStrings In ClauseCode");

            var oldAll = RealmGetAll(migration.OldRealm, "ClauseCode");
            // With no old objects the step returns early, so the success message is not logged.
            if (oldAll == null || !oldAll.Any())
                return;

            var newAll = migration.NewRealm.All<ClauseCode>();
            if (newAll == null)
                return;

            // Old and new objects are paired by index, so the i-th old object's strings go to the
            // i-th new object.
            int count = oldAll.Count();
            for (var i = 0; i < count; i++)
            {
                var oldItem = oldAll.ElementAt(i);
                var newItem = newAll.ElementAt(i);

                var oldGroups = oldItem.Groups.GetEnumerator();
                while (oldGroups.MoveNext())
                {
                    // Each old value is wrapped in a new RealmString2 and appended, keeping any
                    // entries the new list already holds.
                    newItem.Groups.Add(new RealmString2 { Value = oldGroups.Current.Value });
                }
            }

            logger.LogMessage(LogLevel.Info, "DataMigration - Migration of RealmStrings in ClauseCode was successful");
        }

        private static void MigrateRealmStringsInHostSystem(ulong oldSchemaVersion, Migration migration, ILogger logger)
        {
            if (oldSchemaVersion >= MigrateRealmStringsVersion)
                return;

            logger.LogMessage(LogLevel.Info, "DataMigration - Migrating RealmStrings In HostSystem");

            var oldAll = RealmGetAll(migration.OldRealm, "HostSystem");
            if (oldAll == null || !oldAll.Any())
                return;

            var newAll = migration.NewRealm.All<HostSystem>();
            if (newAll == null)
                return;

            int count = oldAll.Count();
            for (var i = 0; i < count; i++)
            {
                var oldItem = oldAll.ElementAt(i);
                var newItem = newAll.ElementAt(i);

                // Same per-index copy as the group migration, applied to the capabilities list.
                var oldCapabilities = oldItem.Capabilities.GetEnumerator();
                while (oldCapabilities.MoveNext())
                {
                    newItem.Capabilities.Add(new RealmString2 { Value = oldCapabilities.Current.Value });
                }
            }

            logger.LogMessage(LogLevel.Info, "DataMigration - Migration of RealmStrings in HostSystem was successful");
        }

        private static void MigrateAppCulture(ulong oldSchemaVersion, Migration migration, ILogger logger)
        {
            if (oldSchemaVersion >= MigrateAppCultureVersion)
                return;

            logger.LogMessage(LogLevel.Info, "DataMigration - Migrating AppCulture");

            var newAll = migration.NewRealm.All<AppState>();
            if (newAll == null)
                return;

            // Null entries are skipped, and every other app state gets the same culture whatever
            // it held before.
            foreach (var item in newAll)
            {
                if (item == null)
                    continue;

                item.CurrentCulture = "en-GB";
            }

            logger.LogMessage(LogLevel.Info, "DataMigration - Migration of AppCulture was successful");
        }
    }
}

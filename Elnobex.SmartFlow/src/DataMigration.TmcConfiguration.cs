using System;
using System.Linq;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.SmartFlow;
using Realms;
using Xamarin.Essentials;
using ActivityDefinition = Elnobex.SmartFlow.Data.SmartFlow.ActivityDefinition;

namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
        #region 2200 Release

        /// <summary>
        /// Runs only when upgrading from a schema below 6; newer databases already hold these
        /// settings in preferences and return before anything is logged.
        /// </summary>
        static void MigrateTmcConfiguration(ulong oldSchemaVersion,
            Migration migration,
            ILogger logger)
        {
            #region Checks

            // Only migrate for old DB's, for the first run
            if (oldSchemaVersion >= 6) return;

            // We need to initialise some code
            logger.LogMessage(LogLevel.Debug,
                "DataMigration - Migrating Tmc Configuration");

            // Find the old host systems
            var hostSystems = migration.OldRealm
                .RealmGetAll("HostSystem");

            // If we have none, we have a problem, pretty catastrophic
            if (hostSystems == null ||
                !hostSystems.Any())
                return;

            #endregion

            #region Initialise

            // Get the count
            var hostSystemCount = hostSystems.Count();
            // ElementAt is called on each pass, so hosts are fetched by index rather than
            // enumerated once.
            for (var i = 0; i < hostSystemCount; i++)
            {
                // Find the Records
                var hostSystem = hostSystems.ElementAt(i);

                // Work out what the name should be with a Tmc Prefix
                var sharedName = $"{"Tmc."}{hostSystem.Id}";

                // Get the configuration
                var configurationEnumerator = hostSystem.Configuration.GetEnumerator();

                #endregion

                #region Migrate

                // Each property becomes a preference in the file named after its host, so two
                // hosts with the same property name never overwrite each other; a repeated name
                // within one host keeps its last value.
                while (configurationEnumerator.MoveNext())
                {
                    // Find the record
                    var newConfiguration = configurationEnumerator.Current;

                    // Set the Value
                    Preferences.Set(newConfiguration.PropertyName,
                        newConfiguration.PropertyValue,
                        sharedName);
                }

                #endregion
            }

            // Also logged when a host has no configuration entries, since an empty enumerator
            // simply writes nothing.
            logger.LogMessage(LogLevel.Debug,
                "DataMigration - Migration of Tmc Configuration was successful");
        }

        /// <summary>
        /// Skips databases already at or above MigrateRealmStringsVersion; an old realm with no
        /// activity definitions leaves the new records untouched.
        /// </summary>
        static void MigrateRealmStringsInActivityDefinition(ulong oldSchemaVersion,
            Migration migration,
            ILogger logger)
        {
            // Only migrate for old DB's
            if (oldSchemaVersion >= MigrateRealmStringsVersion) return;

            // We need to initialise some code
            logger.LogMessage(LogLevel.Debug,
                "DataMigration - Migrating RealmStrings In ActivityDefinition");

            // Find the old records
            var oldActivityDefinitions = migration.OldRealm.RealmGetAll("ActivityDefinition");

            // If we have none, we don't really have a problem, nothing to migrate
            if (oldActivityDefinitions == null ||
                !oldActivityDefinitions.Any())
                return;

            // Find the new records
            var newActivityDefinitions = migration.NewRealm.All<ActivityDefinition>();

            // If we have no new records, well we have a problem, nothing to migrate into
            if (newActivityDefinitions == null)
                return;

            // Get the count
            var activityDefinitionCount = oldActivityDefinitions.Count();
            // The loop count comes from the old records only.
            for (var i = 0; i < activityDefinitionCount; i++)
            {
                // Find the Records
                var oldActivityDefinition = oldActivityDefinitions.ElementAt(i);
                // Pairs old and new records by position, so this relies on both queries returning
                // activity definitions in the same order; the new query is never counted, so a
                // shorter new list makes ElementAt throw.
                var newActivityDefinition = newActivityDefinitions.ElementAt(i);

                #region List<RealmString> DropDownListItems

                // Get the enumerator
                var dropDownListItemsEnumerator = oldActivityDefinition.DropDownListItems.GetEnumerator();
                // Items are appended, not replaced, so running this twice on the same new record
                // would duplicate every entry.
                while (dropDownListItemsEnumerator.MoveNext())
                {
                    // Find the object
                    var dropDownListItem = dropDownListItemsEnumerator.Current;

                    // Set the Value
                    newActivityDefinition.DropDownListItems.Add(new RealmString2 { Value = dropDownListItem.Value });
                }

                #endregion

                #region List<RealmString> VehicleProfiles

                // Get the enumerator
                var vehicleProfilesEnumerator = oldActivityDefinition.VehicleProfiles.GetEnumerator();
                // Vehicle profiles are copied in the same order as the old list, one RealmString2
                // per value.
                while (vehicleProfilesEnumerator.MoveNext())
                {
                    // Find the object
                    var vehicleProfile = vehicleProfilesEnumerator.Current;

                    // Set the Value
                    newActivityDefinition.VehicleProfiles.Add(new RealmString2 { Value = vehicleProfile.Value });
                }

                #endregion
            }

            // Not reached when either early return fires, so a missing log line means nothing was
            // copied.
            logger.LogMessage(LogLevel.Debug,
                "DataMigration - Migration of RealmStrings in ActivityDefinition was successful");
        }
        #endregion
    }
}

/*
 * These helpers in the static DataMigration class copy old Realm-shaped records into new objects.
 * Contact numbers, task locations, activity definitions and fail-or-pass settings are converted in
 * memory and handed back to the caller. Reason codes and inactivity states are read from the
 * migration's new realm, saved through the Couchbase data service, and then removed from that
 * realm. Each of the two Couchbase moves returns early when the realm holds nothing of its type,
 * so no removal happens unless records were read first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.InactivityService;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Realms;
using ActivityDefinition = Elnobex.SmartFlow.Data.Tmc.ActivityDefinition;
using FailOrPass = Elnobex.SmartFlow.Data.Tmc.FailOrPass;
using TaskLocation = Elnobex.SmartFlow.Data.Tmc.TaskLocation;

namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
        /// <summary>
        /// The parameter is dynamic, so any enumerable whose items expose Number and Type works
        /// here. Null entries are skipped, so two non-null numbers among three entries give a list
        /// of two.
        /// </summary>
        private static List<ContactNumber> MigrateContactNumbers(dynamic oldContactNumbers)
        {
            // Initialise the destination to avoid any null-refs
            var newContactNumbers = new List<ContactNumber>();

            // If the source is null then just bail out
            if (oldContactNumbers == null)
            {
                return newContactNumbers;
            }

            // Otherwise begin copying the values over
            foreach (var oldContactNumber in oldContactNumbers)
            {
                if (oldContactNumber != null)
                {
                    newContactNumbers.Add(new ContactNumber
                    {
                        Number = oldContactNumber.Number,
                        Type = oldContactNumber.Type
                    });
                }
            }

            return newContactNumbers;
        }

        private static void MigrateReasonCodeToCouchbase(Migration migration, ICouchbaseDataService couchbaseDataService)
        {
            // The records are read from NewRealm by class name as dynamic objects. The
            // null-or-empty check means an empty realm causes no Couchbase writes and no removal.
            var existingReasonCode = RealmGetAll(migration.NewRealm, nameof(ReasonCode));
            if (existingReasonCode == null || !existingReasonCode.Any())
            {
                return;
            }

            foreach (dynamic old in existingReasonCode)
            {
                if (old != null)
                {
                    var reasonCode = new ReasonCode
                    {
                        Code = old.Code,
                        Description = old.Description
                    };

                    // Each non-null record is saved on its own, and only Code and Description are
                    // carried over.
                    couchbaseDataService.Save(reasonCode);
                }
            }

            // The removal runs only after the loop, so the realm copies are cleared once every
            // save has been issued. If any Save throws, this line is never reached and the realm
            // data stays.
            RealmRemoveAll(migration.NewRealm, nameof(ReasonCode));
        }

        private static void MigrateInactivityStateToCouchbase(Migration migration,
            ICouchbaseDataService couchbaseDataService)
        {
            var existingInactivityState = RealmGetAll(migration.NewRealm, nameof(InactivityState));
            if (existingInactivityState == null || !existingInactivityState.Any())
            {
                return;
            }

            foreach (dynamic old in existingInactivityState)
            {
                if (old != null)
                {
                    // The explicit cast converts the dynamic property value at runtime. A stored
                    // value that cannot convert to DateTimeOffset throws here, before anything is
                    // saved for that record.
                    var inactivityState = new InactivityState
                    {
                        LastInteractionUtc = (DateTimeOffset)old.LastInteractionUtc
                    };

                    couchbaseDataService.Save(inactivityState);
                }
            }

            // As with reason codes, the records are cleared only after all of them have been
            // passed to Save.
            RealmRemoveAll(migration.NewRealm, nameof(InactivityState));
        }

        [Obsolete("TaskLocation have moved to Couchbase")]
        private static TaskLocation MigrateTaskLocation(Data.SmartFlow.TaskLocation oldTaskLocation)
        {
            // The argument must not be null, because its properties are read without a check. Only
            // Completion and Sequence are copied.
            return new TaskLocation
            {
                Completion = oldTaskLocation.Completion,
                Sequence = oldTaskLocation.Sequence
            };
        }

        [Obsolete("ActivityDefinition have moved to Couchbase")]
        private static List<ActivityDefinition> MigrateActivityDefinitions(
            IList<Data.SmartFlow.ActivityDefinition> oldActivityDefinitions)
        {
            // Initialise the destination to avoid any null-refs
            var newActivityDefinitions = new List<ActivityDefinition>();

            // If the source is null then just bail out
            if (oldActivityDefinitions == null)
            {
                return newActivityDefinitions;
            }

            // Otherwise begin copying the values over
            foreach (var oldActivityDefinition in oldActivityDefinitions)
            {
                // Unlike the list itself, the entries are not null-checked, so each one must be
                // non-null. VehicleProfiles and DropDownListItems are materialised with ToList
                // before conversion, and FailOrPass goes through MigrateFailOrPass, which also
                // needs a non-null value.
                var newActivityDefinition =
                    new ActivityDefinition
                    {
                        Id = oldActivityDefinition.Id,
                        Name = oldActivityDefinition.Name,
                        Description = oldActivityDefinition.Description,
                        AppliesToAllVehicles = oldActivityDefinition.AppliesToAllVehicles,
                        Mandatory = oldActivityDefinition.Mandatory,
                        EntryMethod = oldActivityDefinition.EntryMethod,
                        FailOrPass = MigrateFailOrPass(oldActivityDefinition.FailOrPass),
                        DisplayDateOffsetInYears = oldActivityDefinition.DisplayDateOffsetInYears,
                        ImageSource = oldActivityDefinition.ImageSource,
                        VehicleProfiles =
                            MigrateRealmString2ListToStringList(oldActivityDefinition.VehicleProfiles.ToList()),
                        DropDownListItems =
                            MigrateRealmString2ListToStringList(oldActivityDefinition.DropDownListItems.ToList())
                    };

                newActivityDefinitions.Add(newActivityDefinition);
            }

            return newActivityDefinitions;
        }

        [Obsolete("FailOrPass have moved to Couchbase")]
        private static FailOrPass MigrateFailOrPass(Data.SmartFlow.FailOrPass oldFailOrPass)
        {
            // The five settings are copied field for field from the SmartFlow type into the Tmc
            // type, with no conversion of their values.
            return new FailOrPass
            {
                Visible = oldFailOrPass.Visible,
                AllowNa = oldFailOrPass.AllowNa,
                ClauseGroupForFailure = oldFailOrPass.ClauseGroupForFailure,
                ClauseGroupForPass = oldFailOrPass.ClauseGroupForPass,
                PassCritical = oldFailOrPass.PassCritical
            };
        }
    }
}

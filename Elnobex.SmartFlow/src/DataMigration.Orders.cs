/*
 * Copies each Order record from the realm under migration into Couchbase, then deletes the order
 * data from that realm. Records are read dynamically and rebuilt as typed Order objects, with
 * nested containers, contact numbers and task results converted by helper methods. Each order is
 * saved before any removal takes place.
 */
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Realms;
using System.Linq;

namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
        private static void MigrateOrdersToCouchbase(Migration migration, ICouchbaseDataService couchbaseDataService)
        {

            // Objects are fetched by class name from the migrated realm, so each one comes back as
            // a dynamic object.
            var results = RealmGetAll(migration.NewRealm, nameof(Order));

            // With no orders the method returns early, and no realm types are removed.
            if (results == null || !results.Any())
                return;

            foreach (dynamic order in results)
            {
                if (order == null)
                    continue;

                var migratedOrder = new Order()
                {
                    Number = order.Number,
                    CustomerName = order.CustomerName,
                    AddressLine1 = order.AddressLine1,
                    AddressLine2 = order.AddressLine2,
                    AddressLine3 = order.AddressLine3,
                    County = order.County,
                    PostCode = order.PostCode,
                    Country = order.Country,
                    PlannedStartDate = order.PlannedStartDate,
                    CollectionWindow = order.CollectionWindow,
                    Requested = order.Requested,
                    CollectionDateTimeOffsetInMinutes = order.CollectionDateTimeOffsetInMinutes != null ? (int)order.CollectionDateTimeOffsetInMinutes : 0,
                    SourceId = order.SourceId,
                    Containers = MigrateContainers(order.Containers),
                    AgeCheckFailed = order.AgeCheckFailed,
                    AssignedToUser = order.AssignedToUser,
                    ContactNumbers = MigrateContactNumbers(order.ContactNumbers),
                    PreviousStatusId = order.PreviousStatusId != null ? (int)order.PreviousStatusId : 0,
                    Signatory = order.Signatory,
                    Signature = order.Signature,
                    StatusId = order.StatusId != null ? (int)order.StatusId : 0,
                    Tasks = MigrateTaskResult(order.Tasks)
                };
                couchbaseDataService.Save(migratedOrder);

            }

            // Removal runs only after the loop finishes, so a Save that throws leaves the realm
            // data in place. Child types go first and Order goes last.
            RealmRemoveAll(migration.NewRealm, nameof(ItemClause));
            RealmRemoveAll(migration.NewRealm, nameof(Item));
            RealmRemoveAll(migration.NewRealm, nameof(ContactNumber));
            RealmRemoveAll(migration.NewRealm, nameof(TaskResult));
            RealmRemoveAll(migration.NewRealm, nameof(Container));
            RealmRemoveAll(migration.NewRealm, nameof(Order));
        }
    }

  
}

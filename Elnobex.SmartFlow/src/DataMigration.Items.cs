/*
 * Converts a dynamically typed collection of old item records into a list of Item objects, copying
 * each field and passing the old clauses to MigrateItemClauses.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Data;
using Elnobex.SmartFlow.Data;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Realms;

namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
        private static List<Item> MigrateItems(dynamic oldItems)
        {
            var items = new List<Item>();

            // A null source yields an empty list rather than null.
            if (oldItems == null)
                return items;

            foreach (var oldItem in oldItems)
            {
                // Null entries are skipped, so the result can be shorter than the source.
                if (oldItem == null)
                    continue;

                // The double casts are bound at runtime because oldItem is dynamic.
                Item item = new Item() { ItemCode = oldItem.ItemCode, ItemBarcode = oldItem.ItemBarcode, Description = oldItem.Description, Currency = oldItem.Currency, OrderedQuantity = (double)oldItem.OrderedQuantity, PlannedQuantity = (double)oldItem.PlannedQuantity, Price = (double)oldItem.Price, Restricted = oldItem.Restricted, Clauses = MigrateItemClauses(oldItem.Clauses) };

                items.Add(item);
            }


            return items;
        }
    }
}

using System.Collections.Generic;
using Elnobex.SmartFlow.Data.ClickAndCollect;

namespace Elnobex.SmartFlow
{
    public static partial class DataMigration
    {
        /// <summary>
        /// Builds typed Container objects from a dynamic collection of old records, one for each
        /// non-null entry in input order, and converts each entry's items through MigrateItems.
        /// </summary>
        private static List<Container> MigrateContainers(dynamic oldContainers)
        {
            var containers = new List<Container>();
            // A null source gives an empty list, not null.
            if (oldContainers == null)
                return containers;

            foreach (dynamic oldContainer in oldContainers)
            {
                // Null entries are skipped, so the result can be shorter than the input.
                if (oldContainer == null)
                    continue;
                // StatusId is cast explicitly to int, while the other properties are bound
                // dynamically at runtime.
                Container item = new Container
                {
                    StatusId = (int)oldContainer.StatusId,
                    Name = oldContainer.Name,
                    Collapsed = oldContainer.Collapsed,
                    ContainerType = oldContainer.ContainerType,
                    Expanded = oldContainer.Expanded,
                    ParentContainerId = oldContainer.ParentContainerId,
                    Restricted = oldContainer.Restricted,
                    Items = MigrateItems(oldContainer.Items)
                };
                containers.Add(item);
            }
            return containers;
        }
    }
}

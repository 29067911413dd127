/*
 * A named list of restricted items, usable directly as a list.
 */
using System.Collections.Generic;

namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class RestrictedItemGroup : List<RestrictedItem>
    {
        public string Name { get; set; }
    }
}

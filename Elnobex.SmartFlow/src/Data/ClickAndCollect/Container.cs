/*
 * A container in an order that holds items, with a status stored as an integer and display text
 * for its item count, title and claused state.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Core.Utils;
using Elnobex.SmartFlow.Data.ClickAndCollect.Enums;
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class Container
    {
        /// <summary>
        /// A new container is Ready and expanded with no items. Collapsed starts as the opposite of
        /// Expanded, but after construction the two are separate properties and setting one does
        /// not change the other.
        /// </summary>
        public Container()
        {
            Name = string.Empty;
            ContainerType = string.Empty;
            Status = ContainerStatus.Ready;
            Expanded = true;
            Collapsed = !Expanded;
            Items = new List<Item>();
        }

        public string Name { get; set; }
        public string ContainerType { get; set; }
        public string ParentContainerId { get; set; }
        public bool Restricted { get; set; }
        public int StatusId { get; set; }
        public bool Expanded { get; set; }
        public bool Collapsed { get; set; }
        public List<Item> Items { get; set; }

        /// <summary>
        /// StatusId is the value that gets serialised; this enum view over it is excluded from
        /// JSON.
        /// </summary>
        [JsonIgnore]
        public ContainerStatus Status
        {
            get => (ContainerStatus)StatusId;
            set => StatusId = (int)value;
        }

        [JsonIgnore]
        public string ItemsText
        {
            get
            {
                // Counts by summed planned quantity, not by the number of lines: two items with
                // quantities 2 and 1 give a total of 3 and the plural text formatted with 3.
                var total = Items.Sum(x => x.PlannedQuantity);
                
                return total.IsApproximatelyEqual(1)
                    ? Strings.ItemCountSingular
                    : string.Format(Strings.ItemCountPlural, total);
            }
        }

        [JsonIgnore]
        public bool IsReady => Status == ContainerStatus.Ready;
        [JsonIgnore]
        public bool IsPicked => Status == ContainerStatus.Picked;
        [JsonIgnore]
        public bool IsMissing => Status == ContainerStatus.Missing;

        /// <summary>
        /// Sets the status back to Ready and empties every item's clause list, so the clauses
        /// recorded against this container are removed.
        /// </summary>
        internal void ResetStatus()
        {
            Status = ContainerStatus.Ready;
            foreach (var item in Items)
                item.Clauses.Clear();
        }

        [JsonIgnore] public bool HasClausedItems
        {
            get
            {
                // Stops at the first claused item; an empty container gives false.
                foreach (var item in Items)
                {
                    if (item.IsClaused)
                        return true;
                }
                return false;
            }
        }

        [JsonIgnore]
        public string ContainerTitle => Strings.Container + " " + Name;
    }
}

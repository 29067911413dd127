/*
 * Wraps one Order and derives the grouped lists the order flow screens bind to. The constructor
 * builds the restricted-item groups and the visibility flags once, from the order as it is then,
 * so assigning Order later does not rebuild them. AcceptanceItemGroups and GroupedContainers, by
 * contrast, are recomputed from the current Order on every read. Serialization is opt-in, so only
 * the order, current item, clause, container and the two signature results are written; the
 * derived lists and flags are not.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Utils;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Newtonsoft.Json;
using Xamarin.Forms;
using static Elnobex.Mobile.CommonPages.ViewModels.SignaturePageViewModel;

namespace Elnobex.SmartFlow
{
    [JsonObject(MemberSerialization.OptIn)]
    public class OrderFlowData : ObservableBase
    {
        private Order _order;

        public OrderFlowData(Order order)
        {
            // Must be assigned first because both calls below read Order; a null order fails
            // inside them.
            Order = order;
            AgeCheckSignatureResult = new SignatureResultContainer();
            AcceptanceSignatureResult = new SignatureResultContainer();
            SetRestrictedContainers();
            SetRestrictedItemVisibility();
        }

        [JsonProperty]
        public Order Order
        {
            get => _order;
            set => SetProperty(ref _order, value);
        }
        /// <summary>
        /// One group per restricted container, named after it, holding only that container's
        /// restricted items.
        /// </summary>
        public List<RestrictedItemGroup> RestrictedItems { get; private set; }
        [JsonProperty]
        public Item CurrentItem { get; set; }
        [JsonProperty]
        public ItemClause CurrentItemClause { get; set; }

        /// <summary>
        /// Builds new groups and items on every access, so repeated reads do not return the same
        /// list.
        /// </summary>
        public List<AcceptanceGroup> AcceptanceItemGroups => GetAcceptanceItemGroups();
        public bool ShowItemsList { get; private set; }
        public bool ShowAllItemsRestricted { get; private set; }

        [JsonProperty]
        public Container CurrentContainer { get; set; }
        [JsonProperty]
        public SignatureResultContainer AgeCheckSignatureResult { get; set; }
        [JsonProperty]
        public SignatureResultContainer AcceptanceSignatureResult { get; set; }

        public IList<GroupedContainers> GroupedContainers => GetGroupedContainers();

        /// <summary>
        /// A container flagged Restricted still gets a group even if none of its items are
        /// restricted; that group is simply empty.
        /// </summary>
        private void SetRestrictedContainers()
        {
            var groups = new List<RestrictedItemGroup>();

            foreach (var container in Order.Containers.Where(x => x.Restricted))
            {
                var group = new RestrictedItemGroup
                {
                    Name = container.Name
                };

                var restrictedItems = container.Items.Where(x => x.Restricted).Select(x => new RestrictedItem
                {
                    Description = x.Description,
                    PlannedQuantity = x.PlannedQuantity
                }).ToList();

                group.AddRange(restrictedItems);

                groups.Add(group);
            }

            RestrictedItems = groups;
        }

        /// <summary>
        /// The two flags are exclusive: the item list shows unless the order reports every item
        /// restricted, in which case only the all-restricted flag is set.
        /// </summary>
        private void SetRestrictedItemVisibility()
        {
            ShowItemsList = true;

            if (!Order.AllItemsAreRestricted) return;

            ShowItemsList = false;
            ShowAllItemsRestricted = true;
        }

        /// <summary>
        /// Each clause of an item places it in a group titled by the clause description, and any
        /// unclaused remainder goes to Restricted or Accepted. For example, an item with one clause
        /// of quantity 3 and an UnclausedQuantity of 7 appears twice: 3 under the clause title and
        /// 7 under Accepted.
        /// </summary>
        private List<AcceptanceGroup> GetAcceptanceItemGroups()
        {
            var groups = new List<AcceptanceGroup>();

            var restrictedItems = CreateRestrictedAcceptanceGroup();
            var acceptedItems = CreateAcceptanceGroup();

            foreach (var item in Order.Containers.SelectMany(x => x.Items))
            {
                AddClausedItemToGroup(item, groups);

                if (item.Restricted)
                {
                    AddRestrictedItemToGroup(restrictedItems, item);
                }
                else
                {
                    AddAcceptedItemToGroup(acceptedItems, item);
                }
            }

            // Clause groups were added during the loop, so they come first in first-seen order,
            // then Restricted, then Accepted; empty fixed groups are dropped.
            if (restrictedItems.Count > 0) groups.Add(restrictedItems);
            if (acceptedItems.Count > 0) groups.Add(acceptedItems);

            return groups;
        }

        /// <summary>
        /// Header colours tell the three kinds apart: white for accepted, red for restricted, dark
        /// orange for clause groups.
        /// </summary>
        private static AcceptanceGroup CreateAcceptanceGroup()
        {
            return new AcceptanceGroup
            {
                GroupTitle = Strings.Accepted,
                GroupBackgroundColour = Color.White,
                GroupHeaderTextColour = Color.Black
            };
        }

        private static AcceptanceGroup CreateRestrictedAcceptanceGroup()
        {
            return new AcceptanceGroup
            {
                GroupTitle = Strings.Restricted,
                GroupBackgroundColour = Color.Red,
                GroupHeaderTextColour = Color.White
            };
        }

        private static AcceptanceGroup CreateClausedAcceptanceGroup(string clauseDescription)
        {
            return new AcceptanceGroup
            {
                GroupTitle = clauseDescription,
                GroupBackgroundColour = Color.DarkOrange,
                GroupHeaderTextColour = Color.Black
            };
        }

        private void AddRestrictedItemToGroup(AcceptanceGroup restrictedItems, Item item)
        {
            // An item whose whole quantity is claused is left out here, so it shows only under its
            // clause groups.
            if (item.UnclausedQuantity.IsApproximatelyEqual(0)) return;

            restrictedItems.Add(CreateAcceptanceItem(item, Strings.Restricted, true));
        }

        private void AddAcceptedItemToGroup(AcceptanceGroup acceptedItems, Item item)
        {
            if (item.UnclausedQuantity.IsApproximatelyEqual(0)) return;

            acceptedItems.Add(CreateAcceptanceItem(item, Strings.Accepted, true));
        }

        /// <summary>
        /// Groups are matched purely by title, so items sharing a clause description land in the
        /// same group across containers.
        /// </summary>
        private static void AddClausedItemToGroup(Item item, List<AcceptanceGroup> groups)
        {
            foreach (var clause in item.Clauses)
            {
                if (groups.Any(x => x.GroupTitle == clause.ClauseCode.Description))
                {
                    var group = groups.FirstOrDefault(x => x.GroupTitle == clause.ClauseCode.Description);
                    // With the default flag, a claused item takes the quantity of the first clause
                    // whose description equals the group title.
                    group?.Add(CreateAcceptanceItem(item, group.GroupTitle));
                }
                else
                {
                    var group = CreateClausedAcceptanceGroup(clause.ClauseCode.Description);
                    group.Add(CreateAcceptanceItem(item, clause.ClauseCode.Description));
                    groups.Add(group);
                }
            }
        }

        /// <summary>
        /// When the item is claused and partiallyClaused is false, the quantity comes from the
        /// first clause matching desc, and First throws if none matches; otherwise it is the
        /// unclaused quantity. The restricted and accepted callers pass true, so they always get
        /// the unclaused quantity.
        /// </summary>
        public static AcceptanceItem CreateAcceptanceItem(Item item, string desc, bool partiallyClaused = false)
        {
            if (item.IsClaused && !partiallyClaused)
            {
                return new AcceptanceItem
                {
                    Item = item,
                    Quantity = item.Clauses.First(x => x.ClauseCode.Description == desc).Quantity
                };
            }

            return new AcceptanceItem
            {
                Item = item,
                Quantity = item.UnclausedQuantity
            };
        }

        /// <summary>
        /// Sorting before grouping yields groups in ascending ContainerType order; each group's Key
        /// is that shared type, and its containers keep their relative order from the order.
        /// </summary>
        private List<GroupedContainers> GetGroupedContainers()
        {
            var groupedData = Order.Containers.OrderBy(x => x.ContainerType).GroupBy(x => x.ContainerType);

            var groups = new List<GroupedContainers>();

            foreach (var item in groupedData)
            {
                var group = new GroupedContainers { Key = item.First().ContainerType };
                group.AddRange(item);
                groups.Add(group);
            }

            return groups;
        }
    }
}

/*
 * A titled, coloured and prioritised group of orders that gives its order count as text in
 * brackets.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class GroupedOrderList : List<Order>
    {
        public string GroupTitle { get; set; }
        public Color GroupColour { get; set; }
        public int Priority { get; set; }

        public string OrdersTotal
        {
            get
            {
                // Orders is this list, so it is never null; an empty group gives "(0)" and three
                // orders give "(3)".
                var numberOfOrders = Orders?.Any() == true ? Orders.Count : 0;
                return $"({numberOfOrders})";
            }
        }

        public List<Order> Orders => this;
    }
}
